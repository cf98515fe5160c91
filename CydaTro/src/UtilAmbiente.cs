/*
 * Holds the app's process-wide state: device data, the logged-in user, the access token and the
 * server environment record, plus flags derived from them. InicieAmbiente must run first. It
 * stores the device values, sets up the local database, restores authentication and, when logged
 * in, resets control flags, connects SignalR and starts a sync. It then starts a timer that
 * requests a sync every 30 seconds. Other code reads the static properties afterwards.
 * RecarregarAutenticacaoAsync keeps the token fields, secure storage and UserLogado in step.
 * Upload keys come from a SOAP call that is turned into an awaitable task with a semaphore.
 */
using CydaTro.Velnevia_WebService;
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.ParametrosWs;
using CydaTro.Servicos;
using CydaTro.SignalR;
using FenraVex.Utilidades;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using PreSignedUrl = CydaTro.ObjetosJSON.PreSignedUrl;

namespace CydaTro
{
    public class UtilAmbiente
    {
        #region Variaveis Privadas

        /// <summary>
        /// Upper bound on how long GetKeyToUploadSoap waits for the web service callback before it
        /// continues.
        /// </summary>
        private static TimeSpan TIME_OUT_SEMAFOROS_WS = TimeSpan.FromMinutes(1);

        #endregion

        #region Metodos Privados

        /// <summary>
        /// Period of the repeating sync timer started by InicieTimer.
        /// </summary>
        private static TimeSpan _intervaloRepeticao = System.TimeSpan.FromSeconds(30);
        private static void InicieTimer()
        {
            // Device.StartTimer keeps calling the callback for as long as it returns true.
            Xamarin.Forms.Device.StartTimer(_intervaloRepeticao, new Func<bool>(SincronizeViaTimer));
        }
        private static bool SincronizeViaTimer()
        {
            // The sync task is started but not awaited, so the timer callback returns at once; the
            // string identifies the caller.
            UtilSync.SincronizeAsync("SincronizeViaTimer");
            // Returning true keeps the timer running for the life of the app; nothing here ever
            // stops it.
            return true;
        }
        #endregion
        public static int NumeroCompilacao { set; get; }
        public static string NomeAparelho { set; get; }
        public static string NomeVersao { set; get; }
        public static string NomeVersaoSo { set; get; }
        public static Enumeradores.SO SistemaOperacional { set; get; }
        public static string SerialAparelho { set; get; }
        //Indica se o usúario está ou não em um questionário, para evitar que o aplicativo sincronize os dados nesse estado
        public static bool EstaEmQuestionario { set; get; }
        public static void DefinirEstaEmQuestionario(bool valor)
        {
            EstaEmQuestionario = valor;
        }
        public static bool ObterEstaEmQuestionario()
        {
            return EstaEmQuestionario;
        }
        /// <summary>
        /// Startup sequence; the order matters. The database path and provider must be set before
        /// CrieBanco. Authentication must be reloaded before Logado is read, because Logado needs
        /// UserLogado.
        /// </summary>
        public static void InicieAmbiente(string ArquivoBDFull, string DiretorioRaiz, string NomeDoAparelho, string NomeDaVersao, string NomeDaVersaoSo, int NumCompilacao, string SerialDoAparelho, Enumeradores.SO SO)
        {
            NomeAparelho = NomeDoAparelho;
            NomeVersao = NomeDaVersao;
            NomeVersaoSo = NomeDaVersaoSo;
            NumeroCompilacao = NumCompilacao;
            SistemaOperacional = SO;
            SerialAparelho = SerialDoAparelho;
            // A new session never starts inside a questionnaire.
            EstaEmQuestionario = false;
            UtilBD.ArquivoBDFull = ArquivoBDFull;
            AppDb.dbProvider.Start();
            UtilDiretorio.DiretorioRaiz = DiretorioRaiz;
            UtilBD.CrieBanco();
            // Blocks until the stored token and user are loaded. With ehChecagemDeLogin true, a
            // missing user returns null instead of throwing. With precisoDoTokenAgora false, no
            // new token is requested here.
            RecarregarAutenticacaoAsync(false, true).Wait();
            // Reset, SignalR connection and first sync run only for a session that is already
            // logged in; the timer below starts either way.
            if (Logado)
            {
                ResetVariaveisDecontrole();
                SignalRCliente.ConecteAsync();
                UtilSync.SincronizeAsync("InicieAmbiente");
            }
            InicieTimer();
        }

