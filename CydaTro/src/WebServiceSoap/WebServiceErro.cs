/*
 * Sends one stored exception record to the server and marks it as synced locally once the server
 * accepts it. The method returns as soon as the request starts and never waits for the reply.
 */
using System;
using CydaTro.Servicos;
using CydaTro.Objetos;
using FenraVex.Utilidades;
using CydaTro.Velnevia_WebService;
using CydaTro.Mapeadores;


namespace CydaTro.WebServiceSoap
{
    public class WebServiceErro
    {
        #region Salve Ex ao server
        /// <summary>
        /// Envia a exception ao servidor
        /// </summary>
        /// <param name="E"></param>
        /// <returns></returns>
        public static void ExToserver(Excessao E, TimeSpan? Timeout = null)
        {
            Velnevia_WebServiceSoapClient WebService;

            WebService = UtilWs.GetSoap(Timeout);

            if (WebService == null)
                return;

            var startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

            // Only a successful reply triggers AtualizeExcessaoSync; a cancelled or failed reply
            // leaves the record unsynced and is not reported.
            WebService.SalveOcorrenciaDeExcessaoCompleted += (s, NT) =>
            {
                if (!NT.Cancelled && NT.Error == null)
                {
                    UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);

                    //Chama metodo local
                    MapeadorDeExcessao M = new MapeadorDeExcessao();
                    M.AtualizeExcessaoSync(E.Codigo);
                }
            };

            // The user code is narrowed to Int32 for this call, and the record's date is formatted
            // with DateToDateApi.
            WebService.SalveOcorrenciaDeExcessaoAsync(UtilAmbiente.idApp, (Int32)UtilAmbiente.UserLogado.Codigo, UtilData.DateToDateApi(E.Data), E.Ex);
        }
        #endregion
    }
}
