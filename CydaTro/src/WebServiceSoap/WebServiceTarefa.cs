/*
 * Synchronizes field tasks between the local store and a SOAP web service: it pushes task edits,
 * arrival and departure status, absences with their attachments and deleted checklist answers, and
 * after login it pulls the current month's tasks. Each server call turns the client's
 * XxxAsync/XxxCompleted pair into an awaitable Task by way of a SemaphoreSlim that starts at zero.
 * The Completed handler records the result or the error and then releases the semaphore. The
 * caller awaits it with a timeout and rethrows any recorded error. The outer edit, arrival and
 * departure methods first take a lock semaphore with its own timeout, and they swallow errors
 * unless told to stop on error. Local records are marked as synced only inside the Completed
 * handlers, after the server reports success.
 */
using CydaTro.Velnevia_WebService;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using CydaTro.WebServiceRest;
using FenraVex.Objetos;
using FenraVex.Utilidades;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static CydaTro.Velnevia_WebService.Velnevia_WebServiceSoapClient;
using static Enumeradores;
using CydaTro.Objetos.Equipamentos;
using static CydaTro.UtilAwsS3;
using static UtilWs;
using static System.Convert;
using static Xamarin.Essentials.Permissions;

namespace CydaTro.WebServiceSoap
{
    public partial class WebServiceTarefa
    {
        /// <summary>
        /// Within each group, every answer whose CodigoEquipamento is 0 takes both equipment codes
        /// from the first answer in the same group whose code is above 0. The change is made in
        /// memory and in the local store. A group with no code above 0 is left unchanged. Example:
        /// a group with codes 0, 7, 0 ends as 7, 7, 7.
        /// </summary>
        static void ReatribuirEquipamentoResposta(List<IGrouping<string, Resposta>> respostasNaoEnviadas)
        {
            foreach (IGrouping<string, Resposta> grPerguntas in respostasNaoEnviadas)
            {
                // The zero-code answers are copied to a list first, so changing their codes inside
                // the loop does not change the sequence being enumerated.
                foreach (Resposta respostaComEquipamentoFalho in grPerguntas.Where((resposta) => resposta.CodigoEquipamento == 0).ToList())
                {
                    Resposta respostaComEquipamentoSucesso = grPerguntas.FirstOrDefault((resposta) => resposta.CodigoEquipamento > 0);
                    if (respostaComEquipamentoSucesso != null)
                    {
                        respostaComEquipamentoFalho.CodigoEquipamento = respostaComEquipamentoSucesso.CodigoEquipamento;
                        respostaComEquipamentoFalho.CodigoEquipamentoApp = respostaComEquipamentoSucesso.CodigoEquipamentoApp;
                        // The stored row is located by the failing answer's question, internal
                        // task, checklist and Id, and it receives the successful answer's
                        // equipment codes.
                        ServicoDeChecklist.ObtenhaServico().UpdateEquipamentoNaResposta(respostaComEquipamentoSucesso.CodigoEquipamento, respostaComEquipamentoSucesso.CodigoEquipamentoApp, respostaComEquipamentoFalho.CodigoPergunta, respostaComEquipamentoFalho.CodigoTarefaInterno, respostaComEquipamentoFalho.CodigoCheckList, respostaComEquipamentoFalho.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Sends to the server each locally deleted answer that is not yet synced. Answers whose
        /// question has TipoResposta 12 are handled on their own: one call is made per distinct
        /// answer (distinct by RespostaComFotoComparer) with SequencialFoto above 0, carrying all
        /// the photos of that question. After that, every type-12 answer is dropped from the list,
        /// whether it was sent or not. The remaining answers go through ExcluaItemChecklistAsync
        /// one at a time, awaited in order, with stopSeErro passed on.
        /// </summary>
        static async Task SincronizeRespostasExcluidas(bool stopSeErro)
        {
            var itensChkExcluidos = ServicoDeChecklist.ObtenhaServico().ObtenhaRespostasExcluidasNaoSync();

            IEnumerable<Resposta> itensExcluidosComFoto = itensChkExcluidos.Where(x => x.Pergunta.TipoResposta == 12);
            if (itensExcluidosComFoto.Any())
            {
                foreach (Resposta resposta in itensExcluidosComFoto.Distinct(new RespostaComFotoComparer()))
                {
                    if (resposta.SequencialFoto > 0)
                    {
                        List<Resposta> fotos = ServicoDeChecklist.ObtenhaServico().ObtenhaFotosDaPergunta(resposta.CodigoTarefaInterno, resposta.CodigoCheckList, resposta.CodigoPergunta, resposta.Id);
                        await WebServiceChecklist.RespondaPerguntaComFotoExcluidaAsync(resposta.CodigoTarefaAbs, resposta.CodigoCheckList, resposta.CodigoPergunta, resposta.Id, fotos, true);
                    }
                }
                itensChkExcluidos = itensChkExcluidos.Except(itensExcluidosComFoto).ToList();
            }
            foreach (Resposta resposta in itensChkExcluidos)
            {
                await WebServiceChecklist.ExcluaItemChecklistAsync(resposta, stopSeErro);
            }
        }

        /// <summary>
        /// Starts the edit send without awaiting it and with StopSeErro false. The method returns
        /// as soon as the send first yields, and any failure is only logged inside
        /// EditeTarefaAssync; the caller never sees it.
        /// </summary>
        public static void EditeTarefa(Tarefa T)
        {
            EditeTarefaAssync(T, false);
        }

        /// <summary>
        /// Holds LockSyncEdicao around TaskEditeTarefaAssync. Any failure, including a lock
        /// timeout, is logged. It is rethrown only when StopSeErro is true, and only after the lock
        /// has been released. The bool returned by TaskEditeTarefaAssync is discarded, so a false
        /// result without an exception ends here silently.
        /// </summary>
        static async Task EditeTarefaAssync(Tarefa T, bool StopSeErro)
        {
            Exception ex = null;
            bool lockObtido = false;

            try
            {
                // A WaitAsync with a timeout returns false when it expires. The edit is then not
                // sent, and the finally does not call Release.
                lockObtido = await LockSyncEdicao.WaitAsync(LockSyncEdicaoTimeout);
                if (!lockObtido) throw new TimeoutException();

                await TaskEditeTarefaAssync(T);
            }
            catch (Exception exception)
            {
                UtilExcessao.TrateExcessao(exception, false);
                if (StopSeErro)
                {
                    ex = exception;
                }
            }
            finally
            {
                // Release happens only when WaitAsync succeeded; releasing here otherwise would
                // add a count that was never taken.
                if (lockObtido) LockSyncEdicao.Release();
            }

            if (ex != null) throw ex;
        }

        /// <summary>
        /// Returns true only when EditeTarefaCompleted reports neither cancellation nor error, and
        /// only after the task's edit has been marked as synced locally. It returns false when
        /// GetSoap gives null, when the reply is cancelled without an error, or when the wait times
        /// out before the handler runs. It throws the server error, or any exception raised while
        /// sending or handling the reply.
        /// </summary>
        static async Task<bool> TaskEditeTarefaAssync(Tarefa T)
        {

            // The count starts at zero, so the WaitAsync below blocks until the Completed handler,
            // or the catch for a failed send, calls Release.
            System.Threading.SemaphoreSlim semaforoWs = new System.Threading.SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;

            try
            {

                Velnevia_WebServiceSoapClient WebService = GetSoap();
                if (WebService == null) return false;

                // Unix time in milliseconds, taken before the call and passed to GravaTransacao as
                // the start of the timed transaction.
                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.EditeTarefaCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {

                            // The transaction name is the endpoint URI plus the event-args text,
                            // with the namespace prefix and the CompletedEventArgs suffix removed.
                            // For EditeTarefaCompletedEventArgs this leaves /EditeTarefa.
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT);

                            // Atualizar a Tarefa
                            Servicos.ServicoDeTarefa.ObtenhaServico().AtualizeEdicaoTarefaSync(T.CodigoInterno);

                            retornoWs = true;
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception exception)
                    {
                        exWs = exception;
                        UtilNewRelic.RecordException(exception);
                    }
                    finally
                    {
                        // Release is in finally so the waiting caller wakes alike on success, on
                        // server error and on a handler exception.
                        semaforoWs.Release();
                    }
                };

                // The result arrives only through the handler above, which is why the handler is
                // attached before this call.
                WebService.EditeTarefaAsync(UtilAmbiente.idApp,
                                              UtilAmbiente.UserLogado.Codigo,
                                              T.CodigoTarefa,
                                              T.Latitude,
                                              T.Longitude);
            }
            catch (Exception exception)
            {
                UtilExcessao.TrateExcessao(exception, false);
                exWs = exception;
                // Releasing here lets the wait below return at once, so the send exception is
                // rethrown without waiting out the full timeout.
                semaforoWs.Release();
            }

            // The bool from WaitAsync is not checked. On timeout, exWs is still null and retornoWs
            // is false, so the method returns false without an exception.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);
            if (exWs != null) throw exWs;
            return retornoWs;
        }

        /// <summary>
        /// Sends the departure under LockSaida. The task's Saida sync flag is set in the local
        /// store before the send and cleared in finally. Both happen only when the lock was taken,
        /// so a lock timeout changes neither. Errors are logged and are rethrown only when
        /// StopSeErro is true.
        /// </summary>
        static async Task AtualizeDataSaidaAssync(Tarefa T, Gps Posicao = null, bool StopSeErro = false)
        {
            Exception ex = null;
            bool lockObtido = false;

            try
            {
                lockObtido = await LockSaida.WaitAsync(LockSaidaTimeout);
                if (!lockObtido) throw new TimeoutException();

                Servicos.ServicoDeTarefa.ObtenhaServico().AtualizeSyncTarefa(T.CodigoInterno, Enumeradores.SyncTarefa.Saida, true);

                await TaskAtualizeDataSaidaAssync(T, Posicao);
            }
            catch (Exception exception)
            {
                UtilExcessao.TrateExcessao(exception, false);
                if (StopSeErro)
                {
                    ex = exception;
                }
            }
            finally
            {
                if (lockObtido)
                {
                    Servicos.ServicoDeTarefa.ObtenhaServico().AtualizeSyncTarefa(T.CodigoInterno, Enumeradores.SyncTarefa.Saida, false);
                    LockSaida.Release();
                }
            }

            if (ex != null) throw ex;
        }

        /// <summary>
        /// Sends the departure through SalveStatusTarefaAsync with 5 and DataSaida; the arrival
        /// path sends 4 and DataChegada in their place, with the same remaining arguments. The
        /// wait, timeout and error rules are the same as in TaskEditeTarefaAssync.
        /// </summary>
        static async Task<bool> TaskAtualizeDataSaidaAssync(Tarefa T, Gps Posicao = null)
        {

            // The position fields default to zero and an empty operator, and that is what the
            // server receives when Posicao is null. posicaoPreenchida tells the server whether
            // these values are real.
            double lat = 0;
            double lon = 0;
            int prec = 0;
            int natb = 0;
            int prov = 0;
            string operadora = "";

            System.Threading.SemaphoreSlim semaforoWs = new System.Threading.SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                Velnevia_WebServiceSoapClient WebService = GetSoap();
                if (WebService == null) return false;

                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                WebService.SalveStatusTarefaCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            var Resultado = NT.Result;

                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);

                            // When the server reports the task as rescheduled, the local departure
                            // is not marked as synced, yet the call still counts as a success and
                            // returns true.
                            if (Resultado.TarefaReagendada == false)
                            {
                                Servicos.ServicoDeTarefa.ObtenhaServico().AtualizeSyncDataSaida(T.CodigoInterno);
                            }

                            retornoWs = true;
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception exception)
                    {
                        exWs = exception;
                        UtilNewRelic.RecordException(exception);
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };
                var posicaoPreenchida = Posicao != null;
                if (posicaoPreenchida)
                {
                    lat = Posicao.Latitude;
                    lon = Posicao.Longitude;
                    prec = System.Convert.ToInt32(Posicao.Precisao);
                    natb = Posicao.NivelBateria;
                    prov = Posicao.ProviderInt;
                    operadora = Posicao.Operadora;
                }

                WebService.SalveStatusTarefaAsync(UtilAmbiente.idApp,
                                                  T.CodigoTarefa,
                                                  5,
                                                  UtilData.DateToDateApi(T.DataSaida),
                                                  posicaoPreenchida,
                                                  lat, lon, prec, natb, prov, false, operadora,
                                                  T.OperacaoGpsCheckIn, T.FezCheckInManual, T.DistanciaLocalCheckIn, UtilData.DateToDateApi(T.DataDaTarefa));

            }
            catch (Exception exception)
            {
                exWs = exception;
                UtilExcessao.TrateExcessao(exception, false);
                semaforoWs.Release();
            }
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);
            if (exWs != null) throw exWs;
            return retornoWs;

        }

