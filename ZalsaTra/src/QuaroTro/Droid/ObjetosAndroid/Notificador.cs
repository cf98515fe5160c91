using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;

namespace QuaroTro.Droid.ObjetosAndroid
{
    /// <summary>
    /// Posts the app's notifications on its own channel and the one the foreground service keeps
    /// while it runs.
    /// </summary>
    public class Notificador
    {
        const string Canal = "velnevia";

        public static Notificador Instancia { get; } = new Notificador();

        NotificationManager Gerenciador => (NotificationManager)UtilApp.Contexto.GetSystemService(Context.NotificationService);

        Notificador()
        {
            // From Android O on, a notification without a channel is not shown.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                Gerenciador.CreateNotificationChannel(new NotificationChannel(Canal, "Velnevia", NotificationImportance.High));
        }

        /// <summary>
        /// The code identifies the notification: a new one with the same code replaces it.
        /// </summary>
        public void Notifique(string titulo, string texto, int codigo, string extra)
        {
            // A tap opens MainActivity with the notification (JSON in extra) under "notificacao".
            var intent = new Intent(UtilApp.Contexto, typeof(MainActivity)).PutExtra("notificacao", extra);
            var toque = PendingIntent.GetActivity(UtilApp.Contexto, codigo, intent, PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable);

            var notificacao = new Notification.Builder(UtilApp.Contexto, Canal)
                .SetContentTitle(titulo)
                .SetContentText(texto)
                .SetSmallIcon(Resource.Drawable.logoahut_preto_24dp)
                .SetAutoCancel(true)
                .SetContentIntent(toque)
                .Build();

            Gerenciador.Notify(codigo, notificacao);
        }

        public Task LimpeTodasNotificacoesVelneviaAsync()
        {
            return Task.Run(() => Gerenciador.CancelAll());
        }

        public Notification GetNotificationToService()
        {
            return new Notification.Builder(UtilApp.Contexto, Canal)
                .SetContentTitle("Velnevia")
                .SetContentText("Sincronizando em segundo plano")
                .SetSmallIcon(Resource.Drawable.logoahut_preto_24dp)
                .SetOngoing(true)
                .Build();
        }
    }
}
