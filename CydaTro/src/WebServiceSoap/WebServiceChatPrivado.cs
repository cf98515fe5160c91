/*
 * Pulls each contact's private messages from the SOAP web service and hands every returned message
 * to the local message service. Sincronize starts the sync without waiting for it.
 * SincronizeAssync holds a shared semaphore so that only one sync pass runs at a time. It then
 * calls TaskSincronizeAssync once per contact. That method turns the service's event-based async
 * call into an awaitable task, using a second semaphore that the completion handler releases.
 */
using CydaTro.Objetos;
using CydaTro.Velnevia_WebService;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Essentials;
using System.Collections.Generic;
using CydaTro.Servicos;
using System.Transactions;
using FenraVex.Utilidades;

namespace CydaTro.WebServiceSoap
{
    /// <summary>
    /// Métodos de acesso ao WebService para o chat privado
    /// </summary>
    public class WebServiceChatPrivado
    {
        /// <summary>
        /// Upper bound for how long one contact's call waits for its completion event.
        /// </summary>
        private static TimeSpan TIME_OUT_SEMAFOROS_WS = TimeSpan.FromMinutes(1);


        /// <summary>
        /// Permite o serviço de sincronizar mensagens mesmo em chamadas concorrentes (chamadas ao método SincronizeMensagensPrivadas do webservice)
        /// </summary>
        private static readonly TimeSpan LockSyncTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Starts at a count of 1, so only one sync pass can hold it at a time.
        /// </summary>
        private static readonly SemaphoreSlim LockSync = new SemaphoreSlim(1);

        /// <summary>
        /// Inicia a sincronizacao das mensagens privadas para todos os contatos
        /// </summary>
        public static void Sincronize()
        {
            // The task is not awaited, so the caller returns at once; errors are handled inside
            // SincronizeAssync.
            SincronizeAssync();
        }


        /// <summary>
        /// Inicia a sincronizacao das mensagens privadas para todos os contatos
        /// </summary>
        private static async Task SincronizeAssync()
        {
            // Tracks whether WaitAsync actually acquired the semaphore, so finally releases only
            // what was taken.
            var lockAdquirido = false;
            try
            {
                // WaitAsync returns false if the semaphore is still held after one minute.
                lockAdquirido = await LockSync.WaitAsync(LockSyncTimeout);

                // Asks for contacts from index 0 up to int.MaxValue, so the whole list comes back.
                List<Usuario> ListaDeContatos = ServicoDeUsuario.ObtenhaServico().ObtenhaListaDeContatos(0, int.MaxValue, "", false);
                foreach (Usuario Contato in ListaDeContatos)
                {
                    var ultimoIDAbs = ServicoDeMensagemPrivada.ObtenhaServico().ObtenhaUltimoIDAbs(UtilAmbiente.UserLogado.Codigo, Contato.Codigo);
                    // A contact is synced only when the local store already holds a message ID
                    // above 0 for that pair.
                    if (ultimoIDAbs > 0)
                        await TaskSincronizeAssync(Contato.Codigo, ultimoIDAbs);
                        
                }
            }
            catch (Exception ex)
            {
                // A fault in any contact ends the loop, so the remaining contacts wait for the
                // next call.
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                if (lockAdquirido)
                    LockSync.Release();
            }
        }


        /// <summary>
		/// Inicia a sincronizacao das mensagens privadas entre 2 usuarios
        /// </summary>
        private static async Task<bool> TaskSincronizeAssync(long CodigoUserPara, long UltimoIDAbs)
        {
            // Starts at 0, so the wait below blocks until the handler or the catch block releases
            // it.
            var semaforoWs = new SemaphoreSlim(0);
            var retornoWs = false;
            Exception exWs = null;

            try
            {
                var WebService = UtilWs.GetSoap(null, true);
                // With no SOAP client there is nothing to wait for, so the method returns before
                // the semaphore is used.
                if (WebService == null)
                    return false;

                // Unix milliseconds, passed to the transaction record as the start of the call.
                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                // The handler is attached before the async call is made, so the completion event
                // cannot fire before anyone is listening.
                WebService.SincronizeMensagensPrivadasCompleted += (s, NT) =>
                {
                    //--------------------------------------------------------------------------------------
                    //--SE O WEBSERVICE RETORNAR ALGUMA EXCESSÃO, PROVAVELMENTE ALGUM ERRO DE MENSAGEM OU PARAMETRIZAÇÃO DE BD
                    //--------------------------------------------------------------------------------------
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            var MinhasMsgPvt = NT.Result;

                            // Builds the transaction name from the endpoint URI and the event-args
                            // type name with its namespace and "CompletedEventArgs" suffix
                            // removed, e.g. ".../SincronizeMensagensPrivadas".
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT);

                            foreach (MsgPvtApp MinhaMsgPrivada in MinhasMsgPvt)
                            {
                                // The second-to-last computed flag is true when the logged-in user
                                // is the sender.
                                var mensagem = new MensagemPrivada(
                                    MinhaMsgPrivada.CodigoMsg,
                                    MinhaMsgPrivada.CodigoDe,
                                    MinhaMsgPrivada.CodigoPara,
                                    MinhaMsgPrivada.TipoMsg,
                                    MinhaMsgPrivada.DataLocal,
                                    MinhaMsgPrivada.DataLocal,
                                    MinhaMsgPrivada.DataEntrega,
                                    UtilData.Now(),
                                    MinhaMsgPrivada.DataVisualizacao,
                                    true,
                                    MinhaMsgPrivada.Entregue,
                                    MinhaMsgPrivada.Visualizada,
                                    MinhaMsgPrivada.CodigoDe == UtilAmbiente.UserLogado.Codigo,
                                    MinhaMsgPrivada.Msg,
                                    "",
                                    false);

                                ServicoDeMensagemPrivada.ObtenhaServico().TrateNovaMensagemRecebida(mensagem, false, 0);
                            }

                            retornoWs = true;
                        }
                        else
                        {
                            // A cancelled call leaves exWs null when Error is null, so the method
                            // just returns false.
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
                        // Released in finally, so the waiting caller wakes even when processing
                        // throws.
                        semaforoWs.Release();
                    }

                };

                WebService.SincronizeMensagensPrivadasAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, CodigoUserPara, UltimoIDAbs);
            }
            catch (Exception ex)
            {
                exWs = ex;
                UtilNewRelic.RecordException(ex);
                // If setup fails, no event will come, so the semaphore is released here instead.
                semaforoWs.Release();
            }

            // If the wait times out, the method goes on with whatever the handler has set so far.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            // Rethrows the handler's error on the awaiting path, so SincronizeAssync's catch
            // receives it.
            if (exWs != null)
                throw exWs;

            return retornoWs;
           
        }
    }
}
