/*
 * Runs the environment audit each time this alarm broadcast arrives, using an async method that
 * OnReceive starts.
 */
using Android.Content;
using System;
using System.Threading;
using System.Threading.Tasks;
using static Android.Icu.Text.IDNA;
using static Enumeradores;

namespace ZalsaTra.Alarmes
{
    [BroadcastReceiver]
    public class BroadcastAlarmeAuditoria : BroadcastReceiver
    {
        static readonly TimeSpan LockRecTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// One-permit semaphore shared by every instance: an audit that starts while another holds
        /// the permit waits for it, for up to LockRecTimeout (one minute).
        /// </summary>
        static readonly SemaphoreSlim LockRec = new SemaphoreSlim(1);

        public override void OnReceive(Context context, Intent intent)
        {
            TrateAlarmeAuditoria();
        }

        private async Task TrateAlarmeAuditoria()
        {
            await LockRec.WaitAsync(LockRecTimeout);
            try
            {
                UtilAmbienteAndroid.AuditeAmbiente();
            }
            finally
            {
                LockRec.Release();
            }

        }

    }
}
