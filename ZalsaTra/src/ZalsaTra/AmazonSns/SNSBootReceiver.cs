/*
 * On boot completion, passes the intent to ServicoSns.Run, which starts that service, then sets
 * OK.
 */
using Android.App;
using Android.Content;

namespace ZalsaTra.AmazonSns
{
    [IntentFilter(new[] { Intent.ActionBootCompleted })]
    public class SNSBootReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            ServicoSns.Run(context, intent);
            SetResult(Result.Ok, null, null);
        }
    }
}
