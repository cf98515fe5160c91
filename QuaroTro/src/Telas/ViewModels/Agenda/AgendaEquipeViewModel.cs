/*
 * Drives a team agenda screen that lists contacts with each one's task summary for the day and
 * lets the user open a person's agenda, or just pick a user when built in search mode.
 * PosConstrutor starts everything: it resets the stored filter if the day changed, paints the
 * list-mode buttons, downloads contacts and then calls InicieAsync(true). InicieAsync calls
 * ShowContatosAsync, which builds cells from cached summaries and, when asked, calls
 * AtualizeResumo to fetch fresh ones from the server; on success that rebuilds the list once more
 * without fetching. The stored filter decides whether cells show plain content or the summary
 * block, and the two toggle commands persist that choice.
 */
#nullable enable

namespace QuaroTro.Telas.ViewModels.Agenda
{
    using QuaroTro.Telas.Models;
    using QuaroTro.Telas.Views.Agenda;
    using QuaroTro.Util;
    using CydaTro.Objetos;
    using CydaTro.ObjetosJSON;
    using CydaTro.Servicos;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Xamarin.Forms;
using CydaTro;
using QuaroTro.Util;


    public class AgendaEquipeViewModel : BaseViewModel, ViewModels.Interfaces.INavegacaoView
    {
        private bool _Refresh;
        private bool _showFiltro;
        private string? _txtData;
        private bool _showInfo;
        private bool _IsBusy;
        private bool _ShowOpcaoVisu;
        private string? _QtdeTarefasGeral;
        private string? _QtdeTarefasMinha;

        #region Definições
        /// <summary>
        /// Static, so one lock is shared by every instance; it serializes walks over Users when the
        /// list mode changes.
        /// </summary>
        private static readonly TimeSpan UsersLockTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim UsersLock = new SemaphoreSlim(1);
        /// <summary>
        /// Bound list of contact cells; ShowContatosAsync replaces its whole content, while
        /// RecarreListViewByEstiloVisualizacao only flips flags on the cells already in it.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CelulaContatoViewModel> Users { get; set; }
        /// <summary>
        /// Set from UtilAmbiente.FiltroAgendaGestor in InicieVisualizacaoData, so it must have run
        /// before ShowContatosAsync or the mode toggles read ListagemSimplesUser.
        /// </summary>
        private FiltroTarefaApp Filtro { get; set; }
        /// <summary>
        /// True only through the second constructor; then choosing a user calls UserEscolhido and
        /// goes back instead of opening that user's agenda.
        /// </summary>
        private bool ApenasPesquisa { get; set; }
        #endregion

        #region Construtores

        /// <summary>
        /// Callback for search mode: it gets the chosen user, or null when the back button is
        /// pressed.
        /// </summary>
        public Action<Usuario?>? UserEscolhido { get; set; }

        /// <summary>
        /// Usado na agenda de tarefas
        /// </summary>
        public AgendaEquipeViewModel()
        {
            // The list-mode toggles are visible on the full agenda screen only; the search-only
            // constructor hides them.
            ShowOpcaoVisu = true;
            InitVariaveis();
        }

        /// <summary>
        /// Usado na tela de tarefa nova, auditoria relatorio, etc.. somente para pesquisar o user
        /// </summary>
        /// <param name="apenasPesquisa"></param>
        public AgendaEquipeViewModel(bool apenasPesquisa)
        {
            ShowOpcaoVisu = false;
            ApenasPesquisa = apenasPesquisa;
            InitVariaveis();
        }

        /// <summary>
        /// Shared by both constructors so the cell list and both mode commands exist before any
        /// binding or PosConstrutor runs.
        /// </summary>
        private void InitVariaveis()
        {
            Users = new System.Collections.ObjectModel.ObservableCollection<CelulaContatoViewModel>();
            visuSimples = new Command(AltereVisualizacaoSimples);
            visuFull = new Command(AltereVisualizacaoFull);
        }