        /// <summary>
        /// Clears transient state in each service: all users marked offline, task, expense,
        /// checklist, client and product control flags reset, and private and group messages
        /// updated through AtualizeMensagensEnviandoComErro.
        /// </summary>
        public static void ResetVariaveisDecontrole()
        {
            ServicoDeUsuario.ObtenhaServico().ColocaTodosUsuariosOff(); //Tudo usuario está offline
            ServicoDeTarefa.ObtenhaServico().ResetFlagsControleTarefa();
            ServicoDeDespesa.Instancia.ResetFlagsDeControle();
            ServicoDeChecklist.ObtenhaServico().ResetFlagControles();

            ServicoDeCliente.ObtenhaServico().ResetFlagsControle();
            ServicoDeProduto.Instancia.ResetFlagsDeControle();
            ServicoDeMensagemPrivada.ObtenhaServico().AtualizeMensagensEnviandoComErro();
            ServicoDeMensagemGrupo.ObtenhaServico().AtualizeMensagensEnviandoComErro();

        }
        public static bool MostraOpcoesDeGestor
        {
            get
            {
                // True only for a logged-in user whose TipoUsuario is above 0 and not 1, for
                // example 2. The ehOnPremise term is always false here, so it never blocks the
                // result.
                return UserLogado != null && UserLogado.TipoUsuario > 0 && UserLogado.TipoUsuario != 1 && !ehOnPremise;
            }
        }
        
        public static bool MostraBotaoIndiqueGanhe
        {
            get
            {
                try
                {
                    // With no environment record, or when reading it throws, the button is shown
                    // by default.
                    if (Ambiente != null)
                    {
                        return Ambiente.PodeVisualizarPropaganda;
                    }
                    return true;
                }   
                catch (Exception)
                {

                    return true;
                }
            }
        }
        public static string idApp
        {
            get
            {
                if (UserLogado == null)
                {
                    return string.Empty;
                }

                // Joins the user code and authentication token with a semicolon, for example code
                // 42 and token "abc" give "42;abc". This value is sent as the app id to the SOAP
                // service.
                return string.Format("{0};{1}", UserLogado.Codigo, UserLogado.TokenAutenticacao);
            }
        }
        public static bool NotificaNovaVersaoApp
        {
            get
            {
                // False when no environment record exists.
                return Ambiente == null ? false : Ambiente.NotificaNovaVersao;
            }
        }
        private static Ambiente _Ambiente = null;
        public static Ambiente Ambiente
        {
            get
            {
                // The first read caches the record from the service.
                if (_Ambiente == null)
                {
                    _Ambiente = ServicoDeAmbiente.ObtenhaServico().ObtenhaAmbiente();
                }
                // Each read queries the service again and falls back to the cached copy only when
                // that query returns null.
                return ServicoDeAmbiente.ObtenhaServico().ObtenhaAmbiente() ?? _Ambiente;
            }
        }
        public static Usuario UserLogado { set; get; }

        public static string TokenNovaArquitetura { get; set; }
        private static DateTime? _DataExpiracaoToken = null;
        public static DateTime? DataExpiracaoToken { get => _DataExpiracaoToken; set => _DataExpiracaoToken = value; }

        /// <summary>
        /// Sets the user, token and expiry together so the three stay consistent.
        /// </summary>
        public static void DefinirUsuarioLogado(Usuario userLogado, string tokenNovaArquitetura, DateTime dataExpiracaoToken)
        {
            UserLogado = userLogado;
            TokenNovaArquitetura = tokenNovaArquitetura;
            DataExpiracaoToken = dataExpiracaoToken;
        }

