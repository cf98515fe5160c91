/*
 * Downloads the tag list from the SOAP web service and stores it locally. CarregueTags calls
 * TaskCarregueTags, which waits up to one minute on a semaphore released by the Completed handler.
 * The handler converts each TagApp into a Tag, saves the list and marks tags as synced.
 * CarregueTags raises the end-of-download event only on success, and any exception is handled and
 * turned into false.
 */
using CydaTro.Velnevia_WebService;
using CydaTro.Objetos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace CydaTro.WebServiceSoap
{
    public class WebServiceTag
    {
        private static TimeSpan TIME_OUT_SEMAFOROS_WS = TimeSpan.FromMinutes(1);

        #region Métodos de WebService Integrados
        public static async Task<bool> CarregueTags()
        {
            try
            {
                bool result = await TaskCarregueTags();
                if (result)
                    CentralDeEventos.LanceEventoFimDownload(Enumeradores.NotificacaoMobile.FimDownloadTags);
                return result;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                return false;
            }
        }

        private static async Task<bool> TaskCarregueTags()
        {
            Velnevia_WebServiceSoapClient WebService;
            long startTime;
            // Filled inside the Completed handler and saved in one call once every returned tag
            // has been converted.
            List<Tag> Lista = new List<Tag>();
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
                WebService.ObtenhaTagsCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            FenraVex.Utilidades.UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0L, 0L, NT);
                            foreach (TagApp tagApp in NT.Result)
                                Lista.Add(new Tag(tagApp.Codigo, tagApp.Descricao));

                            // Tags are saved before the environment is marked synced, so the flag
                            // is not set if saving throws.
                            ServicoDeTag.ObtenhaServico().SalveTagsFromServer(Lista);

                            ServicoDeAmbiente.ObtenhaServico().AtualizeTagsSincronizadas();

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

                // Starts the request; its outcome arrives only through the handler above.
                WebService.ObtenhaTagsAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo);
            }
            catch (Exception ex)
            {
                exWs = ex;
                semaforoWs.Release();
            }

            // A timeout leaves retornoWs false, so CarregueTags returns false and raises no event.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
                throw exWs;

            return retornoWs;
        }
        #endregion
    }
}
