/*
 * Wraps event-based SOAP operations for task attachments, captions, mileage, travel status,
 * delivery, viewing and task history as awaitable methods. Each method that calls the service
 * directly works the same way. It gets a client from UtilWs.GetSoap and attaches a Completed
 * handler. It then starts the call and awaits a SemaphoreSlim created with count zero, which the
 * handler or the catch block releases. Exceptions captured in either place are rethrown once the
 * wait ends. On success the handler logs the transaction and updates local state through
 * ServicoDeTarefa. Public wrappers serialize calls of one kind through a shared lock taken with a
 * timeout, swallow errors unless StopSeErro is set, and some start the work without awaiting it.
 */
using CydaTro.Velnevia_WebService;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro.SignalR;
using FenraVex.Utilidades;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using static Enumeradores;

namespace CydaTro.WebServiceSoap
{
    public partial class WebServiceTarefa
    {
        #region DELETE

        #region EXCLUIR ANEXO
        /// <summary>
        /// Asks the service to delete attachment CodigoAnexoAbs and, once the server confirms,
        /// marks it as deleted on the server in local storage. Returns true only after that local
        /// update. Returns false when no client is available, the call is cancelled or the wait
        /// times out first. Any exception from starting the call or from the handler is rethrown.
        /// </summary>
        public static async Task<bool> TaskExcluaAnexoAssync(long CodigoAnexoAbs)
        {
            Velnevia_WebServiceSoapClient WebService = null;
            long startTime = 0;
            // Starts at zero so the await below blocks until the handler or the catch releases it;
            // the handler is attached before the call is started so the completion cannot be
            // missed.
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;
            try
            {
                WebService = UtilWs.GetSoap();
                if (WebService == null)
                {
                    return false;
                }

                // Start time in Unix milliseconds, handed to GravaTransacao together with the
                // transaction name once the reply arrives.
                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.ExcluaAnexoCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            var result = NT.Result;
                            // The transaction name is the endpoint URI plus the event-args text
                            // with its namespace prefix and "CompletedEventArgs" suffix removed,
                            // e.g. a type name
                            // CydaTro.Velnevia_WebService.ExcluaAnexoCompletedEventArgs becomes
                            // the segment ExcluaAnexo.
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, result);
                            // Local state changes only after the server confirms, so a failed or
                            // cancelled call leaves the local attachment record as it was.
                            ServicoDeTarefa.ObtenhaServico().AtualizeAnexoExcluidoServidor(CodigoAnexoAbs);
                            retornoWs = true;
                        }
                        else
                        {
                            // A cancelled call has a null Error, so it ends with no exception and
                            // a false result.
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception ex)
                    {
                        exWs = ex;
                    }
                    finally
                    {
                        // Released in finally so the waiting caller resumes even when the logging
                        // or the local update throws.
                        semaforoWs.Release();
                    }
                };
                // Only starts the operation; the outcome arrives later through the handler above.
                WebService.ExcluaAnexoAsync(UtilAmbiente.idApp, CodigoAnexoAbs);
            }
            catch (Exception ex)
            {
                UtilNewRelic.RecordException(ex);
                UtilExcessao.TrateExcessao(ex, false);
                exWs = ex;
                // Releasing here lets the wait below return at once, so the captured exception is
                // rethrown without waiting for the timeout.
                semaforoWs.Release();
            }
            // The boolean from WaitAsync is ignored, so on timeout the method returns whatever
            // retornoWs holds, normally false, and a completion arriving later can still update
            // local state.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);
            if (exWs != null)
            {
                throw exWs;
            }
            return retornoWs;
        }
        #endregion
        #endregion
        #region EDIT
        #region EDIT LEGENDA
        /// <summary>
        /// Starts the update without awaiting the task and with StopSeErro false, so errors are
        /// only logged and handled inside.
        /// </summary>
        public static void AtualizeLegendaAnexo(long CodigoAnexo, String NovaLegenda)
        {
            AtualizeLegendaAnexoAssync(CodigoAnexo, NovaLegenda, false);
        }
        /// <summary>
        /// Serializes caption updates through LockEditLegenda. With StopSeErro the exception is
        /// rethrown after the lock is released; otherwise it is recorded and the task completes
        /// normally.
        /// </summary>
        public static async Task AtualizeLegendaAnexoAssync(long CodigoAnexo, String NovaLegenda, bool StopSeErro)
        {
            Exception _ex = null;
            bool lockTaken = false;
            try
            {
                // After the timeout the call still proceeds without holding the lock; the
                // finally releases only when the lock was actually taken.
                lockTaken = await LockEditLegenda.WaitAsync(LockEditLegendaTimeout);
                // The boolean result is discarded, so a false outcome (no client, cancellation,
                // timeout) is not reported to the caller.
                _ = await TaskAtualizeLegendaAnexoAssync(CodigoAnexo, NovaLegenda);
            }
            catch (Exception ex)
            {
                UtilNewRelic.RecordException(ex);
                UtilExcessao.TrateExcessao(ex, false);
                // Without StopSeErro the exception stops here after being recorded and handled.
                if (StopSeErro)
                {
                    _ex = ex;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    LockEditLegenda.Release();
                }
            }
            if (_ex != null)
            {
                throw _ex;
            }
        }
        /// <summary>
        /// Sends the new caption for attachment CodigoAnexo and, once the server accepts it, flags
        /// that caption as updated locally; timeout and error handling match the other service
        /// calls in this class.
        /// </summary>
        public static async Task<Boolean> TaskAtualizeLegendaAnexoAssync(long CodigoAnexo, String NovaLegenda)
        {
            Velnevia_WebServiceSoapClient WebService = null;
            long startTime = 0;
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;
            try
            {
                WebService = UtilWs.GetSoap();
                if (WebService == null)
                {
                    return false;
                }
                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.AtualizeLegendaAnexoCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            // The operation has no result value to log, so true is recorded as the
                            // transaction outcome.
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);
                            ServicoDeTarefa.ObtenhaServico().AtualizeLegendaAtualizada(CodigoAnexo);
                            retornoWs = true;
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception ex)
                    {
                        exWs = ex;
                        UtilNewRelic.RecordException(ex);
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };
                WebService.AtualizeLegendaAnexoAsync(UtilAmbiente.idApp, CodigoAnexo, NovaLegenda);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                UtilNewRelic.RecordException(ex);
                exWs = ex;
                semaforoWs.Release();
            }
            // On timeout this returns false unless the handler has already set retornoWs.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);
            if (exWs != null)
            {
                throw exWs;
            }
            return retornoWs;
        }
        #endregion
        #region ATUALIZE KM
        /// <summary>
        /// Fire-and-forget entry point; the task is not awaited and errors are only logged because
        /// StopSeErro is false.
        /// </summary>
        public static void AtualizeKmTarefa(long CodigoTarefa, double Km)
        {
            AtualizeKmTarefaAssync(CodigoTarefa, Km, false);
        }
        /// <summary>
        /// Only one mileage update runs at a time through LockKm; after LockKmTimeout the call
        /// still proceeds without the lock, and only a lock actually taken is released.
        /// </summary>
        private static async Task AtualizeKmTarefaAssync(long CodigoTarefa, double Km, bool StopSeErro)
        {
            Exception _ex = null;
            bool lockTaken = false;
            try
            {
                lockTaken = await LockKm.WaitAsync(LockKmTimeout);
                // The boolean result is ignored; only exceptions reach the catch below.
                await TaskAtualizeKmTarefaAssync(CodigoTarefa, Km);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                if (StopSeErro)
                {
                    _ex = ex;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    LockKm.Release();
                }
            }
            if (_ex != null)
            {
                throw _ex;
            }
        }
        /// <summary>
        /// Sends the mileage Km for task CodigoTarefa and, once the server confirms, marks that
        /// task's mileage as synced locally.
        /// </summary>
        private static async Task<bool> TaskAtualizeKmTarefaAssync(long CodigoTarefa, double Km)
        {
            Velnevia_WebServiceSoapClient WebService = null;
            long startTime = 0;
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;
            try
            {
                WebService = UtilWs.GetSoap();
                if (WebService == null)
                {
                    return false;
                }
                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.AtualizeKmRodadoTarefaCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);
                            // Runs only on a confirmed reply, so a failed or timed-out call leaves
                            // the mileage unsynced locally.
                            ServicoDeTarefa.ObtenhaServico().AtualizeKmSyncServidor(CodigoTarefa);
                            retornoWs = true;
                        }
                        else
                        {
                            exWs = NT.Error;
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
                };
                WebService.AtualizeKmRodadoTarefaAsync(UtilAmbiente.idApp, CodigoTarefa, Km);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                exWs = ex;
                semaforoWs.Release();
            }
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);
            if (exWs != null)
            {
                throw exWs;
            }
            return retornoWs;
        }
        #endregion
        #region ATUALIZE DESLOCAMENTO
        /// <summary>
        /// Awaitable entry point for the travel-start status; only one such update runs at a time
        /// through LockDeslocamento, and errors are rethrown only when StopSeErro is true.
        /// </summary>
        public static async Task AtualizeDeslocamentoAssync(Tarefa T, bool StopSeErro)
        {
            Exception _ex = null;
            bool lockTaken = false;
            try
            {
                lockTaken = await LockDeslocamento.WaitAsync(LockDeslocamentoTimeout);
                await TaskAtualizeDeslocamentoAssync(T);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                if (StopSeErro)
                {
                    _ex = ex;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    LockDeslocamento.Release();
                }
            }
            if (_ex != null)
            {
                throw _ex;
            }
        }
        /// <summary>
        /// Sends the travel-start status of task T to the server and, depending on the reply, marks
        /// the travel as saved locally and notifies other clients through SignalR.
        /// </summary>
        private static async Task<bool> TaskAtualizeDeslocamentoAssync(Tarefa T)
        {
            Velnevia_WebServiceSoapClient WebService = null;
            long startTime = 0;
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;
            try
            {
                WebService = UtilWs.GetSoap();
                if (WebService == null)
                {
                    return false;
                }
                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.SalveStatusTarefaCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            Velnevia_WebService.RetCadStatusTarefa ret = NT.Result;
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT.Result);
                            // When the server reports the task as rescheduled, the local travel
                            // record is not marked saved and no notice is sent, yet the call still
                            // counts as a success below.
                            if (!ret.TarefaReagendada)
                            {
                                ServicoDeTarefa.ObtenhaServico().AtualizeDeslocamentoSalvoServer(T.CodigoInterno);
                                // The SignalR notice goes out only when the task asks for it, and
                                // only after the server has stored the status.
                                if (T.NotificaSignalR)
                                {
                                    SignalRCliente.NotifiqueDeslocamentoTarefa(T.CodigoTarefa, T.DataNotificacaoDeslocamento);
                                }
                            }
                            retornoWs = true;
                        }
                        else
                        {
                            exWs = NT.Error;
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
                };
                // Status EmDeslocamento with the notification time and travel coordinates. The
                // remaining numeric, flag and text arguments are sent as zero, false or empty. The
                // task date goes last, and both dates are converted with UtilData.DateToDateApi.
                WebService.SalveStatusTarefaAsync(UtilAmbiente.idApp, T.CodigoTarefa, (int)StatusTarefa.EmDeslocamento, UtilData.DateToDateApi(T.DataNotificacaoDeslocamento), false, T.LatitudeDeslocamento, T.LongitudeDeslocamento, 0, 0, 0, false, "", 0, false, 0, UtilData.DateToDateApi(T.DataDaTarefa));
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                exWs = ex;
                semaforoWs.Release();
            }
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);
            if (exWs != null)
            {
                throw exWs;
            }
            return retornoWs;
        }
        #endregion
        #region ATUALIZE SYNC CANCELAMENTO DESLOCAMENTO
        /// <summary>
        /// Awaitable entry point for the travel-cancellation status, serialized through
        /// LockCancelDeslocamento, with the same lock-timeout and StopSeErro rules as the
        /// travel-start update.
        /// </summary>
        public static async Task AtualizeDeslocamentoCanceladoAssync(Tarefa T, bool StopSeErro)
        {
            Exception _ex = null;
            bool lockTaken = false;
            try
            {
                lockTaken = await LockCancelDeslocamento.WaitAsync(LockCancelDeslocamentoTimeout);
                await TaskAtualizeDeslocamentoCanceladoAssync(T);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                if (StopSeErro)
                {
                    _ex = ex;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    LockCancelDeslocamento.Release();
                }
            }
            if (_ex != null)
            {
                throw _ex;
            }
        }
        /// <summary>
        /// Sends the travel-cancellation status of task T. On a non-rescheduled reply it marks the
        /// cancellation as saved locally and optionally notifies through SignalR.
        /// </summary>
        private static async Task<bool> TaskAtualizeDeslocamentoCanceladoAssync(Tarefa T)
        {
            Velnevia_WebServiceSoapClient WebService = null;
            long startTime = 0;
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;
            try
            {
                WebService = UtilWs.GetSoap();
                if (WebService == null)
                {
                    return false;
                }
                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.SalveStatusTarefaCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            Velnevia_WebService.RetCadStatusTarefa ret = NT.Result;
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT.Result);
                            // A rescheduled task skips the local update and the notice but still
                            // returns true.
                            if (!ret.TarefaReagendada)
                            {
                                ServicoDeTarefa.ObtenhaServico().AtualizeCancelamentoDeslocamentoSalvoServer(T.CodigoInterno);
                                if (T.NotificaSignalR)
                                {
                                    SignalRCliente.NotifiqueCancelDeslocamentoTarefa(T.CodigoTarefa, T.DataCancelamentoNotificacaoDeslocamento);
                                }
                            }
                            retornoWs = true;
                        }
                        else
                        {
                            // Service errors and cancellation are not stored in exWs here, so
                            // unlike the other calls this path returns false instead of throwing.
                            retornoWs = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        UtilNewRelic.RecordException(ex);
                        exWs = ex;
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };
                // Same operation as the travel start, but with status DeslocamentoCancelado, the
                // cancellation notification time and zero coordinates.
                WebService.SalveStatusTarefaAsync(UtilAmbiente.idApp, T.CodigoTarefa, (int)StatusTarefa.DeslocamentoCancelado, UtilData.DateToDateApi(T.DataCancelamentoNotificacaoDeslocamento), false, 0, 0, 0, 0, 0, false, "", 0, false, 0, UtilData.DateToDateApi(T.DataDaTarefa));
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                exWs = ex;
                semaforoWs.Release();
            }
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);
            if (exWs != null)
            {
                throw exWs;
            }
            return retornoWs;
        }
        #endregion
        #region ATUALIZE SYNC ENTREGUE
        /// <summary>
        /// Starts the delivery update on a separate task and returns without waiting; with
        /// StopSeErro false, errors are only logged.
        /// </summary>
        public static void AtualizeTarefaEntregue(Tarefa T)
        {
            Task.Factory.StartNew(async () => await AtualizeTarefaEntregueAssync(T, false));
        }
        /// <summary>
        /// Flags the Recebimento sync as in progress before calling the service and clears it in
        /// finally. The flag is therefore reset whether the call succeeds, fails or times out. No
        /// lock is taken for this update.
        /// </summary>
        private static async Task AtualizeTarefaEntregueAssync(Tarefa T, bool StopSeErro)
        {
            Exception _ex = null;
            try
            {
                ServicoDeTarefa.ObtenhaServico().AtualizeSyncTarefa(T.CodigoInterno, Enumeradores.SyncTarefa.Recebimento, true);
                await TaskAtualizeTarefaEntregueAssync(T);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                if (StopSeErro)
                {
                    _ex = ex;
                }
            }
            finally
            {
                ServicoDeTarefa.ObtenhaServico().AtualizeSyncTarefa(T.CodigoInterno, Enumeradores.SyncTarefa.Recebimento, false);
            }
            if (_ex != null)
            {
                throw _ex;
            }
        }
        /// <summary>
        /// Tells the server that task T was delivered to the app and, once it confirms, marks the
        /// delivery as synced locally.
        /// </summary>
        private static async Task<bool> TaskAtualizeTarefaEntregueAssync(Tarefa T)
        {
            Velnevia_WebServiceSoapClient WebService = null;
            long startTime = 0;
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;
            try
            {
                WebService = UtilWs.GetSoap();
                if (WebService == null)
                {
                    return false;
                }
                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.AtualizeTarefaEntregueNoAppCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);
                            // Reached only on a confirmed reply; the in-progress flag is cleared
                            // separately by the caller's finally.
                            ServicoDeTarefa.ObtenhaServico().AtualizeSyncEntregue(T.CodigoInterno);
                            retornoWs = true;
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception ex)
                    {
                        exWs = ex;
                        UtilNewRelic.RecordException(ex);
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };
                // Uses the stored receipt date when UtilData.DataEhValida accepts it, otherwise
                // the current time, so a task with no recorded receipt is reported as delivered
                // now.
                DateTime DataEntrega = UtilData.DataEhValida(T.DataRecebimento) ? T.DataRecebimento : UtilData.Now();
                WebService.AtualizeTarefaEntregueNoAppAsync(UtilAmbiente.idApp, T.CodigoTarefa, UtilData.DateToDateApi(DataEntrega));
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                exWs = ex;
                semaforoWs.Release();
            }
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);
            if (exWs != null)
            {
                throw exWs;
            }
            return retornoWs;
        }

        #endregion
        #region visualizacao
        /// <summary>
        /// Starts the viewed-task sync and discards the task, so the caller neither waits nor sees
        /// errors.
        /// </summary>
        public static void AtualizetarefasVisualizadas(DateTime Data)
        {
            _ = AtualizetarefasVisualizadasAssync(Data);
        }
        /// <summary>
        /// Under LockTaskVisualizada, loads the tasks ServicoDeTarefa returns as not viewed for
        /// Data and sends them one at a time. An exception from any task ends the loop, leaving the
        /// rest unprocessed in this call; errors are only logged.
        /// </summary>
        private static async Task AtualizetarefasVisualizadasAssync(DateTime Data)
        {
            bool lockTaken = false;
            try
            {
                lockTaken = await LockTaskVisualizada.WaitAsync(LockTaskVisualizadaTimeout);
                List<Tarefa> Tasks = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasNaoVisualizadas(Data);
                foreach (Tarefa Task in Tasks)
                {
                    // Awaited in sequence, so at most one view update is in flight per run.
                    await TaskAtualizetarefasVisualizadasAssync(Task);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                if (lockTaken)
                {
                    LockTaskVisualizada.Release();
                }
            }
        }
        /// <summary>
        /// Ensures the task has a view date, stores it locally when it was missing, and sends it to
        /// the server when the task has a server code; on a confirmed reply the view is marked as
        /// synced locally.
        /// </summary>
        private static async Task<bool> TaskAtualizetarefasVisualizadasAssync(Tarefa Task)
        {
            Velnevia_WebServiceSoapClient WebService = null;
            long startTime = 0;

            // Tasks without a positive server code are handled only locally; nothing is sent for
            // them.
            bool Enviar = Task.CodigoTarefa > 0;
            // Computed before the date is filled in below, so only tasks without a valid view date
            // are written to the local database; an existing date is resent without a local write.
            bool SalvarNoBanco = !UtilData.DataEhValida(Task.DataVisualizacao);

            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;
            try
            {
                WebService = UtilWs.GetSoap();
                if (WebService == null)
                {
                    // Returns before the local save, so with no client even a missing view date is
                    // not recorded locally.
                    return false;
                }

                // Keeps a valid existing view date and otherwise stamps the current time, which is
                // both saved locally and sent.
                Task.DataVisualizacao = UtilData.DataEhValida(Task.DataVisualizacao) ? Task.DataVisualizacao : UtilData.Now();
                if (SalvarNoBanco)
                {
                    ServicoDeTarefa.ObtenhaServico().AtualizeTarefaVisualizada(Task.CodigoInterno, Task.DataVisualizacao);
                }
                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                if (Enviar)
                {
                    WebService.AtualizeTarefaVisualizadaCompleted += (s, NT) =>
                    {
                        try
                        {
                            if (!NT.Cancelled && NT.Error == null)
                            {
                                UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);
                                // Marks the view as synced only after the server confirms.
                                ServicoDeTarefa.ObtenhaServico().AtualizeSyncVisualizacao(Task.CodigoInterno);
                                retornoWs = true;
                            }
                            else
                            {
                                exWs = NT.Error;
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
                    };
                    WebService.AtualizeTarefaVisualizadaAsync(UtilAmbiente.idApp, Task.CodigoTarefa, UtilData.DateToDateApi(Task.DataVisualizacao));
                }
                else
                {
                    // With nothing to send, the result is success because the local save above has
                    // already run.
                    retornoWs = true;
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                exWs = ex;
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);
            if (exWs != null)
            {
                throw exWs;
            }
            return retornoWs;
        }
        #endregion
        #region GRAFICO
        #region Historico da tarefa
        /// <summary>
        /// Guards against starting a second history download while one is running; cleared in the
        /// finally below.
        /// </summary>
        private static Boolean FazendoDownloadHistoricoCliente { get; set; }
        /// <summary>
        /// Downloads the client and equipment history in pages, storing each record locally and
        /// raising a progress event per record. Returns false on a null page or an exception, and
        /// true once the server returns an empty page.
        /// </summary>
        public async static Task<Boolean> FacaDownloadHistoricoTarefasBycliente(long CodigoCliente, long CodigoEquipamento)
        {
            if (!FazendoDownloadHistoricoCliente)
            {
                try
                {
                    FazendoDownloadHistoricoCliente = true;
                    bool Processa = true;
                    int Count = 0;
                    // Total used only as the denominator of the progress percentage; Count keeps
                    // growing across pages.
                    long QtdeTotal = await ObtenhaQtdeHistoricoParaDownload(CodigoCliente, CodigoEquipamento);
                    while (Processa)
                    {
                        // Each round resumes after the highest history ID already stored. The loop
                        // therefore relies on SalveHistoricoTarefa storing the records so the next
                        // ID advances; otherwise the same page would be requested again.
                        long IdUltimaTarefa = ServicoDeTarefa.ObtenhaServico().ObtenhaUltimoIDHistoricoTarefa(CodigoCliente, CodigoEquipamento);
                        List<HistoricoTarefa> ListaHistorico = await ObtenhaHistoricoDeTarefasByCliente(CodigoCliente, CodigoEquipamento, IdUltimaTarefa);
                        // A null list ends the download with false; the finally still clears the
                        // in-progress flag.
                        if (ListaHistorico == null)
                        {
                            return false;
                        }
                        foreach (var historico in ListaHistorico)
                        {
                            Count++;
                            ServicoDeTarefa.ObtenhaServico().SalveHistoricoTarefa(historico);
                            // Progress is computed from the records saved so far against
                            // QtdeTotal, e.g. the 50th record of a total of 200.
                            CentralDeEventos.LanceEventoPercentual(UtilString.ObtenhaPercentual(QtdeTotal, Count));
                        }
                        // An empty page ends the loop, so a complete download always makes one
                        // final request that returns nothing.
                        Processa = ListaHistorico.Count > 0;
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex, false);
                }
                finally
                {
                    FazendoDownloadHistoricoCliente = false;
                }
                // Reached only after an exception was handled above.
                return false;
            }
            // A call made while a download is running returns true at once without downloading
            // anything.
            return true;
        }
        /// <summary>
        /// Fetches the history of the single task named in historicoTarefa and stores it locally;
        /// returns false when the service returns null or an exception is handled.
        /// </summary>
        public async static Task<bool> FazerDownloadHistoricoTarefaByCodigoTarefa(HistoricoTarefa historicoTarefa)
        {
            try
            {
                var ResultadoWs = await ObtenhaHistoricoDeTarefaByCodigoTarefa(historicoTarefa.CodigoCliente, historicoTarefa.CodigoEquipamento, historicoTarefa.CodigoTarefa);
                if (ResultadoWs == null)
                {
                    return false;
                }
                ServicoDeTarefa.ObtenhaServico().SalveHistoricoTarefa(ResultadoWs);
                return true;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            return false;
        }
        /// <summary>
        /// Reloads one task's history from the server and reports the outcome as Ok, TarefaExcluida
        /// or ErroConexao instead of a boolean.
        /// </summary>
        public static async Task<ResultadoUpdateHistorico> ReloadHistoricoTarefa(long CodigoTarefa)
        {
            Velnevia_WebServiceSoapClient WebService = null;
            long startTime = 0;
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            // Default outcome, kept when no client exists, the call fails or is cancelled, or the
            // wait times out.
            ResultadoUpdateHistorico retornoWs = ResultadoUpdateHistorico.ErroConexao;
            Exception exWs = null;
            try
            {
                // This call asks GetSoap for a client with a 30-second timeout instead of the
                // default used elsewhere.
                WebService = UtilWs.GetSoap(TimeSpan.FromSeconds(30));
                if (WebService == null)
                {
                    return ResultadoUpdateHistorico.ErroConexao;
                }
                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.ReloadHistoricoTarefaCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            // The code treats a null result as the task no longer existing on the
                            // server: the local history is deleted and TarefaExcluida is returned.
                            if (NT.Result != null)
                            {
                                // The converted record replaces the stored history and the outcome
                                // becomes Ok.
                                HistoricoTarefa ret = SoapTarefaToHistorico(NT.Result, 0);
                                UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT.Result);
                                ServicoDeTarefa.ObtenhaServico().SalveHistoricoTarefa(ret);
                                retornoWs = ResultadoUpdateHistorico.Ok;
                            }
                            else
                            {
                                ServicoDeTarefa.ObtenhaServico().DeleteHistoricoTarefa(CodigoTarefa);
                                retornoWs = ResultadoUpdateHistorico.TarefaExcluida;
                            }
                        }
                        else
                        {
                            // Errors and cancellation reported by the service become ErroConexao
                            // rather than an exception; only exceptions thrown inside the handler
                            // or while starting the call are rethrown.
                            retornoWs = ResultadoUpdateHistorico.ErroConexao;
                        }
                    }
                    catch (Exception ex)
                    {
                        UtilNewRelic.RecordException(ex);
                        exWs = ex;
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };
                WebService.ReloadHistoricoTarefaAsync(UtilAmbiente.idApp, CodigoTarefa);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                exWs = ex;
                semaforoWs.Release();
            }
            // On timeout this returns ErroConexao unless the handler has already set another
            // outcome.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);
            if (exWs != null)
            {
                throw exWs;
            }
            return retornoWs;
        }
        #endregion
        #endregion
        #endregion
    }
}