        /// <summary>
        /// Returns the current access token and refreshes it when asked. It first fills the token
        /// and expiry from secure storage if memory holds none, then loads UserLogado from the
        /// local service if needed. An expired token is cleared from memory and storage. When
        /// precisoDoTokenAgora is true and no usable token remains, a new one is fetched and
        /// persisted.
        /// </summary>
        public static async Task<string> RecarregarAutenticacaoAsync(bool precisoDoTokenAgora = false, bool ehChecagemDeLogin = false)
        {
            if (string.IsNullOrWhiteSpace(TokenNovaArquitetura))
            {
                TokenNovaArquitetura = await SecureStorage.GetAsync("accessToken");

                string dataExpiracao = await SecureStorage.GetAsync("dataDeExpiracaoDoToken");
                if (!string.IsNullOrWhiteSpace(dataExpiracao))
                {
                    // The expiry is stored as JSON, so it is read back with the same serializer
                    // that writes it further down.
                    DataExpiracaoToken = JsonConvert.DeserializeObject<DateTime?>(dataExpiracao);
                }
            }

            if (UserLogado == null)
            {
                UserLogado = ServicoDeUsuario.ObtenhaServico().ObtenhaUserLogado();
            }

            // With no user, a login check just returns null, while any other caller gets an
            // exception.
            if (UserLogado == null)
            {
                if (ehChecagemDeLogin)
                {
                    return null;
                }
                throw new InvalidOperationException("Não foi possivel obter o usuário autenticado");
            }

            // Falls back to the expiry on the user record only when neither memory nor storage
            // supplied one.
            DataExpiracaoToken ??= UserLogado.DataExpiracaoToken;

            // A null expiry makes this lifted comparison false, so a token with no known expiry is
            // not cleared here. Example: an expiry of 10:00 checked at 10:05 clears both values.
            if (DataExpiracaoToken < DateTime.Now)
            {
                TokenNovaArquitetura = null;
                DataExpiracaoToken = null;

                // Storage is overwritten with empty strings, which the IsNullOrWhiteSpace checks
                // above treat the same as missing.
                await SecureStorage.SetAsync("accessToken", "");
                await SecureStorage.SetAsync("dataDeExpiracaoDoToken", "");
            }

            // A missing token or missing expiry both force a new request, but only when the caller
            // needs the token now.
            if (precisoDoTokenAgora && (string.IsNullOrWhiteSpace(TokenNovaArquitetura) || DataExpiracaoToken == null))
            {
                TokenApp tokenApp = await ServicoDeUsuario.ObtenhaServico().ObtenhaNovoTokenAutenticacaoAsync(UserLogado);

                if (tokenApp == null)
                {
                    throw new InvalidOperationException("Não foi possivel autenticar o usuário");
                }

                TokenNovaArquitetura = tokenApp.Token;
                DataExpiracaoToken = tokenApp.DataExpiracao;

                // A failure to persist is only logged; the in-memory token is still returned, so
                // this call succeeds.
                try
                {
                    await SecureStorage.SetAsync("accessToken", TokenNovaArquitetura);
                    await SecureStorage.SetAsync("dataDeExpiracaoDoToken", JsonConvert.SerializeObject(DataExpiracaoToken));
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex, false);
                }
            }
            return TokenNovaArquitetura;
        }

        /// <summary>
        /// Asks the user service for the adesão id of UserLogado and throws when nothing comes
        /// back.
        /// </summary>
        public static async Task<string> GetAdesaoIdAsync()
        {
            var tokenApp = await ServicoDeUsuario.ObtenhaServico().ObtenhaAdesaoIdAsync(UserLogado);

            if (tokenApp == null)
            {
                throw new InvalidOperationException("Não foi possivel recuperar a adesão id do usuário");
            }

            return tokenApp.Token;
        }