        /// <summary>
        /// Inicia com visualização de data
        /// </summary>
        /// <returns></returns>
        private Task InicieVisualizacaoData()
        {
            ResetFiltroMudouDia();
            // Read after ResetFiltroMudouDia, so a filter replaced for a new day is what gets used
            // here.
            Filtro = UtilAmbiente.FiltroAgendaGestor;
            txtData = Filtro.DataInicio.FormataData(false, true);
            // Atualiza is false: only the toggle colors are painted here, and the stored filter is
            // not written back.
            return AtualizeVisualizacaoAsync(Filtro.ListagemSimplesUser, false);
        }

        private void ResetFiltroMudouDia()
        {
            var filtro = UtilAmbiente.FiltroAgendaGestor;
            // A filter saved on an earlier day is dropped; one from today is kept as is.
            if (filtro.DataInicio.Date != DateTime.Now.Date)
            {
                // The new default filter keeps the current simple or full list mode, so only the
                // dates and other criteria go back to defaults.
                string novofiltroJson = FiltroTarefaApp.GereFiltroDefaultJson(filtro?.ListagemSimplesUser ?? true);
                ServicoDeAmbiente.ObtenhaServico().AtualizeFiltroAgendaGestor(novofiltroJson);
                // Cached summaries belong to the old day's filter, so they are cleared and cells
                // show placeholder text until fresh ones arrive.
                ServicoDeTarefa.ObtenhaServico().LimpeResumoTarefasAppGestor();
            }
        }

        /// <summary>
        /// Atualiza agenda equipe
        /// </summary>
        public async void PosConstrutor()
        {
            if (Navegacao != null)
            {
                // Going back without choosing sends null, so a caller in search mode still hears
                // back.
                Navegacao.ClicouVoltar = () => { UserEscolhido?.Invoke(null); };
            }

            // Order matters: Filtro has to be loaded before the cells are built, and contacts have
            // to be downloaded before they are listed.
            await InicieVisualizacaoData();
            await DownloadContatos();
            InicieAsync(true);
        }

        private async Task<bool> DownloadContatos()
        {
            // Starts at zero, so the wait below blocks until the download body or the outer catch
            // releases it.
            var semaforoWs = new SemaphoreSlim(0);

            bool retornoWs = false;
            Exception? exWs = null;

            try
            {
                await UtilProgressao.InvokeShowAsync("Baixando contatos", async () =>
                {
                    try
                    {
                        await ServicoDeUsuario.ObtenhaServico().DownloadListaDeContatosAsync();
                        retornoWs = true;
                    }
                    catch (Exception ex)
                    {
                        // A failed download shows the no-connection popup but still records the
                        // exception, which is thrown again after the wait.
                        UtilPopup.PopUpSemConexaoAsync(); // mostra o pop up de modo gestor sem conexão
                        retornoWs = false;
                        exWs = ex;
                    }
                    finally
                    {
                        // Released on both success and failure so the wait below never lasts its
                        // full 60 seconds because of the body itself.
                        semaforoWs.Release();
                    }
                });
            }
            catch (Exception ex)
            {
                exWs = ex;
                // Covers a failure of InvokeShowAsync itself, before or around the body, so the
                // wait still ends.
                semaforoWs.Release();
            }

            // Waits up to 60 seconds for the progress body; on timeout, control goes on with
            // whatever retornoWs and exWs hold.
            await semaforoWs.WaitAsync(TimeSpan.FromSeconds(60));

            if (exWs != null)
            {
                // Any download error reaches PosConstrutor here, which then skips InicieAsync.
                throw exWs;

            }

            // True only when DownloadListaDeContatosAsync finished without throwing.
            return retornoWs;
        }

