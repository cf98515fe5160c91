/*
 * Lists services page by page, with text search, a forced full resync and navigation to the detail
 * screen for viewing or creating a service. `Paginacao` holds the current page index: it is reset
 * to 0 on each reload and set to null when a page comes back empty, which stops further paging. A
 * static semaphore makes concurrent `PagineAsync` calls, across all instances, run one at a time.
 * Searches load page 0 of the filtered query only and do not page further. The "Refresh" message
 * sent after saving in `ServicoDetalhesViewModel` triggers a full reload here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using QuaroTro.Telas.Models;
using QuaroTro.Util;
using CydaTro;
using CydaTro.Servicos;
using CydaTro.WebServiceSoap;
using FenraVex.Utilidades;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Servicos
{
    using Servicos = CydaTro.Objetos.Servicos;

    public class ServicoViewModel : BaseViewModel
    {

        static readonly TimeSpan LockPaginacaoTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Static, so it is shared by every instance. A count of 1 lets one paging call through at
        /// a time.
        /// </summary>
        static readonly SemaphoreSlim LockPaginacao = new SemaphoreSlim(1);

        #region .: Constructor :.
        public ServicoViewModel()
        {
            ItensView = new ObservableCollection<CelulaGenericaViewModel>();
            // Unsubscribing first keeps this instance from being registered twice for "Refresh".
            MessagingCenter.Unsubscribe<String>(this, "Refresh");
            MessagingCenter.Subscribe<String>(this, "Refresh", refresh =>
            {
                ShowServicos();
            });
            ShowCadastrarNovoServico = UtilAmbiente.UserLogado.PodeVisualizarCadastrarServico;
            ShowServicos();
        }
        #endregion
        #region .: Variáveis :.
        /// <summary>
        /// Index of the last page loaded; null once a page returned no items.
        /// </summary>
        int? Paginacao { get; set; }
        #endregion
        #region .: Propriedades :.
        /// <summary>
        /// Last cell in the list, or null when it is empty. Paging uses it to tell whether the user
        /// reached the end.
        /// </summary>
        CelulaGenericaViewModel UltimaCell
        {
            get
            {
                if (ItensView.Count > 0)
                    return ItensView[ItensView.Count - 1];
                return null;
            }
        }
        #endregion
        #region .: Propriedades de Tela :.
        string _TextoPesquisa;
        bool _ShowInfo;
        bool _ShowCadastrarNovoServico;

        public string TextoPesquisa
        {
            get { return _TextoPesquisa; }
            set { SetProperty(ref _TextoPesquisa, value); }
        }
        public bool ShowInfo
        {
            get { return _ShowInfo; }
            set { SetProperty(ref _ShowInfo, value); }
        }
        public bool ShowCadastrarNovoServico
        {
            get { return _ShowCadastrarNovoServico; }
            set { SetProperty(ref _ShowCadastrarNovoServico, value); }
        }
        public Command NaoEncontrou => new Command(TrateNaoEncontrou);
        public Command ForcaNovaSync => new Command(ForcaSync);
        public Command NovoServico => new Command(CadastrarNovoServico);
        public ObservableCollection<CelulaGenericaViewModel> ItensView { get; set; }
        #endregion

        public bool _ShowFiltro = true;
        public bool _ShowResultado = false;
        /// <summary>
        /// Remembers that a search is active, so clearing the search text reloads the unfiltered
        /// list once.
        /// </summary>
        private bool Pesquisou;

        private Color Roxo => (Color)Application.Current.Resources["CorBaseVelnevia"];
        private Color Cinza => (Color)Application.Current.Resources["CorPadraoSubTitulo"];
        private Color CinzaSeparador => (Color)Application.Current.Resources["CinzaSeparador"];
        #region .: Visibilidade dos componentes na tela :.  
        /// <summary>
        /// Responsável por ver o estado da propriedade que esconde ou mostra os itens da tela de filtro.
        /// </summary>
        public bool ShowFiltro
        {
            get => _ShowFiltro;
            set => SetProperty(ref _ShowFiltro, value);
        }
        /// <summary>
        /// Responsável por ver o estado da propriedade que esconde ou mostra os itens da tela de resultado.
        /// </summary>
        public bool ShowResultado
        {
            get => _ShowResultado;
            set => SetProperty(ref _ShowResultado, value);
        }
        #endregion

        #region Carregando Telas
        
        /// <summary>
        /// Clears the list, restarts at page 0 and loads it after a one-second delay inside the
        /// progress indicator. As an async void method, callers do not wait for it.
        /// </summary>
        async void ShowServicos()
        {
            await ItensView.ClearSafeAsync();
            Paginacao = 0;
            await UtilProgressao.InvokeShowAsync(async () =>
            {
                await Task.Delay(1000);
                await MostreServicos((int)Paginacao);

            });
        }
        async void TrateNaoEncontrou()
        {
            await UtilDisplayAlert.DisplayAlertOk("Iremos buscar informações que talvez você ainda não tenha recebido, pode demorar um pouquinho");
            // Downloads with a 30-second timeout off the UI thread, then reruns the current
            // search. If that still finds nothing, a second message says everything is synced.
            await Task.Run(async () =>
            {
                try
                {
                    bool baixou = await ServicoDeProduto.Instancia.DownloadProdutosAsync(TimeSpan.FromSeconds(30));
                    ShowInfo = false;
                    if (baixou)
                    {
                        await MostreServicos(TextoPesquisa);
                        if (ItensView.Count.Equals(0))
                            await UtilDisplayAlert.DisplayAlertOk("Todos os itens foram sincronizados, se você ainda não encontrou o produto que está procurando talvez ele não exista ou não tenha sido cadastrado");
                    }
                    else
                        UtilDisplayAlert.ShowAlertSemInternet();
                }
                catch (Exception e)
                {
                    UtilEx.MostreExTela(e);
                }
            });
        }
        #endregion
        #region .: Paginacao :.
        /// <summary>
        /// Loads the next page only when `Item` is the last cell, no search text is set and
        /// `Paginacao` is not null. For example, with page 2 loaded, the last cell raises
        /// `Paginacao` to 3 and fetches page 3. If page 3 is empty, `Paginacao` becomes null and
        /// later calls do nothing until a reload resets it. Waits at most one minute for the
        /// semaphore.
        /// </summary>
        public async Task PagineAsync(CelulaGenericaViewModel Item)
        {
            await LockPaginacao.WaitAsync(LockPaginacaoTimeout);
            try
            {
                if (UltimaCell != null && UltimaCell.ObjToServico.Codigointerno == Item.ObjToServico.Codigointerno && string.IsNullOrEmpty(TextoPesquisa))
                {
                    if (Paginacao != null)
                    {
                        Paginacao += 1;
                        await MostreServicos((int)Paginacao);
                    }
                }
            }
            catch (Exception e)
            {
                UtilEx.MostreExTela(e);
            }
            finally
            {
                LockPaginacao.Release();
            }
        }
        #endregion

        /// <summary>
        /// Any search text clears the list and loads filtered results. Empty text after a search
        /// restores paged browsing from page 0. Empty text with no prior search reloads nothing and
        /// only switches the panels.
        /// </summary>
        public async Task BusqueAsync()
        {
            try
            {
                ShowFiltro = string.IsNullOrEmpty(TextoPesquisa);
                ShowResultado = !ShowFiltro;

                if (!string.IsNullOrEmpty(TextoPesquisa))
                {
                    Pesquisou = true;
                    Paginacao = 0;
                    await ItensView.ClearSafeAsync();
                    await MostreServicos(TextoPesquisa);
                }
                else if (Pesquisou)
                {
                    Pesquisou = false;

                    Paginacao = 0;
                    await ItensView.ClearSafeAsync();
                    await MostreServicos((int)Paginacao);
                }

            }
            catch (Exception e)
            {
                UtilEx.MostreExTela(e);
            }

        }
        public void TrateServicoSelecionado(Servicos servico)
        {
            UtilProduto.Instancia.MostreDetalhesServico(servico,false, 0, null, null, false, false);
        }

        /// <summary>
        /// Acionador do processo para Criar um serviço.
        /// </summary>
        public void CadastrarNovoServico()
        {
            // Same call as `TrateServicoSelecionado`, but with no service and the last argument
            // true.
            UtilProduto.Instancia.MostreDetalhesServico(null, false, 0, null, null, false, true);
        }

        /// <summary>
        /// Fetches page 0 for the filter and appends it to `ItensView`; `BusqueAsync` clears the
        /// list first. `ShowInfo` turns on when nothing matches.
        /// </summary>
        async Task MostreServicos(string Filtro)
        {
            try
            {
                Paginacao = 0;
                var Lista = ServicoDeProduto.Instancia.GetServicosToShow(Filtro, 0);
                await ShowNaView(Lista);
                ShowInfo = (Lista.Count == 0);
            }
            catch (Exception e)
            {
                UtilEx.MostreExTela(e);
            }
        }

        /// <summary>
        /// An empty page sets `Paginacao` to null to stop paging. `ShowInfo` is raised only when
        /// the very first page is empty, so reaching the end of later pages shows no info panel.
        /// </summary>
        async Task MostreServicos(int paginacao)
        {
            try
            {
                var Lista = ServicoDeProduto.Instancia.GetServicosToShow("", paginacao);
                if (Lista.Count.Equals(0))
                    Paginacao = null;
                ShowInfo = ((paginacao == 0) && (Lista.Count == 0));
                await ShowNaView(Lista);
            }
            catch (Exception e)
            {
                UtilEx.MostreExTela(e);
            }
        }

        /// <summary>
        /// After confirmation, marks every quote service as unsynchronized, reloads services from
        /// the web service, then shows page 0 again. On failure, it records the error and a
        /// breadcrumb, alerts the user and clears `IsBusy`.
        /// </summary>
        async void ForcaSync()
        {
            try
            {
                if (await UtilDisplayAlert.DisplayAlertYesNo("Esse processo irá recarregar todos os servicos e pode demorar. Tem Certeza que deseja continuar?", "Velnevia", "Sim", "Não"))
                {
                    await UtilProgressao.InvokeShowAsync(async () =>
                    {
                        //Antes de fazer o processamento, marcamos todos os servicos de orçamento como não sincronizados para depois.
                        ServicoDeAmbiente.ObtenhaServico().AtualizeServicosOrcamentoSincronizados(false);
                        await WebServiceServico.TaskCarregueServicosAsync();
                        Paginacao = 0;
                        await ItensView.ClearSafeAsync();
                        await MostreServicos((int)Paginacao);
                    });

                }
            }
            catch (Exception e)
            {

                UtilExcessao.TrateExcessao(e, false);
                UtilNewRelic.RecordBreadCrumb($"Class ServicoViewModel.cs | Method Exception :{e.InnerException} ");
                await UtilDisplayAlert.DisplayAlertOk("Não foi possível fazer a sincronização dos servicos. Verifique sua conexão com a internet e tente novamente");
                IsBusy = false;


            }
        }

        /// <summary>
        /// Builds every cell first and adds them with one `AddRangeAsync` call. Each cell keeps its
        /// `Servicos` object alongside the formatted title and unit value.
        /// </summary>
        async Task ShowNaView(List<Servicos> servicos)
        {
            List<CelulaGenericaViewModel> ListaValoresView = new List<CelulaGenericaViewModel>();

            foreach (Servicos S in servicos)
            {
                CelulaGenericaViewModel Cell = UtilCelula.Instancia.CrieCelulaGenerica("", UtilString.FormataNome(S.Titulo), S.ValorUnitarioFormatado, S, Enumeradores.IndicadorCellView.Go);
                ListaValoresView.Add(Cell);
            }

            await ItensView.AddRangeAsync(ListaValoresView);
        }

    }
}