        public static FiltroTarefaApp FiltroAgendaGestor
        {
            get
            {
                // Uses the manager filter stored as JSON on the environment. When it does not
                // parse to an object, the default manager filter is built instead.
                FiltroTarefaApp objFiltro = FiltroTarefaApp.fromJson(Ambiente.FiltroTaskAppGestor);
                if (objFiltro != null)
                {
                    return objFiltro;
                }
                return FiltroTarefaApp.GereFiltroDefaultObj(true);
            }
        }
        public static bool PodeAbrirTarefaNoApp
        {
            get
            {
                // With no user loaded, opening tasks is allowed by default.
                if (UserLogado == null)
                {
                    return true;
                }
                // The regular user path also requires the user not to be marked unavailable; the
                // manager variant below skips that check.
                return (UserLogado.PodeAbrirTarefaNoLocal && !UserLogado.IndisponivelParaExecutarTarefas);
            }
        }
        public static bool PodeAbrirTarefaNoAppGestor
        {
            get
            {
                if (UserLogado == null)
                {
                    return true;
                }
                return UserLogado.PodeAbrirTarefaNoLocal;
            }
        }
        public static bool Logado
        {
            get
            {
                // Reading Ambiente can hit the service, so any exception is treated as not logged
                // in.
                try
                {
                    var ambiente = Ambiente;
                    var usuario = UserLogado;
                    if (ambiente != null && usuario != null)
                    {
                        // Both records must exist, and the environment must have its login flag
                        // set.
                        return ambiente.EfetuoLogin;
                    }
                    return false;
                }
                catch
                {
                    return false;
                }
            }
        }
        public static bool VelneviaServiceAtivo
        {
            get
            {
                return UserLogado != null && UserLogado.VelneviaServiceAtivo;
            }
        }
        /// <summary>
        /// Logging off via the app keeps the user and local data and only marks the environment as
        /// logged out. Any other reason drops the user and rebuilds an empty database.
        /// </summary>
        public static void EfetueLogOff(Enumeradores.MotivoLogOff Motivo)
        {
            // SignalR logoff runs in the background and is not awaited.
            System.Threading.Tasks.Task.Run(()=>{ SignalRCliente.EfetueLogOff(); });
            // The in-memory token is cleared in both cases; secure storage is left as it is.
            DataExpiracaoToken = null;
            TokenNovaArquitetura = null;
            if (Motivo == Enumeradores.MotivoLogOff.ViaApp)
            {
                ServicoDeAmbiente.ObtenhaServico().AtualizeStatusLogin(false);
            }
            else
            {
                UserLogado = null;
                UtilBD.LimpeBanco();
                UtilBD.CrieBanco();
            }
        }
        public static string UrlSignalR
        {
            get
            {
                Ambiente envAtual = Ambiente;
                // Uses the environment URL when present, otherwise the QUAROTRO_URL_SIGNALR
                // environment variable, otherwise a built-in default.
                return (envAtual == null || string.IsNullOrEmpty(envAtual.UrlSignalR)) ? (Environment.GetEnvironmentVariable("QUAROTRO_URL_SIGNALR") ?? "http://signalr.servidor.example/") : envAtual.UrlSignalR;
            }
        }
        
        public static string UrlWebService
        {
            get
            {
                Ambiente envAtual = Ambiente;
                // Uses the environment URL when present, otherwise a built-in default; no
                // environment variable is read here.
                return (envAtual != null && !string.IsNullOrEmpty(envAtual.UrlWs)) ? envAtual.UrlWs : "https://ws-mobile.servidor.example/";
            }
        }
        
        public static bool ehOnPremise
        {
            get
            {
                // Constant false, so every check on this property takes its non-on-premise branch.
                return false;
            }
        }

        public static bool UsaRastreio
        {
            get
            {
                // Tracking is off only for this one user code.
                if (UserLogado.Codigo.Equals(16219))
                {
                    return false;
                }
                return true;
            }
        }

        public static string FoneVelneviaSuporte
        {
            get
            {
                return "+550000000000";
            }
        }

        public static bool UtilizaLembreteGeral
        {
            get
            {
                // General reminders are off only for this one administrator code; the checkout
                // reminder below uses the same rule.
                if (UserLogado.CodigoAdm == 4406)
                {
                    return false;
                }
                return true;
            }
        }
        public static bool UtilizaLembreteCheckoutManualPendente
        {
            get
            {
                if (UserLogado.CodigoAdm == 4406)
                {
                    return false;
                }
                return true;
            }
        }
        public static bool ObrigatorioCpfCNPJCliente
        {
            get
            {
                return Ambiente.ObrigatorioCPFCnpjCliente;
            }
        }

        public static bool EstaConectado()
        {
            // Only full internet access counts; local-only or captive-portal networks return
            // false.
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }

