/*
 * Logs a user in against either an on-premise REST service or the cloud SOAP web service, stores
 * the user and general settings locally, and then downloads the data the app needs after login.
 * EfetueLogin picks the path from UtilAmbiente.ehOnPremise. Both paths build a Usuario, hand it to
 * AtualizeInfoPosLoginOk and then await FinalizeLogin. The SOAP calls use event-based completion,
 * and a SemaphoreSlim that starts at zero turns each Completed callback into an awaitable result,
 * with a one-minute cap on the wait. FinalizeLoginAssync stops overlapping runs with lockFimLogin
 * and EstaSync, then FinalizeLoginEquipe runs the Sync steps one after another; each step skips
 * data whose Sincronizou flag on Ambiente is already set.
 */
using System;
using CydaTro.ObjetosJSON;
using CydaTro.ParametrosWs;
using CydaTro.Objetos;
using Xamarin.Forms;
using System.Threading.Tasks;
using CydaTro.Utilidades;
using CydaTro.WebserviceRest;
using CydaTro.Velnevia_WebService;
using System.ServiceModel;
using System.Threading;
using CydaTro.Servicos;
using FenraVex.Utilidades;

namespace CydaTro.WebServiceSoap
{
    /// <summary>
    /// Static login, post-login sync and disconnect operations; all state is static and shared by
    /// every caller in the process.
    /// </summary>
    public class WebServiceLogin
    {
        #region variaveis

        /// <summary>
        /// Longest time each SOAP bridge waits for its Completed callback; once it passes,
        /// WaitAsync returns false and the method carries on with whatever its result variables
        /// hold at that moment.
        /// </summary>
        private static TimeSpan TIME_OUT_SEMAFOROS_WS = TimeSpan.FromMinutes( 1 );
        #endregion

        /// <summary>
        /// Single entry point for login, so callers only ever see enum values: any exception from
        /// either path becomes ErroConexaoServer. Example: in cloud mode with GetSoap returning
        /// null, ObtenhaUserLogin throws an empty Exception, which lands here as ErroConexaoServer.
        /// </summary>
        public static async Task<Enumeradores.RetornoLogin> EfetueLogin( string Login, string SenhaCriptografada, string IDAparelho, string NomeAparelho, string VersaoSO )
        {
            try
            {
                if( UtilAmbiente.ehOnPremise )
                {
                    return await EfetueLoginOnPremiseAsync( Login, SenhaCriptografada, IDAparelho, NomeAparelho, VersaoSO );
                }

                return await EfetueLoginNuvem( Login, SenhaCriptografada, IDAparelho, NomeAparelho, VersaoSO );
            }
            catch( Exception )
            {
                return Enumeradores.RetornoLogin.ErroConexaoServer;
            }
        }

        /// <summary>
        /// Cloud outcome mapping: a null user gives UserOuSenhaInvalido; a user with
        /// LogadoEmOutroApp set gives EstaLogadoEmOutroAparelho and nothing is saved; otherwise the
        /// user is saved and the whole post-login sync is awaited before Ok, so the caller's await
        /// also covers the download time. A null user also results when no callback arrives within
        /// the timeout and no error was captured.
        /// </summary>
        private static async Task<Enumeradores.RetornoLogin> EfetueLoginNuvem( string Login, string SenhaCriptografada, string IDAparelho, string NomeAparelho, string VersaoSO )
        {
            Usuario user = await ObtenhaUserLogin( Login, SenhaCriptografada, IDAparelho, NomeAparelho, VersaoSO );

            if( user != null )
            {
                if( !user.LogadoEmOutroApp )
                {
                    AtualizeInfoPosLoginOk( user );
                    await FinalizeLogin();

                    return Enumeradores.RetornoLogin.Ok;
                }

                return Enumeradores.RetornoLogin.EstaLogadoEmOutroAparelho;
            }

            return Enumeradores.RetornoLogin.UserOuSenhaInvalido;
        }