        /// <summary>
        /// Arrival counterpart of AtualizeDataSaidaAssync, using LockChegada and the Chegada sync
        /// flag. Unlike the departure path, here the lock is released before the flag is cleared.
        /// </summary>
        static async Task AtualizeDataChegadaAssync(Tarefa T, Gps Posicao = null, bool StopSeErro = false)
        {
            Exception ex = null;
            bool lockObtido = false;

            try
            {
                lockObtido = await LockChegada.WaitAsync(LockChegadaTimeout);
                if (!lockObtido) throw new TimeoutException();

                Servicos.ServicoDeTarefa.ObtenhaServico().AtualizeSyncTarefa(T.CodigoInterno, Enumeradores.SyncTarefa.Chegada, true);

                await TaskAtualizeDataChegadaAssync(T, Posicao);
            }
            catch (Exception exception)
            {
                UtilExcessao.TrateExcessao(exception, false);
                if (StopSeErro)
                {
                    ex = exception;
                }
            }
            finally
            {
                if (lockObtido)
                {
                    LockChegada.Release();
                    Servicos.ServicoDeTarefa.ObtenhaServico().AtualizeSyncTarefa(T.CodigoInterno, Enumeradores.SyncTarefa.Chegada, false);
                }
            }

            if (ex != null) throw ex;
        }

