using Android.App;
using Android.Content;
using Android.OS;

using QuaroTro.Droid.ObjetosAndroid;

namespace ZalsaTra.Servico
{
    /// <summary>
    /// Started by UtilServico with the START_SERVICE action once the app is up: each start runs
    /// the service's start of the environment (alarms and audit), which keeps the alarms set.
    /// </summary>
    [Service(Exported = false)]
    public class BackgroundService : Service
    {
        public const string AcaoIniciar = "ServicesDemo3.action.START_SERVICE";

        public override void OnCreate()
        {
            base.OnCreate();

            // Started from the background (UtilServico's fallback) on Android 8 or later it must go to the
            // foreground, which the flag asks for.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O && VelneviaServico.CriaNotificacaoServicoPrimeiroPlano)
                StartForeground(102, Notificador.Instancia.GetNotificationToService());
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            if (intent?.Action == AcaoIniciar)
                UtilAmbienteAndroid.InicieAmbienteDeServico(Enumeradores.ContextoStartAmbienteAndroid.ViaServico);

            return StartCommandResult.Sticky;
        }
    }
}
