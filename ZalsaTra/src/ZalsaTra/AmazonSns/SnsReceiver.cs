/*
 * Receives push message, registration and retry broadcasts, sent only by holders of the C2DM send
 * permission. Each one is handed to ServicoSns.Run, which starts the service under a wake lock.
 */
using Android.App;
using Android.Content;

namespace ZalsaTra.AmazonSns
{
    [BroadcastReceiver(Permission = "com.google.android.c2dm.permission.SEND", Exported = true)]
    [IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" }, Categories = new string[] { "app.velnevia" })]
    [IntentFilter(new[] { "com.google.android.c2dm.intent.REGISTRATION" }, Categories = new string[] { "app.velnevia" })]
    [IntentFilter(new[] { "com.google.android.gcm.intent.RETRY" }, Categories = new string[] { "app.velnevia" })]
    public class SnsReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            ServicoSns.Run(context, intent);
            SetResult(Result.Ok, null, null);
        }
    }
}