        /// <summary>
        /// Saves one absence and its attachments on the server. Each attachment is uploaded first,
        /// one after another, and its stored file name is put in UrlAnexo. Then the absence and all
        /// attachments, removed ones included, are mapped to the service types and sent. On success
        /// the local absence is marked as saved using its internal code and Id. The wait is a fixed
        /// five minutes rather than TIME_OUT_SEMAFOROS_WS, and a timeout returns false without an
        /// exception.
        /// </summary>
        static async Task<bool> TaskSalveAusenciaServidorAsync(AusenciaTarefa ausencia, List<AnexoAusenciaTarefa> anexos)
        {

            System.Threading.SemaphoreSlim semaforoWs = new System.Threading.SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                CydaTro.Velnevia_WebService.Velnevia_WebServiceSoapClient WebService = GetSoap();
                if (WebService == null) return false;

                // Uploads happen before the handler is attached, so an upload exception reaches
                // the catch below and is rethrown. Attachments already uploaded keep their saved
                // name locally, and a later attempt skips them.
                foreach (AnexoAusenciaTarefa anexo in anexos)
                {
                    var anexoBase64 = anexo is null
                        ? string.Empty /* return empty anexo and do not use "break" for continue item cycle. */
                        : await FacaUploadAnexoAusenciaAsync(anexo);

                    anexo.UrlAnexo = anexoBase64;
                }

                WebService.SalveAusenciaCompleted += (s, e) =>
                {
                    try
                    {
                        if (!e.Cancelled && e.Error == null)
                        {
                            Servicos.ServicoDeAusencia.Instancia.AtualizeAusenciaSalvaNoServidor(ausencia.CodigoInterno, ausencia.Id);
                            retornoWs = true;
                        }
                        else
                        {
                            exWs = e.Error;
                        }
                    }
                    catch (Exception exception)
                    {
                        exWs = exception;
                        UtilNewRelic.RecordException(exception);
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                AusenciaTarefaApp ausenciaApp = new AusenciaTarefaApp
                {
                    Descricao = ausencia.Descricao,
                    DataCadastro = ausencia.DataCadastro,
                    DataTarefa = ausencia.DataTarefa,
                    CodigoUsuarioResponsavel = ausencia.CodigoUsuarioResponsavel,
                    CodigoUsuarioAusente = ausencia.CodigoUsuarioAusente,
                    CodigoTarefa = ausencia.CodigoTarefa,
                    MotivoAusenciaId = ausencia.MotivoId
                };

                List<AnexoAusenciaTarefaApp> anexosApp = new List<AnexoAusenciaTarefaApp>();

                foreach (AnexoAusenciaTarefa anexo in anexos)
                {
                    // Each attachment is sent with the logged-in user as responsible, not with the
                    // absence's CodigoUsuarioResponsavel.
                    anexosApp.Add(new AnexoAusenciaTarefaApp
                    {
                        Id = anexo.Id,
                        UrlAnexo = anexo.UrlAnexo,
                        NomeAnexo = anexo.NomeArquivo,
                        Removido = anexo.Excluido,
                        DataCadastro = anexo.DataCadastro,
                        CodigoUsuarioResponsavel = UtilAmbiente.UserLogado.Codigo,
                        AusenciaTarefaId = anexo.AusenciaId
                    });
                }

                ausenciaApp.Anexos = anexosApp.ToArray();

                // The token is requested with precisoDoTokenAgora set to true just before sending,
                // after the uploads that may take time, and it is passed to SalveAusenciaAsync.
                var token = await UtilAmbiente.RecarregarAutenticacaoAsync(precisoDoTokenAgora: true);
                WebService.SalveAusenciaAsync(UtilAmbiente.idApp, ausenciaApp, UtilAmbiente.UserLogado.Codigo, token);
            }
            catch (Exception exception)
            {
                exWs = exception;
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TimeSpan.FromMinutes(5));
            if (exWs != null) throw exWs;
            return retornoWs;

        }

        /// <summary>
        /// Returns the attachment's stored file name, uploading the file only when needed. An
        /// attachment that already has a UrlAnexo is returned as it is, which is what lets a
        /// re-sent absence skip files already uploaded. Otherwise its stream is uploaded for
        /// AnexoPara.AusenciaTarefa with its extension, and the returned name is saved on the local
        /// attachment before being returned. A null stream gives an empty string and saves nothing.
        /// </summary>
        static async Task<string> FacaUploadAnexoAusenciaAsync(AnexoAusenciaTarefa anexo)
        {
            if (!string.IsNullOrEmpty(anexo?.UrlAnexo))
                return anexo.UrlAnexo;

            Stream anexoStream = await anexo?.AnexoStreamAsync();

            if (anexoStream != null)
            {
                string nomeArquivo = await UploadFileAusenciaAsync(anexoStream, Enumeradores.AnexoPara.AusenciaTarefa, anexo.Extensao);

                Servicos.ServicoDeAusencia.Instancia.AtualizeUrlAnexo(anexo.CodigoInternoAnexo, nomeArquivo);

                return nomeArquivo;
            }
            return string.Empty;
        }

        /// <summary>
        /// Sends the arrival with 4 and DataChegada, following the same pattern as
        /// TaskAtualizeDataSaidaAssync. It marks the local arrival as synced only when the task was
        /// not rescheduled.
        /// </summary>
        static async Task<bool> TaskAtualizeDataChegadaAssync(Tarefa T, Gps Posicao = null)
        {

            double lat = 0;
            double lon = 0;
            int prec = 0;
            int natb = 0;
            int prov = 0;
            string operadora = "";

            System.Threading.SemaphoreSlim semaforoWs = new System.Threading.SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                Velnevia_WebServiceSoapClient WebService = GetSoap();
                if (WebService == null) return false;

                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                WebService.SalveStatusTarefaCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            var Resultado = NT.Result;

                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);

                            if (Resultado.TarefaReagendada == false)
                            {
                                Servicos.ServicoDeTarefa.ObtenhaServico().AtualizeSyncDataChegada(T.CodigoInterno);
                            }

                            retornoWs = true;
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception exception)
                    {
                        exWs = exception;
                        UtilNewRelic.RecordException(exception);
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };
                var posicaoPreenchida = Posicao != null;
                if (posicaoPreenchida)
                {
                    lat = Posicao.Latitude;
                    lon = Posicao.Longitude;
                    prec = System.Convert.ToInt32(Posicao.Precisao);
                    natb = Posicao.NivelBateria;
                    prov = Posicao.ProviderInt;
                    operadora = Posicao.Operadora;

                    // When a position is given and the task has no check-in distance yet, the
                    // distance from that position to the task's coordinates is computed with
                    // UtilGps.DistanciaEntre and converted to int. It is stored on T, so it is
                    // both sent below and kept on the object. A distance that is already set is
                    // left unchanged.
                    if (T.DistanciaLocalCheckIn == 0)
                    {
                        T.DistanciaLocalCheckIn = System.Convert.ToInt32(UtilGps.DistanciaEntre(lat, lon, T.Latitude, T.Longitude));
                    }
                }

