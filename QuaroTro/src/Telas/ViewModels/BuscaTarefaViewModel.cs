/*
 * A view model for a task search screen that switches between a filter mode and a result mode. In
 * filter mode the user types text and toggles five status buttons, and each toggle keeps a flag,
 * the button's colours and the Filtros list in step. The navigation bar's second button runs
 * LimpeOuPesquise, which uses ehPesquisa to either search or clear back to filter mode. A search
 * asks the task service once for all matches, groups them into pages of 15 in memory, and
 * RefreshTarefas appends one page per call on a background task until a short page arrives.
 */
using QuaroTro.Util;
using QuaroTro.Telas.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using QuaroTro.Telas.Views.Agenda;
using QuaroTro.Telas.ViewModels.Agenda;
using System.Linq;

namespace QuaroTro.Telas.ViewModels
{
    public class BuscaTarefaViewModel : BaseViewModel, Interfaces.INavegacaoView
    {
        private bool _ShowExplicacao = false;
        private String _TextoPesquisa;
        private bool _ShowFiltro;
        private Color _CorBkEmExecucao;
        private Color _CorTxtEmExecucao;
        private Color _CorBkFinalizadas;
        private Color _CorTxtFinalizadas;
        private Color _CorBkNaoFinalizadas;
        private Color _CorTxtNaoFinalizadas;
        private Color _CorBkPendentes;
        private Color _CorTxtPendentes;
        private bool _MostraView;
        private Color _CorTxtEmPausa;
        private Color _CorBkEmPausa;
        /// <summary>
        /// Selection flags for the five status buttons; each one matches whether its enum value is
        /// in Filtros and which colour pair its button shows.
        /// </summary>
        private bool _onSelEmPausa;
        private bool _onSelPendentes;
        private bool _onSelNaoFinalizadas;
        private bool _onSelFinalizadas;
        private bool _onSelEmExecucao;
        private bool _ShowResultado;
        private bool _MostraFiltrosResultado;
        private bool _isVisibileFiltro01;
        private string _txtFiltro01;
        private bool _isVisibileFiltro02;
        private string _txtFiltro02;
        private bool _isVisibileFiltro03;
        private string _txtFiltro03;
        private bool _isVisibileFiltro04;
        private string _txtFiltro04;
        private bool _isVisibileFiltro05;
        private string _txtFiltro05;
        /// <summary>
        /// True while a page load runs; it stops overlapping loads in RefreshTarefas and makes
        /// LimpeOuPesquise ignore taps.
        /// </summary>
        private bool _isRefreshViewTasks;
        /// <summary>
        /// Turned off once a page with fewer than 15 cells arrives, so later RefreshTarefas calls
        /// do nothing until ConfigureParaResultado turns it back on.
        /// </summary>
        private bool _HabilitaPaginacaoView = false;
        private bool _MostraAlertaNaoEncontrado = false;
        /// <summary>
        /// StartTela is not awaited, so the constructor can return before ConfigureParaFiltro has
        /// finished; any exception is caught and shown inside StartTela.
        /// </summary>
        public BuscaTarefaViewModel() {
            /* Chamada e configuração do Layout pois algumas variáveis são chamadas em ordem aleátorio pela modelagem da tela (binding) nesse caso sendo necess
             * ario fazer uma chamada de inicialização para construir objetos sem que o layout fique null
             */
            StartTela();
        }
        /// <summary>
        /// Both collections are created before ConfigureParaFiltro so that its clears, and the
        /// toggle handlers that write to Filtros, find non-null objects.
        /// </summary>
        private async Task StartTela() {
            try {
                Filtros = new List<Enumeradores.FiltroTarefasApp>();
                ItensTarefa = new ObservableCollection<CelulaTarefaViewModel>();
                await ConfigureParaFiltro();
            } catch ( Exception e ) {
                e.MostreExTela();
            }
        }
        /// <summary>
        /// Reads Navegacao without a null check, so it must be called after Navegacao is assigned;
        /// the button label starts as "Pesquisar" to match filter mode.
        /// </summary>
        public void PosConstrutor() {
            SetTextoNavegacaoDireito("Pesquisar");
            this.Navegacao.SegundoBotao = new Command(LimpeOuPesquise);
        }
        /// <summary>
        /// True in filter mode, where the button reads "Pesquisar", and false in result mode, where
        /// it reads "Limpar"; ConfigureParaFiltro and ConfigureParaResultado set it.
        /// </summary>
        private bool ehPesquisa { get; set; }

