/*
 * Sets up the app's Android runtime. The static constructor sends uncaught domain exceptions and
 * errors raised through CentralDeEventos to TrateErro, and it routes uploads to AmbienteForms.
 * InicieAmbienteAndroid starts the shared environment with device paths and data, then launches an
 * asynchronous startup. For a logged-in user, that startup runs geolocation, alarms, an audit,
 * events and the background service. The service entry runs a lighter startup and first starts
 * Forms and the environment when the process has no database path. Each asynchronous step waits up
 * to one minute on its own semaphore, and audits are throttled to about one a minute.
 */
using Android.App;
using Android.Content;
using Android.Gms.Extensions;
using Android.OS;


using QuaroTro;
using QuaroTro.Util;

using CydaTro.Objetos;

using Firebase.Messaging;


using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;

using static Enumeradores;

using Application = Android.App.Application;


public static class UtilAmbienteAndroid
{
    /// <summary>
    /// Each lock is a one-slot semaphore paired with the one-minute limit that its WaitAsync call
    /// uses.
    /// </summary>
    static readonly TimeSpan LockStartAmbienteTimeout = TimeSpan.FromMinutes(1);
    static readonly SemaphoreSlim LockStartAmbiente = new SemaphoreSlim(1);

    static readonly TimeSpan LockAuditoriaTimeout = TimeSpan.FromMinutes(1);
    static readonly SemaphoreSlim LockAuditoria = new SemaphoreSlim(1);

    static readonly TimeSpan LockInitFormsTimeout = TimeSpan.FromMinutes(1);
    static readonly SemaphoreSlim LockInitForms = new SemaphoreSlim(1);

    /// <summary>
    /// Set only by InicieAmbienteAndroidAssync after a logged-in startup; InicieAmbienteAndroid
    /// returns at once while it is true.
    /// </summary>
    public static bool IniciouAmbiente { get; set; }

    /// <summary>
    /// Set after Forms.Init succeeds; later StartXamarinForms calls return early while it is true.
    /// </summary>
    static bool IniciouForms { get; set; }

    static UtilAmbienteAndroid()
    {
        IniciouAmbiente = false;

        // Removing each handler before adding it keeps it from being attached twice.
        AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

        CentralDeEventos.onErro -= CentralDeEventos_onErro;
        CentralDeEventos.onErro += CentralDeEventos_onErro;

        CentralDeEventos.Upload = async (url, arquivo) =>
        {
            return await AmbienteForms.UploadAsync(url, arquivo);
        };
    }

    private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        var excessao = (Exception)e.ExceptionObject;