        private static readonly TimeSpan LockInicieTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Static, so the initial load and the reload started by AtualizeResumo never rebuild the
        /// list at once, even across instances.
        /// </summary>
        private static readonly SemaphoreSlim LockInicie = new SemaphoreSlim(1);
        private async Task InicieAsync(bool CarregaResumo)
        {
            /* Evita chamadas em paralelo */
            await LockInicie.WaitAsync(LockInicieTimeout);
            try
            {
                IsBusy = true;
                // Short pauses before and after the rebuild keep IsBusy set a little longer, which
                // also holds off the list-mode toggles.
                await Task.Delay(500);
                await ShowContatosAsync(CarregaResumo, "");
                await Task.Delay(500);
                IsBusy = false;
            }
            catch (Exception ex)
            {
                ex.MostreExTela();
            }
            finally
            {
                LockInicie.Release();
            }
        }


        #endregion

        #region Métodos

        /// <summary>
        /// Usado pra pesquisar pelo user 
        /// </summary>
        /// <param name="Nome"></param>
        public void PesquisePeloNomeOuLimpe(string Nome = "")
        {
            // Runs on the thread pool with AtualizaResumo false, so a name search only filters
            // cached data and never calls the server.
            Task.Run(async () =>
            {
                try
                {
                    IsBusy = true;
                    await this.ShowContatosAsync(false, Nome);
                    IsBusy = false;
                }
                catch (Exception ex)
                {
                    ex.MostreExTela();
                }
            });
        }

        /// <summary>
        /// View escolhe o user e vai pra agenda individual
        /// </summary>
        /// <param name="user"></param>
        public async void TrateUserEscolhido(Usuario? user)
        {
            // In search mode the callback gets the user first, then the screen pops; otherwise the
            // user is passed to the individual team-task screen.
            if (ApenasPesquisa)
            {
                UserEscolhido?.Invoke(user);
                VelneviaNavegacao.Voltar(true);
            }
            else
            {
                await VelneviaNavegacao.PushNavegacao<AgendaEquipeShowTarefasViewModel, AgendaEquipeShowTarefasView>(true, user);
            }
        }
        private async Task ShowContatosAsync(bool AtualizaResumo, string? filtro = "")
        {
            try
            {
                // The name filter goes straight to the contact service; the search and the empty
                // default both take this path.
                var users = ServicoDeUsuario.ObtenhaServico().ObtenhaListaDeContatosAgendaGestor(filtro);
                var Cells = new List<CelulaContatoViewModel>();

                // Placeholder header text while cells are built; UpdateQuantidades replaces it at
                // the end.
                QtdeTarefasGeral = "Aguarde";
                QtdeTarefasMinha = "Aguarde";

                foreach (Usuario user in users)
                {
                    var resumo = ServicoDeTarefa.ObtenhaServico().GetUltimoResumoAppGestor(user.Codigo);
                    // Users with no cached summary yet show a waiting text instead of counts.
                    string txtCelula = resumo?.ResumoQuantidade ?? "Aguarde..";
                    CelulaContatoViewModel cell = UtilCelula.Instancia.UserToCell(user, txtCelula);
                    // Exactly one of the two blocks is visible: simple mode shows the contact
                    // content, full mode shows the task summary.
                    cell.showConteudo = Filtro.ListagemSimplesUser;
                    cell.showResumoTarefas = !Filtro.ListagemSimplesUser;

                    // Sort key; a missing summary counts as zero tasks.
                    cell.QuantidadeOrderBy = resumo?.QuantidadeTarefas ?? 0;
                    // Default text, overwritten below whenever a summary exists.
                    cell.txtQtdeTarefaAberto = "Carregando..";
                    if (resumo != null)
                    {
                        cell.showNenhumaTask = resumo.QuantidadeTarefas == 0;
                        cell.showQtdeAberta = resumo.QuantidadeEmAberto > 0;
                        cell.txtQtdeTarefaAberto = resumo.ResumoEmAberto;
                        cell.showCheckin = resumo.QuantidadeCheckins > 0;
                        cell.txtQtdeCheckin = resumo.ResumoCheckin;
                        cell.showDeslocamento = resumo.QuantidadeEmDeslocamento > 0;
                        cell.txtQtdeDeslocamento = resumo.ResumoDeslocamento;
                        cell.showPausas = resumo.QuantidadePausa > 0;
                        cell.txtQtdePausas = resumo.ResumoPausas;
                        cell.showFimSemPend = resumo.QuantideFimSemPendencia > 0;
                        cell.txtFimSemPend = resumo.ResumoFimSemPendencia;
                        cell.showFimComPend = resumo.QuantideFimComPendencia > 0;
                        cell.txtFimComPend = resumo.ResumoFimComPendencia;
                    }
                    Cells.Add(cell);
                }

                // Busiest users first: counts 3, 0 and 5 end up ordered 5, 3, 0, and users without
                // a summary sink with the zeros.
                Cells = Cells.OrderByDescending(x => x.QuantidadeOrderBy).ToList();
                // The list is emptied and then refilled in one batch instead of edited cell by
                // cell.
                await Users.ClearSafeAsync();
                Users.AddRangeSafe(Cells);
                // Shows the empty-state info when the filter or the contact list left no cells.
                this.showInfo = !Cells.Any();

                // A server reload happens only when cells exist, the caller asked for it, and no
                // manual refresh is running, which keeps the reload from starting again on its
                // own.
                if (Cells.Count > 0 && AtualizaResumo && !_Refresh)
                {
                    await AtualizeResumo();
                }

                // The header counts are read from the service again after any reload, so they
                // match the latest summary.
                this.UpdateQuantidades();
            }
            catch (Exception ex)
            {
                ex.MostreExTela();
            }
        }