        //Limpa e retorna para a tela de busca ou efetua a pesquisa
        private async void LimpeOuPesquise() {
            //Verificação sobre pesquisando
            if ( !isRefreshViewTasks ) {
                // Pesquise does nothing when there is no text and no filter, so in that case the
                // screen stays in filter mode and ehPesquisa stays true.
                if ( ehPesquisa ) {
                    this.Pesquise();
                } else {
                    await this.LimpePesquisa();
                }
            }
        }
        /// <summary>
        /// Reads the theme colour from the application resources, which must contain the key
        /// "CorBaseVelnevia".
        /// </summary>
        private Color RoxoVelnevia => (Color) Application.Current.Resources["CorBaseVelnevia"];
        /// <summary>
        /// Resets the screen to filter mode: every status button returns to the unselected colours
        /// (white background, theme-coloured text), every flag is cleared, and the results and
        /// filters are emptied.
        /// </summary>
        private async Task ConfigureParaFiltro() {
            this.ShowExplicacao = true;
            this.ShowFiltro = true;
            this.ShowResultado = false;
            this.TextoPesquisa = "";
            this.CorBkEmExecucao = Color.White;
            this.CorTxtEmExecucao = RoxoVelnevia;
            this.CorBkFinalizadas = Color.White;
            this.CorTxtFinalizadas = RoxoVelnevia;
            this.CorBkNaoFinalizadas = Color.White;
            this.CorTxtNaoFinalizadas = RoxoVelnevia;
            this.CorBkPendentes = Color.White;
            this.CorTxtPendentes = RoxoVelnevia;
            this.CorBkEmPausa = Color.White;
            this.CorTxtEmPausa = RoxoVelnevia;
            this._onSelEmExecucao = false;
            this._onSelFinalizadas = false;
            this._onSelNaoFinalizadas = false;
            this._onSelPendentes = false;
            this._onSelEmPausa = false;
            await this.ItensTarefa?.ClearSafeAsync();
            this.Filtros?.Clear();

            // Dropping the cache makes the next search call the service again instead of reusing
            // pages from the previous search.
            this.CelulasTarefaEmMemoria = null;

            SetTextoNavegacaoDireito("Pesquisar");
            this.ehPesquisa = true;
            this.MostraView = true;
        }
        /// <summary>
        /// Switches to result mode. All five filter chips are hidden first, then
        /// MostraFiltrosAplicados shows one chip per chosen filter; paging restarts at page 0 so
        /// the load that Pesquise starts fetches the first page.
        /// </summary>
        private void ConfigureParaResultado() {
            this.ShowExplicacao = false;
            this.ShowFiltro = false;
            this.ShowResultado = true;
            this.MostraFiltrosResultado = this.Filtros.Count > 0;
            this.isVisibileFiltro01 = false;
            this.isVisibileFiltro02 = false;
            this.isVisibileFiltro03 = false;
            this.isVisibileFiltro04 = false;
            this.isVisibileFiltro05 = false;
            this.HabilitaPaginacaoListView = true;
            this.MostraAlertaNaoEncontrado = false;

            this.Paginacao = 0;

            MostraFiltrosAplicados();
            SetTextoNavegacaoDireito("Limpar");
            ehPesquisa = false;
        }
        private void SetTextoNavegacaoDireito(string Texto) {
            if ( this.Navegacao != null )
                this.Navegacao.TextoSegundoBotao = Texto;
        }
        /// <summary>
        /// Fills chip slots in the order the filters were chosen: choosing Pendentes and then
        /// EmPausa gives chip 1 "pendentes" and chip 2 "em pausa". The toggles allow at most five
        /// distinct values, which matches the five slots.
        /// </summary>
        private void MostraFiltrosAplicados() {
            int Count = 0;
            foreach (Enumeradores.FiltroTarefasApp F in this.Filtros) {
                Count++;
                if ( Count == 1 ) {
                    this.isVisibileFiltro01 = true;
                    this.txtFiltro01 = ObtenhaTextoByFiltro(F);
                }
                if ( Count == 2 ) {
                    this.isVisibileFiltro02 = true;
                    this.txtFiltro02 = ObtenhaTextoByFiltro(F);
                }
                if ( Count == 3 ) {
                    this.isVisibileFiltro03 = true;
                    this.txtFiltro03 = ObtenhaTextoByFiltro(F);
                }
                if ( Count == 4 ) {
                    this.isVisibileFiltro04 = true;
                    this.txtFiltro04 = ObtenhaTextoByFiltro(F);
                }
                if ( Count == 5 ) {
                    this.isVisibileFiltro05 = true;
                    this.txtFiltro05 = ObtenhaTextoByFiltro(F);
                }
            }
        }
        /// <summary>
        /// Holds no duplicates because each toggle removes its value before it may add it again;
        /// the order is the order of selection, and the whole list goes to the service query.
        /// </summary>
        private List<Enumeradores.FiltroTarefasApp> Filtros { get; set; }
        public ObservableCollection<CelulaTarefaViewModel> ItensTarefa { get; set; }
        public bool ShowExplicacao {
            get => _ShowExplicacao;
            set => SetProperty(ref _ShowExplicacao, value);
        }