        /// <summary>
        /// Status Conectividade do Internet
        /// </summary>
        /// <returns>Internet, WifiLocal, IndeterminatoOuUnknown, SemInternet</returns>
        public static Enumeradores.StatusInternet StatusConexaoInternet
        {
            get
            {
                // Maps the Xamarin.Essentials access level to the app's own enum; any value not
                // listed becomes Desconhecido.
                var status = Connectivity.NetworkAccess;
                switch (status)
                {
                    case NetworkAccess.Internet:
                        return Enumeradores.StatusInternet.Conectado;
                    case NetworkAccess.Local:
                        return Enumeradores.StatusInternet.ApenasLocal;
                    case NetworkAccess.ConstrainedInternet:
                        return Enumeradores.StatusInternet.AguardandoLogin;
                    case NetworkAccess.None:
                        return Enumeradores.StatusInternet.SemInternet;
                    default:
                        return Enumeradores.StatusInternet.Desconhecido;
                }
            }
        }

        public static async Task<PreSignedUrl> GetKeyToUploadAsync(Enumeradores.AnexoPara Para, string Extensao)
        {
            // ehOnPremise is constant false, so the SOAP path is the one that runs.
            if (ehOnPremise)
            {
                return await GetKeyToUploadRestAsync(Para, Extensao);
            }
            return await GetKeyToUploadSoap(Para, Extensao);
        }

        private static async Task<PreSignedUrl> GetKeyToUploadRestAsync(Enumeradores.AnexoPara para, string extensao)
        {
            var param = new ParamWsGenerico()
            {
              Chave = (int)para, ValorStr = extensao
            };
            // The REST variant sends the attachment target as Chave and the extension as ValorStr.
            return await UtilWs.ObtenhaUtil().InvokeAsync<PreSignedUrl>("geturlpre", param);
        }

        private static async Task<PreSignedUrl> GetKeyToUploadSoap(Enumeradores.AnexoPara para, string extensao)
        {
            // Starts with a count of 0, so WaitAsync blocks until the completion handler or the
            // catch below releases it.
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            PreSignedUrl retornoWs = null;
            Exception exWs = null;
            try
            {
                Velnevia_WebServiceSoapClient WS = UtilWs.GetSoap(null, true);
                if (WS == null)
                {
                    // When no client is available, this returns null right away without waiting.
                    return null;
                }

                // The handler is attached before the call starts so the completion event cannot be
                // missed. Its finally block always releases the semaphore, whether a result, an
                // error or an exception comes back.
                WS.GetPreSignedUrlCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            retornoWs = new PreSignedUrl()
                            {
                                LinkToUp = NT.Result.LinkToUp,
                                Key = NT.Result.key
                            };
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception verr)
                    {
                        exWs = verr;
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };
                // Starts the asynchronous SOAP request, sending the app id, target, extension and
                // the user's administrator code.
                WS.GetPreSignedUrlAsync(idApp, (int)para, extensao, UserLogado.CodigoAdm);
            }
            catch (Exception verr)
            {
                exWs = verr;
                // Releases the semaphore here too, so a failure before the request starts does not
                // leave the wait below hanging until the timeout.
                semaforoWs.Release();
            }
            // The wait's boolean result is not checked. After a timeout with no error recorded,
            // retornoWs is returned as it stands, which is null unless the handler already ran.
            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);
            if (exWs != null)
            {
                throw exWs;
            }
            return retornoWs;
        }

        public static bool TokenExpirou()
        {
            try
            {
                var usuario = UserLogado;
                // Uses the expiry on the user record, not DataExpiracaoToken. The token counts as
                // expired from the exact expiry instant onward.
                int comparacao = DateTime.Compare(DateTime.Now, usuario.DataExpiracaoToken);
                return comparacao >= 0;
            }
            catch (Exception ex)
            {
                // Any failure, such as having no user loaded, is logged and reported as not
                // expired.
                UtilExcessao.TrateExcessao(ex, false);
                return false;
            }
        }

        public static bool PermiteCpfCnpjDuplicado
        {
            get
            {
                return Ambiente.PermiteCpfCnpjDuplicado;
            }
        }
    }
}
