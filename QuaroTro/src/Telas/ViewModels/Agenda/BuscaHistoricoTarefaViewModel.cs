/*
 * Drives a screen that searches a client's or equipment's task history by free text and status
 * filters, then lists the results page by page. The screen has two modes, filter mode
 * (ConfigureParaFiltroAsync) and result mode (ConfigureParaResultado). The ehPesquisa flag makes
 * the single navigation button run a search in the first mode and return to filter mode in the
 * second. The four toggle handlers keep Filtros and the button colors in step, and the search
 * reads Filtros, TextoPesquisa and Paginacao. Further pages load when the list reports its last
 * item through PagineAsync.
 */
using Acr.UserDialogs;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Agenda.Historico;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Telas.Views.Agenda;
using QuaroTro.Telas.Views.Agenda.Historico;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro.Utilidades;
using FenraVex.Utilidades;
using SignaturePad.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Agenda
{
    public class BuscaHistoricoTarefaViewModel : BaseViewModel, INavegacaoView
    {
        #region Atributos privados

        private string _TextoPesquisa;
        private bool _ShowExplicacao;
        private bool _ShowFiltro;
        private Color _CorBkEmExecucao;
        private Color _CorTxtEmExecucao;
        private Color _CorBkFinalizadas;
        private Color _CorTxtFinalizadas;
        private Color _CorBkNaoFinalizadas;
        private Color _CorTxtNaoFinalizadas;
        private Color _CorBkPendentes;
        private Color _CorTxtPendentes;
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
        private bool _MostraView;
        private bool _MostraAlertaNaoEncontrado;
        private bool _HabilitaCampoBusca;

        #endregion Atributos privados

        #region Construtor

        /// <summary>
        /// Either argument may be null, and the search then sends 0 as that code. Filtros and
        /// ItensHistorico are created here because the toggle handlers and the last-item check use
        /// them before any search runs.
        /// </summary>
        public BuscaHistoricoTarefaViewModel(Cliente C, CydaTro.Objetos.Equipamentos.Equipamento equipamento)
        {
            Cliente = C;
            Equipamento = equipamento;
            Filtros = new List<Enumeradores.FiltroTarefasApp>();
            ItensHistorico = new ObservableCollection<CelulaTarefaHistoricoViewModel>();
        }

        /// <summary>
        /// Must run after Navegacao is assigned, since it is dereferenced here without the null
        /// check that SetTextoNavegacaoDireito makes. It wires the navigation button to
        /// LimpeOuPesquise and puts the screen into filter mode.
        /// </summary>
        public async Task PosConstrutorAsync()
        {
            Navegacao.TextoSegundoBotao = "Pesquisar";
            Navegacao.SegundoBotao = new Command(LimpeOuPesquise);
            await ConfigureParaFiltroAsync();
        }

        #endregion Construtor

        #region Propriedades

        /// <summary>
        /// Read from the application resources on every access. Selected filter buttons use it as
        /// background with white text, and unselected ones use the reverse.
        /// </summary>
        private Color RoxoVelnevia => (Color)Application.Current.Resources["CorBaseVelnevia"];
        public NavegacaoViewModel Navegacao { get; set; }

        public string TextoPesquisa
        {
            get { return _TextoPesquisa; }
            set { SetProperty(ref _TextoPesquisa, value); }
        }

        public bool ShowExplicacao
        {
            get { return _ShowExplicacao; }
            set { SetProperty(ref _ShowExplicacao, value); }
        }

        public bool ShowFiltro
        {
            get { return _ShowFiltro; }
            set { SetProperty(ref _ShowFiltro, value); }
        }

        public Color CorBkEmExecucao
        {
            get { return _CorBkEmExecucao; }
            set { SetProperty(ref _CorBkEmExecucao, value); }
        }

        public Color CorTxtEmExecucao
        {
            get { return _CorTxtEmExecucao; }
            set { SetProperty(ref _CorTxtEmExecucao, value); }
        }

        public Color CorBkFinalizadas
        {
            get { return _CorBkFinalizadas; }
            set { SetProperty(ref _CorBkFinalizadas, value); }
        }

        public Color CorTxtFinalizadas
        {
            get { return _CorTxtFinalizadas; }
            set { SetProperty(ref _CorTxtFinalizadas, value); }
        }

        public Color CorBkNaoFinalizadas
        {
            get { return _CorBkNaoFinalizadas; }
            set { SetProperty(ref _CorBkNaoFinalizadas, value); }
        }

        public Color CorTxtNaoFinalizadas
        {
            get { return _CorTxtNaoFinalizadas; }
            set { SetProperty(ref _CorTxtNaoFinalizadas, value); }
        }

        public Color CorBkPendentes
        {
            get { return _CorBkPendentes; }
            set { SetProperty(ref _CorBkPendentes, value); }
        }

        public Color CorTxtPendentes
        {
            get { return _CorTxtPendentes; }
            set { SetProperty(ref _CorTxtPendentes, value); }
        }

        /// <summary>
        /// Each read builds a new Command bound to the matching toggle handler.
        /// </summary>
        public Command ToqueExecucao { get { return new Command(onSelEmExecucao); } }

        public Command ToqueFinalizadas { get { return new Command(onSelFinalizadas); } }

        public Command ToqueNaoFinalizadas { get { return new Command(onSelNaoFinalizadas); } }

        public Command ToquePendentes { get { return new Command(onSelPendentes); } }

        private Cliente Cliente { get; set; }
        private CydaTro.Objetos.Equipamentos.Equipamento Equipamento { get; set; }
        /// <summary>
        /// Holds each selected status at most once, in the order it was last selected. This order
        /// decides which result label slot shows it.
        /// </summary>
        private List<Enumeradores.FiltroTarefasApp> Filtros { get; set; }
        public ObservableCollection<CelulaTarefaHistoricoViewModel> ItensHistorico { get; set; }        

        #region On Sel
        /// <summary>
        /// Flips the selection, recolors the button, then removes and re-adds the status, so a
        /// status never appears twice in Filtros. Example: selecting Pendentes then Finalizadas
        /// gives [Pendentes, Finalizadas]. Toggling Pendentes off and on again gives [Finalizadas,
        /// Pendentes].
        /// </summary>
        void onSelPendentes()
        {
            _onSelPendentes = !_onSelPendentes;
            CorBkPendentes = _onSelPendentes ? RoxoVelnevia : Color.White;
            CorTxtPendentes = _onSelPendentes ? Color.White : RoxoVelnevia;
            if (Filtros.Contains(Enumeradores.FiltroTarefasApp.Pendentes))
            {
                Filtros.Remove(Enumeradores.FiltroTarefasApp.Pendentes);
            }
            if (_onSelPendentes)
            {
                Filtros.Add(Enumeradores.FiltroTarefasApp.Pendentes);
            }
        }

        /// <summary>
        /// Same toggle pattern as onSelPendentes, for NaoFinalizadas.
        /// </summary>
        void onSelNaoFinalizadas()
        {
            _onSelNaoFinalizadas = !_onSelNaoFinalizadas;
            CorBkNaoFinalizadas = _onSelNaoFinalizadas ? RoxoVelnevia : Color.White;
            CorTxtNaoFinalizadas = _onSelNaoFinalizadas ? Color.White : RoxoVelnevia;
            if (Filtros.Contains(Enumeradores.FiltroTarefasApp.NaoFinalizadas))
            {
                Filtros.Remove(Enumeradores.FiltroTarefasApp.NaoFinalizadas);
            }
            if (_onSelNaoFinalizadas)
            {
                Filtros.Add(Enumeradores.FiltroTarefasApp.NaoFinalizadas);
            }
        }

        /// <summary>
        /// Same toggle pattern as onSelPendentes, for Finalizadas.
        /// </summary>
        void onSelFinalizadas()
        {
            _onSelFinalizadas = !_onSelFinalizadas;
            CorBkFinalizadas = _onSelFinalizadas ? RoxoVelnevia : Color.White;
            CorTxtFinalizadas = _onSelFinalizadas ? Color.White : RoxoVelnevia;
            if (Filtros.Contains(Enumeradores.FiltroTarefasApp.Finalizadas))
            {
                Filtros.Remove(Enumeradores.FiltroTarefasApp.Finalizadas);
            }
            if (_onSelFinalizadas)
            {
                Filtros.Add(Enumeradores.FiltroTarefasApp.Finalizadas);
            }
        }

        /// <summary>
        /// Same toggle pattern as onSelPendentes, for EmExecucao.
        /// </summary>
        void onSelEmExecucao()
        {
            _onSelEmExecucao = !_onSelEmExecucao;            
            CorBkEmExecucao = _onSelEmExecucao ? RoxoVelnevia : Color.White;
            CorTxtEmExecucao = _onSelEmExecucao ? Color.White : RoxoVelnevia;
            if (Filtros.Contains(Enumeradores.FiltroTarefasApp.EmExecucao))
            {
                Filtros.Remove(Enumeradores.FiltroTarefasApp.EmExecucao);
            }
            if (_onSelEmExecucao)
            {
                Filtros.Add(Enumeradores.FiltroTarefasApp.EmExecucao);
            }
        }
        #endregion

        public bool ShowResultado
        {
            get { return _ShowResultado; }
            set { SetProperty(ref _ShowResultado, value); }
        }

        public bool MostraFiltrosResultado
        {
            get { return _MostraFiltrosResultado; }
            set { SetProperty(ref _MostraFiltrosResultado, value); }
        }      
        
        public bool isVisibileFiltro01
        {
            get { return _isVisibileFiltro01; }
            set { SetProperty(ref _isVisibileFiltro01, value); }
        }

        public string txtFiltro01
        {
            get { return _txtFiltro01; }
            set { SetProperty(ref _txtFiltro01, value); }
        }

        public bool isVisibileFiltro02
        {
            get { return _isVisibileFiltro02; }
            set { SetProperty(ref _isVisibileFiltro02, value); }
        }

        public string txtFiltro02
        {
            get { return _txtFiltro02; }
            set { SetProperty(ref _txtFiltro02, value); }
        }

        public bool isVisibileFiltro03
        {
            get { return _isVisibileFiltro03; }
            set { SetProperty(ref _isVisibileFiltro03, value); }
        }

        public string txtFiltro03
        {
            get { return _txtFiltro03; }
            set { SetProperty(ref _txtFiltro03, value); }
        }

        public bool isVisibileFiltro04
        {
            get { return _isVisibileFiltro04; }
            set { SetProperty(ref _isVisibileFiltro04, value); }
        }

        public string txtFiltro04
        {
            get { return _txtFiltro04; }
            set { SetProperty(ref _txtFiltro04, value); }
        }

        void SetTextoNavegacaoDireito(string Texto)
        {
            if (Navegacao != null)
            {
                Navegacao.TextoSegundoBotao = Texto;
            }
        }

        public bool MostraView
        {
            get
            {
                return _MostraView;
            }
            set
            {
                SetProperty(ref _MostraView, value);
            }
        }

        public bool MostraAlertaNaoEncontrado
        {
            get
            {
                return _MostraAlertaNaoEncontrado;
            }
            set
            {
                SetProperty(ref _MostraAlertaNaoEncontrado, value);
            }
        }

        public bool HabilitaCampoBusca
        {
            get
            {
                return _HabilitaCampoBusca;
            }
            set
            {
                SetProperty(ref _HabilitaCampoBusca, value);
            }
        }

        /// <summary>
        /// Zero-based page index sent to the history service. Both mode setups reset it to 0, and
        /// it advances only after a page that returned items.
        /// </summary>
        public int Paginacao { get; set; }

        /// <summary>
        /// Fills the four label slots in Filtros order: the first filter goes to slot 01, the
        /// second to 02, and so on, and any filter past the fourth gets no slot. It only turns
        /// slots on, so ConfigureParaResultado hides all four first.
        /// </summary>
        private void MostraFiltrosAplicados()
        {
            int i = 0;
            foreach (var Filtro in Filtros)
            {
                i++;
                if (i == 1)
                {
                    isVisibileFiltro01 = true;
                    txtFiltro01 = ObtenhaTextoByFiltro(Filtro);
                }
                if (i == 2)
                {
                    isVisibileFiltro02 = true;
                    txtFiltro02 = ObtenhaTextoByFiltro(Filtro);
                }
                if (i == 3)
                {
                    isVisibileFiltro03 = true;
                    txtFiltro03 = ObtenhaTextoByFiltro(Filtro);
                }
                if (i == 4)
                {
                    isVisibileFiltro04 = true;
                    txtFiltro04 = ObtenhaTextoByFiltro(Filtro);
                }
            }
        }

        /// <summary>
        /// Gives the label shown for a status. Any other enum value throws ApplicationException,
        /// which propagates out of MostraFiltrosAplicados.
        /// </summary>
        private string ObtenhaTextoByFiltro(Enumeradores.FiltroTarefasApp F)
        {
            switch (F)
            {
                case Enumeradores.FiltroTarefasApp.EmExecucao:
                    return "em execução";
                case Enumeradores.FiltroTarefasApp.Finalizadas:
                    return "finalizadas";
                case Enumeradores.FiltroTarefasApp.NaoFinalizadas:
                    return "não finalizadas";
                case Enumeradores.FiltroTarefasApp.Pendentes:
                    return "pendentes";
                default:
                    throw new ApplicationException("texto não implementado para este tipo " + F.ToString());
            }
        }

        #endregion Propriedades

        #region Métodos interface

        /// <summary>
        /// Returns to filter mode. It shows the explanation and filters, and clears the text, the
        /// result list and Filtros. It paints every filter button as unselected, labels the button
        /// as a search and restarts paging at page 0.
        /// </summary>
        private async Task ConfigureParaFiltroAsync()
        {
            ShowExplicacao = true;
            ShowFiltro = true;
            ShowResultado = false;
            TextoPesquisa = "";
            CorBkEmExecucao = Color.White;
            CorTxtEmExecucao = RoxoVelnevia;
            CorBkFinalizadas = Color.White;
            CorTxtFinalizadas = RoxoVelnevia;
            CorBkNaoFinalizadas = Color.White;
            CorTxtNaoFinalizadas = RoxoVelnevia;
            CorBkPendentes = Color.White;
            CorTxtPendentes = RoxoVelnevia;
            await ItensHistorico?.ClearSafeAsync();
            Filtros?.Clear();
            SetTextoNavegacaoDireito("Pesquisar");
            // Makes the next tap on the navigation button run a search.
            ehPesquisa = true;
            MostraView = true;
            HabilitaCampoBusca = true;
            Paginacao = 0;
        }

        /// <summary>
        /// Switches to result mode before the first page is fetched. MostraFiltrosResultado is true
        /// only when at least one filter is chosen. All four slots are hidden before refilling, so
        /// labels from an earlier, larger filter set do not stay visible.
        /// </summary>
        private void ConfigureParaResultado()
        {
            ShowExplicacao = false;
            ShowFiltro = false;
            ShowResultado = true;
            MostraFiltrosResultado = (Filtros.Count > 0);
            isVisibileFiltro01 = false;
            isVisibileFiltro02 = false;
            isVisibileFiltro03 = false;
            isVisibileFiltro04 = false;
            MostraAlertaNaoEncontrado = false;
            Paginacao = 0;
            MostraFiltrosAplicados();
            SetTextoNavegacaoDireito("Limpar");
            // The next button tap goes back to filter mode instead of searching, and the search
            // field is locked meanwhile.
            ehPesquisa = false;
            HabilitaCampoBusca = false;
        }

        private bool ehPesquisa { get; set; }
        /// <summary>
        /// Bound to the navigation button; ehPesquisa chooses between running a search and
        /// resetting to filter mode.
        /// </summary>
        private async void LimpeOuPesquise()
        {
            if (ehPesquisa)
            {
                await PesquiseAsync();
            }
            else
            {
                await ConfigureParaFiltroAsync();
            }
        }

        /// <summary>
        /// Does nothing when the text is null or empty and no filter is selected, so the screen
        /// stays in filter mode.
        /// </summary>
        private async Task PesquiseAsync()
        {
            if ((!string.IsNullOrEmpty(TextoPesquisa)) || (Filtros.Count > 0))
            {
                await PesquiseHistoricoAsync(false);
            }
        }

        /// <summary>
        /// Opens the detail page for the chosen history entry.
        /// </summary>
        public async void TrateHistoricoSelecionado(HistoricoTarefa H)
        {
            await VelneviaNavegacao.PushNavegacao<TarefaHistoricoVisualizacaoViewModel, TarefaHistoricoVisualizacaoView>(true, H);            
        }

        /// <summary>
        /// Static, so one single-slot semaphore is shared by every instance of this view model. A
        /// paging call waits up to one minute for it.
        /// </summary>
        private static readonly TimeSpan LockPaginacaoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockPaginacao = new SemaphoreSlim(1);

        /// <summary>
        /// Loads the next page only when H is the last loaded item. The lock keeps two such calls
        /// from fetching the same page at once, and errors are shown on screen.
        /// </summary>
        public async Task PagineAsync(CydaTro.Objetos.HistoricoTarefa H)
        {
            await LockPaginacao.WaitAsync(LockPaginacaoTimeout);
            try
            {
            if (ehUltimoHistorico(H))
            {
                await PesquiseHistoricoAsync(true);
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
        /// Compares by CodigoTarefa with the last item in the list. Example: with 20 items whose
        /// last has code 57, an H with code 57 returns true and any other code returns false. An
        /// empty list, or a last item with a null Historico, also returns false.
        /// </summary>
        private bool ehUltimoHistorico(HistoricoTarefa H)
        {
            if (ItensHistorico.Count > 0)
            {
                if (ItensHistorico[ItensHistorico.Count - 1].Historico != null)
                {
                    return ItensHistorico[ItensHistorico.Count - 1].Historico.CodigoTarefa.Equals(H.CodigoTarefa);
                }
            }
            return false;
        }

        /// <summary>
        /// For a new search (ehPaginacao false), it switches to result mode first, which resets
        /// Paginacao to 0. It then fetches page Paginacao synchronously from the service, using 0
        /// for a missing client or equipment code. Finally it appends the cells one at a time.
        /// </summary>
        private async Task PesquiseHistoricoAsync(bool ehPaginacao)
        {
            if (!ehPaginacao)
            {
                ConfigureParaResultado();
            }
            try
            {
                var ListaHistoricos = ServicoDeTarefa.ObtenhaServico().ObtenhaHistoricoCliente(Cliente?.CodigoAbsoluto ?? 0, Equipamento?.Codigo ?? 0, Paginacao, TextoPesquisa, Filtros);
                // Only the first page decides between showing the list and showing the not-found
                // alert, so an empty later page does not hide results already shown.
                if (!ehPaginacao)
                {
                    MostraAlertaNaoEncontrado = (ListaHistoricos.Count == 0);
                    MostraView = ListaHistoricos.Count > 0;
                }
                if (ListaHistoricos.Count > 0)
                {
                    // Advances only on a non-empty page; after an empty page, the next paging call
                    // asks for the same page again.
                    Paginacao++;
                    var ListItensHistorico = UtilCelula.Instancia.ListHistoricoTarefaToListCell(ListaHistoricos);
                    foreach (var Historico in ListItensHistorico)
                    {
                        await ItensHistorico.AddSafeAsync(Historico);
                    }
                }
            }
            catch (Exception ex)
            {
                // Service or conversion errors are shown on screen instead of leaving this method.
                UtilEx.MostreExTela(ex);
            }
        }

        #endregion Métodos interface

        #region INavegacaoView
        /// <summary>
        /// Reload requests have no effect on this screen.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {
            //Método Obrigatório para interface
        }

        #endregion INavegacaoView
    }
}
