using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

using QuaroTro.Controladores;
using QuaroTro.Droid.Controladores;
using QuaroTro.Droid.Servico;
using QuaroTro.Recursos;
using QuaroTro.Services;
using QuaroTro.Util;

using CydaTro.Objetos;

using Newtonsoft.Json;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace QuaroTro.Droid
{
    /// <summary>
    /// The Forms activity. SplashActivity starts it and leaves Fim so the splash can close once the
    /// app is loaded.
    /// </summary>
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Request code of the permission requests made through PeçaPermissaoAsync; 100 is taken
        /// by the notification permission.
        /// </summary>
        const int RequestPermissoes = 200;

        public static Action Fim { get; set; }

        public static MainActivity Activity { get; private set; }

        public TaskCompletionSource<bool> PermissaoNotificacaoTcs { get; set; }

        TaskCompletionSource<bool> PermissaoTcs;

        /// <summary>
        /// Raised with every activity result, for the ActivityResultListener of the screen that
        /// was opened.
        /// </summary>
        public event Action<int, Result, Intent> ResultadoDeAtividade;

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Activity = this;

            await UtilAmbienteAndroid.StartXamarinForms(this, savedInstanceState);

            RegistreServicos();

            // Made again by Android: the screens open in the App still in memory are kept, to be
            // opened again on the new one.
            if (savedInstanceState != null)
                VelneviaNavegacao.CacheViewsToOnCreateAndroid();

            // The App starts the Android environment itself (AmbienteForms.InicieAmbiente ->
            // UtilAmbienteAndroid.InicieAmbienteAndroid), so it is not started here a second time.
            // Opened from a notification, the intent carries it (JSON) under "notificacao".
            var notificacao = Intent?.GetStringExtra("notificacao");
            LoadApplication(string.IsNullOrEmpty(notificacao) ? new App() : new App(JsonConvert.DeserializeObject<NotificacaoMobile>(notificacao)));

            if (savedInstanceState != null)
                VelneviaNavegacao.RelanceViesPosOnCreateAndroid();

            Fim?.Invoke();
        }

        /// <summary>
        /// The Android implementations the Forms code resolves through DependencyService.
        /// </summary>
        internal static void RegistreServicos()
        {
            DependencyService.Register<IControladorDeAmbiente, ControladorDeAmbiente>();
            DependencyService.Register<IControladorDeGps, ControladorDeGps>();
            DependencyService.Register<IControladorDeImagem, ControladorDeImagem>();
            DependencyService.Register<IControladorDeNotificacaoMobile, ControladorDeNotificacaoMobile>();
            DependencyService.Register<IControladorDoAparelho, ControladorDoAparelho>();
            DependencyService.Register<IControladorPermissoes, ControladorPermissoes>();
            DependencyService.Register<IAndroidKillProcess, AndroidKillProcess>();
            DependencyService.Register<IPermissionService, PermissionService>();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            ResultadoDeAtividade?.Invoke(requestCode, resultCode, data);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            bool concedida = grantResults.Length > 0 && Array.TrueForAll(grantResults, g => g == Permission.Granted);

            if (requestCode == 100)
                OnPermissaoPushNotificationConcedida(concedida);
            else if (requestCode == RequestPermissoes)
                PermissaoTcs?.TrySetResult(concedida);
        }

        public void OnPermissaoPushNotificationConcedida(bool concedida)
        {
            PermissaoNotificacaoTcs?.TrySetResult(concedida);
        }

        /// <summary>
        /// Asks the user for the permissions; true when all of them are granted.
        /// </summary>
        public Task<bool> PecaPermissaoAsync(params string[] permissoes)
        {
            PermissaoTcs = new TaskCompletionSource<bool>();
            AndroidX.Core.App.ActivityCompat.RequestPermissions(this, permissoes, RequestPermissoes);
            return PermissaoTcs.Task;
        }
    }
}