        /// <summary>
        /// On-premise login: posts ParamWsLogin to the "facalogin" operation through UtilWs and
        /// reads the reply as ObjetosJSON.UsuarioApp. DataLogin is the current time formatted by
        /// DateToDateApi. The outcome mapping to RetornoLogin matches the cloud path.
        /// </summary>
        private static async Task<Enumeradores.RetornoLogin> EfetueLoginOnPremiseAsync( string Login, string SenhaCriptografada, string IDAparelho, string NomeAparelho, string VersaoSO )
        {
            ObjetosJSON.UsuarioApp user = await UtilWs.ObtenhaUtil().InvokeAsync<ObjetosJSON.UsuarioApp>( "facalogin", new ParamWsLogin()
            {
                AppKey = "00000000-0000-0000-0000-000000000000",
                DataLogin = UtilData.DateToDateApi( UtilData.Now() ),
                IDAparelho = IDAparelho,
                Login = Login,
                Senha = SenhaCriptografada,
                ModeloAparelho = NomeAparelho,
                VersaoSo = VersaoSO
            } );

            if( user != null )
            {
                if( !user.LogadoEmOutroAparelho )
                {
                    // General settings are stored before the user is saved, so they are already in
                    // place when FinalizeLogin starts syncing.
                    ServicoDeAmbiente.ObtenhaServico().AtualizeConfigGerais( user.AtivaCarteiraDeCliente, user.ObrigaTipoDeTarefa, user.BloqueiaTarefaMesmoHorario, user.CPFCnpjObrigatorioCliente, user.PermiteCPFCNPJDuplicado, user.PodeVisualizarPropaganda, user.HabilitarEscolhaCategoriaFinanceira, user.ObrigarEscolhaCategoriaFinanceira );
                    // Arguments are positional and must follow the Usuario constructor's order, so
                    // a new constructor parameter needs this call and the one in ObtenhaUserLogin
                    // updated together. The stored password is the encrypted value passed in, not
                    // one from the server. Values this JSON reply does not supply are filled with
                    // literals: for example, the eighth argument is "" here, while the cloud path
                    // passes u.Foto64 in that position.
                    AtualizeInfoPosLoginOk( new Usuario
                        (
                            user.Codigo, user.CodigoAdmin, user.Nome, user.Cargo, user.Login, SenhaCriptografada, true, "",
                            user.CheckInManual, user.PrecisaoGps, user.FrequenciaGps, user.PodeAbrirTarefaLocal,
                            user.PodePegarFotoGaleria, user.LatitudeBase, user.LongitudeBase, user.RaioCheckIn,
                            user.RaioCheckOut, user.PodeEditarTarefaFinalizada, user.EnviaInfoDeslocamento, user.AwsARN, user.ModoEconomiaGpsIos,
                            user.CheckOutManual, user.IndisponivelParaExecutarTarefas, user.PodeAlterarPontoBase,
                            user.UrlFotoPerfil, user.PodeReagendarTarefa, user.PodeCriarCliente,
                            user.VelneviaServiceAtivo, user.VelneviaBasicAtivo, user.PodePausarTarefa,
                            user.PodeEditarTarefa, user.PodeExcluirTarefa, user.LogadoEmOutroAparelho, string.Empty,
                            user.FazCheckoutManualComPendencias, user.FazCheckInManualComCheckoutPendente, user.VisualizaContatoCliente
                            , string.Empty, false, 0, user.PodeVisualizarPrecosProdutosServicos,
                            user.PodePreencherRelatorioSemCheckin, user.PodeCriarFatura, user.PodeEditarFatura, user.PodeVisualizarFatura,
                            user.PodeExcluirFatura, user.PodeReceberPagamentoFatura, false, true, true,
                            true, false, true, false, false, false
                        ) );
                    // Runs only after AtualizeInfoPosLoginOk, because FinalizeLogin reads
                    // UtilAmbiente.UserLogado, which that call sets.
                    await FinalizeLogin();

                    return Enumeradores.RetornoLogin.Ok;
                }

                return Enumeradores.RetornoLogin.EstaLogadoEmOutroAparelho;
            }
            return Enumeradores.RetornoLogin.UserOuSenhaInvalido;
        }

