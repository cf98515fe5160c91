/*
 * Drives the login screen: stored credentials pre-fill the fields, and the Entrar command tries a
 * local match before calling the login web service. A local match or an Ok reply from the server
 * goes through InicieSistemaLoginOk, which reloads authentication on the main thread and hands
 * control to App.StartbyLogin. The Busy flag blocks overlapping attempts and is cleared when each
 * attempt ends. A reply that the account is logged in on another device opens a validation view
 * whose callback can rerun the attempt.
 */
using System;
using Xamarin.Forms;
using CydaTro.Objetos;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Login;
using CydaTro.WebServiceSoap;
using CydaTro.Servicos;

using System.Threading.Tasks;

using QuaroTro.Telas.ViewModels.Login;
using QuaroTro.Util;
using CydaTro;

namespace QuaroTro.Telas.ViewModels
{
    /// <summary>
    /// ViewModel da tela de login
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        private bool _Busy;
        private string _login;
        private string _senha;

        /// <summary>
        /// Construtor Padrão
        /// </summary>
        public LoginViewModel()
        {
            // The status bar stays hidden on the login screen and is shown again only in
            // InicieSistemaLoginOk after a successful login.
            AmbienteForms.Instancia.ShowStatusBar(false);
            // Created once here, unlike EsqueceuSenha, which builds a new command on every read.
            Entrar = new Command(EfetueLogin);

            Start();
        }

