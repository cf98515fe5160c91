using Android.App;
using Android.Content;
using Android.OS;

using ZalsaTra.Util;

using CydaTro.Objetos;

using Enumeradores = Velnevia.Core.Enumeradores;

namespace ZalsaTra
{
    /// <summary>
    /// Runs after the device finishes booting so the background service restarts without the user
    /// opening the app.
    /// </summary>
    [BroadcastReceiver]
    [IntentFilter(new string[] { Intent.ActionBootCompleted }, Priority = (int)IntentFilterPriority.HighPriority)]
    public class GerenteReboot : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            UtilServico.ObtenhaUtil().InicieServicoVelnevia(Enumeradores.ContextoStartAmbienteAndroid.Reboot);

            SetResult(Result.Ok, null, null);
        }
    }
}
