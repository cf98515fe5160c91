// Stand-in for Android.App of Mono.Android: application, activities, services, alarms, dialogs.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public class Application : ContextWrapper
    {
        static Application _Context;

        /// <summary>The app's context; the host makes it before anything else runs.</summary>
        public static Context Context => _Context ?? (_Context = new Application());
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    public class Activity : ContextWrapper
    {
        internal readonly HashSet<int> PedidosPendentes = new HashSet<int>();

        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed { get; private set; }
        public Content.PM.ScreenOrientation RequestedOrientation { get; set; }
        public Views.View CurrentFocus => null;
        public Views.Window Window { get; } = new Views.Window();

        internal void Crie(Bundle estado) => OnCreate(estado);

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Content.PM.Permission[] grantResults) { }

        internal void EntregueResultado(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        internal void EntreguePermissoes(int requestCode, string[] permissoes, Content.PM.Permission[] resultados) => OnRequestPermissionsResult(requestCode, permissoes, resultados);

        public void RunOnUiThread(Action action) => Hospedeiro.NaUi(action);

        public void StartActivityForResult(Intent intent, int requestCode) => Hospedeiro.Entregue(intent, this, requestCode);

        public void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            Hospedeiro.Termine(this);
            IsDestroyed = true;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Theme { get; set; }
        public Content.PM.LaunchMode LaunchMode { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public int Priority { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    public enum StartCommandResult
    {
        NotSticky = 2,
        Sticky = 1
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2
    }

    public abstract class Service : ContextWrapper
    {
        public virtual void OnCreate() { }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        public virtual void OnDestroy() { }

        public void StopSelf() => Hospedeiro.PareServico(new Intent(this, GetType()));

        internal bool EmPrimeiroPlano { get; private set; }

        /// <summary>A foreground service shows its notification for as long as it runs.</summary>
        public void StartForeground(int id, Notification notification)
        {
            EmPrimeiroPlano = true;
            Hospedeiro.Avise("Notificação: " + notification);
        }
    }

    /// <summary>Each start is handled off the UI thread, one at a time; the service then stops.</summary>
    public abstract class IntentService : Service
    {
        static readonly System.Threading.SemaphoreSlim UmDeCada = new System.Threading.SemaphoreSlim(1);

        protected abstract void OnHandleIntent(Intent intent);

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            System.Threading.Tasks.Task.Run(async () =>
            {
                await UmDeCada.WaitAsync();
                try
                {
                    OnHandleIntent(intent);
                }
                catch (System.Exception ex)
                {
                    Console.Error.WriteLine("Erro no serviço: " + ex);
                }
                finally
                {
                    UmDeCada.Release();
                }
                StopSelf();
            });
            return StartCommandResult.NotSticky;
        }
    }

    public class Notification : Java.Lang.Object
    {
        Notification() { }

        internal string Titulo { get; private set; }
        internal string Texto { get; private set; }
        internal PendingIntent Toque { get; private set; }
        internal bool SomeNoToque { get; private set; }

        public override string ToString() => string.IsNullOrEmpty(Texto) ? Titulo : $"{Titulo}: {Texto}";

        public class Builder
        {
            readonly Notification Notificacao = new Notification();

            public Builder(Context context, string channelId) { }

            public Builder SetContentTitle(string title) { Notificacao.Titulo = title; return this; }
            public Builder SetContentText(string text) { Notificacao.Texto = text; return this; }
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetAutoCancel(bool autoCancel) { Notificacao.SomeNoToque = autoCancel; return this; }
            public Builder SetContentIntent(PendingIntent intent) { Notificacao.Toque = intent; return this; }
            public Builder SetOngoing(bool ongoing) => this;

            public Notification Build() => Notificacao;
        }
    }

    public enum NotificationImportance
    {
        Low = 2,
        Default = 3,
        High = 4
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; }

        public string Id { get; }
    }

    /// <summary>Each notification posted is handed to the phone; the ones it has shown stay shown.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        public void CreateNotificationChannel(NotificationChannel channel) { }

        public void Notify(int id, Notification notification)
        {
            Hospedeiro.Mostre(id, notification);
            Hospedeiro.Avise("Notificação: " + notification);
        }

        public void CancelAll() => Hospedeiro.Mostre(null, null);
    }

    [Flags]
    public enum PendingIntentFlags
    {
        CancelCurrent = 0x10000000,
        UpdateCurrent = 0x08000000,
        Immutable = 0x04000000,
        Mutable = 0x02000000
    }

    public class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Context context, int requestCode, Intent intent, bool ehAtividade)
        {
            Contexto = context;
            Codigo = requestCode;
            Intent = intent;
            EhAtividade = ehAtividade;
        }

        internal Context Contexto { get; }
        internal int Codigo { get; }
        internal Intent Intent { get; }
        internal bool EhAtividade { get; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, requestCode, intent, true);

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(context, requestCode, intent, false);

        /// <summary>Two pending intents are the same when kind, request code, action and target class agree.</summary>
        internal string Chave => $"{EhAtividade}|{Codigo}|{Intent?.Action}|{Intent?.Componente?.ClassName}";

        internal void Envie()
        {
            if (EhAtividade)
                Hospedeiro.Entregue(Intent, Contexto);
            else
                Hospedeiro.Difunda(Intent, Contexto);
        }
    }

    public enum AlarmType
    {
        RtcWakeup = 0,
        Rtc = 1
    }

    public class AlarmManager : Java.Lang.Object
    {
        public class AlarmClockInfo : Java.Lang.Object
        {
            public AlarmClockInfo(long triggerTime, PendingIntent showIntent) { TriggerTime = triggerTime; }

            internal long TriggerTime { get; }
        }

        /// <summary>An alarm replaces one set before with the same pending intent.</summary>
        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation) => Hospedeiro.Agende(triggerAtMillis, operation);

        public void SetAlarmClock(AlarmClockInfo info, PendingIntent operation) => Hospedeiro.Agende(info.TriggerTime, operation);

        /// <summary>Removes the alarm set with the same pending intent, if any.</summary>
        public void Cancel(PendingIntent operation) => Hospedeiro.Cancele(operation);
    }

    public class Dialog : Java.Lang.Object
    {
        internal Action Mostre;

        public void Show() => Mostre?.Invoke();
    }

    public class AlertDialog : Dialog
    {
        public class Builder
        {
            string Titulo, Mensagem, Positivo, Negativo;
            EventHandler<DialogClickEventArgs> AoPositivo, AoNegativo;

            public Builder(Context context) { }

            public Builder SetTitle(string title) { Titulo = title; return this; }
            public Builder SetMessage(string message) { Mensagem = message; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { Positivo = text; AoPositivo = handler; return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { Negativo = text; AoNegativo = handler; return this; }

            /// <summary>The dialog goes to the phone as a Forms alert; the button pressed runs its handler.</summary>
            public AlertDialog Create()
            {
                var dialogo = new AlertDialog();
                dialogo.Mostre = () => Hospedeiro.Pergunte(Titulo, Mensagem, Positivo, Negativo, positivo =>
                {
                    if (positivo)
                        AoPositivo?.Invoke(dialogo, new DialogClickEventArgs(-1));
                    else
                        AoNegativo?.Invoke(dialogo, new DialogClickEventArgs(-2));
                });
                return dialogo;
            }

            public AlertDialog Show()
            {
                var dialogo = Create();
                dialogo.Show();
                return dialogo;
            }
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }

        public int Which { get; }
    }
}
