/*
 * Uploads locally stored GPS positions and fetches a manager summary of users' GPS status from a
 * SOAP service. SincronizeAssync allows one run at a time through a process-wide semaphore. Each
 * run goes to SincronizeGps, which may store a new position and then passes every position from
 * ObtenhaTodasPosicoesNaoEnviadas to TaskSincronizeGps. TaskSincronizeGps publishes each one over
 * MQTT and POSTs it as JSON, and it calls AtualizePosicaoSalvaServer only on a success status. The
 * MQTT facade is a static field set by the constructor, so all callers share it.
 * GetResumoGpsAppGestor wraps an event-based SOAP call and turns its completion callback into an
 * awaitable result through a per-call semaphore.
 */
using CydaTro.Velnevia_WebService;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;
using CydaTro.SignalR;
using FenraVex.Interfaces;
using FenraVex.Objetos;
using FenraVex.Utilidades;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Gps = CydaTro.Objetos.Gps;
using GpsSoap = CydaTro.Objetos.GpsSoap;
using ResumoGpsAppGestor = CydaTro.ObjetosJSON.ResumoGpsAppGestor;

namespace CydaTro.WebServiceSoap
{
    public class WebServiceGps
    {
        /// <summary>
        /// Static and assigned only by the constructor, so it stays null until a WebServiceGps is
        /// created; later instances replace it for every caller.
        /// </summary>
        private static IMqttServiceFacade _mqttServiceFacade;
        private static TimeSpan TIME_OUT_SEMAFOROS_WS = TimeSpan.FromMinutes(1);
        private static readonly TimeSpan LockSyncTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Created with a count of 1, so at most one sync holds it at a time.
        /// </summary>
        private static readonly System.Threading.SemaphoreSlim LockSync = new System.Threading.SemaphoreSlim(1);

        public static void Sincronize()
        {
            SincronizeAssync();
        }

        public WebServiceGps(IMqttServiceFacade mqttServiceFacade)
        {
          _mqttServiceFacade = mqttServiceFacade;
        }



        /// <summary>
        /// Runs one sync at a time across the process through LockSync. If the lock is not taken
        /// within a minute, this sync is skipped and nothing is released.
        /// </summary>
        public static async Task SincronizeAssync(Gps gps = null)
        {
            if (!await LockSync.WaitAsync(LockSyncTimeout))
            {
                return;
            }
            try
            {
                // Returning here still passes through finally, so the lock is released when no
                // user is logged in.
                if (!UtilAmbiente.Logado)
                {
                    return;
                }

                await SincronizeGps(gps);

            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                LockSync.Release();
            }
        }

        private static async Task SincronizeGps(Gps gps = null)
        {
            // DateTime.Today is midnight of the current day, so any position stamped earlier today
            // or later is saved, and one from a previous day is not.
            DateTime HoraGps = DateTime.Today;

            if (gps != null && gps.Data >= HoraGps)
            {

                ServicoDeGps.ObtenhaServico().SalvePosicao(gps);
            }

            // Positions are sent one after another in list order. A position whose upload fails is
            // not marked, so it is returned again on the next run.
            List<CydaTro.Objetos.Gps> GpsNaoEnviado = ServicoDeGps.ObtenhaServico().ObtenhaTodasPosicoesNaoEnviadas();
            foreach (var item in GpsNaoEnviado)
            {
                await TaskSincronizeGps(item);
            }

            // The notification depends only on there having been unsent positions, not on whether
            // any upload succeeded.
            if (GpsNaoEnviado.Count > 0 && UtilGps.UltimaPosicao != null)
            {
                SignalRCliente.NotifiqueNovaPosicao(UtilGps.UltimaPosicao);
            }
        }

        
        /// <summary>
        /// One HttpClient is shared by all uploads. Its default headers are changed on each call,
        /// which works because every call comes through SincronizeGps under LockSync.
        /// </summary>
        private static readonly HttpClient _client = new HttpClient();