        /// <summary>
        /// Formats the two header counts with singular and plural: 0 gives "Nenhuma tarefa", 1
        /// gives "1 tarefa", 4 gives "4 tarefas".
        /// </summary>
        private void UpdateQuantidades()
        {
            int qloja = ServicoDeTarefa.ObtenhaServico().GetQuantidadeTarefasResumo();
            if (qloja > 0)
            {
                QtdeTarefasGeral = qloja > 1 ? $"{qloja} tarefas" : "1 tarefa";
            }
            else
            {
                QtdeTarefasGeral = $"Nenhuma tarefa";
            }

            var qMinha = ServicoDeTarefa.ObtenhaServico().GetQuantidadeTarefasDia();
            if (qMinha > 0)
            {
                QtdeTarefasMinha = qMinha > 1 ? $"{qMinha} tarefas" : "1 tarefa";
            }
            else
            {
                QtdeTarefasMinha = $"Nenhuma tarefa";
            }
        }


        /// <summary>
        /// Sends the current stored filter as JSON to the task service on a pool thread; true means
        /// the summaries were reloaded.
        /// </summary>
        private Task<bool> AtualizeResumo()
        {
            return Task.Run<bool>(async () =>
            {
                var filtro = UtilAmbiente.FiltroAgendaGestor;
                var resultado = await ServicoDeTarefa.ObtenhaServico().RecarregueResumoDeTarefasApp(filtro.toJson());

                if (resultado)
                {
                    // Not awaited: the rebuild from the fresh cache runs behind the lock while
                    // this returns true at once.
                    this.InicieAsync(false);
                    return true;
                }

                // On failure the cached list stays as it was; the empty-state info shows only if
                // there is nothing listed.
                UtilPopup.PopUpSemConexaoAsync(); // exibe o pop up de modo gestor sem conexão
                this.showInfo = !Users.Any();

                return false;
            });
        }

        /// <summary>
        /// _Refresh keeps taps from overlapping; the flag and IsBusy are cleared also when
        /// AtualizeResumo throws, so later refreshes still run.
        /// </summary>
        private async void Refresh()
        {
            try
            {
                if (_Refresh)
                {
                    return;
                }

                _Refresh = true;
                IsBusy = true;

                _ = await AtualizeResumo();

                IsBusy = false;
                _Refresh = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                _Refresh = false;
                UtilExcessao.TrateExcessao(ex);
            }
        }

