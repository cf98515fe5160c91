/*
 * On device boot, starts the app's service with the ViaBoot context and then reports an Ok result.
 */
using Android.App;
using Android.Content;
using Android.OS;


using CydaTro.Objetos;


namespace ZalsaTra
{
    [BroadcastReceiver]
    [IntentFilter(new string[] { Intent.ActionBootCompleted }, Priority = (int)IntentFilterPriority.HighPriority)]
    public class GerenteReboot : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            UtilServico.ObtenhaUtil().InicieServicoVelnevia(Enumeradores.ContextoStartAmbienteAndroid.ViaBoot);

            SetResult(Result.Ok, null, null);
        }
    }
}
