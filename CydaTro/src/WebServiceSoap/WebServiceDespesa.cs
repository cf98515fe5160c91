/*
 * Keeps expenses in sync between the app's local store and a SOAP web service: it pushes unsent
 * expenses, deletions and attachments, and pulls expense types and expenses after login. Every
 * server call follows one pattern. The method attaches a completion handler to the client from
 * UtilWs.GetSoap and starts the async call. A SemaphoreSlim starting at zero is released by that
 * handler, or by the catch if starting the call throws, and the caller awaits it before reading
 * the result. Errors captured in the handler are rethrown after the wait. Attachments are uploaded
 * to S3 first, and the resulting URL is what the server receives.
 */
using CydaTro.Velnevia_WebService;
using CydaTro.Objetos;
using CydaTro.Servicos;
using FenraVex.Utilidades;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace CydaTro.WebServiceSoap
{
    public class WebServiceDespesa
    {
        /// <summary>
        /// Wait limit for the completion handler in the attachment-edit and download paths; save
        /// and delete wait five minutes instead. When it elapses the caller reads retornoWs as it
        /// stands, which is false unless the handler already ran.
        /// </summary>
        private static TimeSpan TIME_OUT_SEMAFOROS_WS = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Runs three passes in order: unsent expenses with their attachments, then deletions, then
        /// attachments still unsent. The per-item helpers catch and log their own failures, so one
        /// failing item does not stop its loop; only failures while fetching the lists reach the
        /// catch here. StopSeErro makes those rethrow instead of returning false.
        /// </summary>
        public static async Task<bool> SincronizeAsync(bool StopSeErro = false)
        {
            try
            {
                UtilNewRelic.RecordBreadCrumb("SincronizeAsyncDespesa", null);

                var despesas = ServicoDeDespesa.Instancia.ObtenhaDespesasNaoEnviadas();

                foreach (var despesa in despesas)
                {
                    // May be null, in which case the save sends an empty URL and rotation 0.
                    var anexoNaoEnviado = ServicoDeDespesa.Instancia.ObtenhaAnexoDespesa(despesa.Codigointerno);

                    await SalveDespesaServidorAsync(despesa, anexoNaoEnviado);
                }

                var despesasExcluidas = ServicoDeDespesa.Instancia.ObtenhaDespesasExcluidasNaoEnviadas();

                foreach (var despesa in despesasExcluidas)
                {
                    await ExcluaDespesaAssync(despesa);
                }
                
                // Attachments are also sent on their own through EditeAnexoDespesa, which
                // identifies the expense by CodigoAbsDespesa rather than the internal code.
                var anexosNaoEnviados = ServicoDeDespesa.Instancia.ObtenhaAnexosDespesaNaoEnviados();

                foreach (var anexo in anexosNaoEnviados)
                {
                    await SalveAnexoDespesaAsync(anexo);
                }

                return true;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);

                if (StopSeErro)
                    throw;
            }

            return false;
        }

        /// <summary>
        /// Logs and swallows any failure so the attachment loop in SincronizeAsync moves on to the
        /// next item.
        /// </summary>
        private static async Task SalveAnexoDespesaAsync(AnexoDespesa anexo)
        {
            try
            {
                await TaskSalveAnexoDespesaAssync(anexo);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Gets a URL (stored or freshly uploaded), then sends it with the rotation to the server,
        /// and marks the attachment synced on success. Returns false without calling the server
        /// when there is no URL or no client.
        /// </summary>
        private static async Task<bool> TaskSalveAnexoDespesaAssync(AnexoDespesa anexo)
        {
            // Starts at zero so WaitAsync blocks until the handler or the catch releases it once.
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);

            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                string? url = await FacaUploadAnexoDespesaAsync(anexo);

                if (string.IsNullOrEmpty(url))
                    return false;

                var WebService = UtilWs.GetSoap(null, true);

                if (WebService is null)
                    return false;

                long startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                // The handler runs when the SOAP call finishes and releases the semaphore in
                // finally on every path, including a throw from the local update.
                WebService.EditeAnexoDespesaCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error is null)
                        {
                            // The transaction name is the endpoint URI plus the event args type
                            // name with its namespace and suffix stripped, so
                            // EditeAnexoDespesaCompletedEventArgs becomes ".../EditeAnexoDespesa".
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);

                            ServicoDeDespesa.Instancia.AtualizeAnexoSyncServidor(anexo.CodigoInternoAnexo);

                            retornoWs = true;
                        }

                        // A cancelled call with no error leaves retornoWs false and exWs null, so
                        // the caller just gets false.
                        if (NT.Error != null)
                            exWs = NT.Error;
                    }
                    catch (Exception error)
                    {
                        exWs = error;
                        UtilNewRelic.RecordException(error);
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                // Only starts the call; the result arrives through the handler above, which must
                // be attached first or the semaphore would never be released.
                WebService.EditeAnexoDespesaAsync(UtilAmbiente.idApp, anexo.CodigoAbsDespesa, anexo.Rotacao, url);
            }
            catch (Exception ex)
            {
                exWs = ex;
                UtilNewRelic.RecordException(ex);
                // Releasing here keeps the wait below from running its full minute when setup or
                // the call start throws.
                semaforoWs.Release();
            }

            // The boolean result of the wait is ignored; a timeout simply falls through with the
            // flags unchanged.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            // Turns an error seen inside the handler into an exception for the caller, where
            // SalveAnexoDespesaAsync logs it.
            if (exWs != null)
                throw exWs;

            return retornoWs;
        }

        #region Carregar para o App: Tipos e Despesas

        /// <summary>
        /// After the lock wait times out the load fails, and the finally releases only a lock
        /// that was taken.
        /// </summary>
        private static readonly TimeSpan LockCarregaTiposDespesaTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// One slot, so only one type download runs at a time; other callers wait up to
        /// LockCarregaTiposDespesaTimeout and then fail with a TimeoutException that the catch
        /// logs.
        /// </summary>
        private static readonly SemaphoreSlim LockCarregaTiposDespesa = new SemaphoreSlim(1);
        public static async Task<bool> CarregueTiposDeDespesaDoServidorAsync(TimeSpan? Timeout = null)
        {
            bool lockObtido = false;
            try
            {
                lockObtido = await LockCarregaTiposDespesa.WaitAsync(LockCarregaTiposDespesaTimeout);
                if (!lockObtido) throw new TimeoutException();

                bool ret = await TaskCarregueTiposDeDespesaDoServidor(Timeout);

                // The download-finished event is raised only when the server data was stored.
                if (ret)
                    CentralDeEventos.LanceEventoFimDownload(Enumeradores.NotificacaoMobile.FimDownloadTiposDeDespesa);

                return ret;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                if (lockObtido)
                    LockCarregaTiposDespesa.Release();
            }

            return false;
        }

        /// <summary>
        /// Converts the server list to TipoDespesa, saves it, and records that types are
        /// synchronized, all inside the handler.
        /// </summary>
        private static async Task<bool> TaskCarregueTiposDeDespesaDoServidor(TimeSpan? Timeout = null)
        {
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);

            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                var WebService = UtilWs.GetSoap(null, true);

                if (WebService is null)
                    return false;

                long startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                WebService.ObtenhaTiposDeDespesaCompleted += (s, NT) =>
                {
                    try
                    {
                        List<TipoDespesa> lista = new List<TipoDespesa>();

                        if (!NT.Cancelled && NT.Error is null)
                        {
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT);

                            // Each TipoDespesaApp maps to TipoDespesa(Tipo, Descricao); an empty
                            // result saves an empty list.
                            foreach (TipoDespesaApp item in NT.Result)
                                lista.Add(new TipoDespesa(item.Tipo, item.Descricao));

                            ServicoDeDespesa.Instancia.SalveTiposDeDespesa(lista);

                            // Reached only when the save did not throw; a throw skips it and is
                            // captured into exWs, so the types are not recorded as synchronized.
                            ServicoDeAmbiente.ObtenhaServico().AtualizeTipoDespesasSincronizadas();

                            retornoWs = true;
                        }

                        if (NT.Error != null)
                            exWs = NT.Error;
                    }
                    catch (Exception error)
                    {
                        exWs = error;
                        UtilNewRelic.RecordException(error);
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }

                };

                WebService.ObtenhaTiposDeDespesaAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo);
            }
            catch (Exception ex)
            {
                exWs = ex;
                UtilNewRelic.RecordException(ex);
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
                throw exWs;

            return retornoWs;
        }

        private static readonly TimeSpan LockCarregaDespesasTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Same one-slot locking as the type download, applied to the expense download after login.
        /// </summary>
        private static readonly SemaphoreSlim LockCarregaDespesas = new SemaphoreSlim(1);
        public static async Task<bool> CarregueDespesasPosLogin()
        {
            bool lockObtido = false;
            try
            {
                lockObtido = await LockCarregaDespesas.WaitAsync(LockCarregaDespesasTimeout);
                if (!lockObtido) throw new TimeoutException();

                bool ret = await TaskCarregueDespesasPosLogin();

                if (ret)
                    CentralDeEventos.LanceEventoFimDownload(Enumeradores.NotificacaoMobile.FimDownloadDespesas);

                return ret;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                if (lockObtido)
                    LockCarregaDespesas.Release();
            }

            return false;
        }

        /// <summary>
        /// Downloads the logged-in user's expenses and saves each one locally along with its
        /// attachment URL and rotation.
        /// </summary>
        private static async Task<bool> TaskCarregueDespesasPosLogin()
        {
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);

            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                var WebService = UtilWs.GetSoap(null, true);

                if (WebService is null)
                    return false;

                long startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                WebService.ObtenhaDespesasCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error is null)
                        {

                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT);

                            foreach (DespesaApp item in NT.Result)
                            {
                                // Server expenses are built with true as the last argument and
                                // saved one at a time.
                                Despesa despesaServidor = new Despesa(item.Codigo, item.Tipo, item.Data, item.Descricao, item.Valor, true);

                                // If this throws partway through, earlier items remain saved and
                                // AtualizeDespesasSincronizadas is skipped.
                                ServicoDeDespesa.Instancia.SalveDespesaFromServer(despesaServidor, item.UrlAnexo, item.RotacaoAnexo);
                            }

                            ServicoDeAmbiente.ObtenhaServico().AtualizeDespesasSincronizadas();

                            retornoWs = true;
                        }

                        if (NT.Error != null)
                            exWs = NT.Error;
                    }
                    catch (Exception error)
                    {
                        exWs = error;
                        UtilNewRelic.RecordException(error);
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }

                };

                WebService.ObtenhaDespesasAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo);
            }
            catch (Exception ex)
            {
                exWs = ex;
                UtilNewRelic.RecordException(ex);
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
                throw exWs;

            return retornoWs;
        }
        #endregion

        #region Salvar para o Servidor: Despesas

        /// <summary>
        /// Skips expenses no longer in the local store and those with a server code that are
        /// already marked Sync. Otherwise it flags the record as sending for the duration of the
        /// call.
        /// </summary>
        public static async Task SalveDespesaServidorAsync(Despesa despesa, AnexoDespesa anexo)
        {
            try
            {
                Despesa despesaDb = ServicoDeDespesa.Instancia.ObtenhaDespesa(despesa.Codigointerno);

                if (despesaDb is null)
                    return;

                // A positive Codigo alone does not skip: with Sync false the expense is sent
                // again, and that Codigo is passed to SalveDespesa.
                if (despesaDb.Codigo > 0 && despesaDb.Sync)
                    return;

                ServicoDeDespesa.Instancia.AtualizeStatusEnvio(despesa.Codigointerno, true);

                await TaskSalveDespesaServidorAsync(despesa, anexo);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                // Runs on every exit, the early returns above included, so the sending flag is
                // always cleared.
                ServicoDeDespesa.Instancia.AtualizeStatusEnvio(despesa.Codigointerno, false);
            }
        }

        /// <summary>
        /// Uploads the attachment before the SOAP call so its URL travels in the same SalveDespesa
        /// request; waits up to five minutes.
        /// </summary>
        private static async Task<bool> TaskSalveDespesaServidorAsync(Despesa despesa, AnexoDespesa anexo)
        {
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);

            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                var WebService = UtilWs.GetSoap(null, true);

                if (WebService is null)
                    return false;

                // Empty when there is no attachment, and also when the upload fails, since
                // FacaUploadAnexoDespesaAsync logs the error and returns an empty string.
                string? url = anexo is null ? string.Empty : await FacaUploadAnexoDespesaAsync(anexo);
                int rotacao = anexo?.Rotacao ?? 0;

                long startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                // The handler is async, but its finally runs only after the awaited stream check
                // and the local update, so the waiting caller resumes after
                // AtualizeDespesaSalvaNoServidor.
                WebService.SalveDespesaCompleted += async (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error is null)
                        {
                            RetCadDespesa retorno = NT.Result;

                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT);

                            // A null result counts as not saved: retornoWs stays false and the
                            // local record is not updated.
                            if (retorno != null)
                            {
                                bool semStream = false;
                                if (anexo != null)
                                    using (var stream = await anexo.AnexoStreamAsync())
                                        semStream = stream == null;
                                // True only when an attachment exists and either it has no stream
                                // or a URL was obtained. For example, a stream with a failed
                                // upload (empty url) gives false, and no attachment at all gives
                                // false.
                                bool retWsAnexo = anexo != null && (semStream || !string.IsNullOrEmpty(url));

                                ServicoDeDespesa.Instancia.AtualizeDespesaSalvaNoServidor(despesa.Codigointerno, retorno.CodigoDespesa, retWsAnexo);

                                retornoWs = true;
                            }
                        }

                        if (NT.Error != null)
                            exWs = NT.Error;
                    }
                    catch (Exception error)
                    {
                        exWs = error;
                        UtilNewRelic.RecordException(error);
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }

                };

                // The type description is sent along with the type code; an unknown type sends an
                // empty string.
                TipoDespesa tipo = ServicoDeDespesa.Instancia.ObtenhaTipoDespesa(despesa.Tipo);

                // Both dates go through UtilData.DateToDateApi before sending.
                WebService.SalveDespesaAsync(UtilAmbiente.idApp,
                     despesa.Codigo, UtilAmbiente.UserLogado.Codigo, despesa.Tipo,
                     UtilData.DateToDateApi(despesa.Data),
                     despesa.Valor,
                     despesa.Descricao, url, rotacao, tipo?.Descricao ?? string.Empty,
                     UtilData.DateToDateApi(despesa.DataCriacao));
            }
            catch (Exception ex)
            {
                exWs = ex;
                UtilNewRelic.RecordException(ex);
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TimeSpan.FromMinutes(5));

            if (exWs != null)
                throw exWs;

            return retornoWs;
        }

        #endregion

        #region Excluir no Servidor: Despesas

        /// <summary>
        /// Starts the deletion without awaiting it, so this returns before the server responds;
        /// failures are logged inside ExcluaDespesaAssync.
        /// </summary>
        public static void ExcluaDespesa(Despesa D)
        {
            ExcluaDespesaAssync(D);
        }

        private static readonly TimeSpan LockDelDespesaTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// One slot, so deletions reach the server one at a time; a caller that waits longer than
        /// LockDelDespesaTimeout gets a logged TimeoutException.
        /// </summary>
        private static readonly SemaphoreSlim LockDelDespesa = new SemaphoreSlim(1);
        private static async Task ExcluaDespesaAssync(Despesa D)
        {
            bool lockObtido = false;
            try
            {
                lockObtido = await LockDelDespesa.WaitAsync(LockDelDespesaTimeout);
                if (!lockObtido) throw new TimeoutException();

                // The sending flag is set after the lock is taken and cleared in finally whether
                // or not the lock was obtained.
                ServicoDeDespesa.Instancia.AtualizeStatusEnvio(D.Codigointerno, true);

                await TaskExcluaDespesaAssync(D);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                if (lockObtido)
                    LockDelDespesa.Release();

                ServicoDeDespesa.Instancia.AtualizeStatusEnvio(D.Codigointerno, false);
            }
        }

        /// <summary>
        /// Sends the server code D.Codigo; on success the local record is removed through
        /// ExcluaDespesaDireto inside the handler.
        /// </summary>
        private static async Task<bool> TaskExcluaDespesaAssync(Despesa D)
        {
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);

            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                var WebService = UtilWs.GetSoap(null, true);

                if (WebService is null)
                    retornoWs = false;

                long startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                WebService.ExclusaDespesaCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error is null)
                        {
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);

                            ServicoDeDespesa.Instancia.ExcluaDespesaDireto(D.Codigointerno);

                            retornoWs = true;
                        }

                        if (NT.Error != null)
                            exWs = NT.Error;
                    }
                    catch (Exception error)
                    {
                        exWs = error;
                        UtilNewRelic.RecordException(error);
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                WebService.ExclusaDespesaAsync(UtilAmbiente.idApp, D.Codigo);
            }
            catch (Exception ex)
            {
                exWs = ex;
                UtilNewRelic.RecordException(ex);
                semaforoWs.Release();
            }

            // Same five-minute limit as the save path.
            await semaforoWs.WaitAsync(TimeSpan.FromMinutes(5));

            if (exWs != null)
                throw exWs;

            return retornoWs;
        }
        #endregion

        /// <summary>
        /// Returns the stored URL when there is one. Otherwise it uploads the attachment stream to
        /// S3 as a .png and stores the returned URL on the attachment. It returns an empty string
        /// when there is no stream or the upload throws.
        /// </summary>
        private static async Task<string?> FacaUploadAnexoDespesaAsync(AnexoDespesa anexo)
        {
            if (!string.IsNullOrEmpty(anexo?.Url))
                return anexo.Url;

            var attachment = await anexo?.AnexoStreamAsync();

            if (attachment != null)
            {
                try
                {
                    string arquivoUrl = await UtilAwsS3.UploadFileAsync(attachment, Enumeradores.AnexoPara.Despesa, ".png");

                    // Storing the URL locally lets a later retry reuse it through the early return
                    // above instead of uploading again.
                    ServicoDeDespesa.Instancia.AtualizeUrlAnexoDespesa(anexo.CodigoInternoAnexo, arquivoUrl);

                    return arquivoUrl;
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex, false);
                }
            }

            return string.Empty;
        }
    }
}