        public void AbraAgendaIndividual()
        {
            VelneviaNavegacao.CarregueHome<AgendaViewModel, TarefaView>();
        }

        #endregion

        #region Reloads

        /// <summary>
        /// Only the AgendaGestor reload is handled; any other value does nothing.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object? o)
        {
            switch (r)
            {
                case Enumeradores.Reload.AgendaGestor:
                    this.Refresh();
                    break;
            }
        }

        #endregion

        #region Propriedades

        /// <summary>
        /// Each read builds a new Command bound to Refresh.
        /// </summary>
        public Command RefreshCommand
        {
            get
            {
                return new Command(Refresh);
            }
        }

        public bool showFiltro
        {
            get
            {
                return _showFiltro;
            }
            set
            {
                SetProperty(ref _showFiltro, value, nameof(showFiltro));
            }
        }

        public string? txtData
        {
            get
            {
                return _txtData;
            }
            set
            {
                SetProperty(ref _txtData, value, nameof(txtData));
            }
        }

        public bool showInfo
        {
            get
            {
                return _showInfo;
            }
            set
            {
                SetProperty(ref _showInfo, value, nameof(showInfo));
            }
        }
        public bool IsBusy
        {
            get
            {
                return _IsBusy;
            }
            set
            {
                SetProperty(ref _IsBusy, value, nameof(IsBusy));
            }
        }

        public bool ShowOpcaoVisu
        {
            get
            {
                return _ShowOpcaoVisu;
            }
            set
            {
                SetProperty(ref _ShowOpcaoVisu, value, nameof(ShowOpcaoVisu));
            }
        }

        /// <summary>
        /// Set from outside; PosConstrutor hooks its back button only when it is not null.
        /// </summary>
        public NavegacaoViewModel Navegacao { get; set; }

        public string? QtdeTarefasGeral
        {
            get
            {
                return _QtdeTarefasGeral;
            }
            set
            {
                SetProperty(ref _QtdeTarefasGeral, value, nameof(QtdeTarefasGeral));
            }
        }

        public string? QtdeTarefasMinha
        {
            get
            {
                return _QtdeTarefasMinha;
            }
            set
            {
                SetProperty(ref _QtdeTarefasMinha, value, nameof(QtdeTarefasMinha));
            }
        }


        public Command AgendaGeral
        {
            get
            {
                return new Command(ShowAgendaGeral);
            }
        }

        public Command MinhaAgenda
        {
            get
            {
                return new Command(ShowMinhaAgenda);
            }
        }

        private void ShowMinhaAgenda()
        {
            VelneviaNavegacao.CarregueHome<AgendaViewModel, TarefaView>();
        }

        private void ShowAgendaGeral()
        {
            // Only the name is set on this user; in search mode it reaches UserEscolhido,
            // otherwise the task screen gets it as the user.
            var u = new Usuario
            {
                Nome = "Agenda geral"
            };
            TrateUserEscolhido(u);
        }

        #endregion

        #region Visualizações

        /// <summary>
        /// Both colors are looked up by key in the application resources on every read.
        /// </summary>
        public Color Cinza
        {
            get
            {
                return (Color)Application.Current.Resources["CorPadraoIconeFA"];
            }
        }

        public Color CinzaBc
        {
            get
            {
                return (Color)Application.Current.Resources["CinzaSeparador"];
            }
        }

        private Color _bkVisuSimples;
        public Color bkVisuSimples
        {
            get
            {
                return _bkVisuSimples;
            }
            set
            {
                SetProperty(ref _bkVisuSimples, value, nameof(bkVisuSimples));
            }
        }

        private Color _bcVisuSimples;
        public Color bcVisuSimples
        {
            get
            {
                return _bcVisuSimples;
            }
            set
            {
                SetProperty(ref _bcVisuSimples, value, nameof(bcVisuSimples));
            }
        }

