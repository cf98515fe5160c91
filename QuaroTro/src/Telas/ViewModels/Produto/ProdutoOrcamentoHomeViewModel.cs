/*
 * Drives a paged list of quote summaries scoped by a ContextoDeOrcamento. The constructor loads
 * page 0, and PagineAsync appends the next page when the last cell is reached. Every load calls
 * ServicoDeProduto.GetOrcamentosToShow, which returns quotes grouped by date. ShowNaView flattens
 * those groups into CelulaResumoOrcamentoViewModel cells and shows the date only on the first cell
 * of each group. Text search, the date filter and the server download replace the list instead of
 * appending to it, and an empty page sets Paginacao to null, which stops further paging.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Telas.Views.Produto;
using QuaroTro.Util;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using CydaTro.WebServiceSoap;
using Xamarin.Forms;
using QuaroTro.Telas.ViewModels.Agenda;

namespace QuaroTro.Telas.ViewModels.Produto
{
    public class ProdutoOrcamentoHomeViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// The semaphores below are static, so every open instance of this view model shares them;
        /// ReloadLista releases this one in its finally block.
        /// </summary>
        readonly static SemaphoreSlim lockReload                = new SemaphoreSlim(1);
        /// <summary>
        /// Each lock below is paired with a one-minute wait timeout passed to WaitAsync.
        /// </summary>
        readonly static TimeSpan LockPaginacaoTimeout           = TimeSpan.FromMinutes(1);
        readonly static SemaphoreSlim LockPaginacao             = new SemaphoreSlim(1);
        readonly static TimeSpan LockAcTimeout                  = TimeSpan.FromMinutes(1);
        readonly static SemaphoreSlim LockAc                    = new SemaphoreSlim(1);
        readonly static TimeSpan LockShowByDataTimeout          = TimeSpan.FromMinutes(1);
        readonly static SemaphoreSlim LockShowByData            = new SemaphoreSlim(1);

        private ContextoDeOrcamento Contexto { get; set; }
        /// <summary>
        /// Zero-based index of the last page loaded. It becomes null once a page comes back empty,
        /// and PagineAsync treats null as the end of the list.
        /// </summary>
        private int? Paginacao { get; set; }
        public NavegacaoViewModel Navegacao { get; set; }

        /// <summary>
        /// Reload sets this before starting ReloadLista, and ReloadLista's finally clears it, so
        /// repeated Reload calls are dropped while one is running.
        /// </summary>
        bool isReloading = false;

        #region Propriedades
        /// <summary>
        /// True once a non-empty search has been shown. Clearing the text then restores the paged
        /// list once, not on every later empty keystroke.
        /// </summary>
        private bool Pesquisou;

        private string _TextoPesquisa;
        public string TextoPesquisa
        {
            get => _TextoPesquisa;
            set => SetProperty(ref _TextoPesquisa, value);
        }

        private bool _ShowInfo;
        public bool ShowInfo
        {
            get => _ShowInfo;
            set => SetProperty(ref _ShowInfo, value);
        }

        private bool _desabiliteBotaoNovoOrcamento;
        public bool DesabiliteBotaoNovoOrcamento
        {
            get => _desabiliteBotaoNovoOrcamento;
            set => SetProperty(ref _desabiliteBotaoNovoOrcamento, value);
        }

        public ObservableCollection<CelulaResumoOrcamentoViewModel> orcamentosList;
        public ObservableCollection<CelulaResumoOrcamentoViewModel> OrcamentosList
        {
            get => orcamentosList;
            set => SetProperty(ref orcamentosList, value);
        }

        private string _SubTitulo;
        public string SubTitulo
        {
            get => _SubTitulo;
            set => SetProperty(ref _SubTitulo, value);
        }

        private bool _ShowSubTitulo;
        public bool ShowSubTitulo
        {
            get => _ShowSubTitulo;
            set => SetProperty(ref _ShowSubTitulo, value);
        }

        #endregion

        #region Comandos
        /// <summary>
        /// Expression-bodied, so each read of the property builds a new Command instance.
        /// </summary>
        public Xamarin.Forms.Command NovoOrcamento => new Xamarin.Forms.Command(FacaNovoOrcamento);
        public Xamarin.Forms.Command Filtradata => new Xamarin.Forms.Command(GetOrcamentosByData);

        public ICommand DownloadOrcamentosCommand { get; set; }

        #endregion

        /// <summary>
        /// Contexto must not be null, because setDefaults reads Contexto.Contexto without a check.
        /// The list must exist before MostreOrcamentosStart runs. That method is async void, so the
        /// constructor returns without waiting for page 0 to load.
        /// </summary>
        public ProdutoOrcamentoHomeViewModel(ContextoDeOrcamento contexto)
        {
            OrcamentosList = new ObservableCollection<CelulaResumoOrcamentoViewModel>();

            DownloadOrcamentosCommand = new Command(async () => { await DownloadOrcamentosFromServer(); });

            Contexto                   = contexto;
            Paginacao                  = 0;

            setDefaults();
            MostreOrcamentosStart();
        }

        /// <summary>
        /// Refuses to download while unsent local data exists, then asks WebServiceProduto to
        /// refresh the quotes and reloads the list from page 0. IsBusy blocks re-entry from
        /// repeated taps and is cleared in the callback's finally, so every path through the
        /// callback resets it.
        /// </summary>
        public async Task DownloadOrcamentosFromServer()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            await UtilProgressao.InvokeShowAsync("Buscando orçamentos", async () =>
            {
                try
                {
                    // A poor connection ends the attempt before any pending checks and optionally
                    // opens the internet status screen; the finally block still reloads the list.
                    if (UtilAmbiente.StatusConexaoInternet == Enumeradores.StatusInternet.Ruim)
                    {
                        if (await UtilDisplayAlert.DisplayAlertCustom("Não conseguimos completar, parece que sua conexão com a internet está ruim", "Mais informações", "Sair"))
                        {
                            await VelneviaNavegacao.PushNavegacao<Sync.InternetViewModel, Telas.Views.Sync.InternetView>(true);
                        }

                        return;
                    }

                    // Task context with a positive CodigoTarefa: both unsent checklist answers and
                    // unsynced quotes block the download. With a null Contexto, or EhTarefa set
                    // but no positive code, nothing is downloaded, but the list is still reloaded.
                    if (Contexto != null && Contexto.CodigoTarefa > 0)
                    {
                        List<Resposta> pendenciasChecklist = ServicoDeChecklist.ObtenhaServico().ObtenhaRespostasNaoEnviadasServer();
                        if (pendenciasChecklist != null && pendenciasChecklist.Count > 0)
                        {
                            await UtilDisplayAlert.DisplayAlertOk("Você possui itens pendentes de sincronia, favor verificar e após sincronizados, realizar a ação novamente.", false);
                            return;
                        }

                        List<ProdutoOrcamento> pendenciasOrcamentos = ServicoDeProduto.Instancia.GetOrcamentosNaoSincronizados();
                        if (pendenciasOrcamentos != null && pendenciasOrcamentos.Count > 0)
                        {
                            await UtilDisplayAlert.DisplayAlertOk("Você possui itens de orçamento pendentes de sincronia, favor verificar e após sincronizados, realizar a ação novamente.", false);
                            return;
                        }

                        await WebServiceProduto.CarregarAtualizarOrcamentosAsync();
                        await UtilDisplayAlert.DisplayAlertOk("Os orçamentos foram carregados com sucesso", false);
                    }
                    else if (Contexto != null && !Contexto.EhTarefa)
                    {
                        // Outside a task only unsynced quotes block the download; checklist
                        // answers are not checked on this path.
                        List<ProdutoOrcamento> pendenciasOrcamentos = ServicoDeProduto.Instancia.GetOrcamentosNaoSincronizados();
                        if (pendenciasOrcamentos != null && pendenciasOrcamentos.Count > 0)
                        {
                            await UtilDisplayAlert.DisplayAlertOk("Você possui itens de orçamento pendentes de sincronia, favor verificar e após sincronizados, realizar a ação novamente.", false);
                            return;
                        }
                        await WebServiceProduto.CarregarAtualizarOrcamentosAsync();
                        await UtilDisplayAlert.DisplayAlertOk("Os orçamentos foram carregados com sucesso", false);
                    }
                }
                catch (Exception ex)
                {
                    // The exception goes to UtilExcessao, and the user sees a generic retry
                    // message instead of its details.
                    UtilExcessao.TrateExcessao(ex, false);
                    await UtilDisplayAlert.DisplayAlertOk("Não foi possível fazer a sincronização dos orçamentos. Verifique sua conexão com a internet e tente novamente", false);
                }
                finally
                {
                    // Runs after success, failure and each early return, so the list is rebuilt
                    // from local storage after every attempt that reaches the callback.
                    await ReloadLista();
                    UtilTrace.Instancia.TraceAcao("Clicou no botão sync orçamentos");
                    IsBusy = false;
                }

            });
        }

        /// <summary>
        /// Loads the current page (0 when called from the constructor) while the progress indicator
        /// is shown.
        /// </summary>
        async void MostreOrcamentosStart()
        {
            await UtilProgressao.InvokeShowAsync(async () =>
            {
                await Task.CompletedTask;
                await Show((int)Paginacao);
            });
        }

        /// <summary>
        /// Only Enumeradores.Reload.Orcamento triggers a refresh; other values just set
        /// DesabiliteBotaoNovoOrcamento to true. ReloadLista is started without being awaited, so
        /// Reload returns at once and isReloading stays true until that reload finishes.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {
            if (isReloading) { return; }

            DesabiliteBotaoNovoOrcamento = true;

            try
            {
                if (r == Enumeradores.Reload.Orcamento)
                {
                    isReloading = true;
                    ReloadLista();
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Builds the subtitle from the context. ViaCliente uses the formatted client name.
        /// ViaTarefa with a positive code uses the task, e.g. task 42 gives "Tarefa #42 em "
        /// followed by its formatted address. Avulso keeps the subtitle hidden, and an empty result
        /// hides it too.
        /// </summary>
        void setDefaults()
        {
            ShowSubTitulo = false;
            DesabiliteBotaoNovoOrcamento = true;

            if (Contexto.Contexto != Enumeradores.ContextoNovoOrcamento.Avulso)
            {
                string subTitulo = "";

                if (Contexto.Contexto == Enumeradores.ContextoNovoOrcamento.ViaCliente)
                {
                    if (Contexto.Cliente != null)
                    {
                        subTitulo = UtilString.FormataNome(Contexto.Cliente.Nome);
                    }
                }
                else if (Contexto.Contexto == Enumeradores.ContextoNovoOrcamento.ViaTarefa)
                {

                    if (Contexto.Tarefa != null && Contexto.Tarefa.CodigoTarefa > 0)
                    {
                        subTitulo = $"Tarefa #{Contexto.Tarefa.CodigoTarefa} em {Contexto.Tarefa.EnderecoFormatado}";
                    }
                }

                SubTitulo = subTitulo;
                ShowSubTitulo = !string.IsNullOrEmpty(subTitulo);
            }
        }

        /// <summary>
        /// The last cell in the list, or null when the list is empty. PagineAsync compares it with
        /// the cell that became visible.
        /// </summary>
        CelulaResumoOrcamentoViewModel UltimoItemView
        {
            get
            {
                if (OrcamentosList.Count > 0)
                {
                    return OrcamentosList.Last();
                }
                return null;
            }
        }

        /// <summary>
        /// DesabiliteBotaoNovoOrcamento is false while UtilOrcamento creates the quote and true
        /// again afterwards or on error. The list is reloaded and the action traced only when a
        /// quote was created from a task context.
        /// </summary>
        private async void FacaNovoOrcamento()
        {
            try
            {
                DesabiliteBotaoNovoOrcamento = false;

                ProdutoOrcamento criado = await UtilOrcamento.Instancia.NovoOrcamento(Contexto);
                DesabiliteBotaoNovoOrcamento = true;

                if (criado != null && Contexto.Contexto == Enumeradores.ContextoNovoOrcamento.ViaTarefa)
                {
                    await ReloadLista();

                    if (Contexto.Contexto == Enumeradores.ContextoNovoOrcamento.ViaTarefa)
                    {
                        UtilTrace.Instancia.TraceAcao("Tarefa/Detalhes/Novo orçamento");
                    }
                    else if (Contexto.Contexto == Enumeradores.ContextoNovoOrcamento.ViaCliente)
                    {
                        UtilTrace.Instancia.TraceAcao("Cliente/Novo orçamento");
                    }
                    else
                    {
                        UtilTrace.Instancia.TraceAcao("Orçamento/Novo orçamento");
                    }
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
                DesabiliteBotaoNovoOrcamento = true;
            }
        }

        /// <summary>
        /// Clears the cells and loads page 0, which also resets a null Paginacao. The finally
        /// clears isReloading, releases lockReload and sets DesabiliteBotaoNovoOrcamento to true
        /// even if loading throws; the exception still reaches the caller.
        /// </summary>
        private async Task ReloadLista()
        {
            try
            {
                await OrcamentosList.ClearSafeAsync();
                Paginacao = 0;
                await Show((int)Paginacao);
            }
            finally
            {
                isReloading = false;
                lockReload.Release();
                DesabiliteBotaoNovoOrcamento = true;
            }
        }

        /// <summary>
        /// A cancelled picker returns null and changes nothing. Picking today restores the normal
        /// paged list from page 0, and any other date replaces the list with that date's quotes.
        /// </summary>
        private async void GetOrcamentosByData()
        {
            try
            {
                DateTime? newDate = await UtilPick.Instancia.PickData();
                if (newDate != null)
                {
                    UtilTrace.Instancia.TraceAcao("Orçamento/Filtra data");

                    // Only the date parts are compared, so any time on today's date counts as
                    // today.
                    if (DateTime.Equals(newDate.Value.Date, UtilData.Now().Date))
                    {
                        await OrcamentosList.ClearSafeAsync();
                        Paginacao = 0;
                        await Show((int)Paginacao);
                    }
                    else
                    {
                        await ShowAsync(newDate.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Called when a cell becomes visible. A page is added only when that cell matches the last
        /// one by Orcamento.CodigoApp, paging has not ended and no search text is set. For example,
        /// with Paginacao 2 the last cell loads page 3; if page 3 is empty, Paginacao becomes null
        /// and later calls do nothing.
        /// </summary>
        public async Task PagineAsync(CelulaResumoOrcamentoViewModel P)
        {
            await LockPaginacao.WaitAsync(LockPaginacaoTimeout);
            try
            {
                if (UltimoItemView != null)
                {
                    if (UltimoItemView.Orcamento.CodigoApp == P.Orcamento.CodigoApp)
                    {
                        if (Paginacao != null && string.IsNullOrEmpty(TextoPesquisa))
                        {
                            Paginacao++;
                            await Show((int)Paginacao);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                LockPaginacao.Release();
            }
        }

        /// <summary>
        /// Debounces search input: iOS waits one second and runs on the main thread without a lock,
        /// while Android waits half a second and runs one search at a time under LockAc.
        /// </summary>
        public async Task AutoCompleteAsync()
        {
            if (UtilAmbiente.SistemaOperacional == Enumeradores.SO.IOS)
            {
                await AutoCompleteIOS();
            }
            else
            {
                await AutoCompleteAndroid();
            }
        }
        /// <summary>
        /// TextoPesquisa is read after the delay, so the search uses the text present at that
        /// moment. BeginInvokeOnMainThread only queues the work, so this method finishes before the
        /// search runs.
        /// </summary>
        private async Task AutoCompleteIOS()
        {
            try
            {
                await Task.Delay(1000);

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Non-empty text replaces the list with matches. Empty text after a search
                    // restores page 0, and empty text with no prior search does nothing.
                    if (!string.IsNullOrEmpty(TextoPesquisa))
                    {
                        Pesquisou = true;
                        Paginacao = 0;
                        await OrcamentosList.ClearSafeAsync();
                        await Show(TextoPesquisa);
                    }
                    else if (Pesquisou)
                    {
                        Pesquisou = false;
                        await OrcamentosList.ClearSafeAsync();
                        Paginacao = 0;
                        await Show((int)Paginacao);
                    }
                });
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Uses the same branching as AutoCompleteIOS but runs on the calling context, and LockAc
        /// keeps overlapping runs from clearing and filling the list at the same time.
        /// </summary>
        private async Task AutoCompleteAndroid()
        {
            await Task.Delay(500);

            await LockAc.WaitAsync(LockAcTimeout);
            try
            {
                if (!string.IsNullOrEmpty(TextoPesquisa))
                {
                    Pesquisou = true;
                    Paginacao = 0;
                    await OrcamentosList.ClearSafeAsync();
                    await Show(TextoPesquisa);
                }
                else if (Pesquisou)
                {
                    Pesquisou = false;
                    await OrcamentosList.ClearSafeAsync();
                    Paginacao = 0;
                    await Show((int)Paginacao);
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                LockAc.Release();
            }
        }

        /// <summary>
        /// The detail screen receives the value returned by P.Reload(), not the instance held by
        /// the list cell.
        /// </summary>
        public void TrateOrcamentoEscolhido(ProdutoOrcamento P)
        {
            UtilOrcamento.Instancia.MostreDetalhesOrcamento(P.Reload());
        }

        /// <summary>
        /// Appends one page without clearing, filtered by the context's client app code, task app
        /// code and task code. An empty page sets Paginacao to null. ShowInfo is true only when
        /// page 0 itself is empty, so an empty page 3 keeps it false because earlier pages are
        /// already on screen.
        /// </summary>
        async Task Show(int paginacao)
        {
            Dictionary<DateTime, List<ProdutoOrcamento>> Itens = ServicoDeProduto.Instancia.GetOrcamentosToShow("", paginacao, null, Contexto.CodigoAppCliente, Contexto.CodigoAppTarefa, Contexto.CodigoTarefa);

            if (Itens.Count.Equals(0))
            {
                Paginacao = null;
            }

            await ShowNaView(Itens, false);
            ShowInfo = Itens.Count.Equals(0) && paginacao.Equals(0);
        }

        /// <summary>
        /// Text search replaces the list and ignores paging: it always requests page 0 and passes 0
        /// in place of Contexto.CodigoTarefa. ShowInfo is true when nothing matches.
        /// </summary>
        async Task Show(string Txt)
        {
            Dictionary<DateTime, List<ProdutoOrcamento>> Itens = ServicoDeProduto.Instancia.GetOrcamentosToShow(Txt, 0, null, Contexto.CodigoAppCliente, Contexto.CodigoAppTarefa, 0);
            await ShowNaView(Itens, true);
            ShowInfo = Itens.Count.Equals(0);
        }

        /// <summary>
        /// The date filter passes a null page with the chosen date and replaces the list.
        /// LockShowByData keeps two date picks from interleaving their clear-and-fill steps.
        /// </summary>
        async Task ShowAsync(DateTime Data)
        {
            await LockShowByData.WaitAsync(LockShowByDataTimeout);
            try
            {
                Dictionary<DateTime, List<ProdutoOrcamento>> Itens = ServicoDeProduto.Instancia.GetOrcamentosToShow("", null, Data, Contexto.CodigoAppCliente, Contexto.CodigoAppTarefa, 0);
                await ShowNaView(Itens, true);
                ShowInfo = Itens.Count.Equals(0);
            }
            finally
            {
                LockShowByData.Release();
            }
        }

        /// <summary>
        /// Walks the groups in the dictionary's key order, and only the first quote of each date
        /// gets dataVisivel true. For example, {d1:[a,b], d2:[c]} adds a(true), b(false), c(true).
        /// ShowInfo is cleared first, and the callers set it once the cells are added.
        /// </summary>
        async Task ShowNaView(Dictionary<DateTime, List<ProdutoOrcamento>> Itens, bool LimpaAntes)
        {
            ShowInfo = false;
            if (LimpaAntes) { await OrcamentosList.ClearSafeAsync(); }

            foreach (DateTime item in Itens.Keys)
            {
                List<ProdutoOrcamento> Lista = Itens[item];
                bool dataVisivel = true;

                foreach (ProdutoOrcamento P in Lista)
                {
                    await OrcamentosList.AddSafeAsync(CelulaResumoOrcamentoViewModel.Crie(P, dataVisivel));
                    dataVisivel = false;
                }
            }
        }

        public void PosConstrutor()
        {
        }
    }
}