        /// <summary>
        /// Inicia o ViewModel
        /// </summary>
        private void Start()
        {
            try
            {
                var user = UtilAmbiente.UserLogado;
                if (user != null)
                {
                    Login = user.Login;
                    // The stored password is encrypted, so it is decrypted for the field.
                    // FezLoginLocal re-encrypts the typed value to compare, so pressing Entrar
                    // with unchanged fields matches locally with no server call. Any failure here
                    // goes to UtilExcessao.
                    Senha = UtilCriptografia.Descriptografe(user.Senha);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
        }

        /// <summary>
        /// Define o Command para Login
        /// </summary>
        public Command Entrar { get; }

        /// <summary>
        /// Mostra que o sistema está ocupado
        /// </summary>
        public bool Busy
        {
            get { return _Busy; }
            set { SetProperty(ref _Busy, value); }
        }

        /// <summary>
        /// Define o Command que será acionado para abrir uma url no navegador 
        /// </summary>
        public Command EsqueceuSenha
        {
            get
            {
                return new Command<string>((url) =>
                {
                    // The command parameter must be an absolute URL string, because new Uri throws
                    // on null or malformed input. The OpenAsync task is not awaited, so the
                    // command returns at once.
                    Xamarin.Essentials.Launcher.OpenAsync(new Uri(url));
                });
            }
        }

        /// <summary>
        /// Login informado na tela
        /// </summary>
        public string Login
        {
            get { return _login; }
            set
            {
                SetProperty(ref _login, value);
            }
        }

        /// <summary>
        /// Senha informada na tela
        /// </summary>
        public string Senha
        {
            get { return _senha; }
            set { SetProperty(ref _senha, value); }
        }

        /// <summary>
        /// Url que deve ser aberta quando o usuário solicitar uma demonstração
        /// </summary>
        public string UrlDemonstracaoGratis
        {
            get
            {
                return @"https://conteudo.example/demonstracao-gratuita?utm_source=app&utm_medium=organic&utm_campaign=app_cta-solicite-uma-demostracao";
            }
        }

        /// <summary>
        /// Define se o botão de demonstração deve ser visível de acordo com o sistema operacional do aparelho
        /// </summary>
        public bool VisibilidadeBotaoDemonstracao
        {
            get
            {
                // Only Android shows the demonstration button; every other value of
                // SistemaOperacional hides it.
                if (UtilAmbiente.SistemaOperacional == Enumeradores.SO.Android)
                {
                    return true;
                }
                return false;
            }
        }

        private void EfetueLogin()
        {
            // An empty login or password makes the tap do nothing, with no message to the user.
            if (!string.IsNullOrEmpty(Login) && !string.IsNullOrEmpty(Senha))
            {
                // Busy is set before the asynchronous attempt starts, so a second tap while it
                // runs is ignored.
                if (!Busy)
                {
                    Busy = true;
                    // The task is not awaited; EfetueLoginAsync catches its own exceptions and
                    // clears Busy in its finally block.
                    EfetueLoginAsync();
                }
                
            }
        }

        private async Task EfetueLoginAsync()
        {
            try
            {            
                
                // A local match starts the system and skips the server entirely; otherwise the web
                // service is asked.
                var FezlocalLocal = FezLoginLocal();
                
                if (!FezlocalLocal)
                {
                    var device = DependencyService.Get<Controladores.IControladorDoAparelho>();
                    // The password is sent encrypted, together with the device identifier, device
                    // name and OS version from the platform controller.
                    var Retorno = await WebServiceLogin.EfetueLogin(Login, UtilCriptografia.Criptografe(Senha), device.DeviceID, device.NomeAparelho, device.VersaoOs);
                    switch (Retorno)
                    {
                        case Enumeradores.RetornoLogin.UserOuSenhaInvalido:
                            await UtilDisplayAlert.DisplayAlertOk("Login ou senha inválida.",false);
                            break;
                        case Enumeradores.RetornoLogin.ErroConexaoServer:
                            await UtilDisplayAlert.DisplayAlertOk("Não foi possível efetuar login.\nVerifique sua conexão com a internet e tente novamente em seguida.",false);
                            break;
                        case Enumeradores.RetornoLogin.ContaBloqueada:
                            await UtilDisplayAlert.DisplayAlertOk("Não foi possível efetuar login,sua conta está bloqueada.",false);
                            break;
                        case Enumeradores.RetornoLogin.EstaLogadoEmOutroAparelho:
                            Busy = false;
                            TrateLogadoEmOutroApp();
                            break;
                        case Enumeradores.RetornoLogin.Ok:

                            InicieSistemaLoginOk();

                            break;
                        default:
                            // Any other reply ends the attempt silently; only Busy is reset.
                            break;
                    }
                }

            }
            catch(Exception ex)
            {
                UtilEx.MostreExTela(ex);            
            }
            finally
            {
                // Runs for every outcome, including a successful start, so Busy is false once each
                // attempt ends.
                Busy = false;
            }

        }


        /// <summary>
        /// Verifica se fez login local
        /// </summary>
        private bool FezLoginLocal()
        {
            var user = UtilAmbiente.UserLogado;
            if (user != null)
            {
                var crip = UtilCriptografia.Criptografe(Senha);
                // The login and the encrypted password must both match the stored user exactly;
                // string.Equals on two strings is an ordinal, case-sensitive comparison.
                if (string.Equals(user.Login, Login) && string.Equals(user.Senha, crip))
                {
                    InicieSistemaLoginOk();

                    return true;
                    
                }
                else
                {
                   // A different user or password resets the local environment before the server
                   // login is tried.
                   ServicoDeAmbiente.ObtenhaServico().ReinicieAmbiente();
                }
            }

            return false;
        }

        /// <summary>
        /// Trata situação de login efetuado em outro aparelho
        /// </summary>
        private void TrateLogadoEmOutroApp()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var View = VelneviaNavegacao.ObtenhaView<ValidacaoLoginViewModel, ValidacaoLoginView>(Login);
                var ViewModel = View.ViewModel;

                // When ContinueLogin reports true, EfetueLoginAsync runs again on the main thread,
                // local check included, and can end up in this branch again. When it reports
                // false, only the not-authorized alert is shown, without being awaited.
                ViewModel.ContinueLogin += (Continua) =>
                {
                    if (Continua)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await EfetueLoginAsync();
                        });
                    }
                    else
                    {
                        UtilDisplayAlert.DisplayAlertOk(@"Login não autorizado, solicite a liberação ao administrador do sistema, você já fez login em outro aparelho.",false);
                    }

                };
                await VelneviaNavegacao.PushNavegacao(View,false);
            });


        }

        /// <summary>
        /// Inicia sistema por login Ok
        /// </summary>
        private void InicieSistemaLoginOk()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                // Awaited first, so the login is recorded and StartbyLogin is invoked only after
                // the authentication reload has completed.
                await UtilAmbiente.RecarregarAutenticacaoAsync(false);
                ServicoDeAmbiente.ObtenhaServico().AtualizeLoginEfetuado();

                AmbienteForms.Instancia.ShowStatusBar(true);
                // StartbyLogin is optional; when it is unset, the status bar is shown but nothing
                // further is started here.
                App.StartbyLogin?.Invoke();

            });
        }
    }
}
