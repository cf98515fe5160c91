/*
 * Registers and clears the device's AWS SNS push session with the SOAP web service.
 * AtualizeIDSessaoAwsSNS starts the registration without waiting for it. A one-slot semaphore lets
 * only one registration run at a time, and on success the environment is told the push ID is
 * synced. LimpeSessaoAwsSnsByToken removes the session for a token and does nothing without a
 * logged-in user. Both server calls use the semaphore-at-zero pattern: the Completed handler
 * stores the result and releases, and the caller waits up to one minute and then rethrows any
 * captured error.
 */
using CydaTro.Velnevia_WebService;
using CydaTro.Servicos;
using FenraVex.Utilidades;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace CydaTro.WebServiceSoap
{
    public class WebServiceSessao
    {
        private static TimeSpan TIME_OUT_SEMAFOROS_WS = TimeSpan.FromMinutes(1);

        private static readonly TimeSpan LockIDTimeout = TimeSpan.FromMinutes(1);

        #region Métodos de WebService Integrados

        /// <summary>
        /// One slot, so registrations started through AtualizeIDSessaoAwsSNSAssync run strictly one
        /// after another.
        /// </summary>
        private static readonly SemaphoreSlim LockID = new SemaphoreSlim(1);

        /// <summary>
        /// Returns at once; the task it starts is not awaited, and its exceptions are handled
        /// inside AtualizeIDSessaoAwsSNSAssync rather than reaching the caller.
        /// </summary>
        public static void AtualizeIDSessaoAwsSNS(string ID, string Token)
        {
            AtualizeIDSessaoAwsSNSAssync(ID, Token);
        }

        private static async Task AtualizeIDSessaoAwsSNSAssync(string ID, string Token)
        {
            bool lockObtido = false;
            try
            {
                // After the one-minute timeout without the lock the call is skipped, and finally
                // releases the lock only when it was obtained.
                lockObtido = await LockID.WaitAsync(LockIDTimeout);
                if (!lockObtido) return;

                await TaskAtualizeIDSessaoAwsSNSAssync(ID, Token);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
            finally
            {
                if (lockObtido)
                    LockID.Release();
            }
        }

        private static async Task<bool> TaskAtualizeIDSessaoAwsSNSAssync(string ID, string Token)
        {
            var semaforoWs = new SemaphoreSlim(0);

            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                var usuario = UtilAmbiente.UserLogado;
                // Returns false without calling the server when no user is logged in, since the
                // request needs the user's code.
                if (usuario == null) return false;

                var WebService = UtilWs.GetSoap();

                if (WebService == null)
                {
                    return false;
                }

                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.CrieSessaoAwsSNSCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime);

                            ServicoDeAmbiente.ObtenhaServico().AtualizeIDPushNotificationSincronizado();

                            retornoWs = true;
                        }
                        else
                            exWs = NT.Error;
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

                // Falls back to the current time when the user's last-connection date is not
                // valid.
                var dataUltimaConexao = UtilData.DataEhValida(usuario.DataUltimaConexao) ? usuario.DataUltimaConexao : UtilData.Now();

                // The date is converted with DateToDateApi before sending.
                WebService.CrieSessaoAwsSNSAsync(UtilAmbiente.idApp, ID, Token, usuario.Codigo, 1, UtilAmbiente.NomeAparelho, UtilData.DateToDateApi(dataUltimaConexao), UtilAmbiente.NomeVersao, (int)UtilAmbiente.SistemaOperacional);
            }
            catch (Exception ex)
            {
                exWs = ex;
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
                throw exWs;

            return retornoWs;
        }

        public static async Task LimpeSessaoAwsSnsByToken(string Token)
        {
            // This check is needed because TaskLimpeSessaoAwsSnsByToken reads UserLogado.Codigo
            // without a null check of its own.
            if (UtilAmbiente.UserLogado == null) return;

            await TaskLimpeSessaoAwsSnsByToken(Token);
        }

        private static async Task<bool> TaskLimpeSessaoAwsSnsByToken(string Token)
        {
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);

            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                var WebService = UtilWs.GetSoap();

                if (WebService == null)
                {
                    return false;
                }

                var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.LimpeSessaoByTokenAwsSnsCompleted += (s, NT) =>
                {
                    if (!NT.Cancelled && NT.Error == null)
                    {
                        UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime);
                        retornoWs = true;
                    }
                    else
                        exWs = NT.Error;
                    // Released after the result is recorded, letting the wait below resume.
                    semaforoWs.Release();
                };

                WebService.LimpeSessaoByTokenAwsSnsAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, Token);
            }
            catch (Exception ex)
            {
                exWs = ex;
                semaforoWs.Release();
            }

            // On timeout the method returns false without an exception.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
                throw exWs;

            return retornoWs;
        }

        #endregion
    }
}