        private Color _corTxtVisuSimples;
        public Color corTxtVisuSimples
        {
            get
            {
                return _corTxtVisuSimples;
            }
            set
            {
                SetProperty(ref _corTxtVisuSimples, value, nameof(corTxtVisuSimples));
            }
        }

        public Xamarin.Forms.Command visuSimples { get; set; }


        private Color _bkVisuFull;
        public Color bkVisuFull
        {
            get
            {
                return _bkVisuFull;
            }
            set
            {
                SetProperty(ref _bkVisuFull, value, nameof(bkVisuFull));
            }
        }

        private Color _bcVisuFull;
        public Color bcVisuFull
        {
            get
            {
                return _bcVisuFull;
            }
            set
            {
                SetProperty(ref _bcVisuFull, value, nameof(bcVisuFull));
            }
        }


        private Color _corTxtVisuFull;
        public Color corTxtVisuFull
        {
            get
            {
                return _corTxtVisuFull;
            }
            set
            {
                SetProperty(ref _corTxtVisuFull, value, nameof(corTxtVisuFull));
            }
        }

        public Xamarin.Forms.Command visuFull { get; set; }

        /// <summary>
        /// Mode changes are refused while a load runs, because the rebuild would reset cell flags
        /// from Filtro anyway.
        /// </summary>
        private async void AltereVisualizacaoSimples()
        {
            if (!IsBusy)
            {
                await AtualizeVisualizacaoAsync(VisualizacaoSimples: true, Atualiza: true);
            }
            else
            {
                await UtilDisplayAlert.DisplayAlertOk("Aguarde, ainda não carregamos todas as informações");
            }
        }
        private async void AltereVisualizacaoFull()
        {
            if (!IsBusy)
            {
                await AtualizeVisualizacaoAsync(VisualizacaoSimples: false, Atualiza: true);
            }
            else
            {
                await UtilDisplayAlert.DisplayAlertOk("Aguarde, ainda não carregamos todas as informações");
            }
        }

        /// <summary>
        /// With Atualiza true the choice is written into Filtro, saved as JSON through the
        /// environment service, and applied to the current cells.
        /// </summary>
        private async Task AtualizeVisualizacaoAsync(bool VisualizacaoSimples, bool Atualiza)
        {
            MudaCoresVisualizacao(VisualizacaoSimples);

            if (Atualiza)
            {
                Filtro.ListagemSimplesUser = VisualizacaoSimples;
                ServicoDeAmbiente.ObtenhaServico().AtualizeFiltroAgendaGestor(Filtro.toJson());
                await RecarreListViewByEstiloVisualizacao();
            }
        }

        /// <summary>
        /// Flips the flags on existing cells under UsersLock instead of rebuilding them, so no
        /// server call or resort happens.
        /// </summary>
        private async Task RecarreListViewByEstiloVisualizacao()
        {
            await UsersLock.WaitAsync(UsersLockTimeout);
            try
            {
                foreach (CelulaContatoViewModel c in Users)
                {
                    c.showResumoTarefas = !Filtro.ListagemSimplesUser;
                    c.showConteudo = Filtro.ListagemSimplesUser;
                }
            }
            finally
            {
                UsersLock.Release();
            }
        }

        /// <summary>
        /// Both buttons are reset to white with gray text and separator border, then the selected
        /// one is filled gray with white text, so only one ever looks active.
        /// </summary>
        private void MudaCoresVisualizacao(bool VisualizacaoSimples)
        {
            bkVisuSimples = Color.White;
            bkVisuFull = Color.White;
            corTxtVisuSimples = Cinza;
            corTxtVisuFull = Cinza;

            bcVisuSimples = CinzaBc;
            bcVisuFull = CinzaBc;

            if (VisualizacaoSimples)
            {
                bkVisuSimples = Cinza;
                bcVisuSimples = Cinza;
                corTxtVisuSimples = Color.White;
            }
            else
            {
                bkVisuFull = Cinza;
                bcVisuFull = Cinza;
                corTxtVisuFull = Color.White;
            }
        }

        #endregion


    }
}
