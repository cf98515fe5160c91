/*
 * Turns raw location readings into Gps records and feeds them to the rest of the app.
 * LocationToGps saves and publishes a reading over MQTT, with the logged-in user's codes added,
 * only when it has moved far enough from the cached last position. ObtenhaPosicaoAtual runs
 * position requests one at a time under one semaphore and reuses the last fetched position for 60
 * seconds. ProcessePosicaoSafe runs validation under a second semaphore, then sends the validated
 * position either to task processing or to general processing. The remaining members report
 * provider state, open the location settings screen and check location permissions.
 */
using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using CydaTro.Objetos;
using ZalsaTra.Gerentes;
using FenraVex.Utilidades;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZalsaTra
{
    public class UtilGpsAndroid
    {
        /// <summary>
        /// Cached result of the last fetch; ObtenhaPosicaoAtual reads and writes it while holding
        /// LockSolPosicao, and SolicitaNovaPosicao uses its Data to decide whether it is stale.
        /// </summary>
        private static Gps UltimoGpsSolicitado { get; set; }

        /// <summary>
        /// If the wait hits this one-minute timeout, ObtenhaPosicaoAtual goes on without the lock,
        /// and its finally block releases the semaphore only when the wait succeeded.
        /// </summary>
        private static readonly TimeSpan LockSolPosicaoTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockSolPosicao = new SemaphoreSlim(1);

        /// <summary>
        /// Only the GPS provider's last fix is read, with no fresh request; the result is null when
        /// the provider has no fix or when any exception is thrown.
        /// </summary>
        public static Android.Locations.Location GetProviderGpsAtivoLocation
        {
            get
            {
                try
                {
                    // Each call looks up the LocationManager again through the application
                    // context, so nothing is held between calls.
                    LocationManager Localizacao = (LocationManager)UtilApp.Contexto.GetSystemService(Context.LocationService);
                    Android.Locations.Location Localization = Localizacao.GetLastKnownLocation(LocationManager.GpsProvider);
                    return Localization;
                }
                catch
                {
                    return null;
                }
            }
        }

        // Flag para indicar chamada
        private static bool JaEstaSolicitandoPosicao { get; set; }

        /// <summary>
        /// Any exception, such as a missing context, is swallowed and the provider is reported as
        /// off.
        /// </summary>
        public static bool ProviderGpsAtivo
        {
            get
            {
                try
                {
                    LocationManager Localizacao = (LocationManager)UtilApp.Contexto.GetSystemService(Context.LocationService);
                    return Localizacao.IsProviderEnabled(LocationManager.GpsProvider);
                }
                catch
                {
                }
                return false;
            }
        }

        public static bool ProviderNetworkAtivo
        {
            get
            {
                try
                {
                    LocationManager Localizacao = (LocationManager)UtilApp.Contexto.GetSystemService(Context.LocationService);
                    return Localizacao.IsProviderEnabled(LocationManager.NetworkProvider);
                }
                catch
                {

                }
                return false;
            }
        }

        /// <summary>
        /// Especifica Operação do Gps
        /// </summary>
        public static Enumeradores.OperacaoGps Operacao
        {
            // Both providers off gives Inativo and both on gives AltaPrecisao; with exactly one
            // on, for example GPS off and network on, the result is BaixaPrecisao. Each provider
            // property is read separately, so one evaluation can make up to four service lookups.
            get
            {
                if (ProviderGpsAtivo == false && ProviderNetworkAtivo == false)
                    return Enumeradores.OperacaoGps.Inativo;
                else if (ProviderNetworkAtivo && ProviderGpsAtivo)
                    return Enumeradores.OperacaoGps.AltaPrecisao;
                else
                    return Enumeradores.OperacaoGps.BaixaPrecisao;
            }
        }

        public static void AbraConfiguracoesDeGps(Activity Tela)
        {
            // The system location source settings screen is opened from the given activity, so
            // Tela must be a live activity.
            Intent viewIntent = new Intent("android.settings.LOCATION_SOURCE_SETTINGS");
            Tela.StartActivity(viewIntent);
        }

        #region Método

        /// <summary>
        /// The reading is marked low precision when its accuracy radius exceeds ImprecisaoAceita;
        /// for example, 620 m against 500 sets BaixaPrecisao. Whether it is also cached and
        /// published depends on login state and the distance moved.
        /// </summary>
        public static Gps LocationToGps(Xamarin.Essentials.Location L, int ImprecisaoAceita)
        {
            Gps G = new Gps
            {
                Latitude = L.Latitude,
                Longitude = L.Longitude,
                Data = UtilData.Now(),
                // Será usada a precisão aceitável da mudança de localização
                BaixaPrecisao = L.Accuracy > ImprecisaoAceita,
                NivelBateria = UtilTelefone.NivelBateria,
                Precisao = (float)L.Accuracy,
                UltimaPosicao = true,
                Sync = false
            };

            // Autenticacao MQTT
            var json = JsonConvert.SerializeObject(G);
            // When no user is logged in, the Gps is returned with no saving and no publishing.
            if (UtilAmbiente.Logado == false || string.IsNullOrWhiteSpace(UtilAmbiente.UserLogado.CodigoAdm.ToString()) || string.IsNullOrWhiteSpace(UtilAmbiente.UserLogado.Codigo.ToString()))
                return G;
            else
            {
                // The Gps is serialized, parsed and extended, so codadmin and codusuario appear
                // only in the published JSON and never on G itself.
                var jsonRoot = JObject.Parse(json);
                jsonRoot["codadmin"] = UtilAmbiente.UserLogado.CodigoAdm.ToString();
                jsonRoot["codusuario"] = UtilAmbiente.UserLogado.Codigo.ToString();
                string jsonModificado = jsonRoot.ToString();

                var TempPosicaoCached = UtilGps.UltimaPosicao;
                // With no cached position, the first reading is always saved and published.
                if (TempPosicaoCached == null)
                {
                    UtilGps.SalvePosicao(G, false);
                    // The publish task is not awaited, so G is returned before the message is
                    // sent, and this method does not see the outcome of the publish.
                    PublishGpsMessage("gpsdados", jsonModificado).ConfigureAwait(false);
                    return G;
                }
                else
                {
                    var distancia = UtilGps.DistanciaMetrosEntre(G.Latitude, G.Longitude, TempPosicaoCached.Latitude, TempPosicaoCached.Longitude);

                    // Distance is measured from the cached position, not from the last reading. A
                    // 12 m move saves nothing and leaves the old cache in place, so small steps
                    // add up until the total passes 15 m from that older point.
                    if (distancia > 15)
                    {
                        UtilGps.SalvePosicao(G, false);
                        PublishGpsMessage("gpsdados", jsonModificado).ConfigureAwait(false);
                    }

                    return G;
                }
            }
        }

        /// <summary>
        /// Same flow as the Xamarin overload, but it also copies provider, altitude and speed in
        /// m/s, and it publishes after a move of more than 5 m instead of 15.
        /// </summary>
        public static Gps LocationToGps(Android.Locations.Location L, int ImprecisaoAceita)
        {
            Gps G = new Gps
            {
                Latitude = L.Latitude,
                Longitude = L.Longitude,
                Data = UtilData.Now(),
                BaixaPrecisao = L.Accuracy > ImprecisaoAceita,
                NivelBateria = UtilTelefone.NivelBateria,
                Precisao = L.Accuracy,
                UltimaPosicao = true,
                Sync = false,
                Provider = L.Provider,
                Altitude = L.Altitude,
                VelocidadeMediaMs = L.Speed,
            };

            // Autenticacao MQTT
            var json = JsonConvert.SerializeObject(G);
            if (UtilAmbiente.Logado == false || string.IsNullOrWhiteSpace(UtilAmbiente.UserLogado.CodigoAdm.ToString()) || string.IsNullOrWhiteSpace(UtilAmbiente.UserLogado.Codigo.ToString()))
                return G;
            else
            {
                var jsonRoot = JObject.Parse(json);
                jsonRoot["codadmin"] = UtilAmbiente.UserLogado.CodigoAdm.ToString();
                jsonRoot["codusuario"] = UtilAmbiente.UserLogado.Codigo.ToString();
                string jsonModificado = jsonRoot.ToString();

                var TempPosicaoCached = UtilGps.UltimaPosicao;
                if (TempPosicaoCached == null)
                {
                    UtilGps.SalvePosicao(G, false);
                    // As in the other overload, the returned task is discarded, so publishing runs
                    // in the background.
                    PublishGpsMessage("gpsdados", jsonModificado);
                    return G;
                }
                else
                {
                    var distancia = UtilGps.DistanciaMetrosEntre(G.Latitude, G.Longitude, TempPosicaoCached.Latitude, TempPosicaoCached.Longitude);

                    if (distancia > 5)
                    {
                        UtilGps.SalvePosicao(G, false);
                        PublishGpsMessage("gpsdados", jsonModificado);
                    }

                    return G;
                }
            }
        }
        #endregion

        #region Método MQTT

        /// <summary>
        /// The MqttService is resolved from the service locator on every call; GetRequiredService
        /// throws when it is not registered.
        /// </summary>
        public static async Task PublishGpsMessage(string topic, string message)
        {
            var mqttService = QuaroTro.Services.ServiceLocator.ServiceProvider.GetRequiredService<QuaroTro.Services.MqttService>();
            await mqttService.PublishMessage(topic, message);
        }

        #endregion

        /// <summary>
        /// Because ObtenhaPosicaoByTaskAssync is awaited and sets the result before it returns,
        /// Resultado.Task is already complete at the final await. The value is the same as
        /// ObtenhaPosicaoAtual's, including null on failure.
        /// </summary>
        public static async Task<Gps> ObtenhaPosicaoAtualAssync()
        {
            TaskCompletionSource<Gps> Resultado = new TaskCompletionSource<Gps>();
            await ObtenhaPosicaoByTaskAssync(Resultado);

            return await Resultado.Task;
        }

        private static async Task ObtenhaPosicaoByTaskAssync(TaskCompletionSource<Gps> Resultado)
        {
            Gps Gps = await ObtenhaPosicaoAtual();
            Resultado.TrySetResult(Gps);
        }

        /// <summary>
        /// Under the lock, a new position is fetched only when the cache is empty or stale;
        /// otherwise the cached Gps is returned. Callers queued behind a fetch see the refreshed
        /// cache once they get in. An exception is passed to TrateExcessao, and the method returns
        /// null.
        /// </summary>
        public static async Task<Gps> ObtenhaPosicaoAtual()
        {
            bool LockAdquirido = await LockSolPosicao.WaitAsync(LockSolPosicaoTimeout);
            try
            {
                if (SolicitaNovaPosicao())
                    UltimoGpsSolicitado = await ObtenhaPosicaoAtualByTask();

                return UltimoGpsSolicitado;
            }
            catch (Exception EX)
            {
                UtilExcessao.TrateExcessao(EX);
            }
            finally
            {
                if (LockAdquirido)
                    LockSolPosicao.Release();
            }
            return null;
        }

        private static bool SolicitaNovaPosicao()
        {
            // Age is measured against UtilData.Now; a position stamped 45 s ago is reused, while
            // one stamped 61 s ago triggers a new fetch.
            return UltimoGpsSolicitado == null || (UltimoGpsSolicitado != null && UtilData.Now().Subtract(UltimoGpsSolicitado.Data).TotalSeconds > 60);
        }

        private static async Task<Gps> ObtenhaPosicaoAtualByTask()
        {
            return await Geolocalizador.ObtenhaGeolocalizador().ObtenhaPosicaoAtualAsync();
        }

        public static void SolicitePosicaoUser(Enumeradores.RazaoSolicitacaoPosicao Razao)
        {
            // The task is discarded, so this returns at once and the request runs in the
            // background.
            SolicitePosicaoUserAssync(Razao).ConfigureAwait(false);
        }

        private static async Task SolicitePosicaoUserAssync(Enumeradores.RazaoSolicitacaoPosicao Razao)
        {
            // A request made while another is running is dropped, not queued. The flag is cleared
            // in finally, so a failed request does not block later ones.
            if (JaEstaSolicitandoPosicao == false)
            {
                try
                {
                    JaEstaSolicitandoPosicao = true;
                    var Gps = await ObtenhaPosicaoAtual();
                    // A null position skips validation, but synchronization below still runs.
                    if (Gps != null)
                        await ProcessePosicaoSafe(Gps, Enumeradores.ContextoValidacaoPosicaoSafe.SolicitacaoDePosicao).ConfigureAwait(false);

                    UtilSync.SincronizeAsync();
                    // Only a request made through the quick GPS button also audits the
                    // environment.
                    if (Razao == Enumeradores.RazaoSolicitacaoPosicao.BotaoGpsRapido)
                    {
                        UtilAmbienteAndroid.AuditeAmbiente();
                    }
                }
                catch (Exception EX)
                {
                    UtilExcessao.TrateExcessao(EX);
                }
                finally
                {
                    JaEstaSolicitandoPosicao = false;
                }
            }
        }

        #region Processamento Seguro
        /// <summary>
        /// Same pattern as LockSolPosicao: one validation at a time, and after a one-minute timeout
        /// the work goes ahead without the lock.
        /// </summary>
        private static readonly TimeSpan LockValidadorGpsSafeTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockValidadorGpsSafe = new SemaphoreSlim(1);

        /// <summary>
        /// A null G does nothing. The SolicitacaoDePosicao context takes the task-only path, which
        /// has a save fallback; any other context takes the tracking path, driven by the
        /// validator's Acao.
        /// </summary>
        public static async Task ProcessePosicaoSafe(Gps G, Enumeradores.ContextoValidacaoPosicaoSafe Contexto)
        {
            bool LockAdquirido = await LockValidadorGpsSafe.WaitAsync(LockValidadorGpsSafeTimeout);
            try
            {
                if (G != null)
                {
                    GpsValidado RetVal = await GerenteDeValidacaoDePosicao.ObtenhaGerente().ValideNovaPosicao(G);
                    if (Contexto == Enumeradores.ContextoValidacaoPosicaoSafe.SolicitacaoDePosicao)
                        ProcessePosicaoSafeBySolicitacao(RetVal);
                    else
                        await ProcessePosicaoSafeByRastreio(RetVal).ConfigureAwait(false);
                }
            }
            catch (Exception EX)
            {
                UtilExcessao.TrateExcessao(EX);
            }
            finally
            {
                if (LockAdquirido)
                    LockValidadorGpsSafe.Release();
            }
        }
        /// <summary>
        /// A null MelhorPosicao means the validator chose no position, so nothing is processed.
        /// Operacao is read when processing runs, so it reflects provider state at that moment.
        /// </summary>
        private static async Task ProcessePosicaoSafeByRastreio(GpsValidado RetVal)
        {
            if (RetVal.MelhorPosicao != null)
            {
                // Actions other than ProcessaApenasTarefas and ProcessaGeral leave the position
                // unprocessed.
                switch (RetVal.Acao)
                {
                    case Enumeradores.AcaoValidacaoPosicao.ProcessaApenasTarefas:
                        UtilGps.ProcesseTarefas(RetVal.MelhorPosicao, UtilGpsAndroid.Operacao);
                        break;
                    case Enumeradores.AcaoValidacaoPosicao.ProcessaGeral:
                        await UtilGps.ProcesseAssync(RetVal.MelhorPosicao, UtilGpsAndroid.Operacao);
                        break;
                }
            }
        }
        /// <summary>
        /// When ProcesseTarefas returns false, the position is saved instead, with true as the
        /// second argument, whereas LocationToGps passes false.
        /// </summary>
        private static void ProcessePosicaoSafeBySolicitacao(GpsValidado RetVal)
        {
            if (RetVal.MelhorPosicao != null)
            {
                var TarefasProcessadas = UtilGps.ProcesseTarefas(RetVal.MelhorPosicao, UtilGpsAndroid.Operacao);
                if (!TarefasProcessadas)
                    UtilGps.SalvePosicao(RetVal.MelhorPosicao, true);
            }
        }
        #endregion

        /// <summary>
        /// The work is posted to the main thread and this method does not wait for it, so the
        /// returned task completes once the work is queued, not when a position has been read.
        /// </summary>
        public static async Task AtualizaDadosGPSStandBy()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // With both providers off, the method returns quietly, without asking for
                    // permission.
                    if (!AreLocationServicesEnabled())
                        return;

                    // Foreground permission is requested only when it is not already granted; a
                    // refusal ends the run.
                    var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();

                    if (status != PermissionStatus.Granted)
                    {
                        status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                        if (status != PermissionStatus.Granted)
                            return;
                    }

                    // From Android 10 (API 29, Q) on, background location permission is also
                    // required, and a refusal ends the run without reading a position.
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
                    {
                        if (status != PermissionStatus.Granted)
                        {
                            status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                        }

                        if (status != PermissionStatus.Granted)
                        {
                            UtilNewRelic.RecordException(new System.Exception($"Permissão de localização não concedida. Usuário: {UtilAmbiente.UserLogado?.CodigoAdm}-{UtilAmbiente.UserLogado?.Codigo}"));
                            return;
                        }

                        var backgroundStatus = await Permissions.CheckStatusAsync<Permissions.LocationAlways>();
                        if (backgroundStatus != PermissionStatus.Granted)
                        {
                            backgroundStatus = await Permissions.RequestAsync<Permissions.LocationAlways>();
                            if (backgroundStatus != PermissionStatus.Granted)
                                return;
                        }
                    }

                    // Asks for the best accuracy and waits at most 10 seconds.
                    Xamarin.Essentials.Location geolocation = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.Best, TimeSpan.FromSeconds(10)));

                    // A null result, a NaN coordinate or exactly (0, 0) counts as invalid. It is
                    // reported to New Relic with the user's codes and not converted.
                    if (geolocation == null || double.IsNaN(geolocation.Latitude) || double.IsNaN(geolocation.Longitude) || (geolocation.Latitude == 0 && geolocation.Longitude == 0))
                    {
                        UtilNewRelic.RecordException(new System.Exception($"A localização não pôde ser obtida ou é inválida. CódigoAdm: {UtilAmbiente.UserLogado?.CodigoAdm} - Código: {UtilAmbiente.UserLogado?.Codigo}"));
                    }
                    else
                    {
                        // The returned Gps is discarded; this call is made for LocationToGps's
                        // caching and publishing, with 500 m as the accepted accuracy.
                        LocationToGps(geolocation, 500);
                    }
                }
                catch (FeatureNotEnabledException EX)
                {
                    UtilExcessao.TrateExcessao(EX);
                }
                catch (PermissionException EX)
                {
                    UtilExcessao.TrateExcessao(EX);
                }
                catch (System.Exception EX)
                {
                    UtilExcessao.TrateExcessao(EX);
                }
            });
        }


        /// <summary>
        /// Unlike the rest of the class this is an instance method. It returns true only when
        /// foreground permission is granted and, from Android 10 on, background permission too; a
        /// refusal or an exception returns false.
        /// </summary>
        public async Task<bool> VerifiquePermissoesDeLocalizacao()
        {
            try
            {
                var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();

                if (status != PermissionStatus.Granted)
                {
                    status = await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                    if (status != PermissionStatus.Granted)
                        return false;
                }

                if (Build.VERSION.SdkInt >= BuildVersionCodes.Q)
                {
                    var backgroundStatus = await Permissions.CheckStatusAsync<Permissions.LocationAlways>();
                    if (backgroundStatus != PermissionStatus.Granted)
                    {
                        backgroundStatus = await Permissions.RequestAsync<Permissions.LocationAlways>();
                        if (backgroundStatus != PermissionStatus.Granted)
                            return false;
                    }
                }

                return true;
            }
            catch (System.Exception EX)
            {
                UtilExcessao.TrateExcessao(EX);
                return false;
            }
        }
        public static bool AreLocationServicesEnabled()
        {
            try
            {
                // The current activity is used instead of UtilApp.Contexto; with no current
                // activity or no LocationManager, the result is false.
                if (!(Platform.CurrentActivity?.GetSystemService(Context.LocationService) is LocationManager locationManager))
                    return false;

                bool isGpsEnabled = locationManager.IsProviderEnabled(LocationManager.GpsProvider);
                bool isNetworkEnabled = locationManager.IsProviderEnabled(LocationManager.NetworkProvider);

                // Either provider being on is enough, so a network-only device counts as enabled.
                return isGpsEnabled || isNetworkEnabled;
            }
            catch (System.Exception x)
            {
                UtilExcessao.TrateExcessao(x);
                return false;
            }
        }
    }
}
