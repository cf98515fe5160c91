/*
 * Bridges the shared permission interface to Android: runtime permissions are checked and
 * requested through the Plugin.Permissions CrossPermissions API, and special permissions are
 * granted on system settings screens. Each settings launcher takes MainActivity.Activity, creates
 * an ActivityResultListener for it, starts a screen with StartActivityForResult and returns the
 * listener's TaskBool, so the caller's result depends on that listener. Notification permission on
 * API 33 and later is requested directly, and its task is the TaskCompletionSource stored on
 * MainActivity.PermissaoNotificacaoTcs, which stays pending until the activity sets a result.
 * Status queries such as battery optimisation and background data read flags from UtilTelefone
 * without prompting, and dialogs are posted to the main thread.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using QuaroTro.Controladores;
using QuaroTro.Droid;
using QuaroTro.Droid.Servico;
using QuaroTro.Droid.UtilAndroid;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using CydaTro.Extensoes;
using QuaroTro.Droid.ObjetosAndroid;
using Xamarin.Essentials;
using Xamarin.Forms;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace QuaroTro.Droid.Controladores
{
    /// <summary>
    /// The class holds no state of its own; every call reads the current activity or application
    /// context at the moment it runs.
    /// </summary>
    public class ControladorPermissoes : IControladorPermissoes
    {
        /// <summary>
        /// The permission argument P is not used; the status comes from type T alone.
        /// </summary>
        public Task<PermissionStatus> StatusPermissao<T>(Permission P) where T : BasePermission, new()
        {
            // The plugin task is returned without awaiting, so any failure surfaces where the
            // caller awaits it.
            return CrossPermissions.Current.CheckPermissionStatusAsync<T>();
        }

        /// <summary>
        /// Returns true at once when the permission is already granted, so no alert or system
        /// dialog is shown in that case.
        /// </summary>
        public async Task<bool> SolicitePermissao<T>(Permission P, string TextoJustificativa) where T : BasePermission, new()
        {
            PermissionStatus statusAtual = await CrossPermissions.Current.CheckPermissionStatusAsync<T>();
            if (statusAtual == PermissionStatus.Granted)
            {
                return true;
            }

            // The justification alert appears only when Android reports that a rationale should be
            // shown, i.e. after an earlier denial without "don't ask again".
            if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(P))
                await UtilDisplayAlert.DisplayAlertOk(TextoJustificativa);

            // The system request starts only after the justification alert's task completes, so
            // the two prompts never overlap. Only Granted maps to true; Denied, Restricted or
            // Unknown all give false.
            statusAtual = await CrossPermissions.Current.RequestPermissionAsync<T>();
            return statusAtual == PermissionStatus.Granted;
        }

        public async Task<bool> PodeNotificarPushAsync()
        {
            // Awaiting a completed task adds no delay; the answer is computed synchronously from
            // UtilTelefone.
            await Task.CompletedTask;
            return UtilTelefone.PodeMostrarNotificacaoPush();
        }

        /// <summary>
        /// Despite its name, this opens the draw-over-other-apps (overlay) settings screen for this
        /// package. The task completes through the activity result listener.
        /// </summary>
        public Task<bool> SolicitePermissaoNotificacaoPush()
        {
            try
            {
                MainActivity mainActivity = MainActivity.Activity;
                // The listener wraps this activity, and its TaskBool is what the caller awaits, so
                // what true or false means comes from that listener.
                ActivityResultListener listener = new ActivityResultListener(mainActivity);
                // Each of these settings screens is started with request code 1, so their results
                // cannot be told apart by code.
                Intent queRodar = new Intent(Settings.ActionManageOverlayPermission);

                // The "package:" URI with this app's name opens the settings page for this app
                // rather than a list of all apps.
                queRodar.SetData(Android.Net.Uri.Parse("package:" + UtilApp.Contexto.PackageName));
                mainActivity.StartActivityForResult(queRodar, 1);

                return listener.TaskBool;
            }
            catch (Exception ex)
            {
                // Errors are logged through TrateExcessao and then rethrown, so callers still see
                // the failure.
                ex.TrateExcessao();
                throw;
            }
        }

        public Task<bool> SolicitePermissaoStorage()
        {
            try
            {
                MainActivity mainActivity = MainActivity.Activity;
                ActivityResultListener listener = new ActivityResultListener(mainActivity);
                // All-files-access screen; the action exists only on Android 11 and later.
                Intent queRodar = new Intent("android.settings.MANAGE_APP_ALL_FILES_ACCESS_PERMISSION");

                queRodar.SetData(Android.Net.Uri.Parse("package:" + UtilApp.Contexto.PackageName));
                mainActivity.StartActivityForResult(queRodar, 1);

                return listener.TaskBool;
            }
            catch (Exception ex)
            {
                ex.TrateExcessao();
                throw;
            }
        }

        public Task<bool> SolicitePermissaoDadosBk()
        {
            try
            {
                MainActivity mainActivity = MainActivity.Activity;
                ActivityResultListener listener = new ActivityResultListener(mainActivity);
                // Opens the screen for data use while in the background, targeted at this package
                // like the other launchers.
                Intent queRodar = new Intent("android.settings.IGNORE_BACKGROUND_DATA_RESTRICTIONS_SETTINGS");

                queRodar.SetData(Android.Net.Uri.Parse("package:" + UtilApp.Contexto.PackageName));
                mainActivity.StartActivityForResult(queRodar, 1);

                return listener.TaskBool;
            }
            catch (Exception ex)
            {
                ex.TrateExcessao();
                throw;
            }
        }

        /// <summary>
        /// A null activity yields false instead of throwing. The null-conditional makes a missing
        /// context produce the URI "package:" with no name.
        /// </summary>
        public Task<bool> AbraTelaDePermissoes()
        {
            try
            {
                MainActivity mainActivity = MainActivity.Activity;

                // Without an activity there is nothing to start the screen from or to listen for
                // its result, so false is returned at once.
                if (mainActivity == null)
                {
                    return Task.FromResult(false);
                }
                
                ActivityResultListener listener = new ActivityResultListener(mainActivity);
                Intent queRodar = new Intent(Settings.ActionApplicationDetailsSettings);

                queRodar.SetData(Android.Net.Uri.Parse("package:" + UtilApp.Contexto?.PackageName));
                mainActivity.StartActivityForResult(queRodar, 1);

                return listener.TaskBool;
            }
            catch (Exception ex)
            {
                ex.TrateExcessao();
                throw;
            }
        }

        public Task<bool> SolicitePermissaoIgnorarOtimizacaoBateria()
        {
            try
            {
                MainActivity mainActivity = MainActivity.Activity;
                ActivityResultListener listener = new ActivityResultListener(mainActivity);
                // Opens the system prompt that asks the user to exempt this package from battery
                // optimisation.
                Intent queRodar = new Intent(Android.Provider.Settings.ActionRequestIgnoreBatteryOptimizations);

                queRodar.SetData(Android.Net.Uri.Parse("package:" + UtilApp.Contexto.PackageName));
                mainActivity.StartActivityForResult(queRodar, 1);

                return listener.TaskBool;
            }
            catch (Exception ex)
            {
                ex.TrateExcessao();
                throw;
            }
        }

        public Task<bool> SolicitePermissaoNotificacaoTeste()
        {
            try
            {
                // Uses the Xamarin.Essentials current activity, so a null or non-MainActivity
                // foreground activity gives false.
                MainActivity mainActivity = Xamarin.Essentials.Platform.CurrentActivity as MainActivity;

                if (mainActivity == null)
                {
                    return Task.FromResult(false);
                }

                // POST_NOTIFICATIONS is a runtime permission from API 33 onward; older versions
                // only check whether notifications are enabled.
                if ((int)Android.OS.Build.VERSION.SdkInt >= 33)
                {
                    // When the permission is already held, the activity is told through
                    // OnPermissaoPushNotificationConcedida(true) and no request is made.
                    if (ContextCompat.CheckSelfPermission(mainActivity, Manifest.Permission.PostNotifications) == Android.Content.PM.Permission.Granted)
                    {
                        mainActivity.OnPermissaoPushNotificationConcedida(true);
                        return Task.FromResult(true);
                    }
                    else
                    {
                        // Verifica se o usuário negou a permissão na solicitação atual
                        if (ActivityCompat.ShouldShowRequestPermissionRationale(mainActivity, Manifest.Permission.PostNotifications))
                        {
                            // Usuário negou a permissão sem "Não perguntar novamente"
                            mainActivity.PermissaoNotificacaoTcs = new TaskCompletionSource<bool>();
                            // Request code 100 is the code under which the permission result
                            // returns to the activity.
                            ActivityCompat.RequestPermissions(mainActivity, new[] { Manifest.Permission.PostNotifications }, 100);
                            // A new TaskCompletionSource is placed on the activity before the
                            // request, and the caller awaits its task, which completes only when a
                            // result is set on it.
                            return mainActivity.PermissaoNotificacaoTcs.Task;
                        }
                        else
                        {
                            // Primeira solicitação ou o usuário escolheu "Não perguntar novamente"
                            mainActivity.PermissaoNotificacaoTcs = new TaskCompletionSource<bool>();
                            // Same request as the rationale branch; the difference is the
                            // follow-up done after the answer arrives.
                            ActivityCompat.RequestPermissions(mainActivity, new[] { Manifest.Permission.PostNotifications }, 100);

                            // The rationale is checked only after the user answers, so the
                            // manual-settings dialog appears only when the permission stays denied.
                            return AguardeRespostaNotificacao(mainActivity, mainActivity.PermissaoNotificacaoTcs.Task);
                        }
                    }
                }
                else
                {
                    // Below API 33 nothing can be requested at runtime, so a disabled app-wide
                    // notification switch yields false together with a prompt toward settings.
                    if (!AreNotificationsEnabled())
                    {
                        // The dialog is queued on the main thread, so false is returned before the
                        // dialog appears.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            ShowNotificationsDisabledDialog();
                        });
                        return Task.FromResult(false);
                    }
                    else
                    {
                        return Task.FromResult(true);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.TrateExcessao();
                throw;
            }
        }

        /// <summary>
        /// Passes the user's answer through unchanged. A denial for which Android no longer reports
        /// a rationale means the system will not ask again, so only then is the user sent toward
        /// manual settings.
        /// </summary>
        private async Task<bool> AguardeRespostaNotificacao(MainActivity mainActivity, Task<bool> tarefa)
        {
            bool concedida = await tarefa;
            if (!concedida && !ActivityCompat.ShouldShowRequestPermissionRationale(mainActivity, Manifest.Permission.PostNotifications))
            {
                MostrarDialogoPermissao();
            }
            return concedida;
        }

        /// <summary>
        /// Reads the app-wide notification switch through the application context, so it works with
        /// no activity in the foreground.
        /// </summary>
        public bool AreNotificationsEnabled()
        {
            var context = Android.App.Application.Context;
            var notificationManagerCompat = NotificationManagerCompat.From(context);
            return notificationManagerCompat.AreNotificationsEnabled();
        }

        public void ShowNotificationsDisabledDialog()
        {
            // Everything inside runs later on the main thread, so the activity is read at display
            // time rather than at call time.
            Device.BeginInvokeOnMainThread(() =>
            {
                var context = MainActivity.Activity;

                // Showing a dialog on a finishing or destroyed activity would throw, so the dialog
                // is skipped.
                if (context == null || context.IsFinishing || context.IsDestroyed)
                {
                    return;
                }

                // The positive button leads to the notification settings; the negative button only
                // closes the dialog.
                var builder = new AlertDialog.Builder(context);
                builder.SetTitle("Notificações desabilitadas");
                builder.SetMessage("As notificações estão desabilitadas para o Velnevia. Por favor, habilite-as nas configurações para receber notificações.");

                builder.SetPositiveButton("Ir para configurações", (senderAlert, args) =>
                {
                    OpenAppNotificationSettings();
                });

                builder.SetNegativeButton("Cancelar", (senderAlert, args) =>
                {
                    // Nada a fazer aqui
                });

                var dialog = builder.Create();
                dialog.Show();
            });
        }

        /// <summary>
        /// Picks the screen by API level, then starts it from the application context, so it can
        /// run without a live activity.
        /// </summary>
        public void OpenAppNotificationSettings()
        {
            var context = Android.App.Application.Context;
            var settingsIntent = new Intent();

            // API 26 and later take the official package extra. API 21 to 25 use the "app_package"
            // and "app_uid" extras. Older versions fall back to the app details screen.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                settingsIntent.SetAction(Android.Provider.Settings.ActionAppNotificationSettings);
                settingsIntent.PutExtra(Android.Provider.Settings.ExtraAppPackage, context.PackageName);
            }
            else if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
            {
                settingsIntent.SetAction(Android.Provider.Settings.ActionAppNotificationSettings);
                settingsIntent.PutExtra("app_package", context.PackageName);
                // On these levels the settings screen identifies the app by both package name and
                // uid, so both extras are sent.
                settingsIntent.PutExtra("app_uid", context.ApplicationInfo.Uid);
            }
            else
            {
                settingsIntent.SetAction(Android.Provider.Settings.ActionApplicationDetailsSettings);
                settingsIntent.AddCategory(Android.Content.Intent.CategoryDefault);
                // The fallback opens the app details page, because this level has no dedicated
                // notification settings action.
                settingsIntent.SetData(Android.Net.Uri.Parse("package:" + context.PackageName));
            }

            // NewTask is required because the application context, not an activity, starts this
            // screen.
            settingsIntent.AddFlags(ActivityFlags.NewTask);
            context.StartActivity(settingsIntent);
        }

        /// <summary>
        /// Shown only from AguardeRespostaNotificacao, after a denial that Android will not ask
        /// about again.
        /// </summary>
        private void MostrarDialogoPermissao()
        {
            try
            {
                // The try covers only the posting of the lambda; an exception thrown inside the
                // lambda, which runs later, is not caught here.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // The dialog is attached to MainActivity.Activity as it stands when the lambda
                    // runs on the main thread.
                    var builder = new AlertDialog.Builder(MainActivity.Activity);
                    builder.SetTitle("Permissão Necessária");
                    builder.SetMessage("Para continuar, você precisa habilitar manualmente a permissão de notificações nas configurações.");
                    builder.SetPositiveButton("Abrir Configurações", (sender, args) =>
                    {
                        AbrirConfiguracoesAplicativo();
                    });

                    builder.SetNegativeButton("Cancelar", (sender, args) =>
                    {
                    });

                    builder.Show();
                });
            }
            catch (Exception ex)
            {
              ex.TrateExcessao();
            }
        }

        public void AbrirConfiguracoesAplicativo()
        {
            try
            {
                // Starts the app details page from the activity. NewTask puts it in its own task,
                // and errors are logged and then rethrown.
                Intent intent = new Intent(Settings.ActionApplicationDetailsSettings);
                intent.AddFlags(ActivityFlags.NewTask);
                // FromParts builds the same "package:<name>" URI that the other methods build by
                // string concatenation.
                Android.Net.Uri uri = Android.Net.Uri.FromParts("package", MainActivity.Activity.PackageName, null);
                intent.SetData(uri);
                MainActivity.Activity.StartActivity(intent);

            }
            catch (Exception ex)
            {
                ex.TrateExcessao();
                throw;
            }
        }

        public async Task<bool> PodeDadosBkAsync()
        {
            // Only reads the cached flag; no settings screen is opened, and the user is not asked.
            await Task.CompletedTask;
            return UtilTelefone.DadosMoveisHabilitadoBackGround;
        }

        public bool IgnoraOtimizacaoDeBateria()
        {
            // Reports the flag as UtilTelefone holds it; SolicitePermissaoIgnorarOtimizacaoBateria
            // is the method that asks the user.
            return UtilTelefone.EstaIgnorandoOtimizacaoDeBateria;
        }

        public bool PermissaoNotificacaoAtivada()
        {
            // Reads the flag from UtilTelefone rather than querying the notification manager as
            // AreNotificationsEnabled does.
            return UtilTelefone.PermissaoNotificacaoAtivada;
        }
    }
}