        public String TextoPesquisa {
            get => _TextoPesquisa;
            set => SetProperty(ref _TextoPesquisa, value);
        }

        public bool ShowFiltro {
            get => _ShowFiltro;
            set => SetProperty(ref _ShowFiltro, value);
        }

        public Color CorBkEmExecucao {
            get => _CorBkEmExecucao;
            set => SetProperty(ref _CorBkEmExecucao, value);
        }

        public Color CorTxtEmExecucao {
            get => _CorTxtEmExecucao;
            set => SetProperty(ref _CorTxtEmExecucao, value);
        }

        public Color CorBkFinalizadas {
            get => _CorBkFinalizadas;
            set => SetProperty(ref _CorBkFinalizadas, value);
        }

        public Color CorTxtFinalizadas {
            get => _CorTxtFinalizadas;
            set => SetProperty(ref _CorTxtFinalizadas, value);
        }

        public Color CorBkNaoFinalizadas {
            get => _CorBkNaoFinalizadas;
            set => SetProperty(ref _CorBkNaoFinalizadas, value);
        }

        public Color CorTxtNaoFinalizadas {
            get => _CorTxtNaoFinalizadas;
            set => SetProperty(ref _CorTxtNaoFinalizadas, value);
        }

        public Color CorBkPendentes {
            get => _CorBkPendentes;
            set => SetProperty(ref _CorBkPendentes, value);
        }

        public Color CorTxtPendentes {
            get => _CorTxtPendentes;
            set => SetProperty(ref _CorTxtPendentes, value);
        }

        public bool MostraView {
            get => _MostraView;
            set => SetProperty(ref _MostraView, value);
        }

        public Color CorTxtEmPausa {
            get => _CorTxtEmPausa;
            set => SetProperty(ref _CorTxtEmPausa, value);
        }

        public Color CorBkEmPausa {
            get => _CorBkEmPausa;
            set => SetProperty(ref _CorBkEmPausa, value);
        }

        /// <summary>
        /// Each read builds a new Command bound to the matching toggle handler.
        /// </summary>
        public Command ToqueExecucao => new Command(onSelEmExecucao);
        public Command ToqueFinalizadas => new Command(onSelFinalizadas);
        public Command ToqueNaoFinalizadas => new Command(onSelNaoFinalizadas);
        public Command ToquePendentes => new Command(onSelPendentes);
        public Command ToqueEmPausa => new Command(onSelEmPausa);

        /// <summary>
        /// Selecting swaps the colours to a theme background with white text; selecting again
        /// restores white with theme text.
        /// </summary>
        private void onSelEmPausa() {
            _onSelEmPausa = !_onSelEmPausa;

            CorBkEmPausa = _onSelEmPausa ? RoxoVelnevia : Color.White;
            CorTxtEmPausa = _onSelEmPausa ? Color.White : RoxoVelnevia;

            // Removing before adding means the list can never hold EmPausa twice, and a value
            // chosen again moves to the end, which changes its chip position.
            if ( Filtros.Contains(Enumeradores.FiltroTarefasApp.EmPausa) )
                Filtros.Remove(Enumeradores.FiltroTarefasApp.EmPausa);

            if ( _onSelEmPausa )
                Filtros.Add(Enumeradores.FiltroTarefasApp.EmPausa);
        }

