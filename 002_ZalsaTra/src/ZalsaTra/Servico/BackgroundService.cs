using Android.App;
using Android.Content;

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

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            if (intent?.Action == AcaoIniciar)
                UtilAmbienteAndroid.InicieAmbienteDeServico(Enumeradores.ContextoStartAmbienteAndroid.ViaServico);

            return StartCommandResult.Sticky;
        }
    }
}
