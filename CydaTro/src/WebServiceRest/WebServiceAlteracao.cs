/*
 * Asks the server to process one change record: it calls the processealteracao endpoint with the
 * change code, the logged-in user's code and the current time in API date format. Any failure goes
 * to UtilExcessao.TrateExcessao and does not reach the caller.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace CydaTro.WebserviceRest
{
    public class WebServiceAlteracao
    {
        /// <summary>
        /// Starts the async call and returns at once without awaiting it.
        /// </summary>
        public static void ProcesseAlteracao(Int64 CodigoAlteracao) => ProcesseAlteracaoAsync(CodigoAlteracao);

        public static async Task ProcesseAlteracaoAsync(Int64 CodigoAlteracao)
        {
            try
            {
                await UtilWs.ObtenhaUtil().InvokeAsync("processealteracao", new CydaTro.ParametrosWs.ParamProcAlteracao() {
                    AppKey = "YOUR_APP_KEY",
                    CodigoAlteracao = CodigoAlteracao,
                    CodigoUser = UtilAmbiente.UserLogado.Codigo,
                    Data = UtilData.DateToDateApi(UtilData.Now())
                });
            }
            catch (Exception Excecao)
            {
                UtilExcessao.TrateExcessao(Excecao, false);
            }
        }
    }
}
