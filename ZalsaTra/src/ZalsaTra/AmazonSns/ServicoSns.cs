/*
 * Intent service that handles push-token registration and incoming remote messages. The receivers
 * call Run, which takes a static semaphore, creates one partial wake lock on first use, acquires
 * it and starts this service with the same intent. OnHandleIntent routes by action. A registration
 * sends the token to the SNS helper. A received message is forwarded for processing only when the
 * user has logged in. The wake lock is then released under the same semaphore. On Android O and
 * later, OnCreate makes the service foreground when the static flag is set.
 */
using Android.App;
using Android.Content;
using Android.OS;
using QuaroTro.Droid.ObjetosAndroid;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static Android.OS.Build;
using static Enumeradores;

namespace ZalsaTra.AmazonSns
{

    [Service(Exported = false), IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class ServicoSns : IntentService
    {
        static readonly TimeSpan LockTimeout = TimeSpan.FromMinutes(1);
        // Guards creation, acquisition and release of the shared wake lock. Run and the cleanup
        // each wait at most LockTimeout for it.
        static readonly SemaphoreSlim Lock = new SemaphoreSlim(1);
        // One wake lock shared by all calls. Android wake locks are reference-counted by default,
        // so each acquire in Run is matched by one release after an intent is handled.
        static PowerManager.WakeLock WaveLock;
        // Read only in OnCreate, so it must be set before the service is created to have an
        // effect.
        public static bool CriaNotificacaoServicoPrimeiroPlano { get; set; }

        public static async Task Run(Context context, Intent intent)
        {
            await Lock.WaitAsync(LockTimeout);
            try
            {
                if (WaveLock == null)
                {
                    PowerManager pm = PowerManager.FromContext(context);
                    WaveLock = pm.NewWakeLock(WakeLockFlags.Partial, "tagservicesns");
                }

                WaveLock.Acquire();
                IniciouByForegroundOrBackGround(context, intent);
            }
            finally
            {
                Lock.Release();
            }
        }
        private static void IniciouByForegroundOrBackGround(Context context, Intent intent)
        {
            // SetClass retargets the received broadcast intent at this service and keeps its
            // action and extras, so OnHandleIntent sees the original action.
            intent.SetClass(context, typeof(ServicoSns));
            UtilServico.ObtenhaUtil().Start(intent);
        }
        protected override void OnHandleIntent(Intent intent)
        {
            OnHandleIntentAsync(intent);
        }

        async Task OnHandleIntentAsync(Intent intent)
        {
            try
            {
                Context context = ApplicationContext;
                if (!string.IsNullOrEmpty(intent.Action))
                {
                    string action = intent.Action;
                    if (action.Equals("com.google.android.c2dm.intent.REGISTRATION"))
                    {
                        ResgistreTokenSns(intent);

                    }
                    else if (action.Equals("com.google.android.c2dm.intent.RECEIVE"))
                    {
                        await TrateMensagemRemotaAsync(intent);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // The catch above swallows all errors, so this release runs whether handling
                // succeeded or failed. The semaphore is released only if WaitAsync obtained it
                // within the timeout.
                bool entrou = await Lock.WaitAsync(LockTimeout);
                if (WaveLock != null)
                {
                    WaveLock.Release();
                }
                if (entrou)
                    Lock.Release();
            }

        }

        async Task TrateMensagemRemotaAsync(Intent intent)
        {
            var ambiente = UtilAmbiente.Ambiente;
            if (ambiente != null && ambiente.EfetuoLogin)
            {
                var msg = MsgFromIntent(intent);
                if (!string.IsNullOrEmpty(msg))
                {
                    var msgs = new List<string>();
                    msgs.Add(msg);
                    await UtilNotificacaoRemota.ProcessaDadosDoServidorAsync(msgs, "SNS");
                }
            }

        }


        private string MsgFromIntent(Intent intent)
        {
            string msg = string.Empty;
            Bundle extras = intent.Extras;
            // The "message" extra takes precedence. When it is empty or missing, "default" is used
            // instead; that may be null, and the caller then skips processing.
            if (!string.IsNullOrEmpty(extras.GetString("message")))
                msg = extras.GetString("message");
            else
                msg = extras.GetString("default");

            return msg;
        }

        private void ResgistreTokenSns(Intent intent)
        {
            string temp = intent.GetStringExtra("registration_id");
            string error = intent.GetStringExtra("error");
            // A non-empty "error" extra means registration failed. It is wrapped in an Exception
            // and logged, and no token is registered.
            if (string.IsNullOrEmpty(error))
                UtilAwsSNS.ObtenhaUtil().ResgistreTokenAsync(temp, "SNS");
            else
                UtilExcessao.TrateExcessao(new Exception(error), false);
        }
        public override void OnCreate()
        {
            StartServicoEmSegundoPlano();
            base.OnCreate();
        }

        private void StartServicoEmSegundoPlano()
        {
            try
            {
                if ((Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.O))
                    if (CriaNotificacaoServicoPrimeiroPlano)
                        base.StartForeground(101, Notificador.Instancia.GetNotificationToService());
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

    }
}
