/*
 * Pushes locally stored expenses, their deletions and their attachments to the web service, and
 * pulls expense types and expenses back into the local store. SincronizeAsync drives the upload
 * side in a fixed order: unsent expenses first, then unsent deletions, then unsent attachments,
 * each item going through its own method. Static one-slot semaphores make type downloads, expense
 * downloads and deletions run one at a time across all callers, and their waits give up after one
 * minute. Attachments are uploaded to S3 through FacaUploadAnexoDespesaAsync, and the returned URL
 * is stored locally and sent with the expense or attachment record.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.ParametrosWs;
using CydaTro.Servicos;

namespace CydaTro.WebserviceRest
{
    public class WebServiceDespesa
    {
        /// <summary>
        /// Each lock has its own wait limit, and one slot means at most one call of that kind runs
        /// at a time; further callers queue until the slot frees or the minute ends.
        /// </summary>
        private static readonly TimeSpan LockDelDespesaTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockDelDespesa = new SemaphoreSlim(1);

        private static readonly TimeSpan LockCarregaTiposDespesaTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockCarregaTiposDespesa = new SemaphoreSlim(1);

        private static readonly TimeSpan LockCarregaDespesaTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockCarregaDespesa = new SemaphoreSlim(1);

        /// <summary>
        /// Returns true when every queue was walked and false once an exception reaches here. With
        /// StopSeErro false, the per-item methods log and swallow their own errors, so one failing
        /// item doesn't stop the rest; with true, the first failure is rethrown, ends all remaining
        /// work and yields false.
        /// </summary>
        public static async Task<bool> SincronizeAsync(bool StopSeErro = false)
        {
            try
            {
                List<Despesa> listDespesas = ServicoDeDespesa.Instancia.ObtenhaDespesasNaoEnviadas();

                foreach (var despesa in listDespesas)
                {
                    // The attachment is looked up per expense so its URL and rotation can be sent
                    // in the same request as the expense.
                    AnexoDespesa anexo = ServicoDeDespesa.Instancia.ObtenhaAnexoDespesa(despesa.Codigointerno);
                    await SalveDespesaServidorAsync(despesa, anexo, StopSeErro);
                }

                List<Despesa> listaExlusoes = ServicoDeDespesa.Instancia.ObtenhaDespesasExcluidasNaoEnviadas();

                foreach (var ex in listaExlusoes)
                {
                    await ExcluaDespesaAssync(ex, StopSeErro);
                }

                List<AnexoDespesa> listaAnexos = ServicoDeDespesa.Instancia.ObtenhaAnexosDespesaNaoEnviados();

                foreach (var anexo in listaAnexos)
                {
                    // Passing StopSeErro lets a failed attachment end the whole run.
                    await SalveAnexoDespesaAssyncAsync(anexo, StopSeErro);
                }

                return true;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                return false;
            }
        }

        /// <summary>
        /// Timeout goes only to the web-service call, while the lock wait always uses the fixed
        /// minute. Returns true only after the types are stored, the synced flag is set and the
        /// end-of-download event is raised; any failure, including a lock timeout, is logged and
        /// gives false.
        /// </summary>
        public static async Task<bool> CarregueTiposDeDespesa(TimeSpan? Timeout = null)
        {
            bool lockObtido = false;

            try
            {
                // WaitAsync returns false after one minute without taking the semaphore; the call
                // then stops, and the finally block releases only a slot this call acquired.
                lockObtido = await LockCarregaTiposDespesa.WaitAsync(LockCarregaTiposDespesaTimeout);
                if (!lockObtido)
                {
                    throw new TimeoutException();
                }

                List<TipoDespesaApp> tiposDespesaApp = await UtilWs.ObtenhaUtil().InvokeAsync<List<TipoDespesaApp>>("obtenhatiposdedespesa",
                                                                                                                     new ParamWsGenerico(),
                                                                                                                     Timeout);

                // Every server item is converted before anything is saved, so a failing conversion
                // means SalveTiposDeDespesa is never called.
                List<TipoDespesa> tiposDespesa = new List<TipoDespesa>();
                foreach (var item in tiposDespesaApp)
                {
                    tiposDespesa.Add(item.ToTipoDespesa());
                }

                ServicoDeDespesa.Instancia.SalveTiposDeDespesa(tiposDespesa);

                // The flag and the event come only after a successful save, and any earlier
                // exception skips both.
                ServicoDeAmbiente.ObtenhaServico().AtualizeTipoDespesasSincronizadas();

                CentralDeEventos.LanceEventoFimDownload(Enumeradores.NotificacaoMobile.FimDownloadTiposDeDespesa);

                return true;
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
            finally
            {
                if (lockObtido)
                {
                    LockCarregaTiposDespesa.Release();
                }
            }

            return false;
        }

        /// <summary>
        /// Unlike the types download, this method returns nothing, so the caller can't tell success
        /// from failure; errors are only logged.
        /// </summary>
        public static async Task CarregueDespesas()
        {
            bool lockObtido = false;

            try
            {
                // The same checked one-minute wait applies here as in CarregueTiposDeDespesa.
                lockObtido = await LockCarregaDespesa.WaitAsync(LockCarregaDespesaTimeout);
                if (!lockObtido)
                {
                    throw new TimeoutException();
                }

                List<DespesaApp> despesasApp = await UtilWs.ObtenhaUtil().InvokeAsync<List<DespesaApp>>("carreguedespesas", new ParamWsGenerico());

                foreach (var item in despesasApp)
                {
                    Despesa despesa = item.ToDespesa();

                    // Expenses are saved one by one with their attachment URL and rotation, so an
                    // exception midway leaves earlier items saved and the sync flag unset.
                    ServicoDeDespesa.Instancia.SalveDespesaFromServer(despesa, item.UrlAnexo, item.RotacaoAnexo);
                }

                ServicoDeAmbiente.ObtenhaServico().AtualizeDespesasSincronizadas();
                CentralDeEventos.LanceEventoFimDownload(Enumeradores.NotificacaoMobile.FimDownloadDespesas);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
            finally
            {
                if (lockObtido)
                {
                    LockCarregaDespesa.Release();
                }
            }
        }

        public static async Task SalveDespesaServidorAsync(Despesa despesa, AnexoDespesa anexo, bool stopSeErro = false)
        {
            // Holds the exception so it can be rethrown after the finally block has cleared the
            // sending status.
            Exception _ex = null;

            try
            {
                //se na busca ja constar ela no servidor naso precisa atualizar.
                if (ServicoDeDespesa.Instancia.ObtenhaDespesa(despesa.Codigointerno).Codigo > 0)
                {
                    // The early return still runs the finally block, so the sending status is
                    // reset.
                    return;
                }

                // Marks the record as being sent for the length of the upload; finally resets the
                // mark on every path.
                ServicoDeDespesa.Instancia.AtualizeStatusEnvio(despesa.Codigointerno, true);

                // The upload happens before the save so the URL can go into the same request; an
                // empty string means no URL was obtained.
                string url = await FacaUploadAnexoDespesaAsync(anexo);

                // Without an attachment, the rotation sent is 0.
                var rotacao = anexo == null ? 0 : anexo.Rotacao;

                long codigoDespesa = await UtilWs.ObtenhaUtil().InvokeAsync<long>("salvedespesa", despesa.ToParamWsDespesa(url, rotacao));

                // The attachment counts as synced when there is none, when it has no stream, or
                // when a URL exists. For example, an attachment whose stream exists but whose
                // upload failed gives false here.
                var sincAnexo = (anexo == null || await anexo.AnexoStreamAsync() == null || !string.IsNullOrEmpty(url));

                ServicoDeDespesa.Instancia.AtualizeDespesaSalvaNoServidor(despesa.Codigointerno,
                                                                          codigoDespesa,
                                                                          sincAnexo);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);

                if (stopSeErro)
                {
                    _ex = e;
                }
            }
            finally
            {
                ServicoDeDespesa.Instancia.AtualizeStatusEnvio(despesa.Codigointerno, false);
            }

            if (_ex != null)
            {
                throw _ex;
            }
        }

        /// <summary>
        /// Sends the attachment record only when a URL was obtained; otherwise nothing is sent and
        /// the local record isn't marked synced. Errors are logged, and they are rethrown only when
        /// stopSeErro is true.
        /// </summary>
        public static async Task SalveAnexoDespesaAssyncAsync(AnexoDespesa anexo, bool stopSeErro)
        {
            try
            {
                string url = await FacaUploadAnexoDespesaAsync(anexo);

                if (!string.IsNullOrEmpty(url))
                {
                    await UtilWs.ObtenhaUtil().InvokeAsync("salveanexodespesa", anexo.ToParamWsAnexo(url));

                    ServicoDeDespesa.Instancia.AtualizeAnexoSyncServidor(anexo.CodigoInternoAnexo);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                if (stopSeErro)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Starts the deletion without awaiting it and with StopSeErro false, so errors are only
        /// logged inside and this method returns before the server answers.
        /// </summary>
        public static void ExcluaDespesa(Despesa D)
        {
            ExcluaDespesaAssync(D, false);
        }

        public static async Task ExcluaDespesaAssync(Despesa D, bool StopSeErro)
        {
            Exception _ex = null;
            bool lockObtido = false;

            try
            {
                lockObtido = await LockDelDespesa.WaitAsync(LockDelDespesaTimeout);
                if (!lockObtido)
                {
                    throw new TimeoutException();
                }

                // The sending status is set only after the lock is taken, but finally clears it on
                // every path, including a lock timeout.
                ServicoDeDespesa.Instancia.AtualizeStatusEnvio(D.Codigointerno, true);

                // The server identifies the expense by Codigo, while the local updates use
                // Codigointerno.
                ParamWsGenerico param = new ParamWsGenerico
                {
                    Chave = D.Codigo
                };

                await UtilWs.ObtenhaUtil().InvokeAsync("excluadespesa", param);

                // The local deletion runs only after the server call returned without exception;
                // on failure it is skipped.
                ServicoDeDespesa.Instancia.ExcluaDespesaDireto(D.Codigointerno);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                if (StopSeErro)
                {
                    _ex = e;
                }
            }
            finally
            {
                // The release runs only when the timed wait took a slot.
                if (lockObtido)
                {
                    LockDelDespesa.Release();
                }
                ServicoDeDespesa.Instancia.AtualizeStatusEnvio(D.Codigointerno, false);
            }

            if (_ex != null)
            {
                throw _ex;
            }
        }

        /// <summary>
        /// Returns the attachment's existing URL if it has one; otherwise it uploads the stream to
        /// S3 as a .png and stores the new URL locally. It returns an empty string for a null
        /// attachment or a failed upload, and the upload error is logged rather than thrown.
        /// </summary>
        private static async Task<string> FacaUploadAnexoDespesaAsync(AnexoDespesa anexo)
        {
            if (!string.IsNullOrEmpty(anexo?.Url))
            {
                return anexo.Url;
            }

            //se o anexo estiver vazio pode descartar
            if (anexo?.AnexoStreamAsync() != null)
            {
                try
                {
                    string url = await UtilAwsS3.UploadFileAsync(await anexo.AnexoStreamAsync(), Enumeradores.AnexoPara.Despesa, ".png");

                    // The URL is stored before returning, so the local record carries it even if
                    // the caller's following server call fails.
                    ServicoDeDespesa.Instancia.AtualizeUrlAnexoDespesa(anexo.CodigoInternoAnexo, url);

                    return url;
                }
                catch (Exception e)
                {
                    UtilExcessao.TrateExcessao(e);
                }
            }

            return string.Empty;
        }


    }
}
