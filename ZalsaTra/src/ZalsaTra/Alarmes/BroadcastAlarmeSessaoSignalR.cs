using Android.Content;
using CydaTro.SignalR;
using System;

namespace ZalsaTra.Alarmes
{
    /// <summary>
    /// SignalR session alarm: a connected hub has its session validated (and made again when the
    /// server no longer has it), a fallen one connects again; the next check is ten minutes on.
    /// </summary>
    [BroadcastReceiver]
    public class BroadcastAlarmeSessaoSignalR : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                // Not awaited: the check runs on while the receiver returns.
                if (SignalRCliente.SignalR.Conectado)
                    SignalRCliente.ValideSessaoAsync(true);
                else
                    SignalRCliente.ConecteAsync();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                UtilAlarme.ConfigureAlarme(Enumeradores.AlarmesAndroid.SessaoSignalR);
            }
        }
    }
}
