/*
 * Sends task checkouts, tasks created on site, signatures, attachments and report e-mail requests
 * to the SOAP service. It also moves attachment files to and from S3 and deletes attachments. Most
 * web calls follow one pattern: a local SemaphoreSlim starts at zero and is released once, either
 * by the Completed handler or by the catch around the request. The method awaits it with a
 * timeout, then rethrows the captured exception or returns the flag the handler set. The public
 * wrappers set an in-transit mark on the local record through ServicoDeTarefa, call the private
 * Task* method, and clear the mark in finally, while the shared LockEmail and LockDelAnexo
 * semaphores serialise report sending and deletes.
 */
using System;
using System.Collections.Generic;
using System.Linq; //Uso .Any
using System.Text;
using System.Threading.Tasks;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Threading;
using CydaTro.Velnevia_WebService;
using CydaTro.Objetos;
using CydaTro.Servicos;
using CydaTro.Utilidades;
using CydaTro.SignalR;
using FenraVex.Utilidades;

namespace CydaTro.WebServiceSoap
{
    public partial class WebServiceTarefa
    {
        /// <summary>
        /// Reports the task's checkout to the server. It returns true once the server answered
        /// without error, and false when no SOAP client is available or the wait times out before
        /// the handler runs. A service or handler failure is rethrown. When PosicaoDoCheckout is
        /// null, the position fields go out as zeros and an empty string with gravaPosicao false.
        /// </summary>
        public async static Task<bool> TaskSalveCheckoutAssync(Tarefa T, Gps PosicaoDoCheckout = null)
        {
            Velnevia_WebServiceSoapClient WebService;
            long startTime;

            //Previnir erro caso faça checkout novamente na tarefa
            double Latitude = 0;
            double Longitude = 0;
            int Precisao = 0;
            int NivelBateria = 0;
            int Provider = 0;
            string Operadora = "";

            // Starting the count at zero makes the WaitAsync below block until the single Release
            // from either the completion handler or the outer catch.
            var semaforoWs = new SemaphoreSlim(0);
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
                // The handler is attached before the request starts, so a fast completion cannot
                // be missed. It reports back to the waiting method only through retornoWs, exWs
                // and the semaphore.
                WebService.SalveStatusTarefaCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            RetCadStatusTarefa R = (RetCadStatusTarefa)NT.Result;
                            // The transaction name is the endpoint URI plus the event-args type
                            // name without its namespace and suffix. For example,
                            // CydaTro.Velnevia_WebService.SalveStatusTarefaCompletedEventArgs
                            // becomes .../SalveStatusTarefa.
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT.Result);
                            // When the server says the task was rescheduled, the local checkout is
                            // not marked as saved and no SignalR notice goes out, yet the call
                            // still returns true.
                            if (!R.TarefaReagendada)
                            {
                                // Marks the local task's checkout as stored on the server, keyed
                                // by its internal code.
                                ServicoDeTarefa.ObtenhaServico().AtualizeCheckOutSalvoServidor(T.CodigoInterno);
                                if (T.NotificaSignalR)
                                    SignalRCliente.NotifiqueCheckout(T.CodigoTarefa, T.DataCheckOut);
                            }
                            retornoWs = true;
                        }
                        else
                        {
                            // A cancelled call with no Error leaves exWs null and retornoWs false,
                            // so the method returns false instead of throwing.
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception NT_Err)
                    {
                        UtilNewRelic.RecordException(NT_Err);
                        exWs = NT_Err;
                    }
                    finally
                    {
                        // The Release sits in finally so the waiting method resumes even when the
                        // bookkeeping above throws.
                        semaforoWs.Release();
                    }

                };

                // Any non-null position is sent, whatever its values.
                var gravaPosicao = PosicaoDoCheckout != null;
                if (gravaPosicao)
                {
                    Latitude = PosicaoDoCheckout.Latitude;
                    Longitude = PosicaoDoCheckout.Longitude;
                    Precisao = Convert.ToInt32(PosicaoDoCheckout.Precisao);
                    NivelBateria = PosicaoDoCheckout.NivelBateria; // Recebe o NivelBateria da Class Gps.cs (Gps.NivelBateria)
                    Provider = PosicaoDoCheckout.ProviderInt;
                    Operadora = PosicaoDoCheckout.Operadora;
                }
                // This only starts the request; its completion arrives through the handler above.
                WebService.SalveStatusTarefaAsync(UtilAmbiente.idApp, T.CodigoTarefa, 3, UtilData.DateToDateApi(T.DataCheckOut), gravaPosicao, Latitude, Longitude, Precisao, NivelBateria, Provider, false, Operadora, T.OperacaoGpsCheckout, T.FezCheckOutManual, T.DistanciaLocalCheckOut, UtilData.DateToDateApi(T.DataDaTarefa));
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                // If the request fails to start, the handler will never run, so this catch records
                // the error and releases the semaphore itself. The error is rethrown after the
                // wait.
                exWs = E;
                semaforoWs.Release();
            }
            // The timed wait's boolean is ignored. On timeout, retornoWs is still false and exWs
            // null, so the caller gets false.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
            {
                // Using throw with the captured object restarts its stack trace at this line.
                throw exWs;
            }
            else
                return retornoWs;
        }

        /// <summary>
        /// Runs the report send on the thread pool and returns at once.
        /// EnvieRelatorioTarefaPorEmailAsync catches its own exceptions, so nothing reaches this
        /// caller.
        /// </summary>
        public static void EnvieRelatorioTarefaPorEmail(RegistroEmailTarefa registro)
        {
            Task.Run(async () =>
            {
                await EnvieRelatorioTarefaPorEmailAsync(registro);
            });
        }

        public static async Task EnvieRelatorioTarefaPorEmailAsync(RegistroEmailTarefa registro)
        {
            bool lockObtido = false;
            try
            {
                // LockEmail serialises report sending. The Sync check that follows runs inside the
                // lock, so two concurrent triggers for the same record cannot both pass it. After
                // a timeout the report is not sent, and the finally releases only a lock it took.
                lockObtido = await LockEmail.WaitAsync(LockEmailTimeout);
                if (!lockObtido) throw new TimeoutException();
                // The record is read again from the local store instead of trusting registro.Sync.
                // Another send may have marked it while this one waited for the lock.
                if (ServicoDeTarefa.ObtenhaServico().GetRegistroEnvioEmail(registro.Codigo).Sync)
                    return;

                //Impede de enviar o relatório duas vezes (quando a tarefa, checklist e assinatura sincronizarem ao mesmo tempo)
                if (await TaskEnvieRelatorioTarefaPorEmail(registro))
                    CentralDeEventos.LanceEventoEmailTarefaEnviado(registro.CodigoTarefaApp);
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
            }
            finally
            {
                if (lockObtido)
                    LockEmail.Release();
            }
        }

        /// <summary>
        /// Asks the server to e-mail the task report to registro.Destinatarios for the logged-in
        /// user. The handler marks the local e-mail record as synced before releasing the
        /// semaphore, so the Sync check in the caller already sees it when the wait ends.
        /// </summary>
        private async static Task<bool> TaskEnvieRelatorioTarefaPorEmail(RegistroEmailTarefa registro)
        {
            Velnevia_WebServiceSoapClient WebService;
            long startTime;

            var semaforoWs = new SemaphoreSlim(0);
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
                WebService.EnvieEmailRelatorioTarefaCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            ServicoDeTarefa.ObtenhaServico().AtualizeRegistroEmailSync(registro.Codigo);
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);
                            retornoWs = true;
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception NT_Err)
                    {
                        UtilNewRelic.RecordException(NT_Err);
                        exWs = NT_Err;
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }

                };
                // Sends the app id, the logged-in user's code, the task code and the recipients.
                WebService.EnvieEmailRelatorioTarefaAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, registro.CodigoTarefa, registro.Destinatarios);
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                exWs = E;
                semaforoWs.Release();
            }
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
            {
                throw exWs;
            }
            else
                return retornoWs;
        }

        /// <summary>
        /// Sends a task created on site to the server once; a task that already has a server code
        /// is skipped. The CadastroTarefa sync flag is set during the send and cleared in both the
        /// catch and finally, so it ends false on every path. Errors are only logged unless
        /// StopSeErro is true.
        /// </summary>
        public async static Task SalveTarefaAbertaNoLocalAsync(Tarefa tarefa, bool StopSeErro = false)
        {
            Exception _ex = null;
            try
            {
                // If the local task is missing, null > 0 is false, so the send goes ahead.
                if (ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(tarefa.CodigoInterno)?.CodigoTarefa > 0)
                    return;
                // The flag is set before the network call so other code reading the task's sync
                // state sees that a send is under way.
                ServicoDeTarefa.ObtenhaServico().AtualizeSyncTarefa(tarefa.CodigoInterno, Enumeradores.SyncTarefa.CadastroTarefa);

                // The boolean result is dropped. A false return leaves the task without a server
                // code, so the next call passes the check above and sends it again.
                await TaskSalveTarefaAbertaNoLocalAssync(tarefa);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                ServicoDeTarefa.ObtenhaServico().AtualizeSyncTarefa(tarefa.CodigoInterno, Enumeradores.SyncTarefa.CadastroTarefa, false);

                if (StopSeErro)
                {
                    _ex = ex;
                }
            }
            finally
            {
                ServicoDeTarefa.ObtenhaServico().AtualizeSyncTarefa(tarefa.CodigoInterno, Enumeradores.SyncTarefa.CadastroTarefa, false);
            }

            if (_ex != null)
                throw _ex;
        }

        /// <summary>
        /// Posts the on-site task together with client details looked up locally. On a non-null
        /// reply, it stores the server task code, client code, address, Guid and access key on the
        /// local task and client records, then raises a Tarefas change event.
        /// </summary>
        private async static Task<bool> TaskSalveTarefaAbertaNoLocalAssync(Tarefa T)
        {
            Velnevia_WebServiceSoapClient WebService;
            long startTime;

            var semaforoWs = new SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                WebService = UtilWs.GetSoap();

                if (WebService == null)
                {
                    return false;
                }

                //Carrega o cliente pra resgata dados de nome e cpf.
                var cliente = T.CodigoInternoCliente > 0 ? ServicoDeCliente.ObtenhaServico().ObtenhaCliente(T.CodigoInternoCliente) : null;

                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.SalveTarefaAbertaNoLocalCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            RetCadTarefa R = (RetCadTarefa)NT.Result;
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT.Result);
                            if (R != null)
                            {
                                ServicoDeTarefa.ObtenhaServico().AtualizeTarefaAbertaNoLocalSalvaNoServer(T.CodigoInterno, T.CodigoInternoCliente, R.CodigoTarefa, R.CodigoCliente, R.Endereco, R.Guid, R.ChaveAcesso);
                                // SignalR is notified only for tasks dated today.
                                if (T.TarefaEhHoje)
                                    SignalRCliente.NotifiqueTarefaAbertaNoLocal(R.CodigoTarefa);

                                CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Tarefas, R.CodigoTarefa, 0, Enumeradores.TipoAlteracao.Alteracao, null);
                                retornoWs = true;
                            }
                            else
                            {
                                // A null result with no Error leaves exWs null, so the method
                                // returns false rather than throwing.
                                exWs = NT.Error;
                            }
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception NT_Err)
                    {
                        UtilNewRelic.RecordException(NT_Err);
                        exWs = NT_Err;
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }

                };
                // Client contact, address, CPF/CNPJ, e-mail and group codes go as empty strings
                // when the task has no local client (CodigoInternoCliente <= 0).
                WebService.SalveTarefaAbertaNoLocalAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, T.CodigoCliente, T.CodigoCheckList, T.Endereco, cliente == null ? "" : cliente.Contato, cliente == null ? "" : cliente.Endereco, T.Orientacao, "", T.Prioridade, T.Latitude, T.Longitude, UtilData.DateToDateApi(T.DataDaTarefa), UtilData.DateToDateApi(T.DataCheckin), UtilData.DateToDateApi(T.DataCheckOut), UtilData.DateToDateApi(T.DataVisualizacao), T.ehRetorno, T.TipoDaVisita, T.OperacaoGpsCheckIn, T.FezCheckInManual, T.OperacaoGpsCheckout, T.FezCheckOutManual, T.DistanciaLocalCheckOut, T.CodigoGrupoCliente, T.CodigoSegmento, T.UtcDataCriacaoTarefa, T.ComplementoEnderecoCliente, T.ehRecoveryDiaD, cliente == null ? "" : cliente.CPFouCnpj, cliente == null ? "" : cliente.Email, cliente == null ? "" : cliente.CodigosGrupoCliente, T.DistanciaLocalCheckIn, T.CategoriaFinanceira);
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                exWs = E;
                semaforoWs.Release();
            }
            // This wait lasts up to seven minutes instead of TIME_OUT_SEMAFOROS_WS.
            await semaforoWs.WaitAsync(TimeSpan.FromMinutes(7));

            if (exWs != null)
            {
                throw exWs;
            }
            return retornoWs;
        }

        /// <summary>
        /// Sends a signature attachment. The attachment's sending flag is set first and cleared in
        /// finally; errors are logged and rethrown only when stopSeErro is true.
        /// </summary>
        public static async Task SalveAssinaturaAsync(AnexoTarefa anexo, bool stopSeErro = false)
        {
            Exception _ex = null;
            try
            {
                ServicoDeTarefa.ObtenhaServico().AtualizeStatusEnvioAnexo(anexo.Codigo, true);

                await TaskSalveAssinaturaAsync(anexo);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                if (stopSeErro)
                {
                    _ex = ex;
                }
            }
            finally
            {
                ServicoDeTarefa.ObtenhaServico().AtualizeStatusEnvioAnexo(anexo.Codigo, false);
            }

            if (_ex != null)
                throw _ex;
        }

        /// <summary>
        /// When the attachment has a valid file path, the file is uploaded first, and an empty
        /// upload result returns false before the service is called. Without a valid path, the
        /// service gets an empty file reference and only the observation, signer name and document.
        /// </summary>
        private async static Task<bool> TaskSalveAssinaturaAsync(AnexoTarefa anexo)
        {
            Velnevia_WebServiceSoapClient WebService;
            long startTime;

            var semaforoWs = new SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;
            try
            {
                if (anexo == null)
                {
                    return false;
                }

                WebService = UtilWs.GetSoap();

                if (WebService == null)
                {
                    return false;
                }

                string retAnexo = string.Empty;

                if (anexo.ValideCaminhoArquivo())
                {
                    retAnexo = await FacaUploadAnexoAwsAsync(anexo);
                    if (string.IsNullOrEmpty(retAnexo))
                        return false;
                }

                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.SalveAssinaturaTarefaCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            RetCadAnexoTarefa R = (RetCadAnexoTarefa)NT.Result;
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT.Result);
                            // A reply with OperacoOk false is a plain false, not an exception, and
                            // leaves the local attachment without a server code.
                            if (R.OperacoOk == true)
                            {
                                ServicoDeTarefa.ObtenhaServico().AtualizeAnexoSalvoNoServidor(R.CodigoAnexo, anexo.Codigo);

                                retornoWs = true;
                            }
                            else
                            {
                                retornoWs = false;
                            }
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception NT_Err)
                    {
                        exWs = NT_Err;
                        UtilNewRelic.RecordException(NT_Err);
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }

                };

                WebService.SalveAssinaturaTarefaAsync(UtilAmbiente.idApp, anexo.CodigoTarefa, anexo.Observacao, retAnexo, anexo.NomeAssinatura, anexo.DocumentoAssinatura);
            }
            catch (Exception E)
            {
                // The exception is not logged here; SalveAssinaturaAsync logs it after it is
                // rethrown.
                exWs = E;
                semaforoWs.Release();
            }
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
            {
                throw exWs;
            }
            return retornoWs;
        }


        /// <summary>
        /// Uploads an attachment by its code. The object passed in only supplies its code: the
        /// record is reloaded from the store so that the Sync check sees the latest state. Progress
        /// events go out as Fazendo at the start, Erro on failure, and Feito when the run ends
        /// without an exception, including skipped and missing records.
        /// </summary>
        public async static Task SalveAnexoAsync(AnexoTarefa anexo, bool stopSeErro = false)
        {
            Exception _ex = null;
            bool erro = false;
            var codigoAnexo = anexo.Codigo;
            try
            {
                ServicoDeTarefa.ObtenhaServico().AtualizeStatusEnvioAnexo(codigoAnexo, true);
                CentralDeEventos.LanceEventoAlteracaoUpDownload(codigoAnexo, Enumeradores.StatusUpDownload.Fazendo);
                anexo = ServicoDeTarefa.ObtenhaServico().ObtenhaAnexo(codigoAnexo);
                // A record deleted in the meantime ends quietly, and Feito is still raised in
                // finally.
                if (anexo == null)
                    return;

                // anexo is non-null here, so this is only a Sync check. An already synced
                // attachment gets Feito without a network call.
                if (anexo?.Sync != true)
                {
                    await TaskSalveAnexoAsync(anexo);
                }
            }
            catch (Exception ex)
            {
                erro = true;
                UtilExcessao.TrateExcessao(ex, false);
                CentralDeEventos.LanceEventoAlteracaoUpDownload(codigoAnexo, Enumeradores.StatusUpDownload.Erro);
                if (stopSeErro)
                {
                    _ex = ex;
                }
            }
            finally
            {
                // The sending flag is cleared on every path, so a failed attachment can be picked
                // up again.
                ServicoDeTarefa.ObtenhaServico().AtualizeStatusEnvioAnexo(codigoAnexo, false);
                if (!erro)
                {
                    CentralDeEventos.LanceEventoAlteracaoUpDownload(codigoAnexo, Enumeradores.StatusUpDownload.Feito);
                }
            }

            if (_ex != null)
                throw _ex;
        }

        /// <summary>
        /// Returns a Base64 HMAC-SHA1 of the UTF-8 text under a fixed key. Callers use it as a
        /// content hash to find duplicate attachments. Null or blank input gives null, which
        /// callers read as no file content.
        /// </summary>
        public static string GerarHashFoto(string signatureBase)
        {
            if (string.IsNullOrWhiteSpace(signatureBase))
            {
                return null;
            }

            var hmac = new HMACSHA1(Encoding.UTF8.GetBytes("velnevia"));
            var data = Encoding.UTF8.GetBytes(signatureBase);
            return Convert.ToBase64String(hmac.ComputeHash(data));
        }

        /// <summary>
        /// Realiza o upload do anexo para o bucket da AWS
        /// </summary>
        private static async Task<string> FacaUploadAnexoAwsAsync(AnexoTarefa anexo)
        {
            // An attachment that already has a Url counts as uploaded, and the Url is returned
            // without opening the stream.
            if (!string.IsNullOrEmpty(anexo?.Url))
                return anexo.Url;

            var stream = await anexo?.AnexoStreamAsync();
            if (stream != null)
            {
                //Upload para bcuket da amazon
                var url = await UtilAwsS3.UploadFileAsync(stream, Enumeradores.AnexoPara.Tarefa, anexo.Extensao);

                // The Base64 form of the content is loaded only to compute a hash when none is
                // stored yet.
                await anexo.CarregarBase64DoStream();

                if (string.IsNullOrWhiteSpace(anexo.Hash))
                {
                    if (!string.IsNullOrWhiteSpace(anexo.Anexo64FromFile))
                    {
                        anexo.Hash = GerarHashFoto(anexo.Anexo64FromFile);
                    }
                }

                // The URL and hash are stored together, so a later call returns early at the Url
                // check above.
                ServicoDeTarefa.ObtenhaServico().AtualizeUrlAnexo(anexo.Codigo, url, anexo.Hash);

                return url;
            }
            else
            {
                // With no readable stream, the record is deleted unless it is a signature. The
                // empty string returned then stops both callers from calling the service.
                if (anexo.TipoAnexo != Enumeradores.TipoAnexo.Assinatura)
                {
                    ServicoDeTarefa.ObtenhaServico().ExcluaAnexo(anexo.Codigo);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Chama o serviço que verifica se os anexos que não possuem código no servidor e estão na tarefa, por algum motivo, não estão na base no momento.
        /// Realiza a sincronização desses identificadores.
        /// </summary>
        /// <param name="codigosTarefas">Códigos de tarefa das tarefas que serão analisadas. No caso, todas as tarefas dentro do período da consulta de tarefas</param>
        public async static Task<bool> AvalieAnexosNaoSincronizadosResilienciaSync(int[] codigosTarefas)
        {
            Velnevia_WebServiceSoapClient webService;
            long startTime;

            var semaforoWs = new SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                webService = UtilWs.GetSoap();

                if (webService == null)
                {
                    return false;
                }

                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                webService.AvalieAnexosNaoSincronizadosResilienciaCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            RetornosDeConsultaDeResilienciaDeAnexo retornos = (RetornosDeConsultaDeResilienciaDeAnexo)NT.Result;

                            UtilNewRelic.GravaTransacao(webService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT.Result);

                            // These static fields are assigned before the local update, so they
                            // keep the new values even if AtualizeAnexosNaoSalvosNoServidor
                            // throws.
                            IntervaloDaProximaConsultaEmSegundos = retornos.IntervaloDaProximaConsultaEmSegundos;
                            FaixaDeHorasLimiteDeHorasParaListagemDeTarefas = retornos.FaixaDeHorasLimiteDeHorasParaListagemDeTarefas;

                            ServicoDeTarefa.ObtenhaServico().AtualizeAnexosNaoSalvosNoServidor(retornos.Retornos);
                            retornoWs = true;
                        }
                        else
                        {
                            retornoWs = false;
                        }
                    }
                    catch (Exception NT_Err)
                    {
                        UtilNewRelic.RecordException(NT_Err);
                        exWs = NT_Err;
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                // Only starts the request; the result arrives in the handler above.
                webService.AvalieAnexosNaoSincronizadosResilienciaAsync(UtilAmbiente.idApp, codigosTarefas);
            }
            catch (Exception E)
            {
                UtilNewRelic.RecordException(E);
                UtilExcessao.TrateExcessao(E, false);
                exWs = E;
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
            {
                throw exWs;
            }

            return retornoWs;
        }

        /// <summary>
        /// Handles one attachment, checking in this order. With no content hash but a known server
        /// code, it just marks the attachment saved. With a server code and a Url, it also marks it
        /// saved. With no hash, or the same hash as another attachment of the same task, it deletes
        /// this one. An attachment already synced is left alone. Otherwise it uploads the file to
        /// S3, registers it with the server, and records the server code and Sync. The shared
        /// Semaforo is released on each early return and in the catch.
        /// </summary>
        public static async Task TaskSalveAnexoAsync(AnexoTarefa anexo)
        {
            Velnevia_WebServiceSoapClient WebService;
            long startTime;

            var semaforoWs = new SemaphoreSlim(0);
            Exception exWs = null;
            try
            {
                WebService = UtilWs.GetSoap();

                if (WebService == null)
                {
                    Semaforo.Release();
                    return;
                }

                List<AnexoTarefa>allFotos = new List<AnexoTarefa>();
                // The task's other attachments are loaded here for the duplicate-hash check below.
                allFotos = ServicoDeTarefa.ObtenhaServico().ObtenhaAnexos(anexo.CodigoInternoTarefa);
                // The content must be loaded before hashing; empty content yields a null hash.
                await anexo.CarregarBase64DoStream();
                var hash = GerarHashFoto(anexo.Anexo64FromFile);
                if (hash == null && anexo.CodigoAbs > 0)
                {
                    ServicoDeTarefa.ObtenhaServico().AtualizeAnexoSalvoNoServidor(anexo.CodigoAbs, anexo.Codigo);
                    Semaforo.Release();
                    return;
                }

                if (anexo.CodigoAbs > 0 && !string.IsNullOrEmpty(anexo.Url))
                {
                    ServicoDeTarefa.ObtenhaServico().AtualizeAnexoSalvoNoServidor(anexo.CodigoAbs, anexo.Codigo);
                    Semaforo.Release();
                    return;
                }

                // The attachment is compared with the others of its task by hash, excluding itself
                // by Codigo. For example, if two photos have identical bytes, the one processed
                // later is deleted once the first has stored its hash.
                if(hash == null || allFotos.Any(x => x.Hash == hash && !(x.Codigo == anexo.Codigo)))
                {
                    ServicoDeTarefa.ObtenhaServico().ExcluaAnexo(anexo.Codigo);
                    Semaforo.Release();
                    return;
                }

                if (anexo.Sync)
                {
                    Semaforo.Release();
                    return;
                }

                // The hash is set on the object before upload so FacaUploadAnexoAwsAsync stores it
                // with the URL.
                anexo.Hash = hash;
                string retAnexo = await FacaUploadAnexoAwsAsync(anexo);

                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                if (!string.IsNullOrEmpty(retAnexo))
                {
                    WebService.SalveAnexoTarefaCompleted += (s, NT) =>
                    {
                        try
                        {
                            if (!NT.Cancelled && NT.Error == null)
                            {
                                // When OperacoOk is false, exWs stays null, the method completes
                                // normally, and the attachment remains unsynced.
                                if (NT.Result.OperacoOk)
                                {
                                    UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT.Result);
                                    RetCadAnexoTarefa R = (RetCadAnexoTarefa)NT.Result;
                                    ServicoDeTarefa.ObtenhaServico().AtualizeAnexoSalvoNoServidor(R.CodigoAnexo, anexo.Codigo);
                                    // The in-memory object is marked synced only when the server
                                    // returned a positive attachment code.
                                    anexo.SetSync(NT.Result.CodigoAnexo > 0);
                                }
                            }
                        }
                        catch (Exception NT_Err)
                        {
                            exWs = NT_Err;
                            UtilNewRelic.RecordException(NT_Err);
                        }
                        finally
                        {
                            semaforoWs.Release();
                        }
                    };

                    WebService.SalveAnexoTarefaAsync(UtilAmbiente.idApp, anexo.CodigoTarefa, retAnexo, anexo.Observacao, anexo.Rotacao, UtilData.DateToDateApi(anexo.DataAnexo), (Int32)anexo.TipoAnexo, anexo.CodigoDono, anexo.Extensao, anexo.NomeArquivo, hash);
                }
            }
            catch (Exception E)
            {
                UtilNewRelic.RecordException(E);
                UtilExcessao.TrateExcessao(E, false);
                exWs = E;
                Semaforo.Release();
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
            {
                throw exWs;
            }
        }

        /// <summary>
        /// Realiza o download de um anexo que é salvo na AWS
        /// </summary>
        /// <param name="A">Anexo vindo do Business</param>
        public static async Task<RetornoDownload> FacaDownloadAnexo(AnexoTarefa A, string NomeArquivoSemExtensao = "")
        {
            Exception _ex = null;
            try
            {
                ServicoDeTarefa.ObtenhaServico().AtualizeStatusRecebimentoAnexo(A.Codigo, true);
                CentralDeEventos.LanceEventoAlteracaoUpDownload(A.Codigo, Enumeradores.StatusUpDownload.Fazendo);

                // Callers still get the result when no file came back; only a non-null Arquivo is
                // written to the store.
                RetornoDownload retorno = await UtilAwsS3.Download(A.Url, NomeArquivoSemExtensao);

                if (retorno.Arquivo != null)
                {
                    ServicoDeTarefa.ObtenhaServico().AtualizeNomeArquivoTemporarioAnexo(A.Codigo, retorno.Arquivo);
                }

                return retorno;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                _ex = ex;
            }
            finally
            {
                ServicoDeTarefa.ObtenhaServico().AtualizeStatusRecebimentoAnexo(A.Codigo, false);
                CentralDeEventos.LanceEventoAlteracaoUpDownload(A.Codigo, Enumeradores.StatusUpDownload.Feito);
            }

            if (_ex != null)
                throw _ex;

            return null;
        }

        /// <summary>
        /// Starts the delete without awaiting it and with StopSeErro false, so the caller gets no
        /// result and any error is only logged.
        /// </summary>
        public static void ExcluaAnexo(Int64 CodigoAnexoAbs)
        {
            ExcluaAnexoAssync(CodigoAnexoAbs, false);
        }
        /// <summary>
        /// Deletes the attachment with server code CodigoAnexoAbs through TaskExcluaAnexoAssync,
        /// one delete at a time; failures are rethrown only when StopSeErro is true.
        /// </summary>
        public async static Task ExcluaAnexoAssync(Int64 CodigoAnexoAbs, bool StopSeErro)
        {
            Exception _ex = null;
            bool lockObtido = false;
            try
            {
                // LockDelAnexo makes deletes run one at a time. After a timeout the delete fails,
                // and the finally releases the lock only if it was acquired.
                lockObtido = await LockDelAnexo.WaitAsync(LockDelAnexoTimeout);
                if (!lockObtido) throw new TimeoutException();
                await TaskExcluaAnexoAssync(CodigoAnexoAbs);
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
                if (lockObtido)
                    LockDelAnexo.Release();
            }

            if (_ex != null)
                throw _ex;
        }
    }
}