        /// <summary>
        /// Asks the SOAP service for a login's on-premise data and stores the SignalR and web
        /// service URLs it returns. Returns false when no client is available or the call is
        /// cancelled or fails. An exception thrown while starting the call is rethrown after the
        /// wait.
        /// </summary>
        private static async Task<bool> VerifiqueClienteOnPremise( string Login )
        {
            // Initial count zero, so WaitAsync below blocks until the callback or the catch block
            // calls Release.
            SemaphoreSlim semaforoWs = new SemaphoreSlim( 0 );
            bool retornoWs = false;
            Exception exWs = null;
            try
            {
                // existe caso que a url do signalr esteja na versao errada (com o _OLD no final), e a nova nao esteja disponivel, entao como nao sabe qual 
                // utilizar, tanto faz qual atualizar, pois caso nao existam as urls, o sistema utilizar as que estao default no codigo 
                ServicoDeAmbiente.ObtenhaServico().AtualizeUrlSignalrWebService( "", "" );

                Velnevia_WebServiceSoapClient WebService = UtilWs.GetSoap();
                if( WebService == null )
                {
                    return false;
                }
                // Start time in Unix milliseconds, passed to New Relic so the transaction's
                // duration can be measured.
                long startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                // The handler is attached before the async call starts, so even a completion that
                // arrives at once is seen.
                WebService.ObtenhaDadosOnPremiseCompleted += ( s, NT ) =>
                {
                    try
                    {
                        if( !NT.Cancelled && NT.Error == null )
                        {
                            // Transaction name is the endpoint URI plus the event-args type name
                            // with its namespace prefix and "CompletedEventArgs" suffix removed;
                            // for example,
                            // CydaTro.Velnevia_WebService.ObtenhaDadosOnPremiseCompletedEventArgs
                            // becomes "<uri>/ObtenhaDadosOnPremise".
                            UtilNewRelic.GravaTransacao( WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace( "CydaTro.Velnevia_WebService.", "" ).Replace( "CompletedEventArgs", "" ), startTime, 0, 0, NT.Result );

                            OnPremiseApp OPA = NT.Result;
                            if( OPA != null )
                            {
                                // A null OPA still counts as success and leaves the empty URLs
                                // stored at the start of the method.
                                ServicoDeAmbiente.ObtenhaServico().AtualizeUrlSignalrWebService( OPA.UrlSignalR, OPA.UrlWs );
                            }

                            retornoWs = true;
                        }
                        else
                        {
                            retornoWs = false;
                        }
                    }
                    catch( Exception ex )
                    {
                        // Errors inside the handler are recorded but not passed to exWs, so the
                        // awaiting code returns the current retornoWs instead of throwing.
                        UtilNewRelic.RecordException( ex );
                    }
                    finally
                    {
                        // Release sits in finally so the awaiting code wakes even when the handler
                        // throws.
                        semaforoWs.Release();
                    }
                };

                WebService.ObtenhaDadosOnPremiseAsync( UtilAmbiente.idApp, Login );
            }
            catch( Exception ex )
            {
                exWs = ex;
                UtilNewRelic.RecordException( ex );
                // Releases here so the wait below does not sit for the full timeout after a failed
                // start.
                semaforoWs.Release();
            }


            // The bool returned by WaitAsync is ignored, so after a timeout the method returns
            // retornoWs as it stands, which is still false unless the handler set it.
            await semaforoWs.WaitAsync( TIME_OUT_SEMAFOROS_WS );

            if( exWs != null )
            {
                throw exWs;
            }

            return retornoWs;
        }

        /// <summary>
        /// Order matters: save the user, mark login as done, then read the logged user back from
        /// the service, so UtilAmbiente.UserLogado holds what the service returns, not the object
        /// passed in.
        /// </summary>
        private static void AtualizeInfoPosLoginOk( Usuario U )
        {
            ServicoDeUsuario.ObtenhaServico().SalveUsuario( U );
            ServicoDeAmbiente.ObtenhaServico().AtualizeLoginEfetuado();
            UtilAmbiente.UserLogado = ServicoDeUsuario.ObtenhaServico().ObtenhaUserLogado();
        }

