/*
 * Registers a push-notification token with a backend service and records the endpoint that comes
 * back. ResgistreTokenAsync runs one call at a time through a static semaphore and returns an
 * empty string when no user is logged in. It then clears session data tied to the token and
 * registers through REST (RegSnsRestAsync) when UtilAmbiente.ehOnPremise is set, or through SOAP
 * (RegSnsSoap) otherwise. A non-empty endpoint is saved locally and on the session over the same
 * transport, and any exception is handled and becomes an empty string.
 */
using CydaTro.Velnevia_WebService;
using CydaTro.ParametrosWs;
using CydaTro.WebServiceSoap;
using CydaTro.WebserviceRest;
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace CydaTro
{
    public class UtilAwsSNS
    {
        /// <summary>
        /// Upper bound on how long RegSnsSoap waits for the SOAP completion event.
        /// </summary>
        private static TimeSpan TIME_OUT_SEMAFOROS_WS = TimeSpan.FromMinutes(1);

        public static UtilAwsSNS ObtenhaUtil()
        {
            return new UtilAwsSNS();
        }

        private static readonly TimeSpan lockRegSnsTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Static with an initial count of 1, so only one registration runs at a time, shared by
        /// every instance.
        /// </summary>
        private static readonly SemaphoreSlim lockRegSns = new SemaphoreSlim(1);
        //Resgistra o token para a AWS-SNS
        public async Task<string> ResgistreTokenAsync(string Token, string origem)
        {
            try
            {
                // Acquired inside the try, so the finally releases it on the logged-out early
                // return as well as after a normal return or an exception.
                await lockRegSns.WaitAsync(lockRegSnsTimeout);


                if (!UtilAmbiente.Logado) { return String.Empty; }

                // Both branches here and in the registration and update steps test the same flag,
                // so one call never mixes REST and SOAP.
                if (UtilAmbiente.ehOnPremise)
                    await WebserviceRest.WebServiceSessao.LimpeSessaoAwsSnsByTokenAsync(Token);
                else
                    await WebServiceSoap.WebServiceSessao.LimpeSessaoAwsSnsByToken(Token);

                string EndPoint = "";

                if (UtilAmbiente.ehOnPremise)
                    EndPoint = await RegSnsRestAsync(Token);
                else
                    EndPoint = await RegSnsSoap(Token, origem);

                Utilidades.Depuracao.Adicionar("SNS-" + origem + ": Token: " + Token + ", Endpoint: " + EndPoint);


                // An empty endpoint skips both updates and is returned unchanged. It comes back
                // empty when the SOAP client was unavailable, the call was cancelled or the wait
                // timed out.
                if (!string.IsNullOrEmpty(EndPoint))
                {
                    Servicos.ServicoDeAmbiente.ObtenhaServico().AtualizeIDPushNotification(EndPoint, Token);
                    if (UtilAmbiente.ehOnPremise)
                        WebserviceRest.WebServiceSessao.AtualizeIDSessaoAwsSNS(EndPoint, Token);
                    else
                        WebServiceSoap.WebServiceSessao.AtualizeIDSessaoAwsSNS(EndPoint, Token);
                }
                
                return EndPoint;
            }
            catch (Exception ex)
            {
                // After handling, control goes through the finally and falls to the empty-string
                // return below.
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                lockRegSns.Release();
            }
            return string.Empty;

        }

        private async Task<string> RegSnsRestAsync(string Token)
        {
            // Sends the token, the logged-in user's login and the operating system as its int
            // value to the "regsns" operation, and uses the returned string as the endpoint.
            string resultAPI = await UtilWs.ObtenhaUtil().InvokeAsync<string>("regsns",
                        new ParamWsRegSns
                        {
                            Token = Token,
                            Login = UtilAmbiente.UserLogado.Login,
                            So = (int)UtilAmbiente.SistemaOperacional
                        });

            return resultAPI;
        }

        private async Task<string> RegSnsSoap(string token, string origem)
        {
            // Starts at zero, so the await below blocks until the completion handler or the catch
            // releases it. This turns the event-based SOAP call into an awaitable one.
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            string retornoWs = "";
            System.Exception exWs = null;

            try
            {
                Velnevia_WebServiceSoapClient client = UtilWs.GetSoap(null, true);

                if (client == null)
                    return "";

                // The handler writes to the captured locals. A cancelled call with no error leaves
                // retornoWs as "", so the method returns "".
                client.RegSnsCompleted += new System.EventHandler<RegSnsCompletedEventArgs>((object s, RegSnsCompletedEventArgs NT) =>
                {
                    if (!NT.Cancelled && NT.Error == null)
                        retornoWs = NT.Result;
                    else
                        exWs = NT.Error;
                    semaforoWs.Release();

                });

                client.RegSnsAsync(UtilAmbiente.idApp, token, UtilAmbiente.UserLogado.Login, (int)UtilAmbiente.SistemaOperacional);
            }
            catch (System.Exception ex)
            {
                exWs = ex;
                semaforoWs.Release();
            }


            // If neither release happens within TIME_OUT_SEMAFOROS_WS, the wait just ends with
            // retornoWs still "" and exWs null, so "" is returned.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            // Errors from the callback or from starting the call are thrown here and reach
            // ResgistreTokenAsync's catch.
            if (exWs != null)
                throw exWs;

            return retornoWs;


        }
    }
}
