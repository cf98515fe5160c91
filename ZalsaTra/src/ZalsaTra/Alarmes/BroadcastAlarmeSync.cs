using Android.Content;
using System;

namespace ZalsaTra.Alarmes
{
    /// <summary>
    /// Sync alarm: starts a sync and schedules the next one five minutes on.
    /// </summary>
    [BroadcastReceiver]
    public class BroadcastAlarmeSync : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                // Not awaited: the sync runs on while the receiver returns.
                UtilSync.SincronizeAsync("BroadcastAlarmeSync");
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                UtilAlarme.ConfigureAlarme(Enumeradores.AlarmesAndroid.Sync);
            }
        }
    }
}
