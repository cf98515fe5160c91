/*
 * Fetches one device position for a caller, waiting at most a set time. ObtenhaPosicaoAtualAsync
 * stores the timeout (15000 ms by default), registers this object as listener on the GPS and
 * network providers and starts a timer. OnLocationChanged keeps every fix not marked low
 * precision. A fix within 250, the timer or any failure calls FinalizeSolicitacao, which stops
 * listening and completes the result with the best stored fix, or null if none was kept. The
 * result source is created once per instance, so each instance answers one request, and
 * ObtenhaGeolocalizador hands out a new instance each time. Start and TrateItemGpsPermissao fill
 * itensGps with permission and GPS status rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Locations;
using Android.OS;
using Android.Runtime;

using QuaroTro.Telas.Models;


using CydaTro.Objetos;

using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

using Xamarin.Forms;

using QuaroTro.Controladores;
using QuaroTro.Util;


namespace ZalsaTra
{
    public class Geolocalizador : BroadcastReceiver, ILocationListener
    {
        static readonly TimeSpan LockPosicaoTimeout = TimeSpan.FromMinutes(1);
        static readonly SemaphoreSlim LockPosicao = new SemaphoreSlim(1);

        private LocationManager LocationAndroid { get; set; }

        private System.Timers.Timer TimerWait { get; set; }

        /// <summary>
        /// Holds every fix not marked low precision, and ObtenhaMelhorPosicao picks from it when
        /// the request ends.
        /// </summary>
        private List<Gps> ListaPosicoesAcumuladas { get; set; }

        /// <summary>
        /// Rows for a GPS diagnostics list, and it must be set before Start runs, since Start
        /// clears it first.
        /// </summary>
        public ObservableCollection<CelulaGenericaViewModel> itensGps { get; set; }

        /// <summary>
        /// Completed through TrySetResult in FinalizeSolicitacao, and later attempts leave the
        /// first result in place, so an instance yields a single position.
        /// </summary>
        TaskCompletionSource<Gps> Resultado = new TaskCompletionSource<Gps>();

        private int? TempoEspera { get; set; }

        public Geolocalizador()
        {
            Resultado = new TaskCompletionSource<Gps>();
            ListaPosicoesAcumuladas = new List<Gps>();
        }

        public static Geolocalizador ObtenhaGeolocalizador()
        {
            return new Geolocalizador();
        }

        public async Task<Gps> ObtenhaPosicaoAtualAsync(int? TempoEspera = null)
        {
            // InicieTimer reads this value, so it has to be set before ObtenhaPosicaoAsync runs.
            this.TempoEspera = TempoEspera ?? 15000;

            await ObtenhaPosicaoAsync();

            // Awaiting the source rather than the setup keeps the caller waiting until a good fix,
            // the timeout or an error completes it, possibly with null.
            return await Resultado.Task;
        }

        private async Task ObtenhaPosicaoAsync()
        {
            try
            {
                // With GPS reported inactive the request ends at once, and because no fix was
                // stored the result is null.
                if (UtilGpsAndroid.Operacao != Enumeradores.OperacaoGps.Inativo)
                {
                    LocationAndroid = (LocationManager)UtilApp.Contexto.GetSystemService(Context.LocationService);

                    bool GpsProviderOk = LocationAndroid.IsProviderEnabled(LocationManager.GpsProvider);
                    bool NetProviderOk = LocationAndroid.IsProviderEnabled(LocationManager.NetworkProvider);
                    bool GpsAutorizado = await UtilPermissao.Instancia.Pode<LocationPermission>(Permission.Location);

                    // TrateItemGpsPermissao is async void and not awaited, so the re-check right
                    // after it does not wait for the user's answer.
                    if (!GpsAutorizado)
                    {
                        TrateItemGpsPermissao();
                        GpsAutorizado = await UtilPermissao.Instancia.Pode<LocationPermission>(Permission.Location);
                    }

                    // Both providers report to this same listener on the main looper, with zero
                    // minimum time and distance, so fixes arrive as often as each provider
                    // delivers them.
                    if (GpsProviderOk && GpsAutorizado) LocationAndroid.RequestLocationUpdates(LocationManager.GpsProvider, 0, 0, this, Looper.MainLooper);
                    if (NetProviderOk && GpsAutorizado) LocationAndroid.RequestLocationUpdates(LocationManager.NetworkProvider, 0, 0, this, Looper.MainLooper);

                    // Without an enabled provider or permission no fix can come, so the request
                    // ends now instead of waiting for the timer.
                    if ((GpsProviderOk || NetProviderOk) && GpsAutorizado)
                        InicieTimer();

                    else    
                       FinalizeSolicitacao();
                }
                else
                    FinalizeSolicitacao();
            }
            catch (Exception exc)
            {
                UtilExcessao.TrateExcessao(exc, false);

                // A failure still completes the result, so the awaiting caller is not left
                // waiting.
                FinalizeSolicitacao();
            }
        }

        private async void TrateItemGpsPermissao()
        {
            try
            {
                PermissionStatus Status = await UtilPermissao.Instancia.ObtenhaStatusPermissao<LocationPermission>(Permission.Location);

                // Only a Denied status leads to the prompt, and any other status leaves the
                // permission as it is.
                if (Status == PermissionStatus.Denied)
                {
                    bool Configurou = await UtilPermissao.Instancia.SolicitePermissao<LocationPermission>(Permission.Location, "O Velnevia precisa de acesso a sua localização");

                    // If the prompt does not grant access, the permissions screen is opened so the
                    // user can change it there.
                    if (!Configurou)
                        await DependencyService.Get<IControladorPermissoes>().AbraTelaDePermissoes();

                    // Rebuilds the diagnostic rows so they show the permission state after the
                    // prompt.
                    Start();
                }
            }
            catch (Exception exc)
            {
                UtilExcessao.TrateExcessao(exc, false);
            }
        }

        private async void Start()
        {
            try
            {
                await itensGps.ClearSafeAsync();

                bool GpsPermitido = await UtilPermissao.Instancia.Pode<LocationPermission>(Permission.Location);
                string StatusPermissao = GpsPermitido ? "Permitido" : "Não permitido";
                Enumeradores.IndicadorCellView IndicadorPermissao = GpsPermitido ? Enumeradores.IndicadorCellView.Sucesso : Enumeradores.IndicadorCellView.Erro;      
                // The order values 1 and 2 put the permission row before the status row.
                CelulaGenericaViewModel ItemPermissao = UtilCelula.Instancia.CrieCelulaGenerica("", "Permissão do GPS", StatusPermissao, 1, IndicadorPermissao);

                string Status = "";
                var Indicador = Enumeradores.IndicadorCellView.Normal;
                // Only high precision counts as success, while low precision and inactive both
                // show as errors. A mode not listed leaves an empty status with the Normal
                // indicator.
                switch (GpsForms.Instancia.GpsOperacao)
                {
                    case Enumeradores.OperacaoGps.AltaPrecisao:
                        Status = "Ativo";
                        Indicador = Enumeradores.IndicadorCellView.Sucesso;
                        break;
                    case Enumeradores.OperacaoGps.BaixaPrecisao:
                        Status = "Ativo em baixa precisão";
                        Indicador = Enumeradores.IndicadorCellView.Erro;
                        break;
                    case Enumeradores.OperacaoGps.Inativo:
                        Status = "Inativo";
                        Indicador = Enumeradores.IndicadorCellView.Erro;
                        break;
                }

                CelulaGenericaViewModel ItemStatus = UtilCelula.Instancia.CrieCelulaGenerica("", "Status", Status, 2, Indicador);
                itensGps.AddRange(new[] { ItemPermissao, ItemStatus });
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        private void InicieTimer()
        {
            try
            {
                // TempoEspera must already hold a value, and with the default the timer fires
                // after 15 seconds.
                TimerWait = new System.Timers.Timer(TempoEspera.Value);
                TimerWait.Elapsed -= TimerWait_Elapsed;
                // AutoReset is on by default, so Elapsed can repeat until FinalizeTimer disposes
                // the timer, and TrySetResult keeps any repeat from changing the result.
                TimerWait.Elapsed += TimerWait_Elapsed;
                TimerWait.Start();
            }
            catch (ObjectDisposedException) { }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
            }
        }

        private void TimerWait_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            FinalizeSolicitacao();
        }

        private void FinalizeTimer()
        {
            // Disposing and clearing the field makes a second call do nothing.
            if (TimerWait != null)
            {
                TimerWait.Stop();
                TimerWait.Dispose();
                TimerWait = null;
            }
        }

        private void FinalizeEscuta()
        {
            try
            {
                if (LocationAndroid != null)
                {
                    // One call stops both providers, since both were registered with this
                    // listener.
                    LocationAndroid.RemoveUpdates(this);
                }
            }
            catch { }
        }

        private void FinalizeSolicitacao()
        {
            try
            {
                // Listening and the timer stop before the best fix is chosen, so neither keeps
                // feeding a request that is ending.
                FinalizeEscuta();

                FinalizeTimer();

                Gps gps = ObtenhaMelhorPosicao();

                // TrySetResult lets the timer, a good fix and the error path all reach here
                // without throwing once a result is already set.
                Resultado.TrySetResult(gps);
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
            }
        }

        private Gps ObtenhaMelhorPosicao()
        {
            // For example, fixes with accuracy 400 and 300 are sorted with the precision comparer
            // and its first element is returned, while an empty list returns null.
            if (ListaPosicoesAcumuladas.Count > 0)
            {
                ListaPosicoesAcumuladas.Sort(new UtilOrdenacao.OrdenaPosicaoByPrecisao());

                Gps PosicaoRetorno = ListaPosicoesAcumuladas[0];

                return PosicaoRetorno;
            }
            else
                return null;
        }

        /// <summary>
        /// Updates from both providers are serialized by a static semaphore shared by all
        /// instances. WaitAsync gives up after one minute and returns false; the code then still
        /// enters, but releases only a lock it holds.
        /// </summary>
        public async void OnLocationChanged(Location location)
        {
            bool LockAdquirido = await LockPosicao.WaitAsync(LockPosicaoTimeout);

            try
            {
                // LocationToGps receives 250 along with the fix, and any result it marks
                // BaixaPrecisao is dropped.
                Gps Gps = UtilGpsAndroid.LocationToGps(location, 250);

                if (!Gps.BaixaPrecisao)
                {
                    ListaPosicoesAcumuladas.Add(Gps);

                    // A fix with accuracy 120 ends the request at once, while 400 is only stored
                    // and waits for a better fix or the timer.
                    if (Gps.Precisao <= 250)
                        FinalizeSolicitacao();
                }
            }
            finally
            {
                if (LockAdquirido)
                    LockPosicao.Release();
            }
        }

        /// <summary>
        /// Provider changes are not tracked here, and the timer still ends the request.
        /// </summary>
        public void OnProviderDisabled(string provider)
        {

        }

        public void OnProviderEnabled(string provider)
        {

        }

        public override void OnReceive(Context context, Intent intent)
        {

        }

        public void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras)
        {

        }
    }
}
