/*
 * Backs an equipment list screen: it loads pages of equipment through `ServicoDeEquipamento`,
 * turns them into cells in `Equipamentos`, and drives the tab colours, busy flag and empty-state
 * flags. The constructor only stores the context, a copy of the link filters and the optional job,
 * so `PosConstrutor` must run to start the first load. From there `Reload` calls `Search`, which
 * resets the offset and the collection, then `GetShowEquipamentosAsync` fetches from
 * `UltimoIndexCarregado`. That method keeps the active rows, and `MostreEquipamentosAsync` appends
 * them through `Getcells`, which skips duplicates. The tab commands replace the filter and reload,
 * while scan and create either search, select, create or link equipment depending on the screen
 * context.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Servicos;
using CydaTro.WebServiceSoap;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using QuaroTro.Telas.ViewModels.Interfaces;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Equipamento
{
    public class EquipamentoViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// Paging offset sent to the service. `Search` resets it to 0, and each fetch advances it
        /// by the number of rows the server returned (shown plus inactive), not by the number of
        /// cells added, since `Getcells` may still skip duplicates.
        /// </summary>
        public int UltimoIndexCarregado { get; set; }
        private bool _showInfo;

        public bool ShowInfo
        {
            get { return _showInfo; }
            set { SetProperty(ref _showInfo, value); }
        }

        private bool _ocultarTitulo;

        public bool OcultarTitulo
        {
            get { return _ocultarTitulo; }
            set { SetProperty(ref _ocultarTitulo, value); }
        }

        private bool _showEquipamentos;

        public bool ShowEquipamentos
        {
            get { return _showEquipamentos; }
            set { SetProperty(ref _showEquipamentos, value); }
        }

        private string _Titulo;

        public string Titulo
        {
            get { return _Titulo; }
            set { SetProperty(ref _Titulo, value); }
        }

        private bool _showSyncEquipamento;

        public bool ShowSyncEquipamento
        {
            get { return _showSyncEquipamento; }
            set { SetProperty(ref _showSyncEquipamento, value); }
        }

        private string _mensagemAviso;

        public string MensagemAviso
        {
            get { return _mensagemAviso; }
            set { SetProperty(ref _mensagemAviso, value); }
        }

        private bool _PermissaoVisualizar;

        public bool PermissaoVisualizar
        {
            get { return _PermissaoVisualizar; }
            set { SetProperty(ref _PermissaoVisualizar, value); }
        }

        private bool _showAddEquipamento;

        public bool showAddEquipamento
        {
            get { return _showAddEquipamento; }
            set { SetProperty(ref _showAddEquipamento, value); }
        }

        /// <summary>
        /// Set by the constructor to open the equipment detail whenever the context is not
        /// `Tarefa`; in the `Tarefa` context it is left for outside code to assign, and until then
        /// clicks and scans select nothing.
        /// </summary>
        public System.Action<EquipamentoFull> OnSelecioneEquipamento { get; set; }
        /// <summary>
        /// When assigned, a scanned code that matches no equipment is handed to it instead of being
        /// put into the search text.
        /// </summary>
        public System.Action<string> NovoEquipamento { get; set; }

        public ObservableCollection<CelulaFotoComTagViewModel> Equipamentos { get; set; }

        public NavegacaoViewModel Navegacao { get; set; }

        private string _TextoPesquisa;

        public string TextoPesquisa
        {
            get { return _TextoPesquisa; }
            set { SetProperty(ref _TextoPesquisa, value); }
        }

        private bool _showBusy;

        public bool showBusy
        {
            get { return _showBusy; }
            set { SetProperty(ref _showBusy, value); }
        }

        /// <summary>
        /// Sent to the service on every fetch. The constructor copies the caller's entries into a
        /// new list, so the `Clear` in `FiltreEquipamentos` does not empty the caller's list.
        /// </summary>
        private List<FiltroVinculoEquipamento> FiltroVinculo { get; set; }
        private Enumeradores.ContextoTelaEquipamento Contexto { get; set; }
        private long CodigoClienteTarefa { get; set; }
        private long CodigoTarefa { get; set; }
        private Tarefa Tarefa { get; set; }
        /// <summary>
        /// Each get builds a new `Command` around one private method, so bindings get a fresh
        /// instance each time they read it.
        /// </summary>
        public Command addNovoEquipamento
        {
            get
            {
                return new Command(() => CrieNovoEquipamento());
            }
        }
        public Command ForcaNovaSync
        {
            get
            {
                return new Command(() => ForcaEquipamentoSync());
            }
        }

        public Command Scan
        {
            get
            {
                return new Command(() => Scaneie());
            }
        }

        private bool _ShowFiltro;

        public bool ShowFiltro
        {
            get { return _ShowFiltro; }
            set { SetProperty(ref _ShowFiltro, value); }
        }

        public Command filtraMeu
        {
            get
            {
                return new Command(() => FiltraMeusEquipamentos());
            }
        }

        public Command filtraTodos
        {
            get
            {
                return new Command(() => FiltreEstoqueEquipamentos());
            }
        }

        public Command filtraEquipe
        {
            get
            {
                return new Command(() => FiltreEquipeEquipamentos());
            }
        }

        /// <summary>
        /// Read from the application resource dictionary on every access, so a theme change to that
        /// key shows up the next time the filter colours are set.
        /// </summary>
        private Color Roxo
        {
            get
            {
                return (Color)Application.Current.Resources["CorBaseVelnevia"];
            }
        }

        private Color Cinza
        {
            get
            {
                return (Color)Application.Current.Resources["CorPadraoSubTitulo"];
            }
        }

        private Color CinzaSeparador
        {
            get
            {
                return (Color)Application.Current.Resources["CinzaSeparador"];
            }
        }

        private Color _CorMeu;

        public Color corMeu
        {
            get { return _CorMeu; }
            set { SetProperty(ref _CorMeu, value); }
        }

        private Color _corSeparadorMeu;

        public Color corSeparadorMeu
        {
            get { return _corSeparadorMeu; }
            set { SetProperty(ref _corSeparadorMeu, value); }
        }

        /// <summary>
        /// Width of the team tab column, set by `VerificaPermissaoVisualizarEquipe`.
        /// </summary>
        private GridLength _TamanhoColuna;

        public GridLength TamanhoColuna
        {
            get { return _TamanhoColuna; }
            set { SetProperty(ref _TamanhoColuna, value); }
        }

        private Color _corEmEstoque;

        public Color corEmEstoque
        {
            get { return _corEmEstoque; }
            set { SetProperty(ref _corEmEstoque, value); }
        }

        private Color _corSeparadorEmEstoque;

        public Color corSeparadorEmEstoque
        {
            get { return _corSeparadorEmEstoque; }
            set { SetProperty(ref _corSeparadorEmEstoque, value); }
        }

        private Color _corEquipe;

        public Color corEquipe
        {
            get { return _corEquipe; }
            set { SetProperty(ref _corEquipe, value); }
        }

        private Color _corSeparadorEquipe;

        public Color corSeparadorEquipe
        {
            get { return _corSeparadorEquipe; }
            set { SetProperty(ref _corSeparadorEquipe, value); }
        }

        private void FiltraMeusEquipamentos()
        {
            // The own-equipment tab keys the filter on the logged-in user's code.
            FiltreEquipamentos(new FiltroVinculoEquipamento()
            {
                Vinculo = Enumeradores.VinculoEquipamento.Colaborador,
                ChaveVinculo = UtilAmbiente.UserLogado.Codigo
            }, false);
        }

        /// <summary>
        /// Compares the user type as an int, so every type numbered at or above `Administrador`
        /// gets the team tab at star width. Lower types get `Auto` width, which sizes the column to
        /// its content.
        /// </summary>
        private void VerificaPermissaoVisualizarEquipe()
        {
            if (UtilAmbiente.UserLogado.TipoUsuario >= (int)Enumeradores.TipoUsuario.Administrador)
            {
                PermissaoVisualizar = true;
                TamanhoColuna = new GridLength(1, GridUnitType.Star);
            }
            else
            {
                TamanhoColuna = new GridLength(0, GridUnitType.Auto);
                PermissaoVisualizar = false;
            }
        }

        private void FiltreEstoqueEquipamentos()
        {
            // The stock and team tabs set no `ChaveVinculo`, so it keeps the value
            // `FiltroVinculoEquipamento` gives it by default.
            FiltreEquipamentos(new FiltroVinculoEquipamento()
            {
                Vinculo = Enumeradores.VinculoEquipamento.Base,
            }, false);
        }

        private void FiltreEquipeEquipamentos()
        {
            FiltreEquipamentos(new FiltroVinculoEquipamento()
            {
                Vinculo = Enumeradores.VinculoEquipamento.OutroColaborador,
            }, false);
        }

        /// <summary>
        /// Paints all three tabs grey, then paints the tab for the filter's link type purple, with
        /// its separator following the text colour. A link type other than the three tabs, such as
        /// `Cliente`, leaves every tab grey. With `ApenasSetaCores` true it only paints; the
        /// constructor uses this so the initial tab matches the given filter without loading data
        /// before `PosConstrutor`.
        /// </summary>
        private void FiltreEquipamentos(FiltroVinculoEquipamento filtro, bool ApenasSetaCores)
        {
            corMeu = Cinza;
            corSeparadorMeu = CinzaSeparador;
            corEmEstoque = Cinza;
            corSeparadorEmEstoque = CinzaSeparador;
            corEquipe = Cinza;
            corSeparadorEquipe = CinzaSeparador;

            switch (filtro.Vinculo)
            {
                case Enumeradores.VinculoEquipamento.Colaborador:
                    corMeu = Roxo;
                    corSeparadorMeu = corMeu;
                    break;
                case Enumeradores.VinculoEquipamento.Base:
                    corEmEstoque = Roxo;
                    corSeparadorEmEstoque = corEmEstoque;
                    break;
                case Enumeradores.VinculoEquipamento.OutroColaborador:
                    corEquipe = Roxo;
                    corSeparadorEquipe = corEquipe;
                    break;
            }
            if (!ApenasSetaCores)
            {
                // After a tab tap the list holds exactly this one filter, so any extra filters
                // passed to the constructor are dropped.
                FiltroVinculo.Clear();
                FiltroVinculo.Add(filtro);

                Reload(Enumeradores.Reload.Equipamento, null);
            }
        }

        /// <summary>
        /// Must be called after construction, and after `Navegacao` is assigned if the second
        /// button should be disabled, because the constructor never loads data.
        /// </summary>
        public void PosConstrutor()
        {
            VerificaPermissaoVisualizarEquipe();
            Navegacao?.DesabiliteSegundoBotao();
            Reload(Enumeradores.Reload.Equipamento, null);
        }

        /// <summary>
        /// Only `Equipamento` triggers work; any other value does nothing.
        /// </summary>
        public void Reload(Enumeradores.Reload reload, object o = null)
        {
            switch (reload)
            {
                case Enumeradores.Reload.Equipamento:
                    // A reload always searches with empty text, whatever `TextoPesquisa` holds.
                    Search("");
                    break;
            }
        }

        /// <summary>
        /// `async void`, so callers cannot await it and `Reload` returns before the list is filled.
        /// The offset and collection are reset before fetching, so the new result starts at the
        /// first page. `showBusy` stays true until the page is shown or an error is handled.
        /// </summary>
        public async void Search(string texto = "")
        {
            try
            {
                showBusy = true;
                UltimoIndexCarregado = 0;
                await Equipamentos.ClearSafeAsync();
                await GetShowEquipamentosAsync(texto);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
            finally
            {
                showBusy = false;
            }
        }

        /// <summary>
        /// Appends to the current collection without resetting anything, so repeated calls page
        /// forward from `UltimoIndexCarregado`. `ShowInfo` is cleared first so the empty message is
        /// hidden while loading. Errors here are shown through `UtilEx` and not rethrown, so
        /// `Search`'s handler does not see them.
        /// </summary>
        public async Task GetShowEquipamentosAsync(string textoBusca = "")
        {
            ShowInfo = false;
            ShowEquipamentos = true;

            try
            {
                // Inactive rows are dropped after the server call, so a page can hold fewer rows
                // than were fetched, and the offset is moved past the dropped ones too.
                List<EquipamentoFull> EquipamentosPagina = ServicoDeEquipamento.Instancia.GetEquipamentosPorVinculo(FiltroVinculo, UltimoIndexCarregado, textoBusca, CodigoTarefa);
                // Sorting by name happens inside one page only, so order across pages follows
                // whatever order the server pages in.
                List<EquipamentoFull> EquipamentosOrdenados = EquipamentosPagina.Where(w => w.Equipamento.Ativo == true).OrderBy(x => x.Equipamento.Nome).ToList();
                await MostreEquipamentosAsync(EquipamentosOrdenados);
                // Example: 20 rows fetched with 3 inactive; `MostreEquipamentosAsync` adds 17 and
                // this line adds 3, moving the offset by 20.
                UltimoIndexCarregado += EquipamentosPagina.Count - EquipamentosOrdenados.Count;
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// A non-empty page is appended and advances the offset by its full count. An empty page
        /// turns on the empty state only when nothing is listed yet, so running out of pages keeps
        /// earlier rows visible.
        /// </summary>
        private async Task MostreEquipamentosAsync(List<EquipamentoFull> equipamentos)
        {
            if (equipamentos.Any())
            {
                await Equipamentos.AddRangeAsync(Getcells(equipamentos));
                UltimoIndexCarregado += equipamentos.Count;
                ShowInfo = false;
                ShowEquipamentos = true;
            }
            else
            {
                if (!Equipamentos.Any())
                {
                    ShowInfo = true;
                    ShowEquipamentos = false;
                }
            }
        }

        /// <summary>
        /// In the `Home` context `filtrovinculo.First()` throws when the list is empty, and
        /// `AddRange` throws when it is null. The first filter picks the highlighted tab.
        /// </summary>
        public EquipamentoViewModel(Enumeradores.ContextoTelaEquipamento contexto, List<FiltroVinculoEquipamento> filtrovinculo, long codigoCliente = 0, long codigoTarefa = 0, Tarefa tarefa = null)
        {
            Contexto = contexto;
            CodigoClienteTarefa = codigoCliente;
            CodigoTarefa = codigoTarefa;
            if (tarefa != null)
            {
                Tarefa = new Tarefa();
                Tarefa = tarefa;
            }
            Equipamentos = new ObservableCollection<CelulaFotoComTagViewModel>();

            FiltroVinculo = new List<FiltroVinculoEquipamento>();
            FiltroVinculo.AddRange(filtrovinculo);

            // Outside a job, tapping an item opens its detail and the full-sync button is shown.
            if (contexto != Enumeradores.ContextoTelaEquipamento.Tarefa)
            {
                OnSelecioneEquipamento = (eqFull) =>
                {
                    UtilEquipamento.Intancia.ShowEquipamento(eqFull);
                };

                ShowSyncEquipamento = true;
            }

            Titulo = contexto == Enumeradores.ContextoTelaEquipamento.Tarefa ? "Escolha" : "Equipamentos";
            // Adding is offered on the home screen, or inside a job only when a `Tarefa` was
            // given, because a created item is then linked to that job.
            showAddEquipamento = contexto == Enumeradores.ContextoTelaEquipamento.Home || ((contexto == Enumeradores.ContextoTelaEquipamento.Tarefa) && (tarefa != null));
            ShowFiltro = contexto == Enumeradores.ContextoTelaEquipamento.Home;
            if (contexto == Enumeradores.ContextoTelaEquipamento.Home)
                FiltreEquipamentos(filtrovinculo.First(), true);
        }

        /// <summary>
        /// An empty or cancelled scan does nothing. The lookup takes the text by ref, so what later
        /// goes into `TextoPesquisa` is whatever the call leaves in it. Setting `TextoPesquisa`
        /// only updates the property; this class does not run `Search` from it.
        /// </summary>
        private async void Scaneie()
        {
            string textoQRCode = await UtilEquipamento.Intancia.ScanEquipamento();

            if (!string.IsNullOrEmpty(textoQRCode))
            {
                var equipamentoFull = ServicoDeEquipamento.Instancia.GetEquipamentoByQrcodeIdentificador(ref textoQRCode);
                if (equipamentoFull != null)
                {
                    // A match is an equipment whose link type and key both equal one current
                    // filter. Such equipment is already in this list's scope, so it is searched
                    // for instead of selected.
                    if (FiltroVinculo.Any(X => X.Vinculo == equipamentoFull.Equipamento.Vinculo && X.ChaveVinculo == equipamentoFull.Equipamento.CodigoEntidadeVinculado))
                    {
                        TextoPesquisa = textoQRCode;
                    }
                    else if (Contexto == Enumeradores.ContextoTelaEquipamento.Tarefa)
                    {
                        OnSelecioneEquipamento?.Invoke(equipamentoFull);
                    }
                    else
                    {
                        TextoPesquisa = textoQRCode;
                    }
                    return;
                }
                else
                {
                    // Unknown code: a registered `NovoEquipamento` handler takes it; otherwise it
                    // becomes the search text.
                    if (NovoEquipamento != null)
                    {
                        NovoEquipamento?.Invoke(textoQRCode);
                        return;
                    }

                    TextoPesquisa = textoQRCode;
                }

            }
        }

        /// <summary>
        /// After confirmation, it resets the stored last equipment id to 0 and reloads all
        /// equipment from the web service. It then appends a page without clearing the collection,
        /// so `Getcells` skips rows already shown and paging continues from the current offset.
        /// </summary>
        private async void ForcaEquipamentoSync()
        {
            if (await UtilDisplayAlert.DisplayAlertYesNo("Esse processo irá recarregar todos os equipamentos e pode demorar. Tem Certeza que deseja continuar?", "Velnevia", "Sim", "Não"))
            {
                await UtilProgressao.InvokeShowAsync(async () =>
                {
                    ServicoDeAmbiente.ObtenhaServico().AtualizeUltimoIdAbsEquipamentoFromServer(0);
                    await WebServiceEquipamento.CarregueEquipamentosAsync(null, true);
                    await GetShowEquipamentosAsync("");
                });
            }
        }

        private async void CrieNovoEquipamento()
        {
            // Inside a job with a known client, the new equipment is pre-linked to that client and
            // then moved into the job. Every other case opens a blank creation with no follow-up.
            if (Contexto == Enumeradores.ContextoTelaEquipamento.Tarefa && CodigoClienteTarefa != 0)
            {
                var novoEquipamento = new CydaTro.Objetos.Equipamentos.Equipamento
                {
                    Vinculo = Enumeradores.VinculoEquipamento.Cliente,
                    CodigoEntidadeVinculado = CodigoClienteTarefa
                };
                var equipamento = await UtilEquipamento.Intancia.NovoEquipamento(novoEquipamento, true);
                var equipamentoFull = new EquipamentoFull()
                {
                    Equipamento = equipamento
                };

                // A null result from NovoEquipamento means nothing was created, so nothing is
                // added to the job.
                if (equipamento == null)
                    return;

                AddNovoEquipamentoTask(equipamentoFull);
            }
            else
            {
                await UtilEquipamento.Intancia.NovoEquipamento(null, false);
            }
        }

        /// <summary>
        /// Records the action in the trace before asking the service to move the equipment into the
        /// stored `Tarefa`.
        /// </summary>
        private void AddNovoEquipamentoTask(EquipamentoFull equipamento)
        {
            UtilTrace.Instancia.TraceAcao("Tarefa/Equipamentos/Add equipamento a tarefa");
            ServicoDeEquipamento.Instancia.MovimenteEquipamento(Enumeradores.MovimentacaoEquipamento.AdicionarTarefa, equipamento.Equipamento, Tarefa);
        }

        /// <summary>
        /// A null item, such as a tap with nothing bound, is ignored.
        /// </summary>
        public void ExecuteAcaoDoClique(EquipamentoFull equipamentoDaLista)
        {
            if (equipamentoDaLista == null)
                return;

            OnSelecioneEquipamento?.Invoke(equipamentoDaLista);
        }

        /// <summary>
        /// Skips any item whose `CodigoApp` or `Codigo` equals that of a cell already listed or one
        /// built earlier in this batch. Example: a page holding two items with `Codigo` 5 yields
        /// one cell, and yields none if code 5 is already on screen.
        /// </summary>
        private List<CelulaFotoComTagViewModel> Getcells(List<EquipamentoFull> equipamentos)
        {
            List<CelulaFotoComTagViewModel> cells = new List<CelulaFotoComTagViewModel>();

            foreach (EquipamentoFull Item in equipamentos)
            {
                if (!Equipamentos.Any(x => (x.Objeto as EquipamentoFull).Equipamento.CodigoApp == Item.Equipamento.CodigoApp)
                    && !Equipamentos.Any(x => (x.Objeto as EquipamentoFull).Equipamento.Codigo == Item.Equipamento.Codigo)
                    && !cells.Any(x => (x.Objeto as EquipamentoFull).Equipamento.CodigoApp == Item.Equipamento.CodigoApp)
                    && !cells.Any(x => (x.Objeto as EquipamentoFull).Equipamento.Codigo == Item.Equipamento.Codigo))
                {
                    var EquipamentoCell = UtilCelula.Instancia.EquipamentoToCell(Item);

                    cells.Add(EquipamentoCell);
                }
            }

            return cells;
        }
    }
}
