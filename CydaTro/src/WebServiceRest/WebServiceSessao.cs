/*
 * Registers and clears the device's push-notification session through the web service's AWS SNS
 * endpoints. Registration sends the logged-in user's code, the device and app data, and the given
 * ID and token, then records locally that the push ID is synchronized. A one-slot semaphore makes
 * registrations run one at a time, while clearing by token takes no lock.
 */
using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace CydaTro.WebserviceRest
{
    public class WebServiceSessao
    {
        private static readonly TimeSpan LockIDTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockID = new SemaphoreSlim(1);

        /// <summary>
        /// Starts the registration without awaiting it; errors are logged inside and never reach
        /// the caller.
        /// </summary>
        public static void AtualizeIDSessaoAwsSNS(string ID, string Token)
        {
            AtualizeIDSessaoAwsSNSAsync(ID, Token);
        }

        public static async Task AtualizeIDSessaoAwsSNSAsync(string ID, string Token)
        {
            bool lockObtido = false;
            try
            {

                // Serializes registrations; after a timeout the registration is skipped.
                lockObtido = await LockID.WaitAsync(LockIDTimeout);
                // On timeout, the method returns without sending and without marking the ID as
                // synchronized.
                if (!lockObtido) return;

                // A last-connection date that UtilData rejects is replaced by the current time
                // before it is converted to the API format.
                DateTime DataUltimaConexao = UtilData.DataEhValida(UtilAmbiente.UserLogado.DataUltimaConexao) ? UtilAmbiente.UserLogado.DataUltimaConexao : UtilData.Now();

                ParamWsSessaoSns D = new ParamWsSessaoSns
                {
                    AppKey = "YOUR_APP_KEY",
                    CodigoUser = UtilAmbiente.UserLogado.Codigo,
                    DataUltimaConexao = UtilData.DateToDateApi(DataUltimaConexao),
                    IDSessao = ID,
                    NomeAparelho = UtilAmbiente.NomeAparelho,
                    NomeVersaoApp = UtilAmbiente.NomeVersao,
#pragma warning disable CS0618 // O tipo ou membro é obsoleto
                    soDevice = (int)UtilAmbiente.SistemaOperacional,
#pragma warning restore CS0618 // O tipo ou membro é obsoleto
                    TipoApp = 1,
                    Token = Token
                };

                await UtilWs.ObtenhaUtil().InvokeAsync("criesessaoawssns", D);

                // Reached only when the call returns without exception, so a failed registration
                // leaves the flag unset.
                ServicoDeAmbiente.ObtenhaServico().AtualizeIDPushNotificationSincronizado();
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
            finally
            {
                if (lockObtido)
                    LockID.Release();
            }
        }

        /// <summary>
        /// Sends only the app key, the user code and the token; errors are logged, not thrown.
        /// </summary>
        public static async Task LimpeSessaoAwsSnsByTokenAsync(string Token)
        {
            try
            {
                ParamWsSessaoSns D = new ParamWsSessaoSns
                {
                    AppKey = "YOUR_APP_KEY",
                    CodigoUser = UtilAmbiente.UserLogado.Codigo,
                    Token = Token
                };

                await UtilWs.ObtenhaUtil().InvokeAsync("limpesessaobytokenawssns", D);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
