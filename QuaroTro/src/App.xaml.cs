/*
 * Boots the Xamarin.Forms application: it shows the home or login page based on login state,
 * publishes static callbacks (ShowNotificacao, Logoff, StartbyLogin) that other code can invoke,
 * and tracks foreground state in IsActive through the lifecycle overrides. Both constructors run
 * InicieApp, which first assigns the callbacks and prepares the environment, then sets MainPage,
 * then starts crash reporting without awaiting it. The notification constructor also opens the
 * notifications screen afterwards. Logged-in initialization in InitAsync is serialized by a
 * single-slot semaphore.
 */
using QuaroTro.Recursos;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.ViewModels.Notificacoes;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Notificacoes;
using QuaroTro.Util;
using CydaTro;
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;
using FenraVex.Utilidades;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace QuaroTro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// Assigned in InitAmbiente on every InicieApp run, so they are null until an App has been
        /// constructed and afterwards point at the most recent instance.
        /// </summary>
        public static Action<NotificacaoMobile> ShowNotificacao;
        public static Action Logoff;
        public static Action StartbyLogin;
        /// <summary>
        /// Set true by the constructors, OnStart and OnResume, and false only by OnSleep.
        /// </summary>
        public static Boolean IsActive;
        private static readonly TimeSpan LockInitTimeout = TimeSpan.FromSeconds(60);
        /// <summary>
        /// One slot, so only one InitAsync body runs at a time; each caller waits up to
        /// LockInitTimeout for it.
        /// </summary>
        private static readonly SemaphoreSlim LockInit = new SemaphoreSlim(1, 1);
        
        protected override void OnSleep()
        {
            // Exceptions are swallowed so a lifecycle callback never propagates a failure.
            try
            {
                base.OnSleep();

                UtilTrace.Instancia.Trace("OnSleep");

                IsActive = false;
            }
            catch { }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                UtilTrace.Instancia.Trace("OnResume");

                IsActive = true;

                // The reconnection task is not awaited; OnResume returns right away.
                CydaTro.SignalR.SignalRCliente.ForceConexaoByAberturaAppAsync();
            }
            catch { }
        }

        protected override void OnStart()
        {
            try
            {
                base.OnStart();

                UtilTrace.Instancia.Trace("OnStart");

                IsActive = true;
            }
            catch { }
        }
        
        public App()
        {
            IsActive = true;

            InitializeComponent();
            
            UtilNewRelic.StartService();

            InicieApp();
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one does not call UtilNewRelic.StartService.
        /// </summary>
        public App(NotificacaoMobile N)
        {
            IsActive = true;

            InitializeComponent();
            
            InicieApp();

            // Not awaited, and it runs after InicieApp has set MainPage, so navigation has a root
            // page to push onto.
            ShowNotificacaoMobile(N);
        }

        private async Task ShowNotificacaoMobile(NotificacaoMobile N)
        {
            try
            {
                // Any custom link is opened before the notifications screen is pushed.
                ValideCustomLink(N);

                await VelneviaNavegacao.PushNavegacao<NotificacoesViewModel, NotificacoesView>(true);

                // A specific notification is shown only when Codigo is positive; otherwise the
                // user just sees the list screen.
                if (N.Codigo > 0)
                    NotificacoesViewModel.MostreNotificacao?.Invoke(N);
            }
            catch (Exception ex) { UtilExcessao.TrateExcessao(ex, false); }
        }
        
        private void ValideCustomLink(NotificacaoMobile N)
        {
            if (N.Tipo == Enumeradores.NotificacaoMobile.CustomNotificacaoVelnevia)
            {
                // The link opens on the main thread, and only if it parses as an absolute URI; a
                // value such as "pagina/x" fails TryCreate and nothing happens.
                CustomNotificacaoVelnevia Custom = N.ToObject<CustomNotificacaoVelnevia>();

                if (Custom != null && !String.IsNullOrEmpty(Custom.Link))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (Uri.TryCreate(Custom.Link, UriKind.Absolute, out Uri link))
                            Launcher.OpenAsync(link);
                    });
                }
            }
        }
        
        private void InicieApp()
        {
            try
            {
                InitAmbiente();

                // GetPage reads UtilAmbiente.Logado only after the environment has been
                // initialized.
                MainPage = GetPage();
            
                AmbienteForms.Instancia.NotifiqueNovaVersaoApp();

                // Fire-and-forget; its errors are handled inside the method.
                VerifiqueAppFechadoInesperadamente();
            }
            catch (Exception ex) { ex.MostreExTela(); }
        }

        private async Task InicieAppPosLoginAsync()
        {
            try
            {
                // Running the whole startup again after login rebinds the callbacks, swaps
                // MainPage to the page for the new login state, and triggers InitAsync if the user
                // is now logged in.
                InicieApp();

                MenuPrincipalViewModel.ReloadPerfil?.Invoke();

                await UtilPermissao.Instancia.CheckTodasAsPermissoes();
                
                AmbienteForms.Instancia.StartRastreioIOS();
            }
            catch (Exception ex) { ex.MostreExTela(); }
        }

        private void InitAmbiente()
        {
            // The async lambdas adapt the Task-returning methods to the plain Action delegates, so
            // callers cannot await them.
            ShowNotificacao = async (NotificacaoMobile x) => { await ShowNotificacaoMobile(x); };
            
            Logoff = FacaLogoff;

            StartbyLogin = async () => { await InicieAppPosLoginAsync(); };
            
            AmbienteForms.Instancia.InicieAmbiente();
            
            GerenciadorDeCache.Paginas.AdicionePaginasPrincipais();
            
            if (UtilAmbiente.Logado)
            {
                // Not awaited; the semaphore inside keeps overlapping calls from running
                // concurrently.
                InitAsync();
            }
        }
        private void FacaLogoff()
        {
            // Logoff may be invoked off the UI thread, so resetting the environment and swapping
            // MainPage are marshalled to the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                AmbienteForms.Instancia.InicieAmbiente();

                MainPage = GetPage();
            });
        }

        private Page GetPage()
        {
            if (UtilAmbiente.Logado)
                return VelneviaNavegacao.ObtenhaPage<HomeViewModel, HomePage>();
            else
                return VelneviaNavegacao.ObtenhaPage<LoginViewModel, LoginPage>();
        }
        
        private async Task InitAsync()
        {
            await LockInit.WaitAsync(LockInitTimeout);
            try
            {
                AmbienteForms.Instancia.RegistreSns();
            
                AmbienteForms.Instancia.FecheNotificacoesVelnevia();
            
                AppLembretes.Instancia.ProcesseAsync();
    
                AmbienteForms.Instancia.ConfigureServices();
            }
            finally
            {
                // Released in finally so a throwing step does not leave the gate held.
                LockInit.Release();
            }
        }
        
        private async Task VerifiqueAppFechadoInesperadamente()
        {
            try
            {
                // A crash from the last session takes priority; the saved photo context is
                // reported only when there was no crash.
                Boolean crash = await Crashes.HasCrashedInLastSessionAsync();

                var contexto = ContextoFoto.Get();
                
                ErrorAttachmentLog[] anexos = null;

                if (crash)
                {
                    ErrorReport report = await Crashes.GetLastSessionCrashReportAsync();

                    if (report != null)
                    {
                        var stringAnexo = JsonConvert.SerializeObject(report);
                        // Without a report, the crash is still tracked but with no attachment.
                        anexos = new[] { ErrorAttachmentLog.AttachmentWithText(stringAnexo, "report.json") };
                    }
                    
                    Crashes.TrackError(new VelneviaCrashException(), null, anexos);
                }
                else if (contexto != null)
                {
                    // The returned task is discarded; only the call itself happens here.
                    ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(contexto.ChaveInterna);

                    // Values are formatted for display, e.g. a Bateria value of 0.42 becomes
                    // "42%".
                    var properties = new Dictionary<string, string>
                    {
                        { "Contexto", contexto.Origem.ToString() },
                        { "Armazenamento livre", $"{contexto.ArmazenamentoLivre} MB" },
                        { "Conexão", contexto.Conexao.ToString() },
                        { "Perfil de conexão", contexto.PerfilDeConexao },
                        { "Heap maxima", $"{contexto.MemoriaHeapMaxima} MB" },
                        { "Heap disponivel", $"{contexto.MemoriaHeapDisponivel} MB" },
                        { "Bateria", $"{contexto.Bateria * 100d}%" },
                        { "Economia de bateria", contexto.EconomiaDeBateria.ToString() }
                    };
                    
                    if (!String.IsNullOrWhiteSpace(contexto.ObjetoJson))
                        anexos = new[] { ErrorAttachmentLog.AttachmentWithText(contexto.ObjetoJson, "report.json") };
                    
                    Crashes.TrackError(new FotoRelancaAppEx(), properties, anexos);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                // Clears the stored context whichever branch ran, including when reporting throws.
                ContextoFoto.Del();
            }
        }
    }
}