        /// <summary>
        /// Same toggle pattern as onSelEmPausa, for Pendentes.
        /// </summary>
        private void onSelPendentes() {
            _onSelPendentes = !_onSelPendentes;

            CorBkPendentes = _onSelPendentes ? RoxoVelnevia : Color.White;
            CorTxtPendentes = _onSelPendentes ? Color.White : RoxoVelnevia;

            if ( Filtros.Contains(Enumeradores.FiltroTarefasApp.Pendentes) )
                Filtros.Remove(Enumeradores.FiltroTarefasApp.Pendentes);

            if ( _onSelPendentes )
                Filtros.Add(Enumeradores.FiltroTarefasApp.Pendentes);
        }

        /// <summary>
        /// Maps each filter to the lowercase label shown on its chip; any other enum value throws
        /// ApplicationException, so a new filter value needs a case here.
        /// </summary>
        private string ObtenhaTextoByFiltro(Enumeradores.FiltroTarefasApp F) {
            switch ( F ) {
                case Enumeradores.FiltroTarefasApp.EmExecucao:
                    return "em execução";
                case Enumeradores.FiltroTarefasApp.Finalizadas:
                    return "finalizadas";
                case Enumeradores.FiltroTarefasApp.NaoFinalizadas:
                    return "não finalizadas";
                case Enumeradores.FiltroTarefasApp.Pendentes:
                    return "pendentes";
                case Enumeradores.FiltroTarefasApp.EmPausa:
                    return "em pausa";
                default:
                    throw new ApplicationException("texto não implementado para este tipo " + F.ToString());
            }
        }

        /// <summary>
        /// Assigned from outside; PosConstrutor needs it set, while SetTextoNavegacaoDireito skips
        /// the update when it is null.
        /// </summary>
        public NavegacaoViewModel Navegacao { get; set; }

        /// <summary>
        /// Same toggle pattern as onSelEmPausa, for NaoFinalizadas.
        /// </summary>
        private void onSelNaoFinalizadas() {
            _onSelNaoFinalizadas = !_onSelNaoFinalizadas;

            CorBkNaoFinalizadas = _onSelNaoFinalizadas ? RoxoVelnevia : Color.White;
            CorTxtNaoFinalizadas = _onSelNaoFinalizadas ? Color.White : RoxoVelnevia;

            if ( Filtros.Contains(Enumeradores.FiltroTarefasApp.NaoFinalizadas) )
                Filtros.Remove(Enumeradores.FiltroTarefasApp.NaoFinalizadas);

            if ( _onSelNaoFinalizadas )
                Filtros.Add(Enumeradores.FiltroTarefasApp.NaoFinalizadas);
        }

        /// <summary>
        /// Same toggle pattern as onSelEmPausa, for Finalizadas.
        /// </summary>
        private void onSelFinalizadas() {
            _onSelFinalizadas = !_onSelFinalizadas;

            CorBkFinalizadas = _onSelFinalizadas ? RoxoVelnevia : Color.White ;
            CorTxtFinalizadas = _onSelFinalizadas ? Color.White : RoxoVelnevia;

            if ( Filtros.Contains(Enumeradores.FiltroTarefasApp.Finalizadas) )
                Filtros.Remove(Enumeradores.FiltroTarefasApp.Finalizadas);

            if ( _onSelFinalizadas )
                Filtros.Add(Enumeradores.FiltroTarefasApp.Finalizadas);
        }

        /// <summary>
        /// Same toggle pattern as onSelEmPausa, for EmExecucao.
        /// </summary>
        private void onSelEmExecucao() {
            _onSelEmExecucao = !_onSelEmExecucao;

            this.CorBkEmExecucao = _onSelEmExecucao ? RoxoVelnevia : Color.White;
            this.CorTxtEmExecucao = _onSelEmExecucao ? Color.White : RoxoVelnevia;

            if ( Filtros.Contains(Enumeradores.FiltroTarefasApp.EmExecucao) )
                Filtros.Remove(Enumeradores.FiltroTarefasApp.EmExecucao);

            if ( _onSelEmExecucao ) 
                Filtros.Add(Enumeradores.FiltroTarefasApp.EmExecucao);
        }

