/*
 * Sends change codes to the SOAP service through a client obtained from UtilWs.GetSoap.
 * ProcesseAlteracoes turns the client's event-based call into an awaitable bool. A zero-count
 * SemaphoreSlim is released once, either by the Completed handler or by the setup catch, and the
 * caller waits on it for at most TIME_OUT_SEMAFOROS_WS. ProcesseAlteracao starts a single-change
 * call without waiting. The static LockAlteracao lets only one such call be started at a time.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System;
using System.Threading;

using CydaTro.Servicos;
using CydaTro.Objetos;

using FenraVex.Utilidades;

namespace CydaTro.WebServiceSoap
{
    public class WebServiceAlteracao
    {

        /// <summary>
        /// Upper bound for the wait on the per-call semaphore; once it passes, the method returns
        /// whatever retornoWs holds, which is false if no completion arrived.
        /// </summary>
        private static TimeSpan TIME_OUT_SEMAFOROS_WS = TimeSpan.FromMinutes(1);

        private static readonly TimeSpan LockAlteracaoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockAlteracao = new SemaphoreSlim(1);

        public static void ProcesseAlteracao(long CodigoAlteracao)
        {

            // The task is not awaited, so this returns at once; exceptions are handled inside
            // ProcesseAlteracaoAssync and never reach the caller.
            ProcesseAlteracaoAssync(CodigoAlteracao);

        }

        public static async Task<bool> ProcesseAlteracoes(List<long> Alteracoes)
        {

            bool retornoWs = false;
            Velnevia_WebService.Velnevia_WebServiceSoapClient WebService;
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            Exception exWs = null;

            try
            {

                #region Obtem a instância do Serviço Web

                WebService = UtilWs.GetSoap();
                // Returning here skips the wait, since no call was started and nothing would
                // release the semaphore.
                if (WebService == null) { return false; }

				Int64 startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

				#endregion

				#region Define os callbacks de sucesso e erro para a chamada do WS.

				WebService.ProcesseListaAlteracoesCompleted += (s, NT) =>
                {
                    try
                    {
                        // A cancelled or failed call only sets false and stores no exception, so
                        // the caller gets false instead of an exception.
                        if (!NT.Cancelled && NT.Error == null)
                            {
                                retornoWs = true;

								// The transaction name is the endpoint URI plus the event-args
								// type name, with the namespace and suffix stripped. When ToString
								// yields the full type name,
								// CydaTro.Velnevia_WebService.ProcesseListaAlteracoesCompletedEventArgs
								// becomes ProcesseListaAlteracoes.
								UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);

                            }
                        else
                        {
                            retornoWs = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        exWs = ex;
						UtilNewRelic.RecordException(ex);
                    }
                    finally
                    {
                        // Released in finally so the awaiting caller wakes even when reporting
                        // throws.
                        semaforoWs.Release();
                    }
                };

                #endregion

                #region Faz a chamada do WebService.
                Usuario Usr = UtilAmbiente.UserLogado;
                
                // When no user is logged in, -1 is sent as the user code.
                WebService.ProcesseListaAlteracoesAsync(UtilAmbiente.idApp,
                                                        Alteracoes.ToArray(),
                                                        Usr == null ? -1 : Usr.Codigo,
                                                        UtilData.DateToDateApi(UtilData.Now()));



				#endregion

            }
            catch (Exception ex)
            {

                exWs = ex;
                // Setup failed before any completion could arrive, so releasing here lets the wait
                // below end at once and the exception be rethrown.
                semaforoWs.Release();
            }

            //Aguarda a liberação do semáforo ou o tempo limite.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null) { throw exWs; }

            return retornoWs;
            
        }

		private static async Task ProcesseAlteracaoAssync(long CodigoAlteracao)
        {
            bool lockObtido = false;
            try
            {
                // Waits at most one minute; after the timeout the body does not run.
                lockObtido = await LockAlteracao.WaitAsync(LockAlteracaoTimeout);
                if (!lockObtido) throw new TimeoutException();

                Usuario Usr = UtilAmbiente.UserLogado;
                if (Usr == null) { return; }

                Velnevia_WebService.Velnevia_WebServiceSoapClient WebService;


                #region Obtem a instância do Serviço Web
                WebService = UtilWs.GetSoap();
                if (WebService == null) { return; }

                #endregion

                // No Completed handler is attached, so the server's answer is not observed here
                // and the lock covers only issuing the request.
                WebService.ProcesseAlteracaoAsync(UtilAmbiente.idApp, CodigoAlteracao, Usr.Codigo, UtilData.DateToDateApi(UtilData.Now()));

            }
            catch (Exception ex)
            {

                UtilExcessao.TrateExcessao(ex, false);

            }
            finally
            {
                // Also runs on the early returns, releasing the lock if it was taken above.
                if (lockObtido)
                    LockAlteracao.Release();
            }
        }

    }
}
