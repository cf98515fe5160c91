// Stand-in for Xamarin.Forms.Platform.Android's Forms class (the platform part of Xamarin.Forms):
// Forms.Init gives Xamarin.Forms its platform services on this machine, on the host's UI loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public enum AndroidTitleBarVisibility
    {
        Default = 0,
        Never = 1
    }

    public static class Forms
    {
        static readonly List<string> Flags = new List<string>();

        public static bool IsInitialized { get; private set; }

        public static void SetFlags(params string[] flags) => Flags.AddRange(flags);

        public static void Init(Context activity, Bundle bundle)
        {
            if (IsInitialized)
                return;
            Device.SetFlags(Flags);
            Device.PlatformServices = new ServicosDePlataforma();
            DependencyService.Register<ISystemResourcesProvider, RecursosDoSistema>();
            IsInitialized = true;
        }

        public static void SetTitleBarVisibility(Activity activity, AndroidTitleBarVisibility visibility) { }
    }

    /// <summary>Main thread = the host's UI loop; sizes are Android's defaults in dp.</summary>
    sealed class ServicosDePlataforma : IPlatformServices
    {
        public bool IsInvokeRequired => !Hospedeiro.NaThreadDaUi;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Hospedeiro.Poste(action);

        public Ticker CreateTicker() => new RelogioDaUi();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();

        public string GetHash(string input) => string.Concat(SHA256.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

        public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>The sizes Xamarin.Forms uses on Android (Micro 10, Small 14, Default 14/16, Medium 17, Large 22, Body 16, Header 96, Title 24, Subtitle 16, Caption 12).</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return typeof(Button).IsAssignableFrom(targetElementType) || typeof(Label).IsAssignableFrom(targetElementType) ? 14 : 16;
            }
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (var cliente = new HttpClient())
            {
                var resposta = await cliente.GetAsync(uri, cancellationToken);
                resposta.EnsureSuccessStatusCode();
                return await resposta.Content.ReadAsStreamAsync();
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("IsolatedStorage");

        public void OpenUriAction(Uri uri) => Hospedeiro.Avise("Abrir: " + uri);

        /// <summary>The callback runs on the UI loop every interval while it returns true and the app's process lives.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var partida = Hospedeiro.Partida;
            Timer timer = null;
            timer = new Timer(_ => Hospedeiro.Poste(() =>
            {
                if (partida == Hospedeiro.Partida && callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                {
                    lock (Timers)
                        Timers.Remove(timer);
                    timer.Dispose();
                }
            }));
            // A timer nothing refers to can be collected and stop: the running ones are kept here.
            lock (Timers)
                Timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        static readonly HashSet<Timer> Timers = new HashSet<Timer>();

        public void QuitApplication() => Hospedeiro.Avise("O app foi fechado");

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
    }

    /// <summary>Animation frames: a 16 ms beat that signals on the UI loop.</summary>
    sealed class RelogioDaUi : Ticker
    {
        Timer Timer;

        protected override void EnableTimer()
        {
            Timer = new Timer(_ => Hospedeiro.Poste(() => SendSignals()), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            Timer?.Dispose();
            Timer = null;
        }
    }

    sealed class RecursosDoSistema : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