        public bool ShowResultado {
            get => _ShowResultado;
            set => SetProperty(ref _ShowResultado, value);
        }

        public bool MostraFiltrosResultado {
            get => _MostraFiltrosResultado;
            set => SetProperty(ref _MostraFiltrosResultado, value);
        }

        public bool isVisibileFiltro01 {
            get => _isVisibileFiltro01;
            set => SetProperty(ref _isVisibileFiltro01, value);
        }

        public string txtFiltro01 {
            get => _txtFiltro01;
            set => SetProperty(ref _txtFiltro01, value);
        }

        public bool isVisibileFiltro02 {
            get => _isVisibileFiltro02;
            set => SetProperty(ref _isVisibileFiltro02, value);
        }

        public string txtFiltro02 {
            get => _txtFiltro02;
            set => SetProperty(ref _txtFiltro02, value);
        }

        public bool isVisibileFiltro03 {
            get => _isVisibileFiltro03;
            set => SetProperty(ref _isVisibileFiltro03, value);
        }

        public string txtFiltro03 {
            get => _txtFiltro03;
            set => SetProperty(ref _txtFiltro03, value);
        }

        public bool isVisibileFiltro04 {
            get => _isVisibileFiltro04;
            set => SetProperty(ref _isVisibileFiltro04, value);
        }

        public string txtFiltro04 {
            get => _txtFiltro04;
            set => SetProperty(ref _txtFiltro04, value);
        }

        public bool isVisibileFiltro05 {
            get => _isVisibileFiltro05;
            set => SetProperty(ref _isVisibileFiltro05, value);
        }

        public string txtFiltro05 {
            get => _txtFiltro05;
            set => SetProperty(ref _txtFiltro05, value);
        }

        /// <summary>
        /// Pesquise runs this once to load page 0; later runs append the following pages.
        /// </summary>
        public Command RefreshTasks => new Command(RefreshTarefas);

        public bool isRefreshViewTasks {
            get => _isRefreshViewTasks;
            set => SetProperty(ref _isRefreshViewTasks, value);
        }

        public bool HabilitaPaginacaoListView {
            get => _HabilitaPaginacaoView;
            set => SetProperty(ref _HabilitaPaginacaoView, value);
        }

        public bool MostraAlertaNaoEncontrado {
            get => _MostraAlertaNaoEncontrado;
            set => SetProperty(ref _MostraAlertaNaoEncontrado, value);
        }

        /// <summary>
        /// Index of the next page to fetch from CelulasTarefaEmMemoria; it is incremented after
        /// each fetch and reset to 0 by ConfigureParaResultado.
        /// </summary>
        public int Paginacao { get; set; } = 0;
        /// <summary>
        /// Compares by Tarefa.CodigoInterno with the last cell shown and returns true when the list
        /// is empty.
        /// </summary>
        public bool ehUltimoItemListView(CelulaTarefaViewModel C) {
            if ( this.ItensTarefa.Count > 0 ) {
                CelulaTarefaViewModel UltimoItem = ItensTarefa[ItensTarefa.Count - 1];
                return C.Tarefa.CodigoInterno.Equals(UltimoItem.Tarefa.CodigoInterno);
            }
            else return true;
        }

        /// <summary>
        /// Runs only when no load is in progress and paging is still on. The work runs through
        /// Task.Run, so the caller returns at once. With 32 matches the calls return 15, 15 and
        /// then 2 cells, and paging switches off after the third; with exactly 30 the third call
        /// returns an empty page, which also switches paging off.
        /// </summary>
        private void RefreshTarefas() {
            if ( !isRefreshViewTasks && this.HabilitaPaginacaoListView ) {
                isRefreshViewTasks = true;
                Task.Run(async () => {
                    await Task.Delay(500); //Delay devido a duração da animação
                    try {
                        List<CelulaTarefaViewModel> LTarefa = await this.ObtenhaCelulasByPaginacao();
                        Paginacao++;
                        this.HabilitaPaginacaoListView = LTarefa.Count >= 15;
                        if ( LTarefa.Count > 0 ) {
                            foreach ( CelulaTarefaViewModel C in LTarefa )
                                await this.ItensTarefa.AddSafeAsync(C);
                        }
                        else this.MostraAlertaNaoEncontrado = this.ItensTarefa.Count.Equals(0);

                        // The result view is hidden exactly when the not-found alert is shown.
                        this.MostraView = !this.MostraAlertaNaoEncontrado;
                    } catch ( Exception e ) {
                        e.MostreExTela();
                    } finally {
                        // Cleared even after an error, so later loads and the navigation button
                        // work again.
                        this.isRefreshViewTasks = false;
                    }
                });
            }
        }