        // The true flag sends the error down TrateErro's unhandled branch.
        TrateErro(excessao, true);

    }

    private static void CentralDeEventos_onErro(Exception ex)
    {
        TrateErro(ex, false);
    }

    /// <summary>
    /// Handled errors go to App Center Crashes with the last screen, user and admin as properties.
    /// Unhandled ones get those properties plus the full exception text wrapped in a new Exception
    /// for UtilExcessao. The empty catch keeps error reporting itself from throwing.
    /// </summary>
    private static void TrateErro(Exception ex, bool ehNaoTratado)
    {
        try
        {

            if (ex == null)
                return;

            var ultimaTelaCorrente = VelneviaNavegacao.GetUltimaTelaCorrente();
            var userLogado = UtilAmbiente.UserLogado;

            // With no logged-in user, the user entry becomes " - " and the admin entry is null;
            // code 42 with an empty name gives "42 - ".
            var infoErro = new Dictionary<string, string>()
        {
            { "Ultima tela:", ultimaTelaCorrente },
            { "User:", $"{userLogado?.Codigo} - {userLogado?.Nome}" },
            { "Admin:", userLogado?.CodigoAdm.ToString() }
        };

            if (!ehNaoTratado)
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, infoErro);

            if (ehNaoTratado)
            {
                var texto = new StringBuilder();

                foreach (var item in infoErro)
                    texto.AppendLine($"{item.Key} {item.Value}");

                // A blank line separates the properties from the exception text.
                texto.AppendLine("");

                texto.AppendLine(ex.ToString());

                UtilExcessao.TrateExcessao(new Exception(texto.ToString()), true);
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Runs the synchronous setup at most until IniciouAmbiente is set, then starts the logged-in
    /// part without waiting for it. Failures in the synchronous part go to UtilExcessao.
    /// </summary>
    public static void InicieAmbienteAndroid(ContextoStartAmbienteAndroid Contexto)
    {
        try
        {
            if (IniciouAmbiente)
                return;

            string pastaComArquivos = UtilDiretorioAndroid.ObtenhaDiretorioBDFull();

            UtilAmbiente.InicieAmbiente(pastaComArquivos, UtilDiretorioAndroid.DiretorioGeralVelnevia, UtilTelefone.NomeAparelho, UtilApp.ObterNomeVersaoApp(), UtilTelefone.VersaoAndroid, UtilApp.ObterNumeroVersaoApp(), UtilTelefone.DeviceID, SO.Android);

            SettAppCenter();

            // The returned task is discarded; InicieAmbienteAndroidAssync handles its own
            // exceptions.
            _ = InicieAmbienteAndroidAssync(Contexto);

        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex);
        }
    }

    public static void InicieAmbienteDeServico(ContextoStartAmbienteAndroid Contexto)
    {
        try
        {
            _ = InicieAmbienteAndroidService(Contexto);
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex);
        }
    }

    private static void SettAppCenter()
    {
        try
        {

            // App Center starts only for a logged-in user, whose code becomes its user id; any
            // failure here is ignored.
            if (!UtilAmbiente.Logado)
                return;

            Microsoft.AppCenter.AppCenter.Start("android={android-app-secret};" +
                    "ios={ios-app-secret}",
                    typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Microsoft.AppCenter.Crashes.Crashes));

            Microsoft.AppCenter.AppCenter.SetUserId(UtilAmbiente.UserLogado?.Codigo.ToString());

        }
        catch (Exception ex)
        {

        }
    }

    private static async Task InicieAmbienteAndroidAssync(ContextoStartAmbienteAndroid Contexto)
    {
        // Waits up to one minute for LockStartAmbiente before running the startup steps.
        await LockStartAmbiente.WaitAsync(LockStartAmbienteTimeout);

        try
        {
            if (!UtilAmbiente.Logado)
                return;

            GeolocalizadorProximidade.Instancia.Start();

            UtilAlarme.ConfigureTodosAlarmes();

            // Clearing the last audit time makes AceitaAuditoria accept the audit that follows.
            DataUltimaAuditoria = null;

            AuditeAmbiente();

            QuaroTro.Util.Eventos.Instancia.Inicie();

            // Only the app paths ask for a location; a service start skips this request.
            if (Contexto != ContextoStartAmbienteAndroid.ViaServico)
                CentralDeEventos.LanceEventoSolicitacaoLocalizacao(Enumeradores.RazaoSolicitacaoPosicao.InicioApp);

            // Reached only when a user is logged in, so a logged-out start leaves the flag false
            // and a later call runs the setup again.
            IniciouAmbiente = true;

            CentralDeEventos.LanceEventoAppIniciado();

            // The background service is started only from contexts other than ViaServico.
            if (Contexto != ContextoStartAmbienteAndroid.ViaServico)
                UtilServico.ObtenhaUtil().InicieServicoVelnevia(Contexto);

            AmbienteForms.Instancia.LimpeAnexos();

        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex);
        }
        finally
        {
            LockStartAmbiente.Release();
        }
    }

    /// <summary>
    /// Lighter startup for the service: no geolocation, events, app-start event or attachment
    /// cleanup. IniciouAmbiente is left unchanged, unless a fresh process needs the app's start first.
    /// </summary>
    private static async Task InicieAmbienteAndroidService(ContextoStartAmbienteAndroid Contexto)
    {
        await LockStartAmbiente.WaitAsync(LockStartAmbienteTimeout);

        try
        {
            // A fresh process (after a reboot) has set up neither Forms nor the database yet.
            if (string.IsNullOrEmpty(UtilBD.ArquivoBDFull))
            {
                // Forms is initialized and services are registered before the app environment
                // starts, and AmbienteForms services are configured last.
                await StartXamarinForms(Application.Context);
                QuaroTro.Droid.MainActivity.RegistreServicos();
                InicieAmbienteAndroid(Contexto);
                AmbienteForms.Instancia.ConfigureServices();
            }

            // A logged-out user stops here, as in the app startup path.
            if (!UtilAmbiente.Logado)
                return;

            UtilAlarme.ConfigureTodosAlarmes();

            // Cleared so that AuditeAmbiente is not throttled by an earlier audit.
            DataUltimaAuditoria = null;

            AuditeAmbiente();

            if (Contexto != ContextoStartAmbienteAndroid.ViaServico)
                UtilServico.ObtenhaUtil().InicieServicoVelnevia(Contexto);

        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex);
        }
        finally
        {
            LockStartAmbiente.Release();
        }
    }

    /// <summary>
    /// Starts the audit without waiting for it; the audit handles its own errors.
    /// </summary>
    public static void AuditeAmbiente()
    {
        _ = AuditeAmbienteAssync();
    }

    static DateTime? DataUltimaAuditoria { get; set; }

    /// <summary>
    /// Waits up to one minute on LockAuditoria. It audits only when AceitaAuditoria allows it and
    /// both an environment and a user exist. It records network, GPS, charger, carrier, battery,
    /// phone number, power saving, background data, battery optimization, memory and GPS
    /// permission, saves the record and refreshes standby GPS data.
    /// </summary>
    public static async Task AuditeAmbienteAssync()
    {
        await LockAuditoria.WaitAsync(LockAuditoriaTimeout);
        try
        {
            if (AceitaAuditoria())
            {
                if (UtilAmbiente.Ambiente == null || UtilAmbiente.UserLogado == null)
                    return;

                AuditoriaApp Auditoria = AuditoriaApp.ObtenhaAuditoria().Audite(
                   UtilTelefone.ConexaoInternet,
               UtilGpsAndroid.Operacao,
               UtilTelefone.TipoCarregador,
               UtilTelefone.Operadora,
               UtilTelefone.NivelBateria,
               UtilTelefone.NumeroTelefone,
               UtilTelefone.EstaEmModoDeEconomiaDeBateria,
               UtilTelefone.DadosMoveisHabilitadoBackGround,
               !UtilTelefone.EstaIgnorandoOtimizacaoDeBateria,
               UtilTelefone.ConsumoMemoriaApp,
               await UtilTelefone.ChecarSeGpsPermitidoAsync()
               );

                // The time is stamped before saving, so a failed save still delays the next audit
                // by a minute.
                DataUltimaAuditoria = UtilData.Now();

                CydaTro.Servicos.ServicoDeAuditoriaApp.ObtenhaServico().SalveAuditoria(Auditoria);

                await UtilGpsAndroid.AtualizaDadosGPSStandBy();
            }
        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex);
        }
        finally
        {
            LockAuditoria.Release();
        }
    }

    /// <summary>
    /// A null last audit always passes. Last at 10:00:30 and now 10:01:29 gives 0.98 minutes and
    /// false; at 10:01:30 it is exactly 1 and true.
    /// </summary>
    private static bool AceitaAuditoria()
    {
        if (DataUltimaAuditoria == null)
            return true;
        else
            return (UtilData.Now().Subtract(DataUltimaAuditoria.Value).TotalMinutes >= 1);
    }

    /// <summary>
    /// Runs only when an environment exists. It fetches the Firebase token on the thread pool and
    /// registers it with SNS under "NS", returning before that finishes.
    /// </summary>
    public static void RegistreSNS()
    {
        try
        {
            var ambiente = UtilAmbiente.Ambiente;
            var contexto = Application.Context;

            if (ambiente != null)
            {
                Task.Run(async () =>
                {
                    try
                    {
                        var token = await FirebaseMessaging.Instance.GetToken();

                        // A missing or empty token means nothing is registered.
                        if (token == null || string.IsNullOrEmpty(token.ToString()))
                            return;

                        await UtilAwsSNS.ObtenhaUtil().ResgistreTokenAsync(token.ToString(), "NS");

                    }
                    catch (Exception ex)
                    {
                        UtilExcessao.TrateExcessao(ex, false);
                    }
                });
            }

        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
        }
    }

    /// <summary>
    /// Waits up to one minute on LockInitForms and runs Forms.Init only until it first succeeds.
    /// The experimental flag is set before Init, as Forms requires.
    /// </summary>
    public static async Task StartXamarinForms(Context contexto, Bundle bundle = null)
    {
        await LockInitForms.WaitAsync(LockInitFormsTimeout);

        try
        {
            if (IniciouForms)
                return;

            Forms.SetFlags("RadioButton_Experimental");

            Forms.Init(contexto, bundle);

            IniciouForms = true;

        }
        catch (Exception ex)
        {
            UtilExcessao.TrateExcessao(ex, false);
        }
        finally
        {
            LockInitForms.Release();
        }
    }
}
