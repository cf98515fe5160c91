/*
 * Drives the detail screen for one task. The constructor reloads the task, copies its display
 * values into bindable properties with MostreDadosDaTarefa, and builds the list of action cells
 * with PreencherListaDeAcoesDaTarefa. Each button command (check-in/out, travel, pause/continue,
 * invoices, absence, calls) calls a service, reloads Tarefa, recomputes StatusTarefa where needed,
 * and broadcasts the change through VelneviaNavegacao.Reload. Reload receives those broadcasts and
 * refreshes the screen when the incoming task has the same internal code. The private StatusTarefa
 * and the showBotoes flag are shared by the button-layout code and the long-running actions.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Text;
using QuaroTro.EnumForms;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Fatura;
using QuaroTro.Telas.Views.Agenda;
using QuaroTro.Telas.Views.Ausencia;
using QuaroTro.Telas.Views.Fatura;
using QuaroTro.Util;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Telas.Views.Agenda.Relatorio;
using QuaroTro.Telas.ViewModels.Agenda.Relatorio;
using Xamarin.Forms;
using CydaTro.Servicos;
using System.Collections.Generic;
using System;
using CydaTro;
using FenraVex.Utilidades;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using QuaroTro.Telas.ViewModels.Agenda;

namespace QuaroTro.Telas.ViewModels.Agenda
{
    /// <summary>
    /// Implements INavegacaoView, whose Reload and PosConstrutor members let navigation push
    /// refresh notifications into this screen.
    /// </summary>
    public class TarefaShowViewModel : BaseViewModel, INavegacaoView
    {
        private CydaTro.Objetos.Tarefa _tarefa;
        public CydaTro.Objetos.Tarefa Tarefa
        {
            get { return _tarefa; }
            set { SetProperty(ref _tarefa, value); }
        }

        private bool _showTelefonarCliente;
        public bool ShowTelefonarCliente
        {
            get { return _showTelefonarCliente; }
            set { SetProperty(ref _showTelefonarCliente, value); }
        }

        private string _nomeCliente;
        public string NomeCliente
        {
            get { return _nomeCliente; }
            set { SetProperty(ref _nomeCliente, value); }
        }

        private string _enderecoCliente;
        public string EnderecoCliente
        {
            get { return _enderecoCliente; }
            set { SetProperty(ref _enderecoCliente, value); }
        }

        private string _telefoneCliente;
        public string TelefoneCliente
        {
            get { return _telefoneCliente; }
            set { SetProperty(ref _telefoneCliente, value); }
        }


        private string _descricaoTarefa;
        public string DescricaoTarefa
        {
            get { return _descricaoTarefa; }
            set { SetProperty(ref _descricaoTarefa, value); }
        }

        private string _tipoTarefa;
        public string TipoTarefa
        {
            get { return _tipoTarefa; }
            set { SetProperty(ref _tipoTarefa, value); }
        }

        private string _horaDaTarefa;
        public string HoraDaTarefa
        {
            get { return _horaDaTarefa; }
            set { SetProperty(ref _horaDaTarefa, value); }
        }

        private string _numeroTarefa;
        public string NumeroTarefa
        {
            get { return _numeroTarefa; }
            set { SetProperty(ref _numeroTarefa, value); }
        }

        private string _textoBotaoCheck;
        public string TextoBotaoCheck
        {
            get { return _textoBotaoCheck; }
            set { SetProperty(ref _textoBotaoCheck, value); }
        }

        private bool _showBotaoCheck;
        public bool ShowBotaoCheck
        {
            get { return _showBotaoCheck; }
            set { SetProperty(ref _showBotaoCheck, value); }
        }

        private bool _showBotaoDeslocamento;
        public bool ShowBotaoDeslocamento
        {
            get { return _showBotaoDeslocamento; }
            set { SetProperty(ref _showBotaoDeslocamento, value); }
        }
        private Color _corTxtDeslocamento;
        public Color corTxtDeslocamento
        {
            get { return _corTxtDeslocamento; }
            set { SetProperty(ref _corTxtDeslocamento, value); }
        }

        private Color _corbkTxtDeslocamento;
        public Color corbkTxtDeslocamento
        {
            get { return _corbkTxtDeslocamento; }
            set { SetProperty(ref _corbkTxtDeslocamento, value); }
        }

        public NavegacaoViewModel Navegacao { get; set; }

        /// <summary>
        /// Derived from Tarefa by UtilTarefa.ObtenhaStatusDaTarefa. PreencherListaDeAcoesDaTarefa
        /// and AcaoCheckInOut branch on it, so it has to be recomputed after Tarefa is reloaded for
        /// the buttons to match the task.
        /// </summary>
        private EnumStatusTarefa StatusTarefa { get; set; }

        private bool _showPausaTarefa;
        public bool showPausaTarefa
        {
            get { return _showPausaTarefa; }
            set { SetProperty(ref _showPausaTarefa, value); }
        }

        private string _txtPausaTarefa;
        public string txtPausaTarefa
        {
            get { return _txtPausaTarefa; }
            set { SetProperty(ref _txtPausaTarefa, value); }
        }


        private bool _showTempoExecucao;
        public bool showTempoExecucao
        {
            get { return _showTempoExecucao; }
            set { SetProperty(ref _showTempoExecucao, value); }
        }

        private string _txtTempoExecucao;
        public string txtTempoExecucao
        {
            get { return _txtTempoExecucao; }
            set { SetProperty(ref _txtTempoExecucao, value); }
        }

        private bool _showEditaTarefa;
        public bool showEditaTarefa
        {
            get { return _showEditaTarefa; }
            set { SetProperty(ref _showEditaTarefa, value); }
        }

        private bool _showDelTarefa;
        public bool showDelTarefa
        {
            get { return _showDelTarefa; }
            set { SetProperty(ref _showDelTarefa, value); }
        }

        /// <summary>
        /// Starts true, so the buttons are visible before any action runs. DesabiliteBotoes clears
        /// it for the length of a long operation, and HabiliteBotoes sets it again.
        /// </summary>
        private bool _showBotoes = true;
        public bool showBotoes
        {
            get { return _showBotoes; }
            set { SetProperty(ref _showBotoes, value); }
        }

        private bool _showBotaoVisualizarFatura;
        public bool showBotaoVisualizarFatura
        {
            get { return _showBotaoVisualizarFatura; }
            set { SetProperty(ref _showBotaoVisualizarFatura, value); }
        }

        private bool _showBotaoGerarFatura;
        public bool showBotaoGerarFatura
        {
            get { return _showBotaoGerarFatura; }
            set { SetProperty(ref _showBotaoGerarFatura, value); }
        }
        /// <summary>
        /// Created in the constructor before the first fill. It is populated only inside a
        /// main-thread callback in PreencherListaDeAcoesDaTarefa.
        /// </summary>
        public ObservableCollection<CelulaGenericaViewModel> AcoesDaTarefa { get; set; }

        /// <summary>
        /// Every command getter builds a new Command instance each time the binding reads it. The
        /// commands hold no state of their own between reads.
        /// </summary>
        public Command Deslocamento
        {
            get { return new Command(AcaoDeslocamento); }
        }

        public Command CheckInOut
        {
            get { return new Command(AcaoCheckInOut); }
        }

        public Command shareTarefa
        {
            get { return new Command(CompartilheTarefa); }
        }

        public Command GerarFatura
        {
            get { return new Command(GerarNovaFatura); }
        }

        public Command VisualizarFatura
        {
            get { return new Command(VisualizarFaturas); }
        }

        public Command editaTarefa
        {
            get { return new Command(EdicaoDeTarefa);  }
        }

        public Command deleteTarefa
        {
            get { return new Command(ExcluaTarefa); }
        }

        public Command PauseContinueTarefa
        {
            get { return new Command(PausaOuContinuaTask); }
        }

        public Command LigarCliente
        {
            get { return new Command(AbrirNumerosTelefone); }
        }

        private void EdicaoDeTarefa()
        {

            // Passes the logged-in user's code along with the task. The last argument is left
            // null.
            UtilTarefa.Instancia.EditeTarefaAppGestor(Tarefa, UtilAmbiente.UserLogado.Codigo, null);
        }

        private void ExcluaTarefa()
        {
            UtilTarefa.Instancia.ExcluaTarefaAppGestor(Tarefa);
        }

        private void CompartilheTarefa()
        {
            UtilTarefa.Instancia.ShareTarefa(Tarefa);
        }


        /// <summary>
        /// Reads the pause action from a freshly reloaded copy rather than the bound Tarefa, so the
        /// choice reflects the stored pause state. Any AcaoPausa value other than Pause or Continue
        /// does nothing. PauseTarefa runs on its own, and this method returns before it completes.
        /// </summary>
        private void PausaOuContinuaTask()
        {
            var taskReload = Tarefa.Reload(true);
            switch (taskReload.AcaoPausa)
            {
                case Enumeradores.AcaoPausaTarefa.Pause:
                    PauseTarefa();
                    break;
                case Enumeradores.AcaoPausaTarefa.Continue:
                    ContinueTarefa();
                    break;
            }
        }

        private async Task PauseTarefa()
        {
            // Buttons are hidden before the progress overlay opens. Each exit from the lambda
            // below, including the early returns and the catch, calls HabiliteBotoes to restore
            // them.
            DesabiliteBotoes();

            await UtilProgressao.InvokeShowAsync("Aguarde", async () =>
            {
                try
                {
                    // A finished task cannot be paused, so the method restores the buttons and
                    // leaves without calling the service.
                    if (Tarefa.EstaFinalizada)
                    {
                        this.HabiliteBotoes();
                        return;
                    }


                    MotivoPausaTarefa motivo = await PesquisaItem.Instancia.PesquiseMotivoPausaTarefa();
                    // A null result, or a reason whose code is 0 and whose description is blank,
                    // is treated as the user cancelling the picker. No pause is recorded in that
                    // case.
                    if (motivo == null || (motivo.Codigo == 0 && string.IsNullOrWhiteSpace(motivo.Descricao)))
                    {
                        this.HabiliteBotoes();
                        return;
                    }

                    ServicoDeTarefa.ObtenhaServico().PauseContinueTask(Tarefa, Enumeradores.AcaoPausaTarefa.Pause, motivo);

                    // Reloads after the service call so the action cells and pause text reflect
                    // the new state. The other screens are then notified through
                    // VelneviaNavegacao.Reload.
                    this.Tarefa = Tarefa.Reload(true);
                    await PreencherListaDeAcoesDaTarefa();
                    this.HabiliteBotoes();

                    VelneviaNavegacao.Reload(Enumeradores.Reload.Tarefa, this.Tarefa);
                    UtilTrace.Instancia.TraceAcao("Tarefa/Detalhes/Pausa tarefa");
                }
                catch (System.Exception ex)
                {
                    this.HabiliteBotoes();
                    UtilEx.MostreExTela(ex);
                }
            });


        }

        /// <summary>
        /// Besides showing the buttons, this recomputes the invoice and absence button visibility
        /// from the current Tarefa and user permissions.
        /// </summary>
        public void HabiliteBotoes()
        {
            this.showBotoes = true;
            this.VisibilidadeBotoesFatura();
            this.VisibilidadeBotaoInformarAusencia();
        }

        public void DesabiliteBotoes()
        {
            this.showBotoes = false;
        }

        /// <summary>
        /// Resumes a paused task. Unlike PauseTarefa, it does not use the progress overlay and does
        /// not toggle showBotoes.
        /// </summary>
        private async void ContinueTarefa()
        {
            try
            {


                bool Continua = true;

                // Users without the FazCheckInManualComCheckoutPendente permission first have
                // pending manual checkouts on other tasks finalized. If any task is still in
                // execution with a checkout pending afterwards, the resume is refused with an
                // alert.
                if (!UtilAmbiente.UserLogado.FazCheckInManualComCheckoutPendente)
                {
                    await UtilTarefa.Instancia.FinalizeTarefasComCheckoutManualPendente(Tarefa.CodigoInterno);

                    if (ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasEmExecucaoCheckoutPendente(Tarefa.CodigoInterno).Count > 0)
                    {
                        Continua = false;
                        await UtilDisplayAlert.DisplayAlertOk("Não foi possível continuar, você precisa finalizar a(s) tarefa(s) em andamento.");
                    }
                }

                if (Continua)
                {
                    ServicoDeTarefa.ObtenhaServico().PauseContinueTask(Tarefa, Enumeradores.AcaoPausaTarefa.Continue, null);

                    this.Tarefa = Tarefa.Reload(true);
                    // The status is recomputed here so that PreencherListaDeAcoesDaTarefa lays out
                    // the buttons for the resumed state.
                    StatusTarefa = UtilTarefa.Instancia.ObtenhaStatusDaTarefa(Tarefa);

                    await PreencherListaDeAcoesDaTarefa();

                    VelneviaNavegacao.Reload(Enumeradores.Reload.Tarefa, this.Tarefa);
                    UtilTrace.Instancia.TraceAcao("Tarefa/Detalhes/Despausa tarefa");
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// The index is the AcaoCelulaTarefa value stored in each cell by
        /// PreencherListaDeAcoesDaTarefa, and unknown values are ignored. The catch only sees
        /// exceptions from ShowOrcamentos, which is synchronous. The async void handlers raise
        /// theirs through the synchronization context instead.
        /// </summary>
        public void ExecuteAcaoDaCelula(int indice)
        {
            try
            {
                switch (indice)
                {
                    case (int)AcaoCelulaTarefa.RelatorioTarefa:
                        ShowRelatorioDeTarefa();
                        break;
                    case (int)AcaoCelulaTarefa.DetalhesCliente:
                        this.ShowDetalhesDoClienteOuLeveMeAoLocal();
                        break;
                    case (int)AcaoCelulaTarefa.Valores:
                        ShowCustosTarefa();
                        break;
                    case (int)AcaoCelulaTarefa.PalavraChave:
                        ShowPalavrasChave();
                        break;
                    case (int)AcaoCelulaTarefa.Anexos:
                        ShowAnexosTarefa();
                        break;
                    case (int)AcaoCelulaTarefa.Agendamento:
                        ShowAgendarRetorno();
                        break;
                    case (int)AcaoCelulaTarefa.Ajuda:
                        ShowAjuda();
                        break;
                    case (int)AcaoCelulaTarefa.Orcamentos:
                        ShowOrcamentos();
                        break;
                    case (int)AcaoCelulaTarefa.Equipamentos:
                        ShowEquipamentos();
                        break;
                    case (int)AcaoCelulaTarefa.HistoricoEventos:
                        ShowHistoricoEventos();
                        break;
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        private void ShowOrcamentos()
        {

            // Marks the quote context as coming from a task, keyed by the task's internal code.
            var contextoNovoOrcamento = new ContextoDeOrcamento()
            {
                Contexto = Enumeradores.ContextoNovoOrcamento.ViaTarefa,
                ChaveInterna = Tarefa.CodigoInterno,
                EhTarefa = true
            };

            UtilOrcamento.Instancia.MostreDetalhesOrcamentoByClienteOuTask(contextoNovoOrcamento);
        }

        private async void ShowCustosTarefa()
        {
            // When the task cannot be edited, the user sees the alert first. The costs page is
            // pushed after the alert closes in either case.
            if (Tarefa.PodeEditar != Enumeradores.EdicaoTarefa.Ok)
            {
                await UtilDisplayAlert.ShowAlertNaoPodeEditarTarefa();
            }

            await VelneviaNavegacao.PushNavegacao<TarefaCustosViewModel, TarefaCustosView>(true, Tarefa);
        }

        private async void ShowEquipamentos()
        {
            await VelneviaNavegacao.PushNavegacao<TarefaEquipamentosViewModel, TarefaEquipamentosView>(true, Tarefa);
        }

        private async void ShowHistoricoEventos()
        {
            // Nothing happens when the task has no client object, because the event history lookup
            // needs the client's external code.
            if (this.Tarefa.ClienteFromTask != null)
            {
                await PesquisaItem.Instancia.PesquiseHistoricoEvento(this.Tarefa.ClienteFromTask.CodigoExterno);
            }
        }

        /// <summary>
        /// Reloads the task and fills the header properties from it. A blank client phone shows as
        /// "---". The task type is resolved on a worker thread and arrives after the other values
        /// are set.
        /// </summary>
        private async void MostreDadosDaTarefa()
        {
            // The call-client button defaults to hidden and is shown only for users allowed to see
            // client contacts.
            this.ShowTelefonarCliente = false;
            if (UtilAmbiente.UserLogado.PodeVerContatosDoCliente)
            {
                this.ShowTelefonarCliente = true;
            }

            this.HabiliteBotoes();
            this.Tarefa = Tarefa.Reload(true);
            this.NomeCliente = Tarefa.EnderecoFormatado;
            this.EnderecoCliente = Tarefa.Endereco;
            this.TelefoneCliente = String.IsNullOrWhiteSpace(Tarefa.TelefoneCliente) ? "---" : Tarefa.TelefoneCliente;
            this.DescricaoTarefa = Tarefa.Orientacao;
            this.HoraDaTarefa = Tarefa.DataTarefaFormatada;
            // With CodigoFormatado "123", the bound text becomes "Tarefa #123".
            this.NumeroTarefa = "Tarefa #" + Tarefa.CodigoFormatado;
            this.showTempoExecucao = Tarefa.TemDuracao;
            this.txtTempoExecucao = Tarefa.DuracaoFormatada;
            StatusTarefa = UtilTarefa.Instancia.ObtenhaStatusDaTarefa(Tarefa);
            SetColorsDeslocamento();
            showEditaTarefa = UtilAmbiente.UserLogado.PodeEditarTarefa;
            // Editing follows the user permission, but a checked-out task hides the edit button
            // unless the user may also edit after checkout.
            if (Tarefa.CheckOut && !UtilAmbiente.UserLogado.EditaTarefaCheckout)
            {
                showEditaTarefa = false;
            }

            showCompartilharOS = UtilAmbiente.UserLogado.PodeCompartilharOsDigital;
            showDelTarefa = UtilAmbiente.UserLogado.PodeExcluirTarefa;

            // The type lookup runs off the UI thread. A missing type yields the fixed text "Tipo:
            // tarefa sem tipo" instead of a null description.
            TipoTarefa = await Task.Run(() =>
            {
                var TipoTarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaTipoTarefa(this.Tarefa.TipoDaVisita);
                if (TipoTarefa != null)
                {
                    return $"Tipo: {TipoTarefa?.Descricao}";
                }
                return "Tipo: tarefa sem tipo";
            });
        }

        private async void ShowAjuda()
        {
            await VelneviaNavegacao.PushNavegacao<TarefaAjudaViewModel, TarefaAjudaView>(true, Tarefa);
        }

        private async void ShowAnexosTarefa()
        {
            await VelneviaNavegacao.PushNavegacao<TarefaAnexosViewModel, TarefaAnexosView>(true, Tarefa);
        }

        /// <summary>
        /// A task with CodigoPmoc &gt; 0 whose CodigoTarefa is still 0 is blocked with a
        /// wait-for-sync message. After that, the report requires a check-in unless the user is
        /// allowed to fill it without one.
        /// </summary>
        private async void ShowRelatorioDeTarefa()
        {
            if (Tarefa?.CodigoPmoc > 0)
            {
                if (Tarefa?.CodigoTarefa == 0)
                {
                    await UtilDisplayAlert.DisplayAlertOk("Por favor, aguarde enquanto sincronizamos as informações da tarefa");
                    return;
                }
            }

            if (!Tarefa.CheckIn && !UtilAmbiente.UserLogado.PodePreencherRelatorioSemCheckin)
            {
                await UtilDisplayAlert.DisplayAlertOk("Inicie a tarefa para poder preencher seu relatório");
                return;
            }

            await VelneviaNavegacao.PushNavegacao<TarefaRelatorioViewModel, TarefaRelatorioView>(true, Tarefa);
        }

        /// <summary>
        /// The popup result's Index picks the path: 0 creates a follow-up task and 1 reschedules
        /// this one. A null result means the popup was dismissed, and nothing happens.
        /// </summary>
        private async void ShowAgendarRetorno()
        {
            var itemSelecionado = await ShowOpcaoNovaTarefaOuReagendar(Tarefa.Reload(false));

            if (itemSelecionado != null)
            {
                switch (itemSelecionado.Index)
                {
                    case 0:
                        this.NovaTarefa();
                        UtilTrace.Instancia.TraceAcao("Tarefa/Detalhes/Nova tarefa via retorno");
                        break;
                    case 1:
                        this.Reagende();
                        UtilTrace.Instancia.TraceAcao("Tarefa/Detalhes/Reagendamento");
                        break;
                    default:
                        break;
                }
            }
        }

        private async void Reagende()
        {
            await VelneviaNavegacao.PushNavegacao<TarefaReagendamentoViewModel, TarefaReagendamentoView>(true, Tarefa);
        }

        /// <summary>
        /// Looks the client up by CodigoCliente first and falls back to CodigoInternoCliente, using
        /// the same lookup method for both. If neither finds a record, it returns a placeholder
        /// Cliente that carries the task's client code and coordinates. For example, a task with
        /// both codes at 0 gets a Cliente with CodigoAbsoluto 0 and the task's latitude and
        /// longitude.
        /// </summary>
        private Cliente GetClienteToNovaTarefa()
        {
            Cliente cliente = null;
            if (Tarefa.CodigoCliente > 0)
            {
                cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(Tarefa.CodigoCliente);
            }
            else if (Tarefa.CodigoInternoCliente > 0)
                cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(Tarefa.CodigoInternoCliente);

            if (cliente == null)
            {
                return new Cliente()
                {
                    CodigoAbsoluto = Tarefa.CodigoCliente,
                    Latitude = Tarefa.Latitude,
                    Longitude = Tarefa.Longitude
                };
            }

            return cliente;
        }
        /// <summary>
        /// Creates a follow-up task in the ByRetorno context, with the current task passed as its
        /// origin and the current time as its date. If the save returns a task and the user picks
        /// "Ver tarefa", a new detail screen for it is pushed on the main thread.
        /// </summary>
        private async void NovaTarefa()
        {
            var cliente = GetClienteToNovaTarefa();
            var NovaTask = await UtilTarefa.Instancia.NovaTarefa(UtilAmbiente.UserLogado.Codigo, cliente, UtilData.Now(), Enumeradores.ContextoCriacaoTarefa.ByRetorno, null, Tarefa, null);
            if (NovaTask != null)
            {
                if (await UtilDisplayAlert.DisplayAlertCustom("Tarefa salva com sucesso.", "Ver tarefa", "Sair"))
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await VelneviaNavegacao.PushNavegacao<TarefaShowViewModel, TarefaShowView>(true, NovaTask.Reload(false));
                    });
                }
            }
        }

        /// <summary>
        /// Each option is added only when the user has the matching permission. The items keep
        /// fixed indexes 0 and 1 whichever of them is shown, so the caller switches on Index and
        /// not on list position.
        /// </summary>
        private async Task<ItemPopup> ShowOpcaoNovaTarefaOuReagendar(Tarefa T)
        {
            var modificarTarefaFinalizada = UtilAmbiente.UserLogado.PodeReagendarTarefa;
            var criarNovaTaraefa = UtilAmbiente.UserLogado.PodeAbrirTarefaNoLocal;
            var itens = new List<ItemPopup>();

            if (T.PodeReagendar)
            {
                ItemPopup itemCelula1 = new ItemPopup(0, "", "Criar uma nova tarefa");
                ItemPopup itemCelula2 = new ItemPopup(1, "", "Reagendar esta");

                if (criarNovaTaraefa)
                {
                    itens.Add(itemCelula1);
                }

                if (modificarTarefaFinalizada)
                {
                    itens.Add(itemCelula2);
                }

                return await UtilPopup.ShowAsync(itens, "O que você deseja?");
            }
            // When the task cannot be rescheduled, no popup is shown and Index 0 is returned,
            // which sends the caller straight to creating a new task.
            return new ItemPopup { Index = 0 };
        }

        /// <summary>
        /// With a client code and the client-wallet feature active, a client that is missing
        /// locally or not flagged MeuCliente opens map navigation to the task address instead of
        /// the client details. Otherwise the client is fetched, and its coordinates are overwritten
        /// with the task's before the details are shown.
        /// </summary>
        private async void ShowDetalhesDoClienteOuLeveMeAoLocal()
        {
            if (Tarefa.CodigoCliente > 0)
            {
                if (UtilAmbiente.UserLogado != null &&
                    (UtilAmbiente.Ambiente.CarteiraDeClienteAtiva))
                {
                    var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(Tarefa.CodigoCliente);
                    if (cliente == null || (cliente != null && !cliente.MeuCliente))
                    {
                        await AmbienteForms.Instancia.Navegue(this.Tarefa.Latitude, Tarefa.Longitude, this.Tarefa.Endereco);
                        return;
                    }
                }

                Cliente ClienteDetalhe = await GetClienteParaDetalhe();
                if (ClienteDetalhe != null)
                {
                    ClienteDetalhe.Latitude = this.Tarefa.Latitude;
                    ClienteDetalhe.Longitude = this.Tarefa.Longitude;

                    UtilCliente.Instancia.ShowDetalhesDoCliente(ClienteDetalhe);
                }
                else
                {
                    await UtilDisplayAlert.DisplayAlertOk("Não é possível continuar, cliente não encontrado.");
                }
            }
            else
            {
                // A task without a client code has nothing to show beyond its location, so it goes
                // directly to map navigation.
                await AmbienteForms.Instancia.Navegue(this.Tarefa.Latitude, Tarefa.Longitude, this.Tarefa.Endereco);
            }
        }

        private async void ShowPalavrasChave()
        {
            await VelneviaNavegacao.PushNavegacao<TarefaPalavraChaveViewModel, TarefaPalavraChaveView>(true, Tarefa);
        }
        /// <summary>
        /// A SemaphoreSlim starting at 0 acts as a completion signal for the work inside the
        /// progress overlay. It is released in the lambda's finally block or in the outer catch. An
        /// exception captured in exWs is rethrown after the wait.
        /// </summary>
        private async Task<Cliente> GetClienteParaDetalhe()
        {
            var semaforoWs = new SemaphoreSlim(0);
            Cliente retornoWs = null;
            Exception exWs = null;
            try
            {
                if (Tarefa.CodigoCliente <= 0)
                {
                    retornoWs = new Cliente()
                    {
                        Nome = Tarefa.EnderecoFormatado,
                        Latitude = Tarefa.Latitude,
                        Longitude = Tarefa.Longitude
                    };
                }
                else
                {
                    var ClienteLocal = CydaTro.Servicos.ServicoDeCliente.ObtenhaServico().ObtenhaCliente(Tarefa.CodigoCliente);
                    await UtilProgressao.InvokeShowAsync(async () =>
                    {
                        try
                        {
                            // The local cache is tried first. On a miss the client is loaded from
                            // the server and read locally again, and that read can still return
                            // null. The caller reports a null result as "cliente não encontrado".
                            if (ClienteLocal == null)
                            {
                                await CydaTro.Servicos.ServicoDeCliente.ObtenhaServico().CarregueClienteFromServerAsync(Tarefa.CodigoCliente);
                                retornoWs = CydaTro.Servicos.ServicoDeCliente.ObtenhaServico().ObtenhaCliente(Tarefa.CodigoCliente);
                            }
                            else
                            {
                                retornoWs = ClienteLocal;
                            }
                        }
                        catch (Exception ex)
                        {
                            exWs = ex;
                        }
                        finally
                        {
                            semaforoWs.Release();
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                exWs = ex;
                semaforoWs.Release();
            }

            // The wait is capped at one minute. If it times out, the method returns whatever
            // retornoWs holds at that moment, which is null when the load has not finished.
            await semaforoWs.WaitAsync(TimeSpan.FromMinutes(1));

            if (exWs != null)
                throw exWs;

            return retornoWs;
        }

        /// <summary>
        /// Counts pending items and builds the action cells, with "Relatório de tarefa" always
        /// first. It then sets button state from StatusTarefa on the main thread and appends the
        /// remaining cells in a fixed order.
        /// </summary>
        private async Task PreencherListaDeAcoesDaTarefa()
        {
            // PrimeiroCalculo is set on the task before the pending items are counted from it.
            Tarefa.PrimeiroCalculo = true;
            var pendencias = await ServicoDeTarefa.ObtenhaServico().ObtenhaQtdePendencias(Tarefa);
            var text = string.Empty;

            if (pendencias > 0)
            {
                // Pluralizes the subtitle: 1 gives "1 pendência", 3 gives "3 pendências", and 0
                // leaves the subtitle empty.
                text = pendencias > 1 ? $"{pendencias} pendências" : $"{pendencias} pendência";
            }

            VelneviaNavegacao.Reload(Enumeradores.Reload.Tarefa, Tarefa);

            var listaAcoes = new List<CelulaGenericaViewModel>()
            {
                UtilCelula.Instancia.CrieCelulaGenerica(string.Empty, "Relatório de tarefa", text, (int)AcaoCelulaTarefa.RelatorioTarefa)
            };

            Device.BeginInvokeOnMainThread(() =>
            {

                #region Status da tarefa

                // EmAberto and EmDeslocamento produce the same layout. EmExecucao switches to
                // Check-Out and shows pause, and Finalizada hides the check, travel and pause
                // buttons. EmPausa shows pause/continue and the check button but leaves
                // TextoBotaoCheck unchanged.
                switch (this.StatusTarefa)
                {
                    case EnumStatusTarefa.EmAberto:
                        this.ShowBotaoCheck = Tarefa.HabilitaCheckinCheckOutManual;
                        this.TextoBotaoCheck = "Check-In";
                        this.ShowBotaoDeslocamento = Tarefa.HabilitaEnviarInfoDeslocamento;

                        // Called after ShowBotaoCheck is assigned because it can only turn the
                        // button on. Calling it first would have its effect overwritten.
                        ValidaPodeFazerCheckinForaDoDia();

                        break;
                    case EnumStatusTarefa.EmDeslocamento:
                        this.ShowBotaoCheck = Tarefa.HabilitaCheckinCheckOutManual;
                        this.TextoBotaoCheck = "Check-In";
                        this.ShowBotaoDeslocamento = Tarefa.HabilitaEnviarInfoDeslocamento;

                        ValidaPodeFazerCheckinForaDoDia();

                        break;
                    case EnumStatusTarefa.EmExecucao:
                        this.ShowBotaoCheck = Tarefa.HabilitaCheckinCheckOutManual;
                        this.TextoBotaoCheck = "Check-Out";
                        this.ShowBotaoDeslocamento = false;
                        this.showPausaTarefa = Tarefa.HabilitaPausa;
                        this.txtPausaTarefa = Tarefa.TextoPausaContinua;

                        ValidaPodeFazerCheckinForaDoDia();

                        break;
                    case EnumStatusTarefa.Finalizada:
                        this.ShowBotaoDeslocamento = false;
                        this.ShowBotaoCheck = false;
                        this.showPausaTarefa = false;
                        break;
                    case EnumStatusTarefa.EmPausa:
                        this.showPausaTarefa = Tarefa.HabilitaPausa;
                        this.txtPausaTarefa = Tarefa.TextoPausaContinua;
                        this.ShowBotaoCheck = Tarefa.HabilitaCheckinCheckOutManual;
                        break;
                }
                #endregion

                #region Sigma
                // Mostra a opção de Histórico de eventos apenas caso tenha integração com o Sigma
                if (UtilAmbiente.UserLogado.PossuiIntegracaoSigma)
                {
                    listaAcoes.Add(UtilCelula.Instancia.CrieCelulaGenerica(string.Empty, "Sigma - Histórico de eventos", null, (int)AcaoCelulaTarefa.HistoricoEventos));
                }
                #endregion

                #region Cliente

                // Both labels use the DetalhesCliente index. ShowDetalhesDoClienteOuLeveMeAoLocal
                // then decides between client details and map navigation based on CodigoCliente.
                if (Tarefa.CodigoCliente > 0)
                {
                    listaAcoes.Add(UtilCelula.Instancia.CrieCelulaGenerica(string.Empty, "Detalhes do cliente", null, (int)AcaoCelulaTarefa.DetalhesCliente));
                }
                else
                {
                    listaAcoes.Add(UtilCelula.Instancia.CrieCelulaGenerica(string.Empty, "Leve-me ao local", null, (int)AcaoCelulaTarefa.DetalhesCliente));
                }

                if (ValidaPermissaoAcessoCustos())
                {
                    listaAcoes.Add(UtilCelula.Instancia.CrieCelulaGenerica(string.Empty, "Valores", null, (int)AcaoCelulaTarefa.Valores));

                }

                #endregion

                #region VELNEVIA SERVICE

                if (UtilAmbiente.VelneviaServiceAtivo)
                {
                    listaAcoes.Add(UtilCelula.Instancia.CrieCelulaGenerica(string.Empty, "Orçamentos", null, (int)AcaoCelulaTarefa.Orcamentos));

                    if (Tarefa.CodigoCliente > 0)
                    {
                        // Equipment is offered only when the task has a client code as well as the
                        // service being active.
                        listaAcoes.Add(UtilCelula.Instancia.CrieCelulaGenerica(string.Empty, "Equipamentos", null, (int)AcaoCelulaTarefa.Equipamentos));
                    }
                }
                #endregion

                listaAcoes.Add(UtilCelula.Instancia.CrieCelulaGenerica(string.Empty, "Palavra-chave", null, (int)AcaoCelulaTarefa.PalavraChave));
                listaAcoes.Add(UtilCelula.Instancia.CrieCelulaGenerica(string.Empty, "Anexos", null, (int)AcaoCelulaTarefa.Anexos));

                // "Agendar retorno" appears when the environment allows opening tasks in the app.
                // It also appears when the user may reschedule and the task has not been checked
                // in yet.
                if (UtilAmbiente.PodeAbrirTarefaNoApp || (UtilAmbiente.UserLogado.PodeReagendarTarefa && !Tarefa.CheckIn))
                {
                    listaAcoes.Add(UtilCelula.Instancia.CrieCelulaGenerica(string.Empty, "Agendar retorno", null, (int)AcaoCelulaTarefa.Agendamento));
                }

                listaAcoes.Add(UtilCelula.Instancia.CrieCelulaGenerica(string.Empty, "Ajuda", null, (int)AcaoCelulaTarefa.Ajuda));

                // The list is passed to AddRangeSafe with true on the main thread, because
                // AcoesDaTarefa is bound to the UI.
                this.AcoesDaTarefa.AddRangeSafe(listaAcoes, true);
            });
        }

        /// <summary>
        /// Forces the check button visible for users allowed to check in on a different day, but
        /// only on tasks flagged CheckinManual. It never hides the button.
        /// </summary>
        private void ValidaPodeFazerCheckinForaDoDia()
        {
            if (UtilAmbiente.UserLogado.PodeFazerCheckinForaDoDia && this.Tarefa.CheckinManual)
            {
                this.ShowBotaoCheck = true;
            }
        }

        /// <summary>
        /// Cost values are offered only when VelneviaService is active. Within that, field users
        /// (TipoUsuario 1), administrators and team managers have access. With the service
        /// inactive, no user gets access.
        /// </summary>
        private bool ValidaPermissaoAcessoCustos()
        {
            var usuario = UtilAmbiente.UserLogado;

            if (UtilAmbiente.VelneviaServiceAtivo)
            {
                // A field user, TipoUsuario 1, also needs a non-null Tarefa to qualify.
                bool usuarioCampo = usuario.TipoUsuario == 1 && Tarefa != null;
                bool usuarioAdmGestor = usuario.EhAdministrador || usuario.EhGestorDeEquipes;

                if (usuarioCampo)
                {
                    return true;
                }

                if (usuarioAdmGestor)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Guards against re-entry from repeated taps while a start or cancel is still awaiting a
        /// dialog or GPS. The finally block clears it even when an exception is shown.
        /// </summary>
        bool _processandoDeslocamento = false;
        private async void AcaoDeslocamento()
        {
            if (_processandoDeslocamento)
            { return; }
            try
            {
                _processandoDeslocamento = true;
                // IniciaDeslocamento on the task decides the direction of the tap: true starts
                // travel, and false cancels it.
                if (this.Tarefa.IniciaDeslocamento)
                {
                    await this.InicieDeslocamento();
                }
                else
                {
                    await this.CanceleDeslocamento();
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                _processandoDeslocamento = false;
            }
        }

        private async Task CanceleDeslocamento()
        {
            UtilTrace.Instancia.TraceAcao("Tarefa/Detalhes/Cancela deslocamento");

            if (await UtilDisplayAlert.DisplayAlertYesNo("Deseja cancelar o deslocamento para esta tarefa?", "Velnevia", "Sim", "Não"))
            {
                // Cancellation is stamped with the current time. The task is then reloaded, so
                // SetColorsDeslocamento and the broadcast see the new state.
                await ServicoDeTarefa.ObtenhaServico().CanceleDeslocamentoAsync(this.Tarefa, UtilData.Now());

                this.Tarefa = this.Tarefa.Reload(true);
                this.SetColorsDeslocamento();
                VelneviaNavegacao.Reload(Enumeradores.Reload.Tarefa, Tarefa);
                await UtilDisplayAlert.DisplayAlertOk("Deslocamento cancelado com sucesso.");
            }
        }

        private async Task InicieDeslocamento()
        {
            UtilTrace.Instancia.TraceAcao("Tarefa/Detalhes/Inicio deslocamento");
            // Reads the task already in travel before asking for GPS, so the confirmation can name
            // it. The service receives it along with this task.
            var tarefaDeslocamento = ServicoDeTarefa.ObtenhaServico().ObtenhaUltimaTarefaEmDeslocamento();

            var gps = await GpsForms.Instancia.GetPosicaoAtual(false, true, true);

            // Without a position, the start is abandoned silently and no coordinates are written.
            if (gps == null)
                return;

            // The coordinates are written to the in-memory task before the confirmation prompt
            // appears.
            this.Tarefa.LatitudeDeslocamento = gps.Latitude;
            this.Tarefa.LongitudeDeslocamento = gps.Longitude;


            if (await this.ValideInicioDeslocamento(tarefaDeslocamento))
            {
                await ServicoDeTarefa.ObtenhaServico().AtualizeTarefaEmDeslocamentoAsync(tarefaDeslocamento, this.Tarefa, UtilData.Now());


                this.Tarefa = this.Tarefa.Reload(true);
                this.SetColorsDeslocamento();
                VelneviaNavegacao.Reload(Enumeradores.Reload.Tarefa, Tarefa);
                await UtilDisplayAlert.DisplayAlertOk("Informação salva com sucesso.");
            }
        }

        private async Task<bool> ValideInicioDeslocamento(Tarefa TarefaDeslocamento)
        {
            var builder = new StringBuilder();

            // When another task is already in travel, the message shows its address and
            // instructions and asks whether to switch. Otherwise it asks for a plain confirmation.
            if (TarefaDeslocamento != null)
            {
                builder.AppendLine("Você já iniciou o deslocamento para a tarefa abaixo:");
                builder.AppendLine();
                builder.AppendLine("Local: " + TarefaDeslocamento.EnderecoFormatado);
                builder.AppendLine();
                builder.AppendLine("Orientação: " + TarefaDeslocamento.Orientacao);
                builder.AppendLine();
                builder.AppendLine("Deseja alterar o deslocamento para este novo local?");
            }
            else
            {
                builder.AppendLine("Confirma deslocamento para este local?");
            }

            return await UtilDisplayAlert.DisplayAlertYesNo(builder.ToString(), "Velnevia", "Sim", "Não");
        }

        /// <summary>
        /// Colors the travel button from a fresh read of the task. When travel can be started, it
        /// uses white text on the app base color (resource "CorBaseVelnevia"); otherwise the colors
        /// are inverted.
        /// </summary>
        private void SetColorsDeslocamento()
        {
            // Reads the base color from the application's resource dictionary, so the key
            // "CorBaseVelnevia" must be defined there.
            var color = (Color)Application.Current.Resources["CorBaseVelnevia"];
            if (this.Tarefa.Reload(false).IniciaDeslocamento == true)
            {
                this.corTxtDeslocamento = Color.White;
                this.corbkTxtDeslocamento = color;
            }
            else
            {
                this.corTxtDeslocamento = color;
                this.corbkTxtDeslocamento = Color.White;
            }
        }

        /// <summary>
        /// The status decides the action: EmAberto or EmDeslocamento performs a check-in, and
        /// EmExecucao performs a check-out. EmPausa and Finalizada fall through without an action.
        /// HabiliteBotoes runs after the overlay closes in every case.
        /// </summary>
        private async void AcaoCheckInOut()
        {
            this.DesabiliteBotoes();

            await UtilProgressao.InvokeShowAsync("Aguarde",async () => 
            {
                try
                {
                    if (StatusTarefa == EnumStatusTarefa.EmAberto || StatusTarefa == EnumStatusTarefa.EmDeslocamento)
                    {
                        // The service receives a freshly reloaded task rather than the bound one.
                        await UtilTarefa.Instancia.FacaCheckinManual(Tarefa.Reload(true));
                        this.ReloadInfosPosCheckinManual();
                        UtilTrace.Instancia.TraceAcao("Tarefa/Detalhes/Checkin manual");
                    }
                    else if (StatusTarefa == EnumStatusTarefa.EmExecucao)
                    {
                        await UtilTarefa.Instancia.FacaCheckoutManual(Tarefa.Reload(true));
                        this.ReloadInfosPosCheckoutManual();
                        UtilTrace.Instancia.TraceAcao("Tarefa/Detalhes/Checkout manual");
                    }
                }
                catch (System.Exception ex)
                {
                    this.HabiliteBotoes();
                    UtilEx.MostreExTela(ex);
                }
            });

            this.HabiliteBotoes();
        }

        /// <summary>
        /// Reloads the task and status. The check, travel and pause buttons are hidden only when
        /// the reload confirms the checkout was recorded. The action list is not rebuilt here.
        /// </summary>
        private void ReloadInfosPosCheckoutManual()
        {
            Tarefa = Tarefa.Reload(true);
            StatusTarefa = UtilTarefa.Instancia.ObtenhaStatusDaTarefa(Tarefa);
            var checkout = Tarefa.CheckOut;
            if (checkout)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    ShowBotaoCheck = false;
                    ShowBotaoDeslocamento = false;
                    this.showPausaTarefa = false;
                });
            }
        }

        private void ReloadInfosPosCheckinManual()
        {
            // Reloads the task and recomputes the status first, so the code below reads the new
            // values.
            Tarefa = Tarefa.Reload(true);
            StatusTarefa = UtilTarefa.Instancia.ObtenhaStatusDaTarefa(Tarefa);
            var checkin = Tarefa.CheckIn;
            UtilNewRelic.RecordBreadCrumb("Tarefa CheckIn: " + Tarefa.CheckIn.ToString());
            // The breadcrumb records the button properties as they were before this method updates
            // them.
            UtilNewRelic.RecordBreadCrumb("Tarefa ShowBotaoCheck: " + Tarefa.HabilitaCheckinCheckOutManual.ToString() + " / TextoBotaoCheck: " + TextoBotaoCheck + " / ShowBotaoDeslocamento: " + ShowBotaoDeslocamento.ToString() + " / showPausaTarefa: " + showPausaTarefa.ToString() + " / txtPausaTarefa: " + txtPausaTarefa);
            if (checkin)
            {
                // Only a confirmed check-in rebuilds the action cells and switches the button to
                // Check-Out. Pause follows the task's HabilitaPausa setting.
                _ = PreencherListaDeAcoesDaTarefa();
                Device.BeginInvokeOnMainThread(() => {
                    ShowBotaoCheck = Tarefa.HabilitaCheckinCheckOutManual;
                    TextoBotaoCheck = "Check-Out";
                    ShowBotaoDeslocamento = false;
                    this.showPausaTarefa = Tarefa.HabilitaPausa;
                    this.txtPausaTarefa = Tarefa.TextoPausaContinua;
                    ValidaPodeFazerCheckinForaDoDia();
                });
            }
        }

        /// <summary>
        /// Hides both invoice buttons when there is no user, no task, or no client code. Otherwise
        /// it only ever turns the flags on, so a flag set true stays true until that early-return
        /// path runs again.
        /// </summary>
        public void VisibilidadeBotoesFatura()
        {
            if (UtilAmbiente.UserLogado == null || Tarefa == null || Tarefa.CodigoCliente == 0)
            {
                this.showBotaoGerarFatura = false;
                this.showBotaoVisualizarFatura = false;
                return;
            }

            var podeVisualizarAdmin = (UtilAmbiente.UserLogado!.EhAdministrador || UtilAmbiente.UserLogado.EhGestorDeEquipes) && UtilAmbiente.UserLogado.PodeVisualizarFatura;
            var podeCriarAdmin = (UtilAmbiente.UserLogado.EhAdministrador || UtilAmbiente.UserLogado.EhGestorDeEquipes) && UtilAmbiente.UserLogado.PodeCriarFatura;

            // A regular user may create an invoice only once the task is checked out or finished.
            // For example, a user with PodeCriarFatura on an open task gets no generate button,
            // unless they are an administrator or team manager.
            var podeCriarUsuario = (Tarefa.CheckOut || Tarefa.EstaFinalizada) && UtilAmbiente.UserLogado.PodeCriarFatura;
            var podeVisualizarUsuario = UtilAmbiente.UserLogado.PodeVisualizarFatura;

            if (podeCriarAdmin || podeCriarUsuario)
            {
                this.showBotaoGerarFatura = true;
            }

            if (podeVisualizarAdmin || podeVisualizarUsuario)
            {
                this.showBotaoVisualizarFatura = true;
            }

            UtilNewRelic.RecordBreadCrumb($"Class TarefaShowViewModel | Method VisibilidadeBotoesFatura | Action Habilita botoes:VisibilidadeBotoesFatura:  podeVisualizarAdmin: {podeVisualizarAdmin.ToString()} / podeCriarAdmin : {podeCriarAdmin.ToString()} / podeCriarUsuario : {podeCriarUsuario.ToString()} / podeVisualizarUsuario : {podeVisualizarUsuario.ToString()} / showBotaoGerarFatura : {showBotaoGerarFatura.ToString()} / showBotaoVisualizarFatura : {showBotaoVisualizarFatura.ToString()}");
        }

        /// <summary>
        /// Only turns the absence button on. It stays off by default for users without
        /// PodeRegistrarAusenciaNaTarefa.
        /// </summary>
        public void VisibilidadeBotaoInformarAusencia()
        {
            if (UtilAmbiente.UserLogado.PodeRegistrarAusenciaNaTarefa)
            {
                this.ShowBotaoInformarAusencia = true;
            }
        }

        private async void GerarNovaFatura()
        {
            // A CodigoTarefa of 0 blocks invoice creation until the task has been synchronized.
            if (Tarefa.CodigoTarefa == 0)
            {
                await UtilDisplayAlert.DisplayAlertOk("Aguarde a tarefa ser sincronizada");
                return;
            }

            await VelneviaNavegacao.PushNavegacao<NovaFaturaViewModel, NovaFaturaView>(true, Tarefa, null, false);
        }

        private async void VisualizarFaturas()
        {
            // A null or empty invoice list shows a message instead of an empty picker. A null
            // selection from the picker cancels.
            if (Tarefa.Faturas == null || Tarefa.Faturas.Count == 0)
            {
                await UtilDisplayAlert.DisplayAlertOk("Nenhuma fatura foi encontrada para esta tarefa");
                return;
            }

            var faturaSelecionada = await UtilPopup.ShowPopupSelecaoFatura(Tarefa.Faturas);

            if (faturaSelecionada != null)
            {
                await VelneviaNavegacao.PushNavegacao<NovaFaturaViewModel, NovaFaturaView>(true, Tarefa, faturaSelecionada, true);
            }
        }

        public Command CommandInformarAusencia
        {
            get { return new Command(InformarAusencia); }
        }

        private bool _showBotaoInformarAusencia;
        public bool ShowBotaoInformarAusencia
        {
            get { return _showBotaoInformarAusencia; }
            set { SetProperty(ref _showBotaoInformarAusencia, value); }
        }

        private bool _showCompartilharOS;
        public bool showCompartilharOS
        {
            get { return _showCompartilharOS; }
            set { SetProperty(ref _showCompartilharOS, value); }
        }

        /// <summary>
        /// Picks an absence type first. A null result means the picker was cancelled, and no page
        /// is opened.
        /// </summary>
        private async void InformarAusencia()
        {
            var tipoAusencia = await PesquisaItem.Instancia.PesquiseTipoAusencia();
            ServicoDeAusencia.Instancia.ObtenhaAusenciasTarefa(Tarefa.CodigoInterno);

            if (tipoAusencia != null)
            {
                await VelneviaNavegacao.PushNavegacao<MotivoAusenciaViewModel, MotivoAusenciaView>(true, tipoAusencia, Tarefa, null);
            }
        }

        public void PosConstrutor()
        {
        }

        /// <summary>
        /// Runs the check on a worker thread. It refreshes only when the reason is Tarefa and the
        /// broadcast task has the same CodigoInterno as this one. For example, a broadcast for
        /// internal code 7 refreshes only the screen showing task 7, and a non-Tarefa object ends
        /// in the catch through a null dereference.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {
            Task.Run(() =>
            {
                try
                {
                    if (r == Enumeradores.Reload.Tarefa &&
                        o != null &&
                        (o as CydaTro.Objetos.Tarefa).CodigoInterno == Tarefa.CodigoInterno)
                    {
                        // The refresh is marshalled to the main thread because it sets bound
                        // properties.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            this.MostreDadosDaTarefa();
                            _ = this.PreencherListaDeAcoesDaTarefa();
                        });
                    }
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                }
            });
        }

        /// <summary>
        /// Order matters here: Tarefa must be set before MostreDadosDaTarefa reads it, and
        /// AcoesDaTarefa must exist before PreencherListaDeAcoesDaTarefa adds cells to it.
        /// </summary>
        public TarefaShowViewModel(CydaTro.Objetos.Tarefa tarefa)
        {
            this.Tarefa = tarefa.Reload(true);
            UtilNewRelic.RecordBreadCrumb("Class TarefaShowViewModel | Method TarefaShowViewModel | Action Construtor:" + this.Tarefa.CodigoTarefa.ToString());
            this.MostreDadosDaTarefa();
            this.AcoesDaTarefa = new ObservableCollection<CelulaGenericaViewModel>();
            _ = this.PreencherListaDeAcoesDaTarefa();

            // Fix para o bug do loading sendo exibido mesmo apos concluir a busca de informações
            IsBusy = false;
        }

        /// <summary>
        /// When a stored client is found, its phone handling is used. Otherwise the task's own
        /// phone text is passed to ObtenhaNumeroParaLigar to choose a number before dialing.
        /// </summary>
        private async void AbrirNumerosTelefone()
        {
            try
            {
              
                var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(Tarefa.CodigoCliente);
                if (cliente != null)
                {
                    UtilCliente.Instancia.Telefone(cliente);
                }
                else
                {
                    if (!string.IsNullOrEmpty(Tarefa.TelefoneCliente))
                    {
                        string numero = await UtilCliente.Instancia.ObtenhaNumeroParaLigar(Tarefa.TelefoneCliente, null);
                        AmbienteForms.Instancia.FacaLigacao(numero);
                    }
                    else
                    {
                        await UtilDisplayAlert.DisplayAlertOk("O cliente selecionado não possui telefones cadastrados");
                    }
                }
            }
            catch (Exception ex)
            {
                await UtilDisplayAlert.DisplayAlertOk("Ocorreu um erro ao consultar o numero de telefone do cliente");
                UtilExcessao.TrateExcessao(ex);
            }
        }
    }
}
