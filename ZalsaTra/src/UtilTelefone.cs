/*
 * Exposes Android device and phone state as static read-only properties and helpers. Covered areas
 * are battery level, charger and power modes, notification and overlay permissions, network and
 * carrier, device identity and memory, plus launching the dialer, email and system settings
 * screens. Most members wrap platform calls in try/catch and return a fixed fallback value on
 * failure, so callers never see those exceptions. ConexaoInternet combines the two private network
 * probes, checking Wi-Fi before mobile data. The settings-opening methods share AbraConfiguracao,
 * which targets this app's own package.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Telephony;
using Android.Views.InputMethods;
using AndroidX.Core.Content;
using CydaTro.Objetos;
using static Enumeradores;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using QuaroTro.Droid;
using CydaTro;

public class UtilTelefone
{
    public static int NivelBateria
    {
        get
        {
            try
            {
                // Registering a null receiver for the sticky battery broadcast returns the last
                // battery intent without subscribing. For example, level 37 and scale 50 give
                // Floor(3700 / 50) = 74; any exception, including a null intent, yields -1.
                var filter = new IntentFilter(Intent.ActionBatteryChanged);
                var battery = UtilApp.Contexto.RegisterReceiver(null, filter);
                var level = battery.GetIntExtra(BatteryManager.ExtraLevel, -1);
                var scale = battery.GetIntExtra(BatteryManager.ExtraScale, -1);

                return (int)Math.Floor(level * 100D / scale);
            }
            catch { }

            return -1;
        }
    }

    public static bool EstaEmModoDeEconomiaDeBateria
    {
        get
        {
            try
            {
                PowerManager pm = (PowerManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.PowerService);

                // System.Version comparison treats 6.0 and older as a fixed answer; a version with
                // a build part, such as 6.0.1, compares greater than 6.0 and reaches the
                // PowerManager check.
                if (Xamarin.Essentials.DeviceInfo.Version <= new Version(6, 0))
                    return true;

                return pm.IsPowerSaveMode;
            }
            catch { }
            return false;
        }
    }

    public static bool EstaIgnorandoOtimizacaoDeBateria
    {
        get
        {
            try
            {
                PowerManager pm = (PowerManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.PowerService);

                // On 6.0 or older, and on any exception below, the property reports that
                // optimizations are ignored.
                if (Xamarin.Essentials.DeviceInfo.Version <= new Version(6, 0))
                    return true;

                var packageName = UtilApp.Contexto.PackageName;
                return pm.IsIgnoringBatteryOptimizations(packageName);
            }
            catch { }

            return true;
        }
    }

    public static bool PermissaoNotificacaoAtivada
    {
        get
        {
            try
            {
                // POST_NOTIFICATIONS is a runtime permission only from API 33 (Tiramisu); older
                // releases always report it as enabled.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu)
                {
                    var permissao = ContextCompat.CheckSelfPermission(Android.App.Application.Context, "android.permission.POST_NOTIFICATIONS");
                    return permissao == Android.Content.PM.Permission.Granted;
                }
                else
                {
                    return true;
                }
            }
            catch { }
            return true;
        }
    }

    public static string Operadora
    {
        get
        {
            try
            {
                // Returns the registered network operator's display name, or empty text if the
                // service call throws.
                TelephonyManager manager = (TelephonyManager)UtilApp.Contexto.GetSystemService(Android.Content.Context.TelephonyService);

                return manager.NetworkOperatorName;
            }
            catch { }
            return string.Empty;
        }
    }

    public static string NumeroTelefone
    {
        get
        {
            return string.Empty;
        }
    }

    public static string RedeDadosMoveis
    {
        get
        {
            return string.Empty;
        }
    }

    public static bool Ligue(Android.App.Activity Tela, string Numero)
    {
        try
        {
            // The number is inserted as given, e.g. "5551234" becomes "tel:5551234". ActionDial
            // opens the dialer prefilled rather than placing the call, and true only means
            // StartActivity did not throw.
            var uri = Android.Net.Uri.Parse(string.Format("tel:{0}", Numero));
            var intent = new Intent(Intent.ActionDial, uri);

            Tela.StartActivity(intent);

            return true;
        }
        catch { }
        return false;
    }

    public static void EnvieEmail(Android.App.Activity Tela, string Email)
    {
        try
        {
            Intent email = new Intent(Intent.ActionSend);
            email.PutExtra(Intent.ExtraEmail, new string[] { Email });
            email.PutExtra(Intent.ExtraSubject, "");
            email.PutExtra(Intent.ExtraText, "");
            // The message/rfc822 type narrows the chooser to email-capable apps; failures are
            // swallowed and nothing is returned.
            email.SetType("message/rfc822");

            Tela.StartActivity(email);
        }
        catch { }
    }

    public static InfoConexaoInternetApp ConexaoInternet
    {
        get
        {
            try
            {
                // Both probes run before either result is checked, and Wi-Fi wins when both
                // succeed. "Nenhum" means neither probe found a connection, while "Desconhecido"
                // means a probe threw, for example from the Wi-Fi lookup.
                var con = ValideConexaoWifi();
                var dados = ValideConexaoDadosMoveis();

                if (con != null)
                    return con;

                if (dados != null)
                    return dados;

                return new InfoConexaoInternetApp(ProvedorInternetApp.Nenhum, "");
            }
            catch { }

            return new InfoConexaoInternetApp(ProvedorInternetApp.Desconhecido, "");
        }
    }

    public static CarregadorApp TipoCarregador
    {
        get
        {
            try
            {
                using (var filter = new IntentFilter(Intent.ActionBatteryChanged))
                {
                    using (Intent batteryStatus = Android.App.Application.Context.RegisterReceiver(null, filter))
                    {
                        // Missing extras default to -1, which matches no plug type and so counts
                        // as not charging.
                        int status = batteryStatus.GetIntExtra(BatteryManager.ExtraStatus, -1);
                        bool carregando = status == (int)BatteryStatus.Charging || status == (int)BatteryStatus.Full;

                        int chargePlug = batteryStatus.GetIntExtra(BatteryManager.ExtraPlugged, -1);
                        bool usbCharge = chargePlug == (int)BatteryPlugged.Usb;
                        bool acCharge = chargePlug == (int)BatteryPlugged.Ac;
                        bool wireless = false;
#pragma warning disable
                        if (chargePlug == (int)BatteryPlugged.Wireless)
                            wireless = true;
#pragma warning restore
                        // Charging is decided solely from the plug type, and the checks below
                        // return the first match in the order USB, AC, wireless.
                        carregando = usbCharge || acCharge || wireless;

                        if (!carregando)
                            return CarregadorApp.NaoEstaCarregando;

                        if (usbCharge)
                            return CarregadorApp.CarregandoViaUsb;

                        if (acCharge)
                            return CarregadorApp.CarregandoViaCaboForca;

                        if (wireless)
                            return CarregadorApp.CarregandoViaWireless;

                        return CarregadorApp.Outros;
                    }
                }
            }
            catch { }
            return CarregadorApp.Outros;
        }
    }

    static InfoConexaoInternetApp ValideConexaoDadosMoveis()
    {
        // The message joins the operator name and RedeDadosMoveis with a hyphen; since the latter
        // returns empty text, an operator "Op" gives "Op-".
        if (!string.IsNullOrEmpty(UtilTelefone.Operadora))
        {
            string msg = string.Format("{0}-{1}", UtilTelefone.Operadora, UtilTelefone.RedeDadosMoveis);

            return new InfoConexaoInternetApp(ProvedorInternetApp.DadosMoveis, msg);
        }
        return null;
    }

    static InfoConexaoInternetApp ValideConexaoWifi()
    {
        var wifiManager = (Android.Net.Wifi.WifiManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.WifiService);

        if (wifiManager != null)
        {
            // An SSID containing "<unknown ssid>" means no Wi-Fi connection. Otherwise quotes
            // become spaces and the ends are trimmed, so "\"Casa\"" yields "Casa". Exceptions here
            // propagate to ConexaoInternet.
            string ssid = wifiManager.ConnectionInfo.SSID;

            if (!ssid.Contains("<unknown ssid>"))
            {
                return new InfoConexaoInternetApp(ProvedorInternetApp.Wifi, ssid.Replace("\"", " ").Trim());
            }
        }
        return null;
    }

    public static bool DadosMoveisHabilitadoBackGround
    {
        get
        {
            try
            {
                // Versions up to 6.0 and any exception report background data as allowed.
                if (Xamarin.Essentials.DeviceInfo.Version <= new Version(6, 0))
                {
                    return true;
                }
                else
                {
                    var cm = (ConnectivityManager)UtilApp.Contexto.GetSystemService(Android.Content.Context.ConnectivityService);
                    // Disabled and Whitelisted count as unrestricted. Only Enabled returns false.
                    return cm.RestrictBackgroundStatus == RestrictBackgroundStatus.Disabled
                        || cm.RestrictBackgroundStatus == RestrictBackgroundStatus.Whitelisted;
                }
            }
            catch
            {
                return true;
            }
        }
    }

    public static string NomeAparelho
    {
        get
        {
            try
            {
                string marca = global::Android.OS.Build.Manufacturer;
                string modelo = global::Android.OS.Build.Model;
                // Manufacturer and model are joined with a hyphen and upper-cased, e.g. "acme" and
                // "X1" give "ACME-X1".
                return (marca + "-" + modelo).ToUpper();
            }
            catch { }
            return string.Empty;
        }
    }

    public static string VersaoAndroid
    {
        get
        {
            try
            {
                return global::Android.OS.Build.VERSION.Release;
            }
            catch { }
            return string.Empty;
        }
    }

    public static void AbraConfiguradorPermitirPush()
    {
        try
        {
            // Opens the overlay-permission screen for this app; PodeMostrarNotificacaoPush reads
            // the same overlay permission.
            AbraConfiguracao(global::Android.Provider.Settings.ActionManageOverlayPermission);
        }
        catch (Exception ex) { UtilExcessao.TrateExcessao(ex, false); }
    }

    public static bool PodeMostrarNotificacaoPush()
    {
        try
        {
            // If CanDrawOverlays throws, the method reports true.
            bool sim = global::Android.Provider.Settings.CanDrawOverlays(Android.App.Application.Context);

            return sim;
        }
        catch { }
        return true;
    }

    public static void AbraConfiguradorRestricaoDadosBk()
    {
        try
        {

            AbraConfiguracao(global::Android.Provider.Settings.ActionIgnoreBackgroundDataRestrictionsSettings);
        }
        catch (Exception ex) { UtilExcessao.TrateExcessao(ex, false); }
    }

    public static void AbraConfiguracaoIgnorarOptBateria()
    {
        try
        {
            AbraConfiguracao(global::Android.Provider.Settings.ActionRequestIgnoreBatteryOptimizations);
        }
        catch (Exception ex) { UtilExcessao.TrateExcessao(ex, false); }
    }

    /// <summary>
    /// S is a Settings action string. The data URI "package:" plus the package name points the
    /// screen at this app, and it is started from MainActivity.Activity. Exceptions reach the
    /// callers, which hand them to UtilExcessao.TrateExcessao.
    /// </summary>
    static void AbraConfiguracao(string S)
    {
        Android.Content.Intent intent = new Android.Content.Intent();
        intent.SetAction(S);
        intent.SetData(Android.Net.Uri.Parse("package:" + UtilApp.Contexto.PackageName));
        MainActivity.Activity.StartActivity(intent);
    }
	
	public static void EscondaTeclado()
    {
        try
        {
            QuaroTro.Droid.MainActivity tela = QuaroTro.Droid.MainActivity.Activity;
            InputMethodManager inputManager = (InputMethodManager)UtilApp.Contexto.GetSystemService(Android.Content.Context.InputMethodService);

            // The null-conditional chain makes this a no-op when there is no activity or no
            // focused view.
            if (tela?.CurrentFocus?.WindowToken != null)
            {
                inputManager.HideSoftInputFromWindow(tela.CurrentFocus.WindowToken, HideSoftInputFlags.None);
            }
        }
		catch { }
    }

    public static string DeviceID
    {
        get
        {
            try
            {
                // Reads the Settings.Secure ANDROID_ID value, or returns empty text if the lookup
                // throws.
                return Settings.Secure.GetString(UtilApp.Contexto.ContentResolver, Settings.Secure.AndroidId);
            }
            catch { }
            return string.Empty;
        }
    }

    public static long ConsumoMemoriaApp
    {
        get
        {
            // Passing false returns the managed heap size in bytes without forcing a collection
            // first.
            return GC.GetTotalMemory(false);
        }
    }

    /// <summary>
    /// Verifica se a permissão de GPS foi concedida e retorna TRUE/FALSE
    /// </summary>
    /// <returns></returns>
    public static async Task<bool> ChecarSeGpsPermitidoAsync()
    {
        // This only checks the current status and never requests the permission; any status other
        // than Granted returns false.
        var permitido = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationPermission>();

        return permitido == PermissionStatus.Granted;
    }
}
