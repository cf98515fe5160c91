using Android.App;
using Android.Content;
using Android.OS;

using QuaroTro.Droid.ObjetosAndroid;

namespace ZalsaTra.Servico
{
    /// <summary>
    /// The app's long-running service. Started from the background on Android 8 or later it must
    /// go to the foreground, which the flag asks for.
    /// </summary>
    [Service(Exported = false)]
    public class VelneviaServico : Service
    {
        public static bool CriaNotificacaoServicoPrimeiroPlano { get; set; }

        public override void OnCreate()
        {
            base.OnCreate();

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O && CriaNotificacaoServicoPrimeiroPlano)
                StartForeground(102, Notificador.Instancia.GetNotificationToService());

            UtilAmbienteAndroid.InicieAmbienteDeServico(Enumeradores.ContextoStartAmbienteAndroid.ViaServico);
        }
    }
}
