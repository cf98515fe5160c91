// Stand-in for the AndroidX bindings (Xamarin.AndroidX.Core, .LocalBroadcastManager) that ZalsaTra calls:
// every permission is granted on this phone and no drawable is packaged.
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => false;

        /// <summary>The user grants them; the result reaches the activity on the UI loop.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            var resultados = new Permission[permissions.Length];
            Android.Hospedeiro.Poste(() => activity.EntreguePermissoes(requestCode, permissions, resultados));
        }
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        public bool AreNotificationsEnabled() => true;
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) => Permission.Granted;

        public static Drawable GetDrawable(Context context, int id) => null;
    }
}

namespace AndroidX.LocalBroadcastManager.Content
{
    public class LocalBroadcastManager : Java.Lang.Object
    {
        static readonly LocalBroadcastManager Instancia = new LocalBroadcastManager();

        public static LocalBroadcastManager GetInstance(Context context) => Instancia;

        public void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => Android.Hospedeiro.Registre(receiver, filter);
    }
}