                WebService.SalveStatusTarefaAsync(UtilAmbiente.idApp,
                                                  T.CodigoTarefa,
                                                  4,
                                                  UtilData.DateToDateApi(T.DataChegada),
                                                  posicaoPreenchida,
                                                  lat, lon, prec, natb, prov, false, operadora,
                                                  T.OperacaoGpsCheckIn, T.FezCheckInManual, T.DistanciaLocalCheckIn, UtilData.DateToDateApi(T.DataDaTarefa));

            }
            catch (Exception exception)
            {
                exWs = exception;
                semaforoWs.Release();
            }
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);
            if (exWs != null) throw exWs;
            return retornoWs;

        }

        //carrega as tarefas que o funcionário pode ver
        public static async Task CarregueTarefasPosLoginAsync()
        {
            try
            {
                // Here success means the day's tasks and every window of the month were loaded.
                // Only then is the environment marked as synced and the download-end and
                // task-change events raised. A false result raises nothing, and exceptions are
                // logged and swallowed.
                if (await CarregueTarefasDoServidor())
                {
                    //*** troquei de lugar para atualizar mesmo quando não tiver tarefas
                    Servicos.ServicoDeAmbiente.ObtenhaServico().AtualizeTarefasSincronizadas();

                    CentralDeEventos.LanceEventoFimDownload(Enumeradores.NotificacaoMobile.FimDownloadTarefas);

                    CentralDeEventos.LanceEventoAlteracao(Alteracao.Tarefas, 0, 0, Enumeradores.TipoAlteracao.NaoInformado, null);
                }
            }
            catch (Exception exception)
            {
                UtilExcessao.TrateExcessao(exception, false);
            }
        }
        /// <summary>
        /// Loads today's tasks first through CarregueTarefasDoDia and returns false if that fails.
        /// It then raises a task-change event so listeners can show the day's tasks. Next it
        /// requests the whole current month, from the 1st to the last day, in windows of at most
        /// three days. It stops with false at the first window that fails, or on any exception,
        /// which is logged.
        /// </summary>
        static async Task<bool> CarregueTarefasDoServidor()
        {   
            var result = await CarregueTarefasDoDia();

            int qtdDiasDoMes = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
            DateTime ultimoDiaMes = new DateTime(DateTime.Now.Year, DateTime.Now.Month, qtdDiasDoMes);

            if (!result) return false;

            CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, 0, 0, Enumeradores.TipoAlteracao.NaoInformado, null);

            try
            {
                int diaDefault = 1;
                DateTime dataInicioConsulta = new DateTime(DateTime.Now.Year, DateTime.Now.Month, diaDefault);
                // Only the year and month of this first end date are used, by the first pass of
                // the loop below.
                DateTime dataFimConsulta = new DateTime(DateTime.Now.Year, DateTime.Now.Month, diaDefault + 2);

                // Trace for a 31-day month: the windows are 1-3, 4-6, and so on up to 28-30, then
                // 31-31, after which diaDefault is 32 and the break ends the loop. With 30 days,
                // window 28-30 sets diaDefault to 31 and the loop ends there. In a 28-day February
                // the last windows are 25-27 and 28-28.
                while (dataInicioConsulta <= ultimoDiaMes)
                {
                    dataInicioConsulta = new DateTime(dataFimConsulta.Year, dataFimConsulta.Month, diaDefault);

                    // The window end is clamped to the month's last day when adding two days would
                    // go past it. For day 31 of a 31-day month, 31 + 2 > 31 gives a one-day
                    // window.
                    dataFimConsulta = (dataInicioConsulta.Day + 2 > qtdDiasDoMes
                        ? new DateTime(DateTime.Now.Year, DateTime.Now.Month, qtdDiasDoMes)
                        : dataInicioConsulta.AddDays(2))/* consulta somente 3 dias de cada vez. */;

                    bool demaisAtualizadas = await CarregueDemaisTarefasPorData(dataInicioConsulta, dataFimConsulta);

                    // The next window starts on the day after this one ends.
                    diaDefault = dataFimConsulta.Day + 1;

                    if (!demaisAtualizadas)
                        return false;

                    if (diaDefault > ultimoDiaMes.Day) break;
                }
                return true;
            }
            catch (Exception exception)
            {
                UtilExcessao.TrateExcessao(exception, false);
                return false;
            }
        }

        /// <summary>
        /// Fetches the tasks for one date window and saves them locally. The Completed handler is
        /// async: it converts every returned task along with its budgets, equipment, products,
        /// services, extra costs, invoices, answers, attachments, tags and pauses. It then saves
        /// the whole batch in a single SalveTarefasFromServerAsync call and releases the semaphore
        /// only after that save ends. The TIME_OUT_SEMAFOROS_WS wait therefore covers conversion
        /// and saving, not just the server reply. If it runs out first, the method returns false
        /// and the month loop stops.
        /// </summary>
        static async Task<bool> CarregueDemaisTarefasPorData(DateTime dataInicio, DateTime dataFim)
        {

            System.Threading.SemaphoreSlim semaforoWs = new System.Threading.SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                Velnevia_WebServiceSoapClient WebService = GetSoap();
                if (WebService == null) return false;

                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                WebService.ObtenhaTarefasDoPassadoCompleted += async (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {

                            var tarefasXML = NT.Result;

                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);

                            var parametrosSalvarTarefasFromServer = new List<ParametrosSalveTarefaFromServer>();

                            // If any task fails to convert, the exception skips the save, so
                            // nothing from this window is stored and the error is rethrown to the
                            // caller.
                            foreach (var tarefa in tarefasXML)
                            {
                                //PROCURAR ORCAMENTO PARA QUESTIONARIO + ORÇAMENTO
                                List<OrcamentoFull> orcamentos =
                                    Servicos.ServicoDeProduto.Instancia.OrcamentoSoapToFull(tarefa.Orcamentos);

                                //PROCURAR QR CODE EQUIPAMENTO PARA QUESTIONARIO + EQUIPAMENTO
                                List<Objetos.Equipamentos.EquipamentoFull> equipamentos =
                                    Servicos.ServicoDeEquipamento
                                            .Instancia.EquipamentoSoapToFull(tarefa.Equipamentos);

                                var tarefaProdutos = ProdutosAppToProdutos(tarefa.TarefaProdutos.ToList());
                                var tarefaServicos = ServicosAppToServicos(tarefa.TarefaServicos.ToList());
                                var tarefaCustosAdicionais = CustosAdicionaisAppToCustosAdicionais(tarefa.TarefaCustosAdicionais.ToList());
                                var faturas = Servicos.ServicoDeFatura.Instancia.FaturasAppToFaturas(tarefa.Faturas.ToList());

                                // Answer conversion runs on a thread-pool thread through Task.Run,
                                // while the other conversions run inline in the handler.
                                List<Resposta> respostas = await Task.Run(() =>
                                                                            {
                                                                                return RespostaAppToResposta(tarefa, tarefa.RespostasChecklist);
                                                                            });

                                parametrosSalvarTarefasFromServer.Add(new ParametrosSalveTarefaFromServer(
                                    TarefaAppToTarefa(tarefa),
                                    tarefa.Relato,
                                    tarefa.Assinatura64,
                                    tarefa.NomeAssinatura,
                                    tarefa.DocAssinatura,
                                    respostas,
                                    AnexoAppToAnexo(tarefa, tarefa.Anexos),
                                    TagTarefaAppToTagTarefa(tarefa.Tags)//TagTarefaAppToTagTarefa deve vir antes, pois ele atualiza as Checklist na tarefa par salvar. (CodigoChecklist)
                                    , orcamentos
                                    , equipamentos
                                    , PausaTarefaAppToPausa(tarefa.Pausas)
                                    , tarefaProdutos
                                    , tarefaServicos
                                    , tarefaCustosAdicionais
                                    , faturas));
                            }
                            await Servicos.ServicoDeTarefa.ObtenhaServico().SalveTarefasFromServerAsync(parametrosSalvarTarefasFromServer);

                            retornoWs = true;
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception exception)
                    {
                        exWs = exception;
                        UtilNewRelic.RecordException(exception);
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                // Dates are sent as year/month/day strings. The "/" in the format is quoted, so it
                // is always a slash.
                WebService.ObtenhaTarefasDoPassadoAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, dataInicio.ToString("yyyy'/'MM'/'dd"), dataFim.ToString("yyyy'/'MM'/'dd"));

            }
            catch (Exception exception)
            {
                exWs = exception;
                UtilExcessao.TrateExcessao(exception, false);
                semaforoWs.Release();
            }
            // Returns true only after the batch has been saved; a cancelled reply without an error
            // gives false.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);
            if (exWs != null) throw exWs;
            return retornoWs;

        }
    }
}
