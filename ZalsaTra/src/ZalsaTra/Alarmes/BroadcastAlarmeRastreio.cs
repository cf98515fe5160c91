using Android.Content;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZalsaTra.Alarmes
{
    /// <summary>
    /// Tracking alarm: takes a position, runs it through the tracking validation and schedules the
    /// next alarm, since alarms fire once.
    /// </summary>
    [BroadcastReceiver]
    public class BroadcastAlarmeRastreio : BroadcastReceiver
    {
        static readonly TimeSpan LockRecTimeout = TimeSpan.FromMinutes(1);
        static readonly SemaphoreSlim LockRec = new SemaphoreSlim(1);

        public override void OnReceive(Context context, Intent intent)
        {
            TrateAlarmeRastreio();
        }

        private async Task TrateAlarmeRastreio()
        {
            await LockRec.WaitAsync(LockRecTimeout);
            try
            {
                var Gps = await UtilGpsAndroid.ObtenhaPosicaoAtual();
                if (Gps != null)
                    await UtilGpsAndroid.ProcessePosicaoSafe(Gps, Enumeradores.ContextoValidacaoPosicaoSafe.Rastreio);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                UtilAlarme.ConfigureAlarmeRastreio();
                LockRec.Release();
            }
        }
    }
}
