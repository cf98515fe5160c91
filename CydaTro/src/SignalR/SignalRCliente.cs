/*
 * Keeps one shared SignalR wrapper and exposes every server hub call the app makes as a static
 * method, each looked up by hub method name on the wrapper's Proxy. ConecteAsync starts the hub if
 * needed and registers this device through ReconecteDevice, which in turn checks for an
 * administrator disconnect; ValideSessaoAsync can tear the connection down and repeat that path.
 * The notifier methods come in two kinds: void ones that start an Invoke without waiting, and
 * async ones that wait for the Invoke or a 120 s delay, whichever finishes first. All of them read
 * the logged user and app id from UtilAmbiente at call time.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro.Utilidades;

namespace CydaTro.SignalR
{
    /// <summary>
    /// Static facade over one shared SignalR connection. Almost every call is skipped while
    /// Conectado is false, and exceptions are swallowed. Callers get false, 0 or nothing instead of
    /// an error.
    /// </summary>
    public class SignalRCliente
    {
        /// <summary>
        /// Every method below reads this property on each call, so assigning a new wrapper
        /// redirects all later calls; Hub and Proxy stay null until that wrapper's ConecteAsync has
        /// configured them.
        /// </summary>
        public static SignalR SignalR { get; set; }

        static SignalRCliente()
        {
            // Only creates the wrapper; nothing connects here, so Conectado starts false and the
            // gated methods do nothing until ConecteAsync succeeds.
            SignalR = new SignalR();
        }

        /// <summary>
        /// On opening the app, a logged-in session whose connection fell while it was closed
        /// connects again.
        /// </summary>
        public static async Task ForceConexaoByAberturaAppAsync()
        {
            // Both flags are read without the connection lock; ConecteAsync takes the lock, so two
            // overlapping app openings run one after the other rather than together.
            if (UtilAmbiente.Logado && !SignalR.Conectado)
                await ConecteAsync();
        }

        /// <summary>
        /// TimeoutWaitDefault is static, so this initializer does not need the instance that the
        /// static constructor creates afterwards.
        /// </summary>
        private static readonly TimeSpan LockConexaoTimeout = SignalR.TimeoutWaitDefault;
        /// <summary>
        /// One slot, so at most one connect-and-register sequence runs at a time.
        /// </summary>
        private static readonly SemaphoreSlim LockConexao = new SemaphoreSlim(1);

        /// <summary>
        /// Starts the hub when it is not connected, then creates this device's session on it.
        /// One connection attempt at a time; true when the server took the session.
        /// </summary>
        public static async Task<bool> ConecteAsync()
        {
            // The lock was not acquired, so returning here without Release is correct; a caller
            // that waits 120 s behind another attempt gets false.
            if (!await LockConexao.WaitAsync(LockConexaoTimeout))
                return false;
            try
            {
                // A hub that is already connected is reused, but the device session below is
                // registered again on every call.
                if (!SignalR.Conectado)
                    await SignalR.ConecteAsync();

                // The finally block still releases the lock after this return, and also after an
                // exception.
                return await CrieSessaoReconexaoAsync();
            }
            catch { }
            finally
            {
                LockConexao.Release();
            }
            // Reached only when Start or registration threw and the catch above swallowed it.
            return false;
        }

        public static async Task ExecuteServeSide()
        {
            try
            {
                // Unlike most methods here, this one does not check Conectado, so it invokes even
                // while offline, and any failure goes to the shared exception handler.
                var U = UtilAmbiente.UserLogado;
                // Falls back to the current time when the last connection date is not valid.
                var DataLogin = U != null && UtilData.DataEhValida(U.DataUltimaConexao) ? U.DataUltimaConexao : UtilData.Now();
                // With no logged user nothing is sent; the date above is then computed but unused.
                if (U != null)
                    await SignalR.Proxy.Invoke("ExecuteServerSideDevice", UtilAmbiente.idApp, U.Codigo, DataLogin);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
        }

        /// <summary>
        /// When the server reports no session and disconnecting is requested, it marks all users
        /// offline, stops the hub and reports the reconnect result.
        /// </summary>
        public static async Task<bool> ValideSessaoAsync(bool DesconectaSeNaoTiverSessao)
        {
            // Stays false when offline or when the server call throws, so callers cannot tell no
            // session from no connection.
            bool temSessao = false;
            try
            {
                if (SignalR.Conectado)
                {
                    // Awaited without a timeout, so this waits as long as the client library lets
                    // the invoke run.
                    temSessao = await SignalR.Proxy.Invoke<bool>("ValideSessao");
                    if (!temSessao && DesconectaSeNaoTiverSessao)
                    {
                        // Local state is updated before the reconnect so the user list shows
                        // everyone offline even if reconnecting fails.
                        Servicos.ServicoDeUsuario.ObtenhaServico().ColocaTodosUsuariosOff();
                        CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Usuarios, 0, 0, Enumeradores.TipoAlteracao.Alteracao);
                        SignalR.Desconecte();
                        // This call takes the connection lock itself; the result replaces the
                        // false from the server, so true here means a fresh session was
                        // registered.
                        temSessao = await ConecteAsync();
                    }
                }
            }
            catch {  }
            return temSessao;
        }

        static async Task<bool> CrieSessaoReconexaoAsync()
        {
            try
            {
                var U = UtilAmbiente.UserLogado;
                // UserLogado is not null-checked here; with no user the exception is swallowed and
                // registration reports false.
                var DataLogin = UtilData.DataEhValida(U.DataUltimaConexao) ? U.DataUltimaConexao : UtilData.Now();
                // The argument order and count must match the server's ReconecteDevice signature.
                var deviceReconectado = await SignalR.Proxy.Invoke<bool>("ReconecteDevice", UtilAmbiente.idApp, U.Codigo, 1, UtilAmbiente.NomeAparelho, DataLogin, string.Empty, UtilAmbiente.NomeVersao, (int)UtilAmbiente.SistemaOperacional);

                // After a successful reconnect, it checks whether an administrator disconnected
                // this device in the meantime.
                if (deviceReconectado)
                    await ValideSeDesconectadoAsync();

                // The disconnect check above cannot change this result; it only raises a log-off
                // event.
                return deviceReconectado;
            }
            catch {  }
            // Any exception from the invoke, including a missing Proxy, ends here as false.
            return false;
        }

        /// <summary>
        /// This and the other void notifiers do not await Invoke. Server-side failures are never
        /// observed, and only synchronous exceptions reach the catch.
        /// </summary>
        public static void NotifiqueCheckin(long CodigoTarefa, DateTime DataCheckin)
        {
            try
            {
                if (SignalR.Conectado)
                    SignalR.Proxy.Invoke("NotifiqueCheckIn", UtilAmbiente.idApp, CodigoTarefa, DataCheckin);
            }
            catch {  }
        }

        /// <summary>
        /// Same unawaited pattern as NotifiqueCheckin; only the task code is sent.
        /// </summary>
        public static void NotifiquePausa(long CodigoTarefa)
        {
            try
            {
                if (SignalR.Conectado)
                    SignalR.Proxy.Invoke("NotifiquePausa", UtilAmbiente.idApp, CodigoTarefa);
            }
            catch {  }
        }

        /// <summary>
        /// Mirrors NotifiqueCheckin with the checkout date.
        /// </summary>
        public static void NotifiqueCheckout(long CodigoTarefa, DateTime DataCheckout)
        {
            try
            {
                if (SignalR.Conectado)
                    SignalR.Proxy.Invoke("NotifiqueCheckOut", UtilAmbiente.idApp, CodigoTarefa, DataCheckout);
            }
            catch {  }
        }

        /// <summary>
        /// Unawaited, like the other void notifiers.
        /// </summary>
        public static void NotifiqueDeslocamentoTarefa(long CodigoTarefa, DateTime DataDeslocamento)
        {
            try
            {
                if (SignalR.Conectado)
                    SignalR.Proxy.Invoke("NotifiqueDeslocamentoTarefa", UtilAmbiente.idApp, CodigoTarefa, DataDeslocamento);
            }
            catch {  }
        }

        /// <summary>
        /// Unlike EfetueLogOff this stops the hub without checking Conectado; the wrapper's own
        /// try/catch absorbs a null Hub.
        /// </summary>
        public static void Desconecte()
        {
            SignalR.Desconecte();
        }

        /// <summary>
        /// Unawaited; the cancellation date is sent as given.
        /// </summary>
        public static void NotifiqueCancelDeslocamentoTarefa(long CodigoTarefa, DateTime DataCancelamento)
        {
            try
            {
                if (SignalR.Conectado)
                    SignalR.Proxy.Invoke("NotifiqueCancelDeslocamentoTarefa", UtilAmbiente.idApp, CodigoTarefa, DataCancelamento);
            }
            catch {  }
        }

        /// <summary>
        /// The hub method name differs from this method's name, so a rename on either side must
        /// keep the string.
        /// </summary>
        public static void NotifiqueTarefaAbertaNoLocal(long CodigoTarefa)
        {
            try
            {
                if (SignalR.Conectado)
                    SignalR.Proxy.Invoke("NotifiqueTarefaAbertaLocal", UtilAmbiente.idApp, CodigoTarefa);
            }
            catch {  }
        }

        public static void NotifiqueNovaPosicao(Gps G)
        {
            try
            {
                // The literal false and the order of the position fields are positional hub
                // arguments and must stay in step with the server method.
                if (SignalR.Conectado)
                    SignalR.Proxy.Invoke("NotifiqueNovaPosicaoGps", UtilAmbiente.idApp,
                                                                  UtilAmbiente.UserLogado.Codigo, G.Latitude, G.Longitude, G.Precisao, G.NivelBateria, G.Data, G.ProviderInt, false, G.Operadora);
            }
            catch {  }
        }

        /// <summary>
        /// Waits at most TimeoutWaitDefault (120 s). On timeout the invoke is left running and is
        /// not cancelled.
        /// </summary>
        public static async Task RespondaSolicitacaoStatusAsync(int CodigoSolicitante, object[] DadosStatus)
        {
            try
            {
                if (SignalR.Conectado)
                {
                    // The delay starts before the invoke, so the 120 s bound covers the whole
                    // call.
                    var TaskTimeout = Task.Delay(SignalR.TimeoutWaitDefault);
                    var TaskMensagem = SignalR.Proxy.Invoke("StatusGeralApp", UtilAmbiente.idApp, CodigoSolicitante, DadosStatus);
                    // WhenAny does not throw when the invoke faults, so a server error is neither
                    // seen nor caught here.
                    await Task.WhenAny(TaskTimeout, TaskMensagem);
                }
            }
            catch {  }
        }

        public static void SoliciteSync()
        {
            try
            {
                if (SignalR.Conectado)
                {
                    // UserLogado is not null-checked; with no user the exception is swallowed and
                    // nothing is sent.
                    var U = UtilAmbiente.UserLogado;
                    SignalR.Proxy.Invoke("Sincronize", UtilAmbiente.idApp, U.Codigo, U.DataUltimaConexao);
                }
            }
            catch {  }
        }

        public static void EfetueLogOff()
        {
            try
            {
                if (SignalR.Conectado)
                {
                    // Only the hub is stopped; no log-off message is sent to the server first.
                    SignalR.Desconecte();
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns the server message id, or 0 when offline or on any error. An unknown recipient
        /// makes Para null and also ends in 0.
        /// </summary>
        public static async Task<long> EnvieMensagemTextoPrivadaAsync(MensagemPrivada Msg)
        {
            try
            {
                if (SignalR.Conectado)
                {
                    // De and Para are only used for their names; the codes sent come from Msg
                    // itself.
                    var De = UtilAmbiente.UserLogado;
                    var Para = ServicoDeUsuario.ObtenhaServico().ObtenhaUsuario(Msg.CodigoPara);
                    // Awaited with no timeout, unlike the delivery and view notifiers below.
                    return await SignalR.Proxy.Invoke<long>("EnvieMensagemTextoPrivada", UtilAmbiente.idApp,
                                                                                     Msg.CodigoInterno, Msg.CodigoDe,
                                                                                     Msg.CodigoPara, De.Nome, Para.Nome, Msg.DataLocal, Msg.MsgTexto);
                }
            }
            catch { }
            return 0;
        }

        /// <summary>
        /// True only if the server acknowledged within 120 s. A timeout gives false even if the
        /// call later succeeds.
        /// </summary>
        public static async Task<bool> NotifiqueMensagemTextoPrivadaEntregueAsync(long CodigoMsg, int CodigoInterno, long CodigoDe, DateTime DataEntrega)
        {
            try
            {
                if (SignalR.Conectado)
                {
                    var TaskTimeout = Task.Delay(SignalR.TimeoutWaitDefault);
                    // The hub receives CodigoDe before CodigoMsg, the reverse of this method's
                    // parameter order.
                    var TaskMensagem = SignalR.Proxy.Invoke("NotifiqueMensagemTextoPrivadaEntregue", UtilAmbiente.idApp, CodigoDe, CodigoMsg, CodigoInterno, DataEntrega);
                    // WhenAny returns the first task to finish. An invoke that faulted may
                    // win, so only a run to completion before the timeout returns true.
                    return await Task.WhenAny(TaskTimeout, TaskMensagem) == TaskMensagem && TaskMensagem.Status == TaskStatus.RanToCompletion;
                }
            }
            catch {  }
            return false;
        }

        public static async Task<bool> NotifiqueMensagemTextoPrivadaVisualizadaAsync(long CodigoMsg, long CodigoDe, int CodigoInternoOrigem, DateTime DataVisu)
        {
            try
            {
                if (SignalR.Conectado)
                {
                    var TaskTimeout = Task.Delay(SignalR.TimeoutWaitDefault);
                    var TaskMensagem = SignalR.Proxy.Invoke("NotifiqueMensagemTextoPrivadaVisualizada", UtilAmbiente.idApp, CodigoDe, CodigoMsg, CodigoInternoOrigem, DataVisu);
                    // Same timeout-and-status rule as the delivered notifier above: a faulted or
                    // late invoke gives false.
                    return await Task.WhenAny(TaskTimeout, TaskMensagem) == TaskMensagem && TaskMensagem.Status == TaskStatus.RanToCompletion;
                }
            }
            catch {  }
            return false;
        }

        /// <summary>
        /// Returns 0 when offline, on error, or when the group is not found locally.
        /// </summary>
        public static async Task<long> EnvieMensagemTextoGrupoAsync(MensagemGrupo Msg)
        {
            try
            {
                if (SignalR.Conectado)
                {
                    var De = UtilAmbiente.UserLogado;
                    // The group's code and description come from the local service, not from Msg.
                    var Grupo = Servicos.ServicoDeGrupo.ObtenhaServico().ObtenhaGrupo(Msg.CodigoGrupo);
                    return await SignalR.Proxy.Invoke<long>("EnvieMsgTextoGrupo", UtilAmbiente.idApp,
                                                                                     Msg.CodigoInterno, Msg.CodigoDe,
                                                                                     Grupo.Codigo, De.Nome, Grupo.Descricao, Msg.DataLocal, Msg.MsgTexto);
                }
            }
            catch {  }
            return 0;
        }

        public static async Task<bool> NotifiqueMensagemTextoGrupoEntregueAsync(long CodigoAbs,
                                                                                int CodigoInternoRemetente,
                                                                                long CodigoDe,
                                                                                DateTime DataEntrega)
        {
            try
            {
                if (SignalR.Conectado)
                {
                    var TaskTimeout = Task.Delay(SignalR.TimeoutWaitDefault);
                    // The logged user's code is sent between the sender and the message code,
                    // identifying who received it.
                    var TaskMensagem = SignalR.Proxy.Invoke("NotifiqueMensagemTextoGrupoEntregue", UtilAmbiente.idApp, CodigoDe, UtilAmbiente.UserLogado.Codigo, CodigoAbs, CodigoInternoRemetente, DataEntrega);
                    return await Task.WhenAny(TaskTimeout, TaskMensagem) == TaskMensagem && TaskMensagem.Status == TaskStatus.RanToCompletion;
                }
            }
            catch {  }
            return false;
        }

        public static async Task<bool> NotifiqueMensagemTextoGrupoVisualizadaAsync(long CodigoDe, long CodigoAbs, int CodigoInternoOrigem, DateTime Data)
        {
            try
            {
                if (SignalR.Conectado)
                {
                    var TaskTimeout = Task.Delay(SignalR.TimeoutWaitDefault);
                    // Same argument layout as the group delivered call; true only on completion
                    // within 120 s.
                    var TaskMensagem = SignalR.Proxy.Invoke("NotifiqueMensagemTextoGrupoVisualizada", UtilAmbiente.idApp, CodigoDe, UtilAmbiente.UserLogado.Codigo, CodigoAbs, CodigoInternoOrigem, Data);
                    return await Task.WhenAny(TaskTimeout, TaskMensagem) == TaskMensagem && TaskMensagem.Status == TaskStatus.RanToCompletion;
                }
            }
            catch {  }
            return false;
        }

        /// <summary>
        /// Unlike its siblings, this sends errors to the shared exception handler instead of
        /// swallowing them.
        /// </summary>
        public static async Task ProcesseStatusMsgPrivadaAsync(int Status, long CodigoMsg)
        {
            try
            {
                if (SignalR.Conectado)
                {
                    var TaskTimeout = Task.Delay(SignalR.TimeoutWaitDefault);
                    var TaskMensagem = SignalR.Proxy.Invoke("ProcesseStatusMsgPrivada", UtilAmbiente.idApp, Status, CodigoMsg);
                    // Because WhenAny does not rethrow, only exceptions thrown while starting the
                    // invoke reach the handler below.
                    await Task.WhenAny(TaskTimeout, TaskMensagem);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
        }

        public static async Task<bool> ProcesseStatusMsgGrupoAsync(long CodigoStatus, DateTime DataProcessamento)
        {
            try
            {
                if (SignalR.Conectado)
                {
                    var TaskTimeout = Task.Delay(SignalR.TimeoutWaitDefault);
                    var TaskMensagem = SignalR.Proxy.Invoke("ProcesseStatusMsgGrupo", UtilAmbiente.idApp, CodigoStatus, DataProcessamento);
                    // True only when the invoke ran to completion before the 120 s delay.
                    return await Task.WhenAny(TaskTimeout, TaskMensagem) == TaskMensagem && TaskMensagem.Status == TaskStatus.RanToCompletion;
                }
            }
            catch {  }
            return false;
        }

        public static void NotifiqueStatusGps(Enumeradores.OperacaoGps Operacao)
        {
            try
            {
                // The operation is sent as its integer value, so the enum numbering must match
                // what the server expects.
                if (SignalR.Conectado)
                    SignalR.Proxy.Invoke("NotifiqueStatusGps", UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, (int)Operacao);
            }
            catch {  }
        }

        public static void NotifiqueAlteracao(long CodigoAlteracao)
        {
            try
            {
                // Unawaited; the change code is sent as given.
                if (SignalR.Conectado)
                    SignalR.Proxy.Invoke("NotifiqueAlteracao", UtilAmbiente.idApp, CodigoAlteracao);
            }
            catch {  }
        }

        /// <summary>
        /// Any positive server result means an administrator disconnected this device, which raises
        /// a log-off event.
        /// </summary>
        public static async Task ValideSeDesconectadoAsync()
        {
            try
            {
                if (SignalR.Conectado)
                {
                    // This method does not take the connection lock; when called from
                    // CrieSessaoReconexaoAsync it runs while that lock is held.
                    var ret = await SignalR.Proxy.Invoke<long>("ValideSeFoiDesconectado", UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, UtilAmbiente.SerialAparelho);
                    // Zero or a negative value means no disconnect was recorded and nothing
                    // happens.
                    if (ret > 0)
                        CentralDeEventos.LanceEventoLogOff(Enumeradores.MotivoLogOff.SolicitadoAdm);
                }
            }
            catch {  }
        }
    }
}