        /// <summary>
        /// Maps a page index to its cells, 15 per page except possibly the last one; it is null
        /// until the first load after a reset.
        /// </summary>
        private Dictionary<int,List<CelulaTarefaViewModel> > CelulasTarefaEmMemoria { get; set; }

        /// <summary>
        /// The null check makes the service query run once per search; every later page is served
        /// from this dictionary.
        /// </summary>
        private async Task CarregueTodasCelulasTarefa() {
            if ( CelulasTarefaEmMemoria == null ) {
                List<CydaTro.Objetos.Tarefa> Tasks = await CydaTro.Servicos.ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasByBusca(TextoPesquisa, Filtros);
                CelulasTarefaEmMemoria = new Dictionary<int, List<CelulaTarefaViewModel>>();
                int Count = 0;

                // Fallback lookup by code: if the text search finds nothing and the trimmed text
                // parses as Int64 with at least 3 characters, tasks are fetched by that number.
                // For example " 123 " queries code 123, while "12" is skipped; errors are handled
                // by UtilExcessao and leave the empty list.
                if ( Tasks.Count == 0 ) {
                    try {
                        long ParsedLong = 0;
                        if ( ( Int64.TryParse(TextoPesquisa.Trim(), out ParsedLong) ) && ( TextoPesquisa.Trim().Length >= 3 ) ) {
                            Tasks = await CydaTro.Servicos.ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasPorFiltroCodigo(ParsedLong);
                        }
                    }
                    catch ( Exception e ) {
                        UtilExcessao.TrateExcessao(e, false);
                    }
                }

                // Count moves to a new page only after the current one reaches 15, and a page's
                // key is added only when a task goes into it. So 16 tasks give page 0 with 15
                // cells and page 1 with 1, and there is never an empty trailing page.
                foreach (CydaTro.Objetos.Tarefa T in Tasks) {
                    if ( !CelulasTarefaEmMemoria.ContainsKey(Count) )
                        CelulasTarefaEmMemoria.Add(Count, new List<CelulaTarefaViewModel>());

                    CelulasTarefaEmMemoria[Count].Add(new CelulaTarefaViewModel(T, true));

                    if ( CelulasTarefaEmMemoria[Count].Count >= 15 )
                        Count++;
                }
            }
        }

        /// <summary>
        /// Past the last page it returns an empty list, which RefreshTarefas reads as the end of
        /// the results.
        /// </summary>
        private async Task<List<CelulaTarefaViewModel>> ObtenhaCelulasByPaginacao() {
            await this.CarregueTodasCelulasTarefa();
            if ( CelulasTarefaEmMemoria.ContainsKey(Paginacao) )
                return CelulasTarefaEmMemoria[Paginacao];
            else return new List<CelulaTarefaViewModel>();
        }

        /// <summary>
        /// Opens the task detail screen and passes it the chosen task.
        /// </summary>
        public async void TrateTarefaSelecionada(CydaTro.Objetos.Tarefa T) {
            await VelneviaNavegacao.PushNavegacao<TarefaShowViewModel,TarefaShowView>(true,T);
        }

        /// <summary>
        /// Returns to filter mode through the same full reset used at startup.
        /// </summary>
        public async Task LimpePesquisa() {
            await ConfigureParaFiltro();
        }

        /// <summary>
        /// Needs non-empty text or at least one filter, and text made only of spaces counts as
        /// non-empty here. ConfigureParaResultado resets paging before RefreshTasks runs, so the
        /// load starts from page 0.
        /// </summary>
        public void Pesquise() {
            if ( ( !String.IsNullOrEmpty(this.TextoPesquisa) ) || ( this.Filtros.Count > 0 ) ) {
                this.ConfigureParaResultado();
                this.RefreshTasks?.Execute(null);
            }
        }

        public void Reload(Enumeradores.Reload r, object o) {
        }
    }
}