        /// <summary>
        /// Cloud login over SOAP EfetueLoginApp. Returns a Usuario when the service returns a user,
        /// or null when it returns none. Throws when no client exists, when the service reports an
        /// error, or when starting the call fails. A cancelled call with no error object leaves
        /// exWs null and so also returns null.
        /// </summary>
        private static async Task<Usuario> ObtenhaUserLogin( string Login, string SenhaCriptografada, string IDAparelho, string NomeAparelho, string VersaoSO )
        {
            SemaphoreSlim semaforoWs = new SemaphoreSlim( 0 );

            Usuario retornoWs = null;
            Exception exWs = null;
            try
            {
                Velnevia_WebServiceSoapClient WebService = UtilWs.GetSoap( ValidaUserLogado: false );
                if( WebService == null )
                {
                    // Throws an empty exception, which EfetueLogin turns into ErroConexaoServer.
                    throw new Exception();
                }

                long startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                WebService.EfetueLoginAppCompleted += ( s, NT ) =>
                {
                    try
                    {
                        if( !NT.Cancelled && NT.Error == null )
                        {
                            UtilNewRelic.GravaTransacao( WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace( "CydaTro.Velnevia_WebService.", "" ).Replace( "CompletedEventArgs", "" ), startTime, 0, 0, NT.Result );

                            Velnevia_WebService.UsuarioApp u = NT.Result;
                            if( u != null )
                            {
                                // Settings are stored inside the callback as soon as a user comes
                                // back, before EfetueLoginNuvem checks whether that user is logged
                                // in elsewhere.
                                ServicoDeAmbiente.ObtenhaServico().AtualizeConfigGerais( u.AtivaCarteiraDeCliente, u.ObrigaTipoDeTarefa, u.BloqueiaTarefaMesmoHorario, u.CPFCnpjObrigatorioCliente, u.PermiteCPFCNPJDuplicado, u.PodeVisualizarPropaganda, u.HabilitarEscolhaCategoriaFinanceira, u.ObrigarEscolhaCategoriaFinanceira );
                                // Same positional Usuario constructor as the on-premise path, but
                                // filled from the SOAP UsuarioApp. Here photo, token, company
                                // name, user type and the trailing permission flags come from the
                                // service where the REST path passes literals.
                                retornoWs = new Usuario
                                        ( u.Codigo, u.CodigoAdmin, u.Nome, u.Cargo, u.Login, SenhaCriptografada, true, u.Foto64, u.CheckInManual,
                                        u.PrecisaoGps, u.FrequenciaGps, u.PodeAbrirTarefaLocal, u.PodePegarFotoGaleria,
                                        u.LatitudeBase, u.LongitudeBase, u.RaioCheckIn, u.RaioCheckOut, u.PodeEditarTarefaFinalizada, u.EnviaInfoDeslocamento, u.AwsARN,
                                        u.ModoEconomiaGpsIos, u.CheckOutManual, u.IndisponivelParaExecutarTarefas, u.PodeAlterarPontoBase, u.UrlFotoPerfil, u.PodeReagenderTarefa
                                        , u.PodeCriarCliente, u.VelneviaServiceAtivo, u.VelneviaBasicAtivo, u.PodePausarTarefa, u.PodeEditarTarefa, u.PodeExcluirTarefa, u.PodeCriarClienteSemEndereco, u.TokenAuth, u.FazCheckoutManualComPendencias, u.FazCheckInManualComCheckoutPendente, u.VisualizaContatoCliente,
                                        u.NomeEmpresa, u.PodeAbrirTarefaAppGestor, u.TipoUsuario, u.PodeVisualizarPrecosProdutosServicos, u.PodePreencherRelatorioSemCheckin, u.PodeCriarFatura,
                                        u.PodeEditarFatura, u.PodeVisualizarFatura, u.PodeExcluirFatura, u.PodeReceberPagamentoFatura, u.LogadoEmOutroAparelho, u.PodeEditarEnderecoCliente, true,
                                        u.PodeEnviarOSPeloApp, u.PodeVisualizaChat, u.PodeCompartilharOrcamento, u.PodeRegistrarAusenciaNaTarefa, u.PodeFazerCheckinForaDoDia, u.PossuiIntegracaoSigma );
                            }
                            else
                            {
                                retornoWs = null;
                            }
                        }
                        else
                        {
                            // The service error is kept so it is rethrown to the caller after the
                            // wait, instead of looking like an empty login.
                            exWs = NT.Error;
                        }
                    }
                    catch( Exception ex )
                    {
                        // Unlike VerifiqueClienteOnPremise, handler exceptions are kept in exWs
                        // here and rethrown, so EfetueLogin reports them as ErroConexaoServer.
                        exWs = ex;
                        UtilNewRelic.RecordException( ex );
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                // The login date is the current time in the API format; the first argument is an
                // empty string.
                WebService.EfetueLoginAppAsync( "", Login, SenhaCriptografada, IDAparelho, NomeAparelho, VersaoSO, UtilData.DateToDateApi( UtilData.Now() ) );
            }
            catch( Exception ex )
            {
                exWs = ex;
                // Releases so the wait ends at once and the start-up exception is rethrown below.
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync( TIME_OUT_SEMAFOROS_WS );

            if( exWs != null )
            {
                throw exWs;
            }

            return retornoWs;
        }

        /// <summary>
        /// Initial count one, so it works as an async mutex that lets one FinalizeLoginAssync body
        /// run at a time.
        /// </summary>
        private static readonly SemaphoreSlim lockFimLogin = new SemaphoreSlim( 1 );
        /// <summary>
        /// Public flag checked, without the lock, at the start of FinalizeLoginAssync; a call made
        /// while it is true returns at once instead of queuing on lockFimLogin.
        /// </summary>
        public static bool EstaSync = false;
        /// <summary>
        /// Captures UtilAmbiente.UserLogado at call time and runs the sync on the thread pool,
        /// awaiting its end, so the caller resumes only after every sync step has finished.
        /// </summary>
        public static async Task FinalizeLogin()
        {
            var User = UtilAmbiente.UserLogado;

            await Task.Run( async () =>
            {
                await FinalizeLoginAssync( User );
                return;
            } );
        }

        /// <summary>
        /// Registers the push notification ID with the session service only when it has not yet
        /// been synced and is non-empty. Uses the REST session class on premise and the unqualified
        /// class otherwise. The call is synchronous, and its errors go to UtilExcessao so the sync
        /// steps still run.
        /// </summary>
        private static void FinalizeIDPush()
        {
            try
            {
                Ambiente A = UtilAmbiente.Ambiente;

                if( !A.SincronizouIDPushNotification && !string.IsNullOrEmpty( A.IDPushNotification ) )
                {
                    if( UtilAmbiente.ehOnPremise )
                    {
                        WebserviceRest.WebServiceSessao.AtualizeIDSessaoAwsSNS( A.IDPushNotification, A.TokenPushNotification );
                    }
                    else
                    {
                        WebServiceSessao.AtualizeIDSessaoAwsSNS( A.IDPushNotification, A.TokenPushNotification );
                    }
                }
            }
            catch( Exception E1 )
            {
                UtilExcessao.TrateExcessao( E1 );
            }
        }

        /// <summary>
        /// Downloads task-related data step by step, each guarded by its own Ambiente flag. One try
        /// wraps every step, so an exception skips the rest of this method but not the later steps
        /// in FinalizeLoginEquipe.
        /// </summary>
        private static async Task SyncTarefasAsync()
        {
            try
            {
                Ambiente Ambiente = UtilAmbiente.Ambiente;

                if( !Ambiente.SincronizouCheckLists )
                {
                    if( UtilAmbiente.ehOnPremise )
                    {
                        await WebserviceRest.WebServiceChecklist.CarregueChecklistsFromServerAsync();
                    }
                    else
                    {
                        await WebServiceChecklist.CarregueCheckLists();
                    }
                }

                if( !Ambiente.SincronizouTiposDeVisita )
                {
                    if( UtilAmbiente.ehOnPremise )
                    {
                        await WebserviceRest.WebServiceTarefa.CarregueTiposDeTarefa();
                    }
                    else
                    {
                        await WebServiceTarefa.CarregueTiposDeTarefa();
                    }
                }

                // The two modes load different sets: on premise loads the month's tasks, while the
                // cloud uses its own post-login task load.
                if( !Ambiente.SincronizouTarefasDoMes )
                {
                    if( UtilAmbiente.ehOnPremise )
                    {
                        await WebserviceRest.WebServiceTarefa.CarregueTarefasDoMesAsync();
                    }
                    else
                    {
                        await WebServiceTarefa.CarregueTarefasPosLoginAsync();
                    }
                }

                if( !Ambiente.SincronizouTagsTarefa )
                {
                    if( UtilAmbiente.ehOnPremise )
                    {
                        await WebserviceRest.WebServiceTag.CarregueTagsAsync();
                    }
                    else
                    {
                        await WebServiceTag.CarregueTags();
                    }
                }

                if( !Ambiente.SincronizouEmailRelTarefa )
                {
                    if( UtilAmbiente.ehOnPremise )
                    {
                        await WebserviceRest.WebServiceTarefa.CarregueHistoricoRelatorioTarefaEmailAsync();
                    }
                    else
                    {
                        await WebServiceTarefa.CarregueHistoricoRelatorioTarefaEmail();
                    }
                }

                if( !Ambiente.SincronizouMotivosPausaTarefa )
                {
                    if( UtilAmbiente.ehOnPremise )
                    {
                        await WebserviceRest.WebServiceTarefa.CarregueMotivosPausaAsync();
                    }
                    else
                    {
                        await WebServiceTarefa.CarregueMotivosPausa();
                    }
                }

                if( !Ambiente.SincronizouTodasTarefas )
                {
                    if( UtilAmbiente.ehOnPremise )
                    {
                        await WebserviceRest.WebServiceTarefa.CarregueTodasTarefasAsync();
                    }
                    else
                    {
                        await WebServiceTarefa.CarregueTodasTarefasAsync();
                    }
                }

                // No on-premise branch: absence types always come from the unqualified
                // WebServiceTarefa, whatever the mode.
                if(!Ambiente.SincronizouTiposDeAusencia )
                {
                    await WebServiceTarefa.CarregueTiposDeAusencia();
                }
            }
            catch( Exception E1 )
            {
                UtilExcessao.TrateExcessao( E1 );
            }
        }

        /// <summary>
        /// Downloads working-hours and contacts data, each guarded by its flag; an error in the
        /// first skips the second.
        /// </summary>
        private static async Task SyncDadosUserAsync()
        {
            try
            {
                Ambiente Ambiente = UtilAmbiente.Ambiente;

                if( !Ambiente.SincronizouCargaHoraria )
                {
                    if( UtilAmbiente.ehOnPremise )
                    {
                        await WebserviceRest.WebServiceUsuario.DescarregueCargaHorariaAsync();
                    }
                    else
                    {
                        await WebServiceUsuario.DescarregueCargaHoraria();
                    }
                }

                if( !Ambiente.SincronizouContatos )
                {
                    if( UtilAmbiente.ehOnPremise )
                    {
                        await WebserviceRest.WebServiceUsuario.CarregueContatosAsync();
                    }
                    else
                    {
                        await WebServiceUsuario.CarregueContatosPosLogin();
                    }
                }
            }
            catch( Exception E1 )
            {
                UtilExcessao.TrateExcessao( E1 );
            }
        }

        /// <summary>
        /// Expense types are loaded before expenses; an exception in the first step skips the
        /// second.
        /// </summary>
        private static async Task SyncDespesasAsync()
        {
            try
            {
                Ambiente Ambiente = UtilAmbiente.Ambiente;

                if( !Ambiente.SincronizouTiposDeDespesa )
                {
                    if( UtilAmbiente.ehOnPremise )
                    {
                        await WebserviceRest.WebServiceDespesa.CarregueTiposDeDespesa();
                    }
                    else
                    {
                        await WebServiceDespesa.CarregueTiposDeDespesaDoServidorAsync();
                    }
                }

                if( !Ambiente.SincronizouDespesas )
                {
                    if( UtilAmbiente.ehOnPremise )
                    {
                        await WebserviceRest.WebServiceDespesa.CarregueDespesas();
                    }
                    else
                    {
                        await WebServiceDespesa.CarregueDespesasPosLogin();
                    }
                }
            }
            catch( Exception E1 )
            {
                UtilExcessao.TrateExcessao( E1 );
            }
        }

        /// <summary>
        /// Financial categories have no on-premise branch and always use the unqualified
        /// WebServiceTarefa.
        /// </summary>
        private static async Task SyncCategoriasFinanceiraAsync()
        {
            try
            {
                if( !UtilAmbiente.Ambiente.SincronizouCategoriasFinanceira )
                {
                    await WebServiceTarefa.CarregueCategoriasFinanceira();
                }
            }
            catch( Exception E1 )
            {
                UtilExcessao.TrateExcessao( E1 );
            }
        }

        /// <summary>
        /// Clients, then segments, then client groups, each skipped when its flag is set; one
        /// failure skips the later ones.
        /// </summary>
        private static async Task SyncClientesAsync()
        {
            try
            {
                Ambiente Ambiente = UtilAmbiente.Ambiente;

                if( !Ambiente.SincronizouClientes )
                {
                    if( UtilAmbiente.ehOnPremise )
                    {
                        await WebserviceRest.WebServiceCliente.CarregueClientesAsync();
                    }
                    else
                    {
                        await WebServiceCliente.CarregueClientesAsync();
                    }
                }

                if( !Ambiente.SincronizouSegmentos )
                {
                    if( UtilAmbiente.ehOnPremise )
                    {
                        await WebserviceRest.WebServiceCliente.CarregueSegmentosAsync();
                    }
                    else
                    {
                        await WebServiceCliente.CarregueSegmentos();
                    }
                }

                if( !Ambiente.SincronizouGrupoDeCliente )
                {
                    if( UtilAmbiente.ehOnPremise )
                    {
                        await WebserviceRest.WebServiceCliente.CarregueGruposDeClienteAsync();
                    }
                    else
                    {
                        await WebServiceCliente.CarregueGruposDeCliente();
                    }
                }
            }
            catch( Exception E1 )
            {
                UtilExcessao.TrateExcessao( E1 );
            }
        }

        /// <summary>
        /// Unlike the other steps, runs its body in its own Task.Run and catches errors inside it,
        /// so the awaited task always completes normally.
        /// </summary>
        private static async Task SyncGruposChatAsync()
        {
            await Task.Run( async () =>
            {
                try
                {
                    if( !UtilAmbiente.Ambiente.SincronizouGrupos )
                    {
                        if( UtilAmbiente.ehOnPremise )
                        {
                            await WebserviceRest.WebServiceGrupo.DescarreGruposAsync();
                        }
                        else
                        {
                            await WebServiceGrupo.DescarreGrupos();
                        }
                    }
                }
                catch( Exception E1 )
                {
                    UtilExcessao.TrateExcessao( E1 );
                }
            } );
        }

        private static async Task SyncProdutosAsync()
        {
            try
            {
                // Products, quotes and equipment are only downloaded when VelneviaServiceAtivo is
                // set for the environment.
                if( !UtilAmbiente.Ambiente.SincronizouProdutos && UtilAmbiente.VelneviaServiceAtivo )
                {
                    if( UtilAmbiente.ehOnPremise )
                    {
                        await WebServiceRest.WebServiceProduto.CarregueProdutos();
                    }
                    else
                    {
                        await WebServiceProduto.CarregueProdutosAsync();
                    }
                }
            }
            catch( Exception E1 )
            {
                UtilExcessao.TrateExcessao( E1 );
            }
        }

        private static async Task SyncOrcamentos()
        {
            try
            {
                // Same gate as products: quotes are fetched only when not yet synced and
                // VelneviaServiceAtivo is true.
                if( !UtilAmbiente.Ambiente.SincronizouOrcamentos && UtilAmbiente.VelneviaServiceAtivo )
                {
                    if( UtilAmbiente.ehOnPremise )
                    {
                        await WebServiceRest.WebServiceProduto.GetOrcamentosAsync();
                    }
                    else
                    {
                        await WebServiceProduto.CarregueOrcamentos();
                    }
                }
            }
            catch( Exception e )
            {
                UtilExcessao.TrateExcessao( e );
            }
        }

        private static async Task SyncEquipamentos()
        {
            try
            {
                // Equipment uses the same VelneviaServiceAtivo gate as products and quotes.
                if( !UtilAmbiente.Ambiente.SincronizouEquipamentos && UtilAmbiente.VelneviaServiceAtivo )
                {
                    if( UtilAmbiente.ehOnPremise )
                    {
                        await WebServiceRest.WebServiceEquipamento.CarregueEquipamentos();
                    }
                    else
                    {
                        await WebServiceEquipamento.CarregueEquipamentosAsync();
                    }
                }
            }
            catch( Exception E1 )
            {
                UtilExcessao.TrateExcessao( E1 );
            }
        }

        private static async Task SyncServicosOrcamentoAsync()
        {
            try
            {
                // Cloud only: on premise this step does nothing, whatever the flag says.
                if( !UtilAmbiente.Ambiente.SincronizouServicosOrcamento && !UtilAmbiente.ehOnPremise )
                {
                	await WebServiceServico.TaskCarregueServicosAsync();
                }
            }
            catch( Exception e )
            {
                UtilExcessao.TrateExcessao( e );
            }
        }
        private static async Task SyncFormaPagamentoAsync()
        {
            try
            {
                // Cloud only, like the quote services step; on premise payment methods are never
                // fetched here.
                if( !UtilAmbiente.Ambiente.SincronizouFormasPagamento && !UtilAmbiente.ehOnPremise )
                {
                    await WebServiceTarefa.CarregueFormasPagamentoAsync();
                }
            }
            catch( Exception e )
            {
                UtilExcessao.TrateExcessao( e );
            }
        }

        /// <summary>
        /// Runs the post-login sync at most once at a time and only while UtilAmbiente.Logado is
        /// true. Errors are passed to UtilExcessao with false as the second argument. The finally
        /// block always clears EstaSync and releases lockFimLogin, even after an exception.
        /// </summary>
        public static async Task FinalizeLoginAssync( Usuario UserLogado )
        {
            if( EstaSync )
                return;

            try
            {
                // A caller that passed the EstaSync check before it was set waits here and then
                // runs a second pass, in which each step skips data already flagged as synced.
                await lockFimLogin.WaitAsync();
                if( UtilAmbiente.Logado )
                {
                    // Set only after the lock is taken, so callers arriving from now on return at
                    // the EstaSync check instead of queuing.
                    EstaSync = true;

                    await Task.Run( async () =>
                    {
                        await FinalizeLoginEquipe();
                        return;
                    } );

                    EstaSync = false;
                }
            }
            catch( Exception E1 )
            {
                UtilExcessao.TrateExcessao( E1, false );
            }
            finally
            {
                EstaSync = false;
                lockFimLogin.Release();
            }
        }

        /// <summary>
        /// Registers the push ID synchronously, then awaits each sync step in turn, so the ten
        /// steps run one after another and never in parallel. Each step catches its own exceptions,
        /// so a failing step does not stop the ones after it.
        /// </summary>
        private static async Task FinalizeLoginEquipe()
        {
            FinalizeIDPush();

            await Task.Run( async () =>
            {
                await SyncProdutosAsync();
                return;
            } );
            await Task.Run( async () =>
            {
                await SyncServicosOrcamentoAsync();
                return;
            } );
            await Task.Run( async () =>
            {
                await SyncTarefasAsync();
                return;
            } );
            await Task.Run( async () =>
            {
                await SyncFormaPagamentoAsync();
                return;
            } );
            await Task.Run( async () =>
            {
                await SyncEquipamentos();
                return;
            } );
            await Task.Run( async () =>
            {
                await SyncOrcamentos();
                return;
            } );
            await Task.Run( async () =>
            {
                await SyncClientesAsync();
                return;
            } );
            await Task.Run( async () =>
            {
                await SyncDadosUserAsync();
                return;
            } );
            await Task.Run( async () =>
            {
                await SyncDespesasAsync();
                return;
            } );
            await Task.Run( async () =>
            {
                await SyncGruposChatAsync();
                return;
            } );
        }

        /// <summary>
        /// Tells the SOAP service to disconnect the app for a login. Returns true only when the
        /// call completes without cancellation or error. Gives false when no client is available,
        /// on failure, or when the minute passes without a callback. An exception thrown while
        /// starting the call is rethrown after the wait.
        /// </summary>
        public static async Task<bool> DesconecteApp( string Login )
        {
            SemaphoreSlim semaforoWs = new SemaphoreSlim( 0 );

            bool retornoWs = false;
            Exception exWs = null;
            try
            {
                Velnevia_WebServiceSoapClient WebService = UtilWs.GetSoap( ValidaUserLogado: false );
                if( WebService == null )
                {
                    return false;
                }

                long startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                WebService.DesconecteAppCompleted += ( s, NT ) =>
                {
                    try
                    {
                        if( !NT.Cancelled && NT.Error == null )
                        {
                            // The operation returns no useful result, so true is logged as the
                            // transaction result.
                            UtilNewRelic.GravaTransacao( WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace( "CydaTro.Velnevia_WebService.", "" ).Replace( "CompletedEventArgs", "" ), startTime, 0, 0, true );
                            retornoWs = true;
                        }
                        else
                        {
                            retornoWs = false;
                        }
                    }
                    catch( Exception Ex )
                    {
                        UtilNewRelic.RecordException( Ex );
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                // Sends UtilAmbiente.idApp with the login; completion is reported only through the
                // handler attached above.
                WebService.DesconecteAppAsync( UtilAmbiente.idApp, Login );
            }
            catch( Exception ex )
            {
                exWs = ex;
                UtilNewRelic.RecordException( ex );
                semaforoWs.Release();
            }

            // As in the other bridges, a timeout is not reported separately; retornoWs is still
            // false unless the handler set it.
            await semaforoWs.WaitAsync( TIME_OUT_SEMAFOROS_WS );

            if( exWs != null )
            {
                throw exWs;
            }

            return retornoWs;
        }
    }
}
