/*
 * Receives alarm broadcasts and handles each one by reading an integer "key" extra and fetching
 * the matching mobile notification from ServicoDeNotificacaoMobile. The notification is shown
 * through Notificador when its Notifica flag is set. Once a notification is found, it is marked
 * processed whether or not it was shown. A static one-permit semaphore serializes handling across
 * broadcasts.
 */
using Android.Content;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using CydaTro.Servicos;
using QuaroTro.Droid.ObjetosAndroid;

namespace QuaroTro.Droid.Alarmes
{
    [BroadcastReceiver]
    public class BroadcastAlarmeNotificacaoMobile : BroadcastReceiver
    {

        /// <summary>
        /// Maximum time TrateReceive waits for Lock.
        /// </summary>
        private static readonly TimeSpan LockTimeout = TimeSpan.FromMinutes(1);
        private static readonly System.Threading.SemaphoreSlim Lock = new System.Threading.SemaphoreSlim(1);

        public static BroadcastAlarmeNotificacaoMobile Instancia
        {
            get
            {
                return new BroadcastAlarmeNotificacaoMobile();
            }
        }

        public override void OnReceive(Context context, Intent intent)
        {

            // The task is not awaited, so OnReceive returns before handling finishes; exceptions
            // are caught and logged inside TrateReceive.
            TrateReceive(intent);

        }

        private async Task TrateReceive(Intent intent)
        {

            await Lock.WaitAsync(LockTimeout);

            try
            {

                if (intent != null)
                {

                    int Key = intent.GetIntExtra("key", 0);

                    // A missing extra reads as 0, so intents without a positive key are ignored.
                    if (Key > 0)
                    {

                        var Not = ServicoDeNotificacaoMobile.Instancia.ObtenhaNotificacao(Key);

                        if (Not != null)
                            ProcesseNotificacao(Not);

                    }

                }

            }
            catch (System.Exception ex)
            {

                UtilExcessao.TrateExcessao(ex);

            }
            finally
            {

                Lock.Release();

            }

        }

        public void ProcesseNotificacao(CydaTro.Objetos.NotificacaoMobile Not)
        {

            try
            {

                if (Not.Notifica)
                    QuaroTro.Droid.ObjetosAndroid.Notificador.Instancia.Notifique(Not.Titulo, Not.Texto, Not.Codigo, Newtonsoft.Json.JsonConvert.SerializeObject(Not));

            }
            finally
            {

                // Runs in finally, so the notification is marked processed even if showing it
                // throws; the exception still reaches TrateReceive's catch.
                ServicoDeNotificacaoMobile.Instancia.AtualizeNotificacaoProcessada(Not.Codigo);

            }

        }



    }
}
