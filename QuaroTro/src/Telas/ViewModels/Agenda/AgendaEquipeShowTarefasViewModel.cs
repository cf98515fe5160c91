/*
 * Shows a manager the task list of one team member, fetched page by page from the task service
 * through a filter object that carries the member code, date range and page number. Commands and
 * swipes change that filter and then call Inicie, which can reset paging, raises IsBusy and runs
 * ShowTarefasAsync. ShowTarefasAsync fetches the tasks under a static lock, sets the date caption
 * and turns the results into cells in the bound collection. Paging appends to the list, while
 * filter, member or date changes rebuild it from page zero.
 */
using System;
using System.Threading;
using Xamarin.Forms;
using CydaTro.Objetos;
using System.Linq;
using CydaTro.Servicos;
using System.Collections.Generic;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.Views;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CydaTro.ObjetosJSON;
using QuaroTro.Telas.ViewModels.Agenda.Historico;
using QuaroTro.Util;
using QuaroTro.Telas.Views.Agenda;
using QuaroTro.Telas.Views.Agenda.Historico;
using QuaroTro.Telas.ViewModels.Login;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Telas.ViewModels.Clientes;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Agenda
{
    public class AgendaEquipeShowTarefasViewModel : BaseViewModel, INavegacaoView, IGestureRecognizeVelnevia
    {
        #region Atributos
        /// <summary>
        /// Both semaphores are static, so paging and task loading are serialized across every
        /// instance of this view model. The result of WaitAsync is not checked, so after a minute
        /// of waiting the call goes on either way.
        /// </summary>
        private static readonly TimeSpan LockPaginacaoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockPaginacao = new SemaphoreSlim(1);
        private static readonly TimeSpan LockTasksTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockTasks = new SemaphoreSlim(1);
        private bool _ShowNovaTarefa;
        /// <summary>
        /// Set while RefreshTarefasAsync runs, so a second refresh started meanwhile returns at
        /// once instead of loading twice.
        /// </summary>
        private bool _isShow = false;
        private string _txtNome;
        private string _txtData;

        private bool _IsBusy;
        private bool _showInfo;
        private bool _showFiltro;
        #endregion

        #region Propriedades

        /// <summary>
        /// The member whose tasks are listed; TrocaUsuario and AbraNovaTarefa replace it, and
        /// txtNome shows its formatted name.
        /// </summary>
        private Usuario User { get; set; }
        public bool ShowNovaTarefa
        {
            get { return _ShowNovaTarefa; }
            set { SetProperty(ref _ShowNovaTarefa, value); }
        }

        /// <summary>
        /// Serialized with toJson for each request; CodigoUserPara selects the member, and
        /// Paginacao selects the page.
        /// </summary>
        private FiltroTarefaApp Filtro { get; set; }

        /// <summary>
        /// Holds only the most recently fetched page, not the whole list on screen.
        /// </summary>
        private List<HistoricoTarefa> Historico { get; set; }


        #endregion

        #region Construtor

        /// <summary>
        /// No data is fetched here; PosConstrutorAsync must be awaited after construction to load
        /// the first page.
        /// </summary>
        public AgendaEquipeShowTarefasViewModel(Usuario user)
        {
            User = user;
            Filtro = UtilAmbiente.FiltroAgendaGestor;
            Filtro.CodigoUserPara = (int)user.Codigo;
            StartInfo();
        }
        public async Task PosConstrutorAsync()
        {
           // LimpaView false keeps the current Paginacao and caption and appends to the empty
           // list.
           await Inicie(false);
        }


        private void StartInfo()
        {
            // Administrators and team managers follow the manager permission; every other user
            // follows the general one.
            if (UtilAmbiente.UserLogado.EhAdministrador || UtilAmbiente.UserLogado.EhGestorDeEquipes)
            {
                ShowNovaTarefa = UtilAmbiente.PodeAbrirTarefaNoAppGestor;
            }
            else
            {
                ShowNovaTarefa = UtilAmbiente.PodeAbrirTarefaNoApp ? true:false;
            }


            this.Historico = new List<HistoricoTarefa>();
            itens = new ObservableCollection<CelulaTarefaViewModel>();
            itensFiltro = new ObservableCollection<TagGenerica>();

            txtNome = User.NomeFormatado;

            RefreshCommand = new Command(async () => await CommandRefreshAsync());
            TrocaFiltro = new Command(async () => await ApliqueFiltro());
            limpaFiltro = new Command(async () => await ResetFiltro());
            NovaTarefa = new Command(async () => await AbraNovaTarefa());
            TrocaUser = new Command(async () => await TrocaUsuario());
        }
        #endregion

        #region Métodos


        public NavegacaoViewModel Navegacao { get; set; }
        public void PosConstrutor()
        {
        }

        private async Task CommandRefreshAsync()
        {
            // A lista ligada ao IsBusy pede o refresh enquanto carrega: só recarrega se estiver livre
            if (!IsBusy)
                await RefreshTarefasAsync();
        }

        /// <summary>
        /// Only task reloads act here; the refresh clears the list, restarts at page zero and is
        /// skipped while a refresh from this instance is already running.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {
            if (r==Enumeradores.Reload.Tarefa)
            {
                RefreshTarefasAsync();
            }
        }

        /// <summary>
        /// Picking the member already shown, or cancelling the search, changes nothing; picking the
        /// logged user leaves this screen for the user's own agenda.
        /// </summary>
        private async Task TrocaUsuario()
        {
            Usuario UserPick = await PesquisaItem.Instancia.PesquiseUsuarioComDetalhes();
            if (UserPick == null) return;
            if (UserPick.Codigo!=User.Codigo)
            {
                if (UserPick.Codigo != UtilAmbiente.UserLogado.Codigo) //O gestor está acessando as tarefas de outra pessoa
                {
                    User = UserPick;
                    // With no argument this resets the filter to its default, clears the filter
                    // tags and reloads.
                    await UpdateFiltroAsync();
                    Filtro.CodigoUserPara = (int)UserPick.Codigo;
                    // A member code above zero keeps the start date if valid, otherwise today;
                    // zero uses DateTime.MinValue as the start date.
                    if (Filtro.CodigoUserPara > 0)
                    {
                       Filtro.DataInicio = UtilData.DataEhValida(Filtro.DataInicio) ? Filtro.DataInicio : DateTime.Now;
                    }
                    else
                    {
                        Filtro.DataInicio = DateTime.MinValue;
                    }
                    txtNome = User.NomeFormatado;
                    // The old member's cells are removed and the info message shown until the
                    // reload decides whether anything was found.
                    itens.Clear();
                    showInfo = true;
                    await RefreshTarefasAsync();
                }
                else //Voltar para as minhas tarefas
                {
                    VelneviaNavegacao.CarregueHome<AgendaViewModel, TarefaView>();
                }
            }
        }

        private async Task ResetFiltro()
        {
            if (await UtilDisplayAlert.DisplayAlertYesNo("Deseja limpar o filtro atual?", "Velnevia", "Sim", "Não"))
            {
                await UpdateFiltroAsync();
            }
        }
        private async Task ApliqueFiltro()
        {
            FiltroTarefaApp FiltroNovo = await UtilTarefa.Instancia.GetFiltroTarefasAgendaGestor(Filtro);
            if (FiltroNovo != null)
            {
                await UpdateFiltroAsync(FiltroNovo);
            }
        }

        /// <summary>
        /// Both branches keep the current member code, replace the filter and reload from page
        /// zero. A given filter also gets its tags rebuilt; no filter means the default one with no
        /// tags.
        /// </summary>
        private async Task UpdateFiltroAsync(FiltroTarefaApp filtro=null)
        {
            if (filtro != null) 
            {
                filtro.CodigoUserPara = Filtro.CodigoUserPara;

                Filtro = filtro;
                List<TagGenerica> FiltrosAplicados = FiltroToTag();

                itensFiltro.Clear();
                // The tag bar is visible only when at least one filter value produced a tag.
                showFiltro = (FiltrosAplicados.Count > 0);
                await itensFiltro.AddRangeAsync(FiltrosAplicados);

                txtNome = User.NomeFormatado;
                await Inicie(true);
            }
            else //Resetando os filtros
            {
                FiltroTarefaApp filtroDefault = FiltroTarefaApp.GereFiltroDefaultObj(true);
                filtroDefault.CodigoUserPara = Filtro.CodigoUserPara;
                Filtro = filtroDefault;
                itensFiltro.Clear();
                showFiltro = false;
                await Inicie(true);
            }
        }

        /// <summary>
        /// Makes one tag per entry of toTagsfiltro, copying only its description.
        /// </summary>
        private List<TagGenerica> FiltroToTag()
        {
            //varrer o Filtro em busca dos valores
            //add o valor na lista resultante
            List<TagGenerica> TagList = new List<TagGenerica>();

            foreach (TagApp item in Filtro.toTagsfiltro())
            {
                TagGenerica tag = new TagGenerica
                {
                    Descricao = item.Descricao,
                };
                TagList.Add(tag);
            }
            return TagList;
        }

        private async Task AbraNovaTarefa()
        {
            try
            {
                HistoricoTarefa HistoricoTarefa = await UtilTarefa.Instancia.NovaTarefaByGestor(User.Codigo);
                // When the new task belongs to a member, the filter is narrowed to its date,
                // client and member so the task appears in the reloaded list.
                if (HistoricoTarefa != null && HistoricoTarefa.CodigoUser > 0)
                {
                    if (UtilData.DataEhValida(HistoricoTarefa.DataTarefa))
                    {
                        this.Filtro.DataInicio = HistoricoTarefa.DataTarefa;
                        this.Filtro.DataFim = HistoricoTarefa.DataTarefa;
                    }
                    this.Filtro.CodigoCliente = (int)HistoricoTarefa.CodigoCliente;
                    this.Filtro.CodigoUserPara = (int)HistoricoTarefa.CodigoUser;
                    this.User = ServicoDeUsuario.ObtenhaServico().ObtenhaUsuario(HistoricoTarefa.CodigoUser);
                }
                // Any returned task triggers a reload, even one without a member, using whatever
                // filter is current.
                if (HistoricoTarefa != null)
                {
                    await UpdateFiltroAsync(this.Filtro);
                    VelneviaNavegacao.Reload(Enumeradores.Reload.Tarefa);
                }
            }
            catch (Exception e)
            {
                UtilEx.MostreExTela(e);
            }
          }
        public void Pesquise(string txt="")
        {
        }

        /// <summary>
        /// Paging increments the page before loading and never clears the list. For example, after
        /// the first page Paginacao goes from 0 to 1. IsBusy is raised only on Android.
        /// </summary>
        public async Task PagineAsync()
        {
            await LockPaginacao.WaitAsync(LockPaginacaoTimeout);
            try
            {
                Filtro.Paginacao++;
                await Inicie(false, (UtilAmbiente.SistemaOperacional == Enumeradores.SO.Android));
            }
            finally
            {
                LockPaginacao.Release();
            }
        }

        /// <summary>
        /// LimpaView resets Paginacao to zero and empties the caption. SetBusy false leaves IsBusy
        /// untouched both before and after the load.
        /// </summary>
        private async Task Inicie(bool LimpaView, bool SetBusy = true)
        {
            if (SetBusy)
            { 
                IsBusy = true;
            }
            if (LimpaView)
            {
                Filtro.Paginacao = 0;
                txtData = "";
            }
            await ShowTarefasAsync(LimpaView);

            //Nitidamente o APP não tem velocidade para esperar a página atualizar.
            //Por isso vamos esperar mais 1 segundo para garantir
            await Task.Delay(1000); 
            if (SetBusy)
            {
                IsBusy = false;
            }
        }


        private async Task RefreshTarefasAsync(bool LimpaView = true)
        {
            if (_isShow) return;
            _isShow = true;
            await Inicie(LimpaView);
            _isShow = false;
        }

        /// <summary>
        /// Opens the history view for the tapped cell, passing that cell's task history.
        /// </summary>
        public async void TrateItemEscolhido(CelulaTarefaViewModel cell)
        {
            await VelneviaNavegacao.PushNavegacao<TarefaHistoricoVisualizacaoViewModel, TarefaHistoricoVisualizacaoView>(true, cell.Historico);
        }

        private async Task ShowTarefasAsync(bool LimpaView)
        {
            await LockTasks.WaitAsync(LockTasksTimeout);
            try
            {
                // The placeholder stays when SetData keeps the caption, that is, for an empty
                // result without a fixed date.
                this.txtData = "Aguarde";

                this.Historico = await ServicoDeTarefa.ObtenhaServico().GetTarefasAppGestor(Filtro.toJson(), false);
                SetData(this.Historico);
                await ShowNaObs(this.Historico, LimpaView);
            }
            catch (Exception e)
            {
                // On failure the cells already shown stay; the info message appears only if the
                // list is empty.
                UtilPopup.PopUpSemConexaoAsync(); 
                UtilExcessao.TrateExcessao(e, false);
                this.showInfo = !itens.Any();
            }
            finally
            {
                LockTasks.Release();
            }
       }

        /// <summary>
        /// With a fixed date the caption is that date. With several tasks, only the last one's date
        /// is used: it is shown alone if it is today, otherwise as a range from it to today. With
        /// one task, its date is shown.
        /// </summary>
        private void SetData(List<HistoricoTarefa> Lista)
        {
            if (Filtro.UsaDataInformada)
            {
                txtData = UtilString.FormataData(Filtro.DataInicio, false, true);
                return;
            }
            if (!Lista.Any()) return; 
            if (Lista.Count > 1)
            {
                //pegar o primeiro e ultimo
                HistoricoTarefa UltimaTarefa = Lista.LastOrDefault();
                if (UltimaTarefa.DataTarefa.Date==DateTime.Now.Date)
                {
                    txtData = UtilString.FormataData(UltimaTarefa.DataTarefa, false, true);
                }
                else
                {
                    txtData = "De " + UtilString.FormataData(UltimaTarefa.DataTarefa, false, true) + " ate " + UtilString.FormataData(DateTime.Now, false, true);
                }
                return;
            }
            HistoricoTarefa htUnico = Lista.FirstOrDefault();
            txtData = UtilString.FormataData(htUnico.DataTarefa, false, true);
        }

        private async Task ShowNaObs(List<HistoricoTarefa> lista, bool LimpaView)
        {
            List<CelulaTarefaViewModel> Cells = new List<CelulaTarefaViewModel>();
            foreach (HistoricoTarefa item in lista)
            {
                // Without LimpaView, tasks whose code is already in the list are skipped, so a
                // repeated page adds no duplicates. With LimpaView, every task is kept because the
                // old cells are cleared right after.
                if (!this.itens.Any(x => x.Tarefa.CodigoTarefa == item.CodigoTarefa) || LimpaView)
                {
                    string TxtNome = UtilString.FormataNome(item.NomeUserFormatado);
                    // The member name shows on each cell only when no single member is selected,
                    // and an empty name becomes "Sem colaborador".
                    CelulaTarefaViewModel cell = new CelulaTarefaViewModel(item.Tarefa)
                    {
                        Historico = item,
                        ShowNome = this.Filtro.CodigoUserPara == 0,
                        TxtNome = string.IsNullOrEmpty(TxtNome) ? "Sem colaborador" : TxtNome
                    };
                    Cells.Add(cell);
                }
            };
            if (LimpaView)
            {
                await this.itens.ClearSafeAsync();
            }
            
            this.itens.AddRangeSafe(Cells);
            // The empty message needs no new cells, an empty list and page zero. An empty later
            // page with cells already shown leaves it hidden.
            this.showInfo = !Cells.Any() && !this.itens.Any() && Filtro.Paginacao == 0;
        }

        /// <summary>
        /// Narrows the filter to a single day and reloads from page zero.
        /// </summary>
        private void TrocaData(DateTime Data)
        {
            Filtro.DataInicio = Data;
            Filtro.DataFim = Data;
            Inicie(true);
        }

        /// <summary>
        /// Moves the range to the day before the current start date; SlideEsquerda moves it to the
        /// day after.
        /// </summary>
        public void SlideDireita()
        {
            DateTime DataTrocar = Filtro.DataInicio.AddDays(-1);
            TrocaData(DataTrocar);
        }

        public void SlideEsquerda()
        {
            DateTime DataTrocar = Filtro.DataInicio.AddDays(1);
            TrocaData(DataTrocar);
        }
        #endregion

        #region Comandos

        public string txtNome
        {
            get { return _txtNome; }
            set { SetProperty(ref _txtNome, value); }
        }
        public string txtData
        {
            get { return _txtData; }
            set { SetProperty(ref _txtData, value); }
        }
        public bool IsBusy
        {
            get { return _IsBusy; }
            set { SetProperty(ref _IsBusy, value); }
        }
        public bool showInfo
        {
            get { return _showInfo; }
            set { SetProperty(ref _showInfo, value); }
        }
        public bool showFiltro
        {
            get { return _showFiltro; }
            set { SetProperty(ref _showFiltro, value); }
        }
        public Command RefreshCommand { get; set; }
        public ObservableCollection<CelulaTarefaViewModel> itens { get; set; }
        public ObservableCollection<TagGenerica> itensFiltro { get; set; }
        public Command TrocaFiltro { get; set; }
        public Command limpaFiltro { get; set; }
        public Command NovaTarefa { get; set; }
        public Command TrocaUser { get; set; }

        #endregion
    }
}
