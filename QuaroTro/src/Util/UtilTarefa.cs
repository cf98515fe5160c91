/*
 * Runs the app's task workflows from the UI side: creating tasks on site, by schedule or by a
 * manager, manual and automatic check-in and check-out, sharing or emailing a task report,
 * choosing task filters and entering costs. Methods that open a screen return a
 * TaskCompletionSource task that completes only when the pushed view model raises its callback, so
 * callers await a user decision rather than a computation. Creation runs in order: pick a client,
 * pass the check-in gate and the address check where the context calls for them, then open the
 * task editor and wait for its save callback. Check-in and check-out paths read the GPS state and
 * position, confirm through alerts, record the event through UtilCheckinCheckout and, in most
 * paths, reload task views. The class has no fields, so calls share only the static helpers they
 * reach.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using QuaroTro.Telas.ViewModels.Agenda;
using QuaroTro.Telas.Views.Agenda;
using QuaroTro.Telas.Views.Agenda.Relatorio;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;
using QuaroTro.Telas.Views.Cliente;
using QuaroTro.UtilUx;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Enumeradores;
using QuaroTro.Recursos;

namespace QuaroTro.Util
{


    public class UtilTarefa
    {

        #region Singleton

        private UtilTarefa()
        {
        }

        /// <summary>
        /// Each read of Instancia builds a new object. With no instance fields, separate instances
        /// behave the same and share no state.
        /// </summary>
        public static UtilTarefa Instancia => new UtilTarefa();

        #endregion

        /// <summary>
        /// Classifies a task by testing its flags in a fixed order, and the first match wins. Pause
        /// is tested before travel and before completion, so a task with EmPausa set and a nonzero
        /// Finalizacao still reports EmPausa. Reordering these checks changes the status of tasks
        /// that have several flags set.
        /// </summary>
        public EnumForms.EnumStatusTarefa ObtenhaStatusDaTarefa(Tarefa tarefa)
        {
            // A null task is rejected before any flag is read.
            if (null == tarefa) throw new ArgumentNullException(nameof(tarefa), "A tarefa não pode ser nula");

            if (tarefa.EmPausa) return EnumForms.EnumStatusTarefa.EmPausa;

            if (tarefa.EstaEmDeslocamento) return EnumForms.EnumStatusTarefa.EmDeslocamento;

            // Check-in alone counts as "in execution" only while Finalizacao is still 0. A
            // checked-in task with a nonzero Finalizacao falls through to Finalizada on the next
            // test.
            if ((tarefa.Finalizacao == 0) && tarefa.CheckIn) return EnumForms.EnumStatusTarefa.EmExecucao;

            if (tarefa.Finalizacao != 0) return EnumForms.EnumStatusTarefa.Finalizada;

            // Reached only when the task is not paused, not travelling and has Finalizacao 0 with
            // no check-in.
            return EnumForms.EnumStatusTarefa.EmAberto;
        }

        public Task<HistoricoTarefa> NovaTarefaByGestor(long CodigoUser)
        {
            // The returned task completes only when the view model raises SalvouContextoGestor.
            // Nothing in this method completes it otherwise, so a caller awaiting it waits until
            // the manager saves.
            var Retorno = new TaskCompletionSource<HistoricoTarefa>();

            // The editor is opened for the given user with no client, dated now, in the
            // manager-creation context. The trailing nulls leave the task to edit, the position
            // and the costs empty.
            var View = VelneviaNavegacao.ObtenhaView<NovaTarefaGestorViewModel, NovaTarefaGestorView>(CodigoUser, null,
                DateTime.Now, Enumeradores.ContextoCriacaoTarefa.ByNovaTarefaGestor, null, null, null);

          
            // TrySetResult ignores any save event after the first, so later saves cannot fault the
            // already-completed task.
            View.ViewModel.SalvouContextoGestor += historico => Retorno.TrySetResult(historico);


            // The push is posted to the UI thread, so this method can be called from a background
            // thread and returns before the view is shown.
            Device.BeginInvokeOnMainThread(async () => { await VelneviaNavegacao.PushNavegacao(View); });

            return Retorno.Task;
        }


        /// <summary>
        /// Entry point for the "new task" button. It asks whether the user is on site and runs the
        /// matching flow. Both flows end with a null return here, so the result carries no task;
        /// the created task is reached through the navigation that each flow performs.
        /// </summary>
        public async Task<Tarefa> NovaTarefa()
        {
            try
            {
                var retorno = await MostreOpcaoEstouNaoEstouLocal();

                // A null popup result means the user dismissed the choice, and nothing is opened.
                if (retorno is null) return null;

                // Index 0 is the "Estou no local" item built in MostreOpcaoEstouNaoEstouLocal. Any
                // other index, which is 1 in that list, takes the scheduling path.
                if (retorno.Index == 0)
                {
                    UtilTrace.Instancia.TraceAcao("Agenda/Nova tarefa/Estou no local");
                    await AbraTarefaNoLocal();
                    return null;
                }

                UtilTrace.Instancia.TraceAcao("Agenda/Nova tarefa/Não estou no local");
                await AbraTarefaByAgendamento();

                return null;
            }
            catch (Exception e)
            {
                // Any failure in either flow is shown on screen and turned into a null result, so
                // the caller never sees the exception.
                UtilEx.MostreExTela(e);
                return null;
            }
        }

        /// <summary>
        /// Restarts the scheduling flow after a one-second delay. The delay runs off the UI thread,
        /// and the flow itself is posted back to the main thread because it opens pages and alerts.
        /// </summary>
        private async void MaisUmaTarefa()
        {
            await Task.Run(async () =>
            {
                await Task.Delay(1000);
                Device.BeginInvokeOnMainThread(async () => { await AbraTarefaByAgendamento(); });
            });
        }

        

        /// <summary>
        /// Scheduling flow: pick or register a client, open the editor dated now, then return home
        /// to the agenda. A null client or a cancelled editor stops the flow with null.
        /// </summary>
        private async Task<Tarefa> AbraTarefaByAgendamento()
        {
            var Cliente = await GetClienteToTarefaNoLocalAgendamento();

            if (Cliente == null) return null;

            // The literal 0 converts to the ContextoCriacaoTarefa member whose value is zero.
            // ByTarefaNoLocal and the manager contexts are named elsewhere, so the check-in gate
            // does not run for this value unless it equals one of them.
            var NovaTask = await NovaTarefa(UtilAmbiente.UserLogado.Codigo, Cliente, DateTime.Now, 0);

            if (NovaTask == null) return null;

            VelneviaNavegacao.CarregueHome<AgendaViewModel, TarefaView>();

            // Choosing "Nova Tarefa" starts another round of this same flow through MaisUmaTarefa,
            // so the user can chain several scheduled tasks. "Sair" ends the flow.
            if (await UtilDisplayAlert.DisplayAlertCustom("Tarefa salva com sucesso.", "Nova Tarefa", "Sair"))
                MaisUmaTarefa();


            return NovaTask;
        }

        /// <summary>
        /// On-site flow. The pending-checkout gate runs first, then the current position is read
        /// once and used both to register a new client and to create the task. Passing that same
        /// position keeps the client's registered location and the task's check-in location
        /// consistent.
        /// </summary>
        private async Task<Tarefa> AbraTarefaNoLocal()
        {
            if (!await TarefaNoLocalOk()) return null;

            var PosicaoAtual = await GpsForms.Instancia.GetPosicaoAtual(true, true, true);

            var Cliente = await GetClienteToTarefaNoLocalAgendamento(PosicaoAtual);

            if (Cliente is null) return null;

            var NewTask = await NovaTarefa(UtilAmbiente.UserLogado.Codigo, Cliente, UtilData.Now(), ContextoCriacaoTarefa.ByTarefaNoLocal, PosicaoAtual);

            if (NewTask == null) return null;

            // Task views are reloaded before the success prompt, so lists show the new task even
            // when the user picks "Sair".
            VelneviaNavegacao.Reload(Enumeradores.Reload.Tarefa, false);

            if (await UtilDisplayAlert.DisplayAlertCustom("Tarefa salva com sucesso.", "Ver tarefa", "Sair"))
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The task is reloaded before the detail view is pushed, so the page opens on
                    // the stored state rather than on the instance returned by the editor.
                    await VelneviaNavegacao.PushNavegacao<TarefaShowViewModel, TarefaShowView>(true, NewTask.Reload(false));
                });

            return NewTask;
        }

        /// <summary>
        /// Users who may not check in while a manual checkout is still pending must first finalize
        /// those tasks. Other users pass this gate without any prompt.
        /// </summary>
        private async Task<bool> TarefaNoLocalOk()
        {
            if (!UtilAmbiente.UserLogado.FazCheckInManualComCheckoutPendente)
                if (!await FinalizeTarefasComCheckoutManualPendente())
                {
                    await UtilDisplayAlert.DisplayAlertOk(
                        "Não foi possível continuar, você precisa finalizar a(s) tarefa(s) em andamento.", false);
                    return false;
                }

            return true;
        }

        private Task<Cliente> GetClienteToTarefaNoLocalAgendamento(Gps PosicaoAtual = null)
        {
            // Completes with whichever comes first: a client registered from the search's "new
            // client" action, or the search result itself. TrySetResult makes the second
            // completion a no-op, so a registration followed by the search closing does not
            // overwrite the registered client.
            var Ret = new TaskCompletionSource<Cliente>();

            // The register option appears in the search only when the logged user has
            // PodeCadastrarCliente.
            GetClienteToTarefa(UtilAmbiente.UserLogado.PodeCadastrarCliente, async () =>
                {
                    // The position, when given, is handed to client registration, so a client
                    // created on site can start from where the user stands.
                    var Cliente = await UtilCliente.Instancia.NovoCliente(true, PosicaoAtual);

                    Ret.TrySetResult(Cliente);
                })
                .ContinueWith(c => Ret.TrySetResult(c.Result));

            return Ret.Task;
        }

        #region Tarefas

        /// <summary>
        /// Shared creation and edit path for all contexts. It adds the manual check-in gate for
        /// on-site creation and address validation outside the manager contexts, then waits for the
        /// editor to save. Exceptions are logged through UtilExcessao and then rethrown to the
        /// caller.
        /// </summary>
        public async Task<Tarefa> NovaTarefa(long CodigoUser, Cliente Cliente, DateTime? Data,
            Enumeradores.ContextoCriacaoTarefa Contexto, Gps Posicao = null, Tarefa TaskRetorno = null, CustosTemporariosNovaTarefa custos = null)
        {
            try
            {
                //Se for check in, precisa atender alguns requisitos

                if (Contexto == Enumeradores.ContextoCriacaoTarefa.ByTarefaNoLocal)
                    if (!await PodeFazerCheckInManual())
                        return null;

                // Manager creation and manager edit skip address validation, since they are not
                // made at the client's location.
                if (Contexto != ContextoCriacaoTarefa.ByNovaTarefaGestor && Contexto != ContextoCriacaoTarefa.ByEdicaoGestor )
                   
                {
                    await ValideEndereco(Cliente, Posicao);
                }

                // The client is reloaded before the editor gets it, so the editor works on stored
                // data. A null client stays null through the conditional call.
                return await AguardeCallBackNovaTarefa(CodigoUser, Cliente?.Reload(), Data, Contexto, Posicao, TaskRetorno, custos);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Address validation here never blocks creation. A failed validation only picks one of two
        /// informational messages, depending on whether the reloaded client's registration is
        /// complete.
        /// </summary>
        private async Task ValideEndereco(Cliente Cliente, Gps Posicao)
        {
            if (!await UtilValidaEndereco.Instancia.ValideEndereco(Cliente, Posicao, ValidacaoEndereco.ByTarefaNoLocal))
            {
                // Reload may return null; the coalesce falls back to the instance passed in so
                // CadastroCompleto is read from one of the two.
                if (!(Cliente?.Reload() ?? Cliente).CadastroCompleto)
                {
                    await UtilDisplayAlert.DisplayAlertOk("Ok! Você optou por não completar o cadastro do cliente, mas não iremos impedir a abertura da tarefa.", false);
                }
                else
                {
                    await UtilDisplayAlert.DisplayAlertOk("Ok! Não conseguimos validar se você realmente está no local, mas não vamos impedir a abertura da tarefa.", false);
                }
                   
            }
        }

        private Task<Tarefa> AguardeCallBackNovaTarefa(long CodigoUser, Cliente C, DateTime? Data,
            Enumeradores.ContextoCriacaoTarefa Contexo, Gps PosicaoAtual = null, Tarefa TaskRetorno = null, CustosTemporariosNovaTarefa custos = null)
        {
            // The view is built inside the UI-thread callback, so this method returns its pending
            // task before the editor exists. Callers must await the returned task rather than
            // expect the view to exist when the method returns.
            var Ret = new TaskCompletionSource<Tarefa>();

            Device.BeginInvokeOnMainThread(async () =>
            {
                var View = VelneviaNavegacao.ObtenhaView<NovaTarefaGestorViewModel, NovaTarefaGestorView>(CodigoUser, C, Data,
                    Contexo, TaskRetorno, PosicaoAtual, custos);

                View.ViewModel.SalvouContextoUser += t =>
                {
                    try
                    {
                        // A saved task closes the editor before the result is set. A null result
                        // completes the task without navigating back.
                        if (t != null) VelneviaNavegacao.Voltar();
                        Ret.TrySetResult(t);
                    }
                    catch (Exception)
                    {
                        // If navigating back throws, the caller receives null instead of a faulted
                        // task, so creation is reported as not done.
                        Ret.TrySetResult(null);
                    }

                };

                await VelneviaNavegacao.PushNavegacao(View);
            });

            return Ret.Task;
        }



        /// <summary>
        /// The client search screen does the work. ShowOpcaoCadastrar adds a register option, and
        /// NovoCliente is the action it runs when that option is chosen.
        /// </summary>
        private async Task<Cliente> GetClienteToTarefa(bool ShowOpcaoCadastrar = false, Action NovoCliente = null)
        {
            return await PesquisaItem.Instancia.PesquiseCliente(ShowOpcaoCadastrar, NovoCliente);
        }

        private async Task<ItemPopup> MostreOpcaoEstouNaoEstouLocal()
        {
            // The indexes 0 and 1 are what NovaTarefa switches on to choose between the on-site
            // flow and the scheduling flow.
            var ItemA = new ItemPopup(0, FontAwesome.FAMapMarker, "Estou no local", "");
            var ItemC = new ItemPopup(1, FontAwesome.FACalendar, "Não estou no local", "");

            return await UtilPopup.ShowAsync(new List<ItemPopup> {ItemA, ItemC}, "Nova tarefa");
        }

        /// <summary>
        /// Resolves true only when no task is in execution with a pending checkout, or when the
        /// user finalizes them through the list screen and that screen reports success. Each other
        /// outcome resolves false. The optional code excludes one task from the query, so the task
        /// being checked in is not counted against itself.
        /// </summary>
        public Task<bool> FinalizeTarefasComCheckoutManualPendente(int? codigoInternoTarefaIgnorar = null)
        {
            var retornoSucesso = new TaskCompletionSource<bool>();
            try
            {
                var tarefas = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasEmExecucaoCheckoutPendente(codigoInternoTarefaIgnorar);
           

                var tarefasQuePodeFinalizar = new List<Tarefa>();

                foreach (var tarefa in tarefas)
                {

                    // A task can be offered for finalization if the user may check out with
                    // pendencies, or if the reloaded task has none. Example: with two running
                    // tasks that both have pendencies and a user without that permission, the list
                    // stays empty.
                    if (UtilAmbiente.UserLogado.FazCheckoutManualComPendencias || !tarefa.Reload(false).TemPendencias)
                        tarefasQuePodeFinalizar.Add(tarefa);
                }

                if (tarefasQuePodeFinalizar.Any())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The prompt wording depends on whether the user could check in anyway.
                        // The flow is the same either way: "Sim" opens the list of finalizable
                        // tasks, and "Não" resolves false.
                        if (await UtilDisplayAlert.DisplayAlertYesNo(UtilAmbiente.UserLogado.FazCheckInManualComCheckoutPendente ? "Existem tarefas em andamento. Deseja finalizar?" : "Você precisa finalizar a(s) tarefa(s) em andamento para continuar. Deseja finalizar agora?", "Velnevia", "Sim", "Não"))
                        {
                            var view = VelneviaNavegacao.ObtenhaView<TarefasEmExecucaoViewModel, TarefasEmExecucaoView>(tarefasQuePodeFinalizar);

                            // The result comes from the list screen's Finalizou callback. Until
                            // that screen calls it, the returned task stays pending.
                            view.ViewModel.Finalizou = b => { retornoSucesso.TrySetResult(b); };

                            await VelneviaNavegacao.PushNavegacao(view);
                        }
                        else
                        {
                            retornoSucesso.TrySetResult(false);
                        }
                    });
                }
                else if (tarefas != null && tarefas.Any())
                {
                    retornoSucesso.TrySetResult(false);
                }
                else
                {
                    retornoSucesso.TrySetResult(true);
                }
            }
            catch (Exception e)
            {
                UtilEx.MostreExTela(e);
                // Errors are shown and treated as "not finalized", so callers that gate on this
                // result stop rather than proceed.
                retornoSucesso.TrySetResult(false);
            }




            return retornoSucesso.Task;
        }

        #endregion

        #region CheckInCheckOutManual

        /// <summary>
        /// Returns true when the task does not need this validation, when the user says they are
        /// not on site yet, or when an error occurs. Only a "yes" hands the answer to
        /// ValidaCheckinCheckout, whose false result is then returned.
        /// </summary>
        public async Task<bool> ValideInsercaoDeDadosTarefaNaoIniciada(Tarefa Task)
        {
            try
            {
                if (Task.Reload(false).ValidaInsercaoDeDadosTarefaNaoIniciada)
                {
                    var Msg = new StringBuilder();
                    Msg.AppendLine("Você está inserindo dados em uma tarefa que ainda não foi iniciada");
                    Msg.AppendLine();
                    Msg.AppendLine("Você já está no local?");

                    if (await UtilDisplayAlert.DisplayAlertYesNo(Msg.ToString()))
                        return await ValidaCheckinCheckout(Task);
                }
            }
            catch (Exception e)
            {
                UtilEx.MostreExTela(e);
            }

            return true;
        }

        public async Task<bool> ValidaCheckinCheckout(Tarefa Task)
        {
            try
            {
                // The reloaded task state is not used here; the task's own AcaoAjudaCheckinOut
                // chooses one of four validations. Any other value, and any exception, returns
                // false.
                switch (Task.AcaoAjudaCheckinOut)
                {
                    case Enumeradores.AcaoAjudaTaskCheckinOut.ValidaCheckinManual:
                        return await ValidaCheckinManual(Task);
                    case Enumeradores.AcaoAjudaTaskCheckinOut.ValidaCheckInAuto:
                        return await ValideCheckinAuto(Task);
                    case Enumeradores.AcaoAjudaTaskCheckinOut.ValidaCheckoutManual:
                        return await ValideCheckoutManual(Task);
                    case Enumeradores.AcaoAjudaTaskCheckinOut.ValidaCheckoutAuto:
                        return await ValideCheckoutAuto(Task);

                }


            }
            catch (Exception e)
            {
                UtilEx.MostreExTela(e);
            }

            return false;
        }


        private void ReloadTaskPosValidacaoCheckinOut(Tarefa Task)
        {
            // Refreshes task views with this task so pages showing it pick up the new check-in or
            // check-out.
            VelneviaNavegacao.Reload(Reload.Tarefa, Task);
        }



        /// <summary>
        /// Automatic checkout needs active GPS. With a position it checks distance from the task;
        /// without one it falls back to the user's confirmation.
        /// </summary>
        private async Task<bool> ValideCheckoutAuto(Tarefa Tarefa)
        {
            if (await ValidaGpsAtivo())
            {
                var Posicao = await GpsForms.Instancia.GetPosicaoAtual(false, true, true);

                // GetPosicaoAtual can return null even with GPS active, for example without a fix,
                // which is why both branches exist.
                return Posicao != null
                    ? await VerifiqueCheckoutAutoComPosicao(Posicao, Tarefa)
                    : await VerifiqueCheckoutSemPosicao(Tarefa);
            }


            await UtilDisplayAlert.DisplayAlertOk("Não é possível continuar! precisamos que você ative o GPS do seu aparelho", false);

            return false;
        }

        private async Task<bool> VerifiqueCheckoutSemPosicao(Tarefa Tarefa)
        {
            if (await UtilDisplayAlert.DisplayAlertCustom(
                "Não conseguimos determinar sua localização atual. Se você realmente já saiu do localclique em confirmar para realizar o check-out", "Confirmo que sai do local", "cancelar"))
            {
                // Checkout is recorded with distance 0 and the non-manual flag. The current GPS
                // operation mode is stored as its integer value.
                UtilCheckinCheckout.FacaCheckOut(Tarefa, 0, UtilData.Now(), false, (int) GpsForms.Instancia.GpsOperacao);
                await UtilDisplayAlert.DisplayAlertOk("Ok! Check-out efetuado com sucesso", false);
                return true;
            }

            return false;
        }

        private async Task<bool> VerifiqueCheckoutAutoComPosicao(Gps Posicao, Tarefa Tarefa)
        {
            // UtilGps.VerifiqueCheckout decides from the task, the position and the GPS mode
            // whether checkout applies. When it reports true, only the success message is shown
            // here.
            var Checkout = UtilGps.VerifiqueCheckout(Tarefa, Posicao, GpsForms.Instancia.GpsOperacao);

            // When the user is still judged near the task, they can force the checkout, which is
            // recorded with distance 0 like the no-position path.
            if (!Checkout)
                if (await UtilDisplayAlert.DisplayAlertCustom(
                    "O check-out não foi feito, porque você ainda está proximo do local da tarefa", "Quero fazer o check-out", "Sair"))
                {
                    Checkout = true;
                    UtilCheckinCheckout.FacaCheckOut(Tarefa, 0, UtilData.Now(), false, (int) GpsForms.Instancia.GpsOperacao);
                }

            if (Checkout)
            {
                await UtilDisplayAlert.DisplayAlertOk("Ok! Check-out efetuado com sucesso", false);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true once the user picks "Fazer check-out", whatever FacaCheckoutManual then
        /// decides. A refusal for pendencies or a declined confirmation inside it still yields true
        /// here.
        /// </summary>
        private async Task<bool> ValideCheckoutManual(Tarefa Task)
        {
            if (await UtilDisplayAlert.DisplayAlertCustom(
                "O check-out desta tarefa deve ser feito de forma manual", "Fazer " +
                                                                          "check-out", "Sair"))
            {
                await FacaCheckoutManual(Task);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Automatic check-in: requires active GPS, then validates against the client's address
        /// when the task has a client and against the task alone when it does not. Without a
        /// position it asks the user to confirm.
        /// </summary>
        private async Task<bool> ValideCheckinAuto(Tarefa Tarefa)
        {
            if (await ValidaGpsAtivo())
            {
                var Posicao = await GpsForms.Instancia.GetPosicaoAtual(false, true, true);

                if (Posicao != null)
                {
                    // A client is looked up only for a positive CodigoCliente. Zero or negative
                    // means the task has no client, and the no-client check is used.
                    var Cliente = Tarefa.CodigoCliente > 0
                        ? ServicoDeCliente.ObtenhaServico().ObtenhaCliente(Tarefa.CodigoCliente)
                        : null;
                    return Cliente != null
                        ? await ValideCheckinAutoByCliente(Cliente, Posicao, Tarefa)
                        : await ValideCheckinAutoSemCliente(Posicao, Tarefa);
                }


                return await FacaCheckinAutoSemPosicao(Tarefa);
            }

            await UtilDisplayAlert.DisplayAlertOk("Não é possível continuar! precisamos que você ative o GPS do seu aparelho", false);

            return false;
        }

    

        private async Task<bool> FacaCheckinAutoSemPosicao(Tarefa Tarefa)
        {
            if (await UtilDisplayAlert.DisplayAlertCustom(
                "Não conseguimos determinar sua localização atual. Se você realmente estiver no localclique em confirmar para realizar o check-in", "Confirmo que estou no local", "cancelar"))
            {
                // The check-in is recorded with distance 0 and the non-manual flag, then task
                // views are reloaded so the new state appears.
                UtilCheckinCheckout.FacaCheckin(Tarefa, 0, UtilData.Now(), false, (int) GpsForms.Instancia.GpsOperacao);
                await UtilDisplayAlert.DisplayAlertOk("Ok! Check-in efetuado com sucesso", false);
                ReloadTaskPosValidacaoCheckinOut(Tarefa);
                return true;
            }

            return false;
        }


        private async Task<bool> ValideCheckinAutoSemCliente(Gps Posicao, Tarefa Tarefa)
        {
            // The task is reloaded before UtilGps.VerifiqueCheckin, so the distance test uses the
            // stored task. The same boolean drives the message shown and the return value.
            var CheckIn = UtilGps.VerifiqueCheckin(Posicao, Tarefa.Reload(false), GpsForms.Instancia.GpsOperacao);

            if (CheckIn)
            {
                await UtilDisplayAlert.DisplayAlertOk("Ok! Check-in efetuado com sucesso", false);
                ReloadTaskPosValidacaoCheckinOut(Tarefa);
            }
            else
                await UtilDisplayAlert.DisplayAlertOk("Não conseguimos fazer o check-in, não conseguimos validar se você está no local da tarefa", false);

            return CheckIn;
        }

        private async Task<bool> ValideCheckinAutoByCliente(Cliente Cliente, Gps Posicao, Tarefa Tarefa)
        {
            // Two gates must both pass: the client's address must validate against the position,
            // then UtilGps.VerifiqueCheckin must accept the position for the task. A failure at
            // either gate shows its own message and returns false.
            if (await UtilValidaEndereco.Instancia.ValideEndereco(Cliente, Posicao, ValidacaoEndereco.ByTarefaNoLocal))
            {
              
                if (UtilGps.VerifiqueCheckin(Posicao, Tarefa.Reload(false), GpsForms.Instancia.GpsOperacao))
                {
                    await UtilDisplayAlert.DisplayAlertOk("Ok! Check-in efetuado com sucesso", false);
                    ReloadTaskPosValidacaoCheckinOut(Tarefa);
                    return true;
                }

                await UtilDisplayAlert.DisplayAlertOk("Não conseguimos validar o check-in! O endereço do cliente pode estar errado ou incompleto", false);
            }
            else
            {
                await UtilDisplayAlert.DisplayAlertOk("Não é possível continuar! Não conseguimos validar se você realmente está no local", false);
            }

            return false;
        }


        private async Task<bool> ValidaGpsAtivo()
        {
            // Only the Inativo mode triggers the prompt. After the GPS settings screen is opened,
            // GpsOperacao is read again, so the result reflects the mode at that moment.
            if (GpsForms.Instancia.GpsOperacao == Enumeradores.OperacaoGps.Inativo)
            {
                await UtilDisplayAlert.DisplayAlertOk("Precisamos que você ative o gps para continuar!", false);
                await GpsForms.Instancia.AbraConfiguracaoGps();
                return GpsForms.Instancia.GpsOperacao != Enumeradores.OperacaoGps.Inativo;
            }

            return true;
        }

        /// <summary>
        /// Returns true once the user picks "Fazer check-in", even if FacaCheckinManual then stops
        /// at its own gate or the user declines its confirmation.
        /// </summary>
        private async Task<bool> ValidaCheckinManual(Tarefa Task)
        {
            if (await UtilDisplayAlert.DisplayAlertCustom(
                "O check-in desta tarefa deve ser feito de forma manual", "Fazer " +
                                                                         "check-in", "Sair"))
            {
                await FacaCheckinManual(Task);
                return true;
            }

            return false;
        }


        /// <summary>
        /// Manual check-in passes the pending-checkout gate, reads the position and confirms, then
        /// records. The recording overload is async void, so this method returns without waiting
        /// for its alert or reload.
        /// </summary>
        public async Task FacaCheckinManual(Tarefa Task)
        {
            if (await PodeFazerCheckInManual(Task))
            {
                var Posicao = await GpsForms.Instancia.GetPosicaoAtual(false, true, true);

                if (await ValidaCheckinManual(Posicao, Task))
                    FacaCheckinManual(Posicao, Task);
            }
        }

        //Não pode iniciar tarefas quando tem tarefa em andamento se temos checkInmanual com checkoutPendente
        // a não ser que já tenhamos uma tarefa no código
        private async Task<bool> PodeFazerCheckInManual(Tarefa Task = null)
        {
            // Gate for starting work. Finalization is offered first when the reminder setting is
            // on or the user may not check in with pending checkouts; its result is ignored. For
            // users who may not, the pending count is queried again afterwards. Example: one
            // pending task that the user finalizes gives a count of 0 and true, while declining
            // leaves 1 and false with an alert.
            var CheckinOk = true;

            if (UtilAmbiente.UtilizaLembreteCheckoutManualPendente ||
                !UtilAmbiente.UserLogado.FazCheckInManualComCheckoutPendente)
                await FinalizeTarefasComCheckoutManualPendente(Task?.CodigoInterno);

            // The second query runs after finalization, so tasks closed in that screen no longer
            // count. Passing the task's own code keeps the task being checked in out of both
            // queries.
            if (!UtilAmbiente.UserLogado.FazCheckInManualComCheckoutPendente)
                if (ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasEmExecucaoCheckoutPendente(Task?.CodigoInterno).Count > 0)
                {
                    CheckinOk = false;
                    await UtilDisplayAlert.DisplayAlertOk(
                        "Não foi possível continuar, você precisa finalizar a(s) tarefa(s) em andamento.", false);
                }

            return CheckinOk;
        }

        /// <summary>
        /// The confirmation wording depends on the evidence. With no position, the user is warned
        /// but may continue. With a failed address check and a user allowed to edit client
        /// addresses, a different warning is shown. Otherwise a plain confirmation is shown. The
        /// user's yes or no is the result in every case.
        /// </summary>
        private async Task<bool> ValidaCheckinManual(Gps Posicao, Tarefa Tarefa)
        {
            var Msg = new StringBuilder();
            // With no client, which is the case when CodigoCliente is 0 or less, null is passed on
            // to the address validation.
            var Cliente = Tarefa.CodigoCliente > 0 ? ServicoDeCliente.ObtenhaServico().ObtenhaCliente(Tarefa.CodigoCliente) : null;

            if (Posicao == null)
            {
                Msg.Append("Não foi possível determinar sua localização atual. ");
                Msg.Append("O GPS do seu aparelho pode estar desligado ou sem sinal, ");
                Msg.Append("mas não impediremos o check-in na Tarefa. ");
                Msg.AppendLine("Deseja continuar ?");
            }
            else if (!await UtilValidaEndereco.Instancia.ValideEndereco(Cliente, Posicao, ValidacaoEndereco.ByTarefaNoLocal) && UtilAmbiente.UserLogado.PodeEditarEnderecoCliente)
            {
                Msg.Append("Ok! Você optou por não validar o endereço do cliente, ");
                Msg.Append("mas não impediremos o check-in na Tarefa. ");
                Msg.AppendLine("Deseja continuar ?");
            }

            return !string.IsNullOrEmpty(Msg.ToString()) ? await UtilDisplayAlert.DisplayAlertYesNo(Msg.ToString()) :
                
                await UtilDisplayAlert.DisplayAlertYesNo("Confirma check-in na tarefa?");
        }

        /// <summary>
        /// Checkout is refused while the freshly reloaded task has pendencies, unless the user may
        /// check out with them. In that case the user can open the task report to resolve them.
        /// Otherwise it reads the position, confirms and records.
        /// </summary>
        public async Task FacaCheckoutManual(Tarefa Task)
        {
            var CheckoutOk = true;

            // Reload(true) is used here, unlike most checks in this class, so the pendency test
            // runs on the task after reloading with that argument.
            if (!UtilAmbiente.UserLogado.FazCheckoutManualComPendencias && Task.Reload(true).TemPendencias)
            {
                CheckoutOk = false;

                if (await UtilDisplayAlert.DisplayAlertCustom(
                    "Você precisa resolver as pendências desta tarefa para poder finalizá-la.", "Ver " + "pendências", "Sair"))
                    await VelneviaNavegacao.PushNavegacao<TarefaRelatorioViewModel, TarefaRelatorioView>(true, Task);
            }

            if (CheckoutOk)
            {
                var Posicao = await GpsForms.Instancia.GetPosicaoAtual(false, true, true);

                if (await ValidaCheckoutManual(Posicao, Task))
                    FacaCheckoutManual(Posicao, Task);
            }
        }

        /// <summary>
        /// Records a manual checkout. The distance between the current position and the task's
        /// coordinates is truncated to an int, for example 152.8 to 152; a missing position records
        /// 0. The reload uses the caller's task instance, not the reloaded copy.
        /// </summary>
        private async void FacaCheckoutManual(Gps Posicao, Tarefa Tarefa)
        {
            var T = Tarefa.Reload(true);
            var Distancia = Posicao == null ? 0.0 : UtilGps.DistanciaEntre(Posicao.Latitude, Posicao.Longitude, T.Latitude, T.Longitude);
            UtilCheckinCheckout.FacaCheckOut(T, (int) Distancia, UtilData.Now(), true, (int) GpsForms.Instancia.GpsOperacao);
            await UtilDisplayAlert.DisplayAlertOk("Check-out realizado com sucesso.", false);
            ReloadTaskPosValidacaoCheckinOut(Tarefa);
        }

        /// <summary>
        /// Same pattern as the check-in confirmation. A missing position warns but allows
        /// continuing, and EstaNoRaioDeCheckOut returning false adds a "still near the task"
        /// warning. Only the user's answer decides the result.
        /// </summary>
        private async Task<bool> ValidaCheckoutManual(Gps Posicao, Tarefa Tarefa)
        {
            var Msg = new StringBuilder();
            if (Posicao == null)
            {
                Msg.Append("Não foi possível determinar sua localização atual. ");
                Msg.Append("O GPS do seu aparelho pode estar desligado ou sem sinal, ");
                Msg.Append("mas não impediremos o check-out na Tarefa. ");
                Msg.AppendLine("Deseja continuar ?");
            }
            else if (!UtilGps.EstaNoRaioDeCheckOut(Tarefa.Latitude, Tarefa.Longitude, Posicao.Latitude, Posicao.Longitude))
            {
                Msg.Append("Verificamos que você ainda está próximo do local da tarefa. ");
                Msg.AppendLine("Confirma checkout mesmo assim?");
            }

            return !string.IsNullOrEmpty(Msg.ToString()) ? await UtilDisplayAlert.DisplayAlertYesNo(Msg.ToString()) :
                
                await UtilDisplayAlert.DisplayAlertYesNo("Confirma check-out na tarefa ?");
        }

        /// <summary>
        /// Mirror of the manual checkout recording: the same truncated distance, the manual flag
        /// set and the current GPS mode, followed by a success alert and a reload of task views.
        /// </summary>
        private async void FacaCheckinManual(Gps Posicao, Tarefa Tarefa)
        {
            var T = Tarefa.Reload(true);
            var Distancia = Posicao == null ? 0.0 : UtilGps.DistanciaEntre(Posicao.Latitude, Posicao.Longitude, T.Latitude, T.Longitude);
            UtilCheckinCheckout.FacaCheckin(T, (int) Distancia, UtilData.Now(), true, (int) GpsForms.Instancia.GpsOperacao);
            await UtilDisplayAlert.DisplayAlertOk("Check-in realizado com sucesso.", false);
            ReloadTaskPosValidacaoCheckinOut(Tarefa);
        }

        
        #endregion




        #region Compartilhamento Tarefa


        /// <summary>
        /// Offers email or share for the task. A dismissed popup does nothing. Both actions are
        /// async void, so the trace entry is written right after each action starts, not after it
        /// finishes.
        /// </summary>
        public async void ShareTarefa(Tarefa tarefa)
        {
            var retorno = await GetOpcoesShareTask(tarefa);

            if(retorno is null)return;

            switch (retorno.Index)
            {
                case 0:
                    EnviePorEmail(tarefa);
                    UtilTrace.Instancia.TraceAcao("Tarefa/Envia por email");
                    break;
                case 1:
                    CompartilheTarefa(tarefa);
                    UtilTrace.Instancia.TraceAcao("Tarefa/Compartilha");
                    break;
            }
        }

        private async void CompartilheTarefa(Tarefa tarefa)
        {
            // Tasks with a non-blank Guid get the Guid-based link. Others get the older link built
            // from the logged admin's code and the task code.
            var Link = !string.IsNullOrWhiteSpace(tarefa.Guid) ? ObtenhaLinkCompartilhamento(tarefa) : ObtenhaLinkCompartilhamentoAntigo(UtilAmbiente.UserLogado.CodigoAdm, tarefa.CodigoTarefa);
            await UtilPick.Instancia.Share(tarefa.TextoShare, Link);
        }

        private string ObtenhaLinkCompartilhamento(Tarefa tarefa)
        {
            // The chave query parameter is appended only when the task has a non-blank access key.
            // Otherwise the link ends at the Guid.
            var ChaveAcesso = !string.IsNullOrWhiteSpace(tarefa.ChaveAcesso) ? $"?chave={tarefa.ChaveAcesso}" : string.Empty;

            return $"https://app.example/informacoes/tarefa/{tarefa.Guid}{ChaveAcesso}";
        }

        public string ObtenhaLinkQrcodeFatura(Guid faturaId, string adesaoId)
        {
            // The fatura id and the adesao id are joined in one path segment with a literal "$"
            // between them.
            return ($"https://app.example/informacoes/ObtenhaFaturaHTML/{faturaId}{"$"}{adesaoId}");
        }

        private string ObtenhaLinkCompartilhamentoAntigo(long codigoAdmin, long codigoTarefa)
        {
            // The old link carries the admin code as "a" and the task code as "t".
            // UtilString.toQueryString turns that dictionary into the query string.
            var query = UtilString.toQueryString(new Dictionary<string, string>
            {
                {"a", codigoAdmin.ToString()},
                {"t", codigoTarefa.ToString()}
            });

            return $"https://app.example/redirects/os?{query}";
        }


        private async Task<ItemPopup> GetOpcoesShareTask(Tarefa tarefa)
        {
            var Msgs = new List<ItemPopup>();

            Msgs.Add(new ItemPopup(0, FontAwesome.FAEnvelope, "Enviar por e-mail"));
            // Sharing is offered only for tasks whose reloaded CodigoTarefa is positive. When only
            // the email item is present, it is returned directly without a popup, so ShareTarefa
            // goes straight to email.
            if (tarefa.Reload(false).CodigoTarefa > 0)
                Msgs.Add(new ItemPopup(1, FontAwesome.FAShare, "Compartilhar"));

            return Msgs.Count > 1 ? await UtilPopup.ShowAsync(Msgs, "O que você deseja?") : Msgs.First();
        }

        /// <summary>
        /// Email flow in order: the task must be editable, or about to be finalized without edit
        /// rights; pendencies need confirmation; at least one recipient must be chosen; then the
        /// user confirms sending. Failing any step stops the flow, and each earlier step has
        /// already told the user why.
        /// </summary>
        private async void EnviePorEmail(Tarefa tarefa)
        {
            if (!await ValideEdicaoTarefa(tarefa)) return;

            if (!await ValideEnvioPorEmail(tarefa)) return;

            try
            {
                var Destinatarios = await GetDestinatariosEmail(tarefa);

                // An empty recipient string means GetDestinatariosEmail already showed its
                // message, so the send confirmation is skipped.
                var SendMail = !string.IsNullOrEmpty(Destinatarios);

                if (SendMail)
                    SendMail = await UtilDisplayAlert.DisplayAlertYesNo("Confirma o envio do relatório por e-mail?");

                if (SendMail)
                {
                    // The send call is not awaited. The alert below reports that the request was
                    // saved, and delivery is announced later by notification.
                    ServicoDeTarefa.ObtenhaServico().EnvieRelatorioTarefaPorEmailAsync(tarefa.Reload(false), Destinatarios);


                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await UtilDisplayAlert.DisplayAlertOk("Solicitação salva com sucesso, você será notificado quando o envio for concluído", false);
                        // Only tasks that are still editable reopen in the report view, after the
                        // navigation stack is cleared so the report is the only page above the
                        // root.
                        if (tarefa.PodeEditar == EdicaoTarefa.Ok)
                        {
                            await VelneviaNavegacao.LimpaPilhaDeNavegacao();
                            await VelneviaNavegacao.PushNavegacao<TarefaRelatorioViewModel, TarefaRelatorioView>(true,
                                 tarefa.Reload(false));
                        }
                       
                    });
                }
            }
            catch (Exception e)
            {
                UtilEx.MostreExTela(e);
            }
        }

        private async Task<string> GetDestinatariosEmail(Tarefa tarefa)
        {
            // The client's addresses are offered as suggestions. The chosen list is joined with
            // commas, so ["a@x", "b@y"] becomes "a@x,b@y". An empty choice shows a message and
            // returns an empty string.
            var Destinatarios = await UtilEmail.ObtenhaListaDestinatarios(GetEmailsClienteSugestao(tarefa));

            if (Destinatarios.Count > 0) return string.Join(",", Destinatarios);

            await UtilDisplayAlert.DisplayAlertOk("Não é possível enviar o relatório por e-mail, você precisa escolher pelo menos um destinatário", false);
            return string.Empty;
        }

        /// <summary>
        /// Suggestions are the client's Email field split on semicolons, followed by every
        /// non-empty contact email. Duplicates are kept. With no client code, or no client found,
        /// the list is empty.
        /// </summary>
        private List<string> GetEmailsClienteSugestao(Tarefa tarefa)
        {
            if (tarefa.CodigoCliente > 0)
            {
                var Cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(tarefa.CodigoCliente);

                if (Cliente != null)
                {
                    var Retorno = Cliente.Email.SeparadoPontoVirgulaToList();

                    var emailsContato = ServicoDeCliente.ObtenhaServico().ConsultarTodosContatosCliente(Convert.ToInt32(Cliente.CodigoAbsoluto), Cliente.CodigoInterno).Select(x => x.Email).ToList();

                    if (emailsContato != null || emailsContato.Count > 0)
                    {
                        foreach (var email in emailsContato)
                        {
                            if(!string.IsNullOrEmpty(email)) 
                                Retorno.Add(email);
                        }

                    }

                    return Retorno;
                }
            }

            return new List<string>();
        }

        private async Task<bool> ValideEnvioPorEmail(Tarefa tarefa)
        {
            // A count of zero or less passes without a prompt. Any pendency requires the user's
            // confirmation to continue.
            var QtdPendencias = await ServicoDeTarefa.ObtenhaServico().ObtenhaPendenciasDaTarefa(tarefa.Reload(false));

            return QtdPendencias <= 0 ||
                   await UtilDisplayAlert.DisplayAlertYesNo("Esta tarefa ainda possuí pendências. Deseja continuar?");
        }

        private async Task<bool> ValideEdicaoTarefa(Tarefa tarefa)
        {
            // Two edit states pass: Ok, and VaiFinalizarSemPermissaoEdicao. Every other state
            // shows the cannot-edit alert and stops the caller.
            if (tarefa.Reload(false).PodeEditar == EdicaoTarefa.Ok ||
                tarefa.Reload(false).PodeEditar == EdicaoTarefa.VaiFinalizarSemPermissaoEdicao) return true;

            await UtilDisplayAlert.ShowAlertNaoPodeEditarTarefa(true);

            return false;
        }



        #endregion


        #region Filtros Tarefas

        /// <summary>
        /// Opens the filter screen seeded with the date and the current filters. The returned task
        /// completes with the list the view model reports through onFiltro. If the view cannot be
        /// built, the result is an empty list.
        /// </summary>
        public Task<List<FiltroShowTarefa>> GetFiltroShowTarefa(DateTime data, List<FiltroShowTarefa> FiltroAtual)
        {
            var Result = new TaskCompletionSource<List<FiltroShowTarefa>>();

            try
            {
                var View = VelneviaNavegacao.ObtenhaView<TarefaFiltroViewModel, TarefaFiltroView>(data, FiltroAtual);
                // The handler is added with +=, so each view built here has exactly one handler
                // from this call. TrySetResult ignores repeated filter events.
                View.ViewModel.onFiltro += filtro =>
                {
                    Result.TrySetResult(filtro);
                };
                Device.BeginInvokeOnMainThread(async () => { await VelneviaNavegacao.PushNavegacao(View); });
            }
            catch (Exception)
            {
                Result.TrySetResult(new List<FiltroShowTarefa>());
            }


            return Result.Task;
        }


        /// <summary>
        /// Manager agenda filter. It works like GetFiltroShowTarefa, but a failure to build the
        /// view is shown on screen and completes with null rather than an empty value, so callers
        /// must handle null.
        /// </summary>
        public Task<FiltroTarefaApp> GetFiltroTarefasAgendaGestor(FiltroTarefaApp filtroAtual)
        {
            var Resultado = new TaskCompletionSource<FiltroTarefaApp>();

            try
            {
                var View = VelneviaNavegacao.ObtenhaView<TarefaFiltroGestorViewModel, TarefaFiltroGestorView>(filtroAtual);
                View.ViewModel.onFiltro += filtro =>
                {
                    Resultado.TrySetResult(filtro);
                };
                Device.BeginInvokeOnMainThread(async () => { await VelneviaNavegacao.PushNavegacao(View); });
            }

            catch (Exception e)
            {

                UtilEx.MostreExTela(e);
                Resultado.TrySetResult(null);

            }



            return Resultado.Task;
        }




        #endregion


        #region Excluir /Editar Tarefa AppGestor


        /// <summary>
        /// Deletion happens only after confirmation and runs under the progress overlay. On
        /// success, task views are reloaded and the current page is closed. A false result from the
        /// service shows nothing. An exception is logged and reported as a missing-connection
        /// alert.
        /// </summary>
        public async void ExcluaTarefaAppGestor(Tarefa Tarefa)
        {
            var MostreMsg = await UtilDisplayAlert.DisplayAlertYesNo("Confirma exclusão da tarefa?");

            if (!MostreMsg) return;

            await UtilProgressao.InvokeShowAsync(async () =>
            {
                await Task.CompletedTask;
                try
                {
                    UtilProgressao.Instancia.AltereTexto("Excluíndo tarefa");

                    // The task is reloaded before deletion, so the service receives the stored
                    // record.
                    var Excluiu = await ServicoDeTarefa.ObtenhaServico().ExcluaTarefaAppGestor(Tarefa.Reload(false));

                    if (Excluiu)
                    {
                        UtilTrace.Instancia.TraceAcao("Exclusão de tarefa");
                        await UtilDisplayAlert.DisplayAlertOk("Tarefa excluída com sucesso", false);
                        VelneviaNavegacao.Reload(Reload.Tarefa, null);
                        VelneviaNavegacao.Reload(Reload.Tarefa, null);
                        VelneviaNavegacao.Voltar();
                    }
                }

                catch (Exception e)
                {
                    UtilExcessao.TrateExcessao(e);
                    UtilDisplayAlert.ShowAlertSemInternet();
                }
            });
        }

        /// <summary>
        /// Editing reuses the creation path with ByEdicaoGestor, which skips the check-in gate and
        /// address validation. The task to edit and any costs are handed to the editor. Only a
        /// saved result triggers the reloads and the back navigation.
        /// </summary>
        public async void EditeTarefaAppGestor(Tarefa TarefaToEdit, long CodigoUser, CustosTemporariosNovaTarefa custos = null)
        {
            try
            {
                // The client is looked up only for a positive CodigoCliente. Otherwise the editor
                // opens with no client.
                var cliente = TarefaToEdit.CodigoCliente > 0 ? ServicoDeCliente.ObtenhaServico().ObtenhaCliente(TarefaToEdit.CodigoCliente) : null;

                var EditouTarefa = await NovaTarefa(CodigoUser, cliente, TarefaToEdit.DataDaTarefa, Enumeradores.ContextoCriacaoTarefa.ByEdicaoGestor, null, TarefaToEdit, custos);

                if (null != EditouTarefa)
                {
                    
                    UtilTrace.Instancia.TraceAcao("Edição de tarefa");
                    VelneviaNavegacao.Reload(Reload.Tarefa, null);
                    VelneviaNavegacao.Reload(Reload.Tarefa, null);
                    VelneviaNavegacao.Voltar();
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                // The exception is shown on screen, since an async void method cannot return it to
                // the caller.
                UtilEx.MostreExTela(e);
            }
        }




        #endregion



        #region Custos

        /// <summary>
        /// Adiciona os custos a alguma entidade temporária. Pode ser uma Tarefa ou uma Fatura, mas no momento apenas tarefas estão sendo utilizadas.
        /// </summary>
        /// <param name="custos">Custos a serem adicionados na Task ou Fatura</param>
        /// <param name="tarefaFinalizada"></param>
        /// <param name="Contexto">Contexto Tarefa</param>
        /// <returns></returns>
        public Task<CustosTemporariosNovaTarefa> AdicionarCustosNovaTarefa(CustosTemporariosNovaTarefa custos, bool tarefaFinalizada = false, Enumeradores.ContextoCriacaoTarefa Contexto = Enumeradores.ContextoCriacaoTarefa.Nenhum)
        {
            // The costs view gets the task costs as its first argument and no invoice costs. The
            // result arrives through onNovoCustosTarefa, and because that callback is assigned
            // with =, it replaces any handler already on the view model.
            var Retorno = new TaskCompletionSource<CustosTemporariosNovaTarefa>();

            var View = VelneviaNavegacao.ObtenhaView<TarefaCustosViewModel, TarefaCustosView>(custos, null, tarefaFinalizada, Contexto);

            View.ViewModel.onNovoCustosTarefa = custo => Retorno.TrySetResult(custo);

            Device.BeginInvokeOnMainThread(async () => { await VelneviaNavegacao.PushNavegacao(View); });

            return Retorno.Task;
        }

        public Task<CustosTemporariosNovaFatura> AdicionarCustosFatura(CustosTemporariosNovaFatura custos)
        {
            var Retorno = new TaskCompletionSource<CustosTemporariosNovaFatura>();

            // The same costs view is used for invoices. The task-costs slot is null, with the
            // not-finalized flag and the Nenhum context, and the result arrives through
            // onNovoCustosFatura.
            var View = VelneviaNavegacao.ObtenhaView<TarefaCustosViewModel, TarefaCustosView>(null, custos, false, Enumeradores.ContextoCriacaoTarefa.Nenhum);

            View.ViewModel.onNovoCustosFatura = custo => Retorno.TrySetResult(custo);

            Device.BeginInvokeOnMainThread(async () => { await VelneviaNavegacao.PushNavegacao(View); });

            return Retorno.Task;
        }

        #endregion



    }


}
