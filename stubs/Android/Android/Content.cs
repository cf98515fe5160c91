// Stand-in for Android.Content of Mono.Android: Context, Intent, receivers, the content resolver.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.OS;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string PowerService = "power";
        public const string TelephonyService = "phone";
        public const string WifiService = "wifi";

        public virtual string PackageName => Hospedeiro.Pacote;
        public virtual Context ApplicationContext => Application.Context;
        public PM.ApplicationInfo ApplicationInfo { get; } = new PM.ApplicationInfo();
        public PM.PackageManager PackageManager { get; } = new PM.PackageManager();
        public Res.Resources Resources { get; } = new Res.Resources();
        public ContentResolver ContentResolver { get; } = new ContentResolver();

        public Java.Lang.Object GetSystemService(string name) => Hospedeiro.Servico(name);

        /// <summary>The app's external files folder: "files" under the data folder, as on a device.</summary>
        public Java.IO.File GetExternalFilesDir(string type)
        {
            var pasta = Path.Combine(Hospedeiro.PastaDados, "externo", "files", type ?? "");
            Directory.CreateDirectory(pasta);
            return new Java.IO.File(pasta);
        }

        public Java.IO.File FilesDir
        {
            get
            {
                var pasta = Path.Combine(Hospedeiro.PastaDados, "files");
                Directory.CreateDirectory(pasta);
                return new Java.IO.File(pasta);
            }
        }

        public virtual void StartActivity(Intent intent) => Hospedeiro.Entregue(intent, this);

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public ComponentName StartService(Intent service) => Hospedeiro.InicieServico(service, this);

        public ComponentName StartForegroundService(Intent service) => Hospedeiro.InicieServico(service, this, true);

        public bool StopService(Intent service) => Hospedeiro.PareServico(service);

        /// <summary>With a null receiver Android answers the sticky broadcast; only the battery's is kept.</summary>
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            if (receiver != null)
                Hospedeiro.Registre(receiver, filter);
            return filter.Acoes.Contains(Intent.ActionBatteryChanged) ? Hospedeiro.Bateria() : null;
        }
    }

    public class ContextWrapper : Context
    {
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
        }

        internal ComponentName(Type tipo) : this(Hospedeiro.Pacote, tipo.FullName) { Tipo = tipo; }

        public string PackageName { get; }
        public string ClassName { get; }
        internal Type Tipo { get; }
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionBatteryChanged = "android.intent.action.BATTERY_CHANGED";
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        internal const string ExtraIntent = "android.intent.extra.INTENT";
        internal const string ExtraTitle = "android.intent.extra.TITLE";

        internal readonly List<string> Categorias = new List<string>();

        public Intent() { }

        public Intent(string action) { Action = action; }

        public Intent(string action, Net.Uri uri) : this(action) { Data = uri; }

        public Intent(Context packageContext, Type type) { SetClass(packageContext, type); }

        public string Action { get; private set; }
        public Net.Uri Data { get; private set; }
        public Bundle Extras { get; private set; }
        internal ComponentName Componente { get; private set; }
        internal string Tipo { get; private set; }
        internal string Pacote { get; private set; }
        internal ActivityFlags Flags { get; private set; }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.Coloque(ExtraIntent, target);
            chooser.Coloque(ExtraTitle, title);
            return chooser;
        }

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetClass(Context packageContext, Type type) { Componente = new ComponentName(type); return this; }
        public Intent SetComponent(ComponentName component) { Componente = component; return this; }
        public Intent SetData(Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { Tipo = type; return this; }
        public Intent SetDataAndType(Net.Uri data, string type) { Data = data; Tipo = type; return this; }
        public Intent SetPackage(string packageName) { Pacote = packageName; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent AddCategory(string category) { Categorias.Add(category); return this; }

        public Intent PutExtra(string name, bool value) => Coloque(name, value);
        public Intent PutExtra(string name, int value) => Coloque(name, value);
        public Intent PutExtra(string name, string value) => Coloque(name, value);
        public Intent PutExtra(string name, string[] value) => Coloque(name, value);

        public string GetStringExtra(string name) => Extras?.GetString(name);
        public IList<string> GetStringArrayListExtra(string name) => Extra(name) as IList<string>;
        public int GetIntExtra(string name, int defaultValue) => Extra(name) is int v ? v : defaultValue;
        public bool GetBooleanExtra(string name, bool defaultValue) => Extra(name) is bool v ? v : defaultValue;

        internal object Extra(string name) => Extras != null && Extras.Valores.TryGetValue(name, out var v) ? v : null;

        internal Intent Coloque(string name, object value)
        {
            Extras = Extras ?? new Bundle();
            Extras.Valores[name] = value;
            return this;
        }

        /// <summary>How the phone shows an intent that leaves the app: action, data and text extras.</summary>
        public override string ToString()
        {
            var partes = new List<string> { Action ?? Componente?.ClassName };
            if (Data != null) partes.Add(Data.ToString());
            if (Extras != null)
                partes.AddRange(Extras.Valores.Select(e => $"{e.Key}={(e.Value is string[] l ? string.Join(";", l) : e.Value)}"));
            return string.Join(" ", partes.Where(p => p != null));
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        internal readonly List<string> Acoes = new List<string>();

        public IntentFilter(string action) { Acoes.Add(action); }
    }

    public enum IntentFilterPriority
    {
        HighPriority = 1000
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);

        /// <summary>Results matter only to an ordered broadcast's sender; none reads them here.</summary>
        public void SetResult(Result code, string data, Bundle extras) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Exported { get; set; }
        public string Permission { get; set; }
    }

    public class ContentResolver : Java.Lang.Object
    {
        /// <summary>There is no content provider on this machine: no row for any uri.</summary>
        public Database.ICursor Query(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            return null;
        }

        public Stream OpenInputStream(Net.Uri uri)
        {
            if (uri?.Scheme != "file")
                throw new FileNotFoundException("No content provider for " + uri);
            return File.OpenRead(uri.Path);
        }
    }

    public static class ContentUris
    {
        public static Net.Uri WithAppendedId(Net.Uri contentUri, long id) => Net.Uri.Parse(contentUri + "/" + id);
    }
}