        private static async Task<bool> TaskSincronizeGps(Gps G)
        {
            // An invalid position returns before being marked, so it stays in the unsent list and
            // is checked again on every sync.
            if (!ServicoDeGps.PosicaoEhValida(G.Latitude, G.Longitude))
                return false;

            try
            {
                DateTime dataPosisao = System.Convert.ToDateTime(G.Data);

                // Rebuilds the timestamp without its sub-second part while keeping Kind, e.g.
                // 10:15:30.750 becomes 10:15:30.
                DateTime dataPosisaoConvertida = new DateTime(dataPosisao.Year, dataPosisao.Month, dataPosisao.Day, dataPosisao.Hour, dataPosisao.Minute, dataPosisao.Second, dataPosisao.Kind);

                // MessageDeduplicationId joins latitude and longitude rounded to 4 decimals with
                // the day as yyyyMMdd. This means two positions at the same rounded spot on the
                // same day get the same id. The coordinates are formatted with the current
                // culture, so the decimal separator follows it.
                GpsSoap G2 = new GpsSoap
                {
                    CodigoAdmin = UtilAmbiente.UserLogado.CodigoAdm,
                    CodigoUsuario = UtilAmbiente.UserLogado.Codigo,
                    NomeUsuario = UtilAmbiente.UserLogado.Nome,
                    Latitude = (float)(G.Latitude),
                    Longitude = (float)(G.Longitude),
                    DataPosicao = dataPosisaoConvertida,
                    Precisao = System.Convert.ToInt32(G.Precisao),
                    NivelBateria = G.NivelBateria,
                    Provedor = G.ProviderInt,
                    GpsAppAtivo = false,
                    Operadora = G.Operadora,
                    VelocidadeMs = G.VelocidadeMediaMs,
                    Altitude = (double)(G.Altitude),
                    MessageDeduplicationId = Math.Round(G.Latitude, 4).ToString() + Math.Round(G.Longitude, 4).ToString() + System.Convert.ToDateTime(G.Data).ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture)
                };

                string content = JsonConvert.SerializeObject(G2);

                // The MQTT payload is the full Gps object serialized as-is, with the admin and
                // user codes added as strings, not the GpsSoap shape that is POSTed.
                JObject jsonGps = JObject.Parse(JsonConvert.SerializeObject(G));

                jsonGps["codadmin"] = UtilAmbiente.UserLogado.CodigoAdm.ToString();
                jsonGps["codusuario"] = UtilAmbiente.UserLogado.Codigo.ToString();

                var gps = jsonGps.ToString();

                // Publishing happens on every attempt, before the SOAP and HTTP steps, so a
                // position that keeps failing is published again on each sync; with no facade set
                // it is skipped.
                _mqttServiceFacade?.PublishMessage("gpsdados", gps);

                // The SOAP client is only checked for null here; the upload itself goes through
                // _client.
                var WebService = UtilWs.GetSoap(null, true);
                if (WebService == null)
                    return false;


                long startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();


                _client.DefaultRequestHeaders.Accept.Clear();

                _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                var stringContent = new StringContent(content, Encoding.UTF8, "application/json");

                // The endpoint is read from the QUAROTRO_URL_GPS environment variable, falling
                // back to a built-in address when it is unset.
                HttpResponseMessage response = await _client.PostAsync((Environment.GetEnvironmentVariable("QUAROTRO_URL_GPS") ?? "https://gps-api.example/default/app-envia-salve-posicao"), stringContent);

                if (response.IsSuccessStatusCode)
                {
                    // Marks the position by CodigoInterno so ObtenhaTodasPosicoesNaoEnviadas stops
                    // returning it.
                    ServicoDeGps.ObtenhaServico().AtualizePosicaoSalvaServer(G.CodigoInterno);
                    UtilNewRelic.GravaTransacao((Environment.GetEnvironmentVariable("QUAROTRO_URL_GPS") ?? "https://gps-api.example/default/app-envia-salve-posicao"), startTime, 0, 0, response);
                    return true;
                }
                else
                {
                    // Requisição falhou, exibe a resposta de erro
                    string errorMessage = await response.Content.ReadAsStringAsync();
                    // Nothing is marked on failure; the body is only written to the console.
                    Console.WriteLine("HTTP Error Response: " + errorMessage);
                    return false;
                }

            }
			catch (HttpRequestException ex)
			{
                UtilExcessao.TrateExcessao(ex, false);
                UtilNewRelic.RecordException(ex);
				return false;
			}
			catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                UtilNewRelic.RecordException(ex);
                return false;
            }
        }

        #region Gps Admin App


        /// <summary>
        /// Logs any failure and then rethrows it, unlike the sync path, which only logs.
        /// </summary>
        public static async Task<List<ResumoGpsAppGestor>> GetResumoGpsAppGestor()
        {
            try
            {
                return await GetResumoGpsAppGestorAsync();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        private static async Task<List<ResumoGpsAppGestor>> GetResumoGpsAppGestorAsync()
        {
            // Starts at 0 so the wait below blocks until the completion handler or the catch block
            // releases it.
            System.Threading.SemaphoreSlim semaforoWs = new System.Threading.SemaphoreSlim(0);

            List<ResumoGpsAppGestor> retornoWs = null;
            Exception exWs = null;

            try
            {
                var WebService = UtilWs.GetSoap(TimeSpan.FromMinutes(15));

                // Returns before the wait, so no release is needed on this path.
                if (WebService == null)
                    return new List<ResumoGpsAppGestor>();

                long startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                WebService.GetResumoGpsGestorCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            // The transaction name is the endpoint URI plus the event-args type
                            // name with its namespace and suffix removed, e.g.
                            // CydaTro.Velnevia_WebService.GetResumoGpsGestorCompletedEventArgs
                            // becomes GetResumoGpsGestor.
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT);

                            List<ResumoGpsAppGestor> lst = new List<ResumoGpsAppGestor>();

                            // Copies each service item field by field into the local
                            // ResumoGpsAppGestor type.
                            foreach (var item in NT.Result)
                            {
                                lst.Add(new ResumoGpsAppGestor()
                                {
                                    Bateria = item.Bateria,
                                    CodigoUser = item.CodigoUser,
                                    DataInfo = item.DataInfo,
                                    Endereco = item.Endereco,
                                    Latitude = item.Latitude,
                                    Longitude = item.Longitude,
                                    NomeUser = item.NomeUser,
                                    Precisao = item.Precisao,
                                    Online = item.Online,
                                    QuantidadeTarefas = item.QuantidadeTarefas,
                                    QuantidadeEmDeslocamento = item.QuantidadeEmDeslocamento,
                                    QuantideFimComPendencia = item.QuantideFimComPendencia,
                                    QuantidadeCheckins = item.QuantidadeCheckins,
                                    QuantidadeEmAberto = item.QuantidadeEmAberto,
                                    QuantideFimSemPendencia = item.QuantideFimSemPendencia,
                                    QuantidadePausa = item.QuantidadePausa,
                                    StatusGps = item.StatusGps
                                });
                            }

                            retornoWs = lst;
                        }
                        else
                        {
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
                        // Released in finally so the waiting caller wakes on success, service
                        // error or mapping failure alike.
                        semaforoWs.Release();
                    }
                };

                WebService.GetResumoGpsGestorAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo);
            }
            catch (Exception ex)
            {
                exWs = ex;
                UtilNewRelic.RecordException(ex);
                semaforoWs.Release();
            }

            // If 15 minutes pass without a release, exWs and retornoWs are still null, so the
            // method returns null instead of throwing.
            await semaforoWs.WaitAsync(TimeSpan.FromMinutes(15));

            if (exWs != null)
            {
                // Errors captured in the callback are rethrown here on the caller's side.
                throw exWs;
            }

            return retornoWs;
        }

        #endregion
    }
}
