/*
 * Wraps the event-based SOAP proxy calls about the logged-in user as awaitable tasks. Some calls
 * fetch data (user type, auth token, contacts, work schedule, teams, config, adhesion token);
 * others push the base point and profile photo. Each call method builds a SemaphoreSlim with a
 * count of zero and attaches a Completed handler that records the result or an error in locals and
 * releases the semaphore in a finally. It then starts the Async request, waits up to
 * TIME_OUT_SEMAFOROS_WS and rethrows any stored exception. Most calls read the current user from
 * UtilAmbiente.UserLogado, and several persist results through ServicoDeUsuario or
 * ServicoDeAmbiente. SincronizeAsync chains the pending user steps in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CydaTro.Velnevia_WebService;
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;
using FenraVex.Utilidades;
using Xamarin.Essentials;
using EquipeApp = CydaTro.ObjetosJSON.EquipeApp;

namespace CydaTro.WebServiceSoap
{
    /// <summary>
    /// All members are static, so the class holds no per-instance state; the only shared mutable
    /// state is the LockEditUser semaphore and whatever UtilAmbiente and the services hold.
    /// </summary>
    public class WebServiceUsuario
    {
        /// <summary>
        /// Upper bound on how long each call method waits for its Completed handler. If the handler
        /// has not run within one minute, WaitAsync returns and the method carries on with the
        /// initial value of its result local (false, empty string or null).
        /// </summary>
        private static TimeSpan TIME_OUT_SEMAFOROS_WS = TimeSpan.FromMinutes(1);

        #region Métodos da classe
        /// <summary>
        /// Runs the user sync steps in order: base point, profile photo, auth token, then user
        /// type. Each step is taken only when the logged-in user's flags show it is still pending.
        /// </summary>
        public static async Task SincronizeAsync()
        {
            // One try covers all steps, so an exception in an earlier step skips the remaining
            // ones; it is logged and not rethrown. AtualizeFotoPerfilAsync and GetAuth can throw
            // here, while AtualizePontoBaseUsuarioAssync handles its own errors.
            try
            {
                // The user is read once at the start, so changes made by the steps below (for
                // example SyncFoto becoming true) are not seen by the later checks in this same
                // run.
                var usuarioLogado = ServicoDeUsuario.ObtenhaServico().ObtenhaUserLogado();

                if (!usuarioLogado.SyncBase)
                {
                    await AtualizePontoBaseUsuarioAssync(usuarioLogado.Codigo, usuarioLogado.LatitudeBase, usuarioLogado.LongitudeBase);
                }

                if (!usuarioLogado.SyncFoto)
                {
                    await AtualizeFotoPerfilAsync();
                }

                if (string.IsNullOrEmpty(usuarioLogado.TokenAutenticacao))
                {
                    // GetAuth returns an empty string when its wait times out without a result,
                    // and that value is still passed to UpdateAuth.
                    var auth = await GetAuth();
                    ServicoDeUsuario.ObtenhaServico().UpdateAuth(auth);
                }

                // A TipoUsuario of 0 is treated as not yet fetched, so GetTipoUser is only called
                // in that case.
                if (usuarioLogado.TipoUsuario == 0)
                {
                    await GetTipoUser();
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Fetches the user type from the server and writes it locally. Unlike the other call
        /// methods, server errors are logged inside the handler instead of being rethrown, so only
        /// failures while starting the request reach the caller.
        /// </summary>
        private static async Task<bool> GetTipoUser()
        {
            Velnevia_WebServiceSoapClient WebService = null;
            long startTime;
            // Starts at zero so WaitAsync blocks until exactly one Release, which comes either
            // from the handler's finally or from the catch below when the request never starts.
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                WebService = UtilWs.GetSoap();
                // Returning here skips the wait entirely; the semaphore is never used in that
                // case.
                if (WebService == null)
                    return false;

                // Captured before the request so GravaTransacao can time the round trip from this
                // moment to the callback.
                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                WebService.GetTipoUserCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            // The transaction name is the endpoint URL plus the event-args type
                            // name with the proxy namespace and the "CompletedEventArgs" suffix
                            // removed; when ToString gives the type name,
                            // GetTipoUserCompletedEventArgs becomes ".../GetTipoUser".
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT);

                            // UserLogado.Codigo is read here before the next line clears
                            // UserLogado, so these two statements must keep this order.
                            ServicoDeUsuario.ObtenhaServico().AtualizeTipoUser(UtilAmbiente.UserLogado.Codigo, NT.Result);
                            UtilAmbiente.UserLogado = null;

                            retornoWs = true;
                        }
                        else
                        {
                            UtilExcessao.TrateExcessao(NT.Error, false);
                            retornoWs = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        UtilExcessao.TrateExcessao(ex, false);
                        retornoWs = false;
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                // The handler must be attached before this call, since the proxy raises
                // GetTipoUserCompleted when the request finishes.
                WebService.GetTipoUserAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo);
            }
            catch (Exception ex)
            {
                exWs = ex;
                // Releasing here lets the WaitAsync below return at once, after which the stored
                // exception is rethrown.
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
            {
                throw exWs;
            }

            return retornoWs;
        }

        /// <summary>
        /// Requests an auth token for the logged-in user and returns it as a string. A server error
        /// or a failure inside the handler is stored in exWs and rethrown after the wait, so
        /// callers see it as an exception.
        /// </summary>
        private static async Task<string> GetAuth()
        {
            Velnevia_WebServiceSoapClient WebService = null;
            long startTime;
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            string retornoWs = string.Empty;
            Exception exWs = null;

            try
            {
                WebService = UtilWs.GetSoap();
                // Unlike the methods that return false, this branch calls LanceExPraIgnorar
                // instead of returning early.
                if (WebService == null)
                    UtilExcessao.LanceExPraIgnorar();

                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                WebService.GetAuthWithReloadCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT);

                            retornoWs = NT.Result;
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception ex)
                    {
                        exWs = ex;
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                // Every credential and profile field sent below comes from this one UserLogado
                // snapshot, including LatitudeBase and LongitudeBase.
                var user = UtilAmbiente.UserLogado;

                WebService.GetAuthWithReloadAsync(user.Codigo, user.CodigoAdm, user.Login, user.Senha, user.Nome, user.Cargo, user.CheckInManual, user.CheckOutManual, user.LatitudeBase, user.LongitudeBase, "");
            }
            catch (Exception ex)
            {
                exWs = ex;
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
            {
                throw exWs;
            }

            return retornoWs;
        }

        /// <summary>
        /// Public entry for the contact download: any exception from the task is logged and turned
        /// into false, so callers only see true on success.
        /// </summary>
        public static async Task<bool> CarregueContatosPosLogin()
        {
            try
            {
                return await TaskCarregueContatosPosLogin();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            return false;
        }

        /// <summary>
        /// Downloads the contact list, replaces the stored list with it, marks contacts as
        /// synchronized and raises a change event for users. The return is true only when the
        /// handler reaches the end of its success branch.
        /// </summary>
        private static async Task<bool> TaskCarregueContatosPosLogin()
        {
            Velnevia_WebServiceSoapClient WebService = null;
            long startTime;
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                WebService = UtilWs.GetSoap();
                if (WebService == null)
                    return false;

                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                WebService.ObtenhaListaDeContatosCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT);

                            var contatos = NT.Result;

                            var servicoUsuario = ServicoDeUsuario.ObtenhaServico();
                            // The stored list is reset before the new one is built, so if building
                            // the list throws, nothing is saved and the error is rethrown through
                            // exWs.
                            servicoUsuario.ResetListaDeContatos();

                            List<Usuario> listaFinal = new List<Usuario>();

                            foreach (var item in contatos)
                            {
                                // Compared with ObtenhaConfigUsuario, contact entries get an empty
                                // string where that method passes item.TokenAuth, and false where
                                // it passes true as the seventh argument; several trailing flags
                                // are also literals instead of server values.
                                listaFinal.Add(new Usuario(item.Codigo, item.CodigoAdmin, item.Nome, item.Cargo, item.Login, "", false, item.Foto64, item.CheckInManual, item.PrecisaoGps, item.FrequenciaGps, item.PodeAbrirTarefaLocal, item.PodePegarFotoGaleria, item.LatitudeBase, item.LongitudeBase, item.RaioCheckIn, item.RaioCheckOut, item.PodeEditarTarefaFinalizada, item.EnviaInfoDeslocamento, item.AwsARN, item.ModoEconomiaGpsIos, item.CheckOutManual, item.IndisponivelParaExecutarTarefas, item.PodeAlterarPontoBase, item.UrlFotoPerfil, item.PodeReagenderTarefa, item.PodeCriarCliente, item.VelneviaServiceAtivo, item.VelneviaBasicAtivo, item.PodePausarTarefa, item.PodeEditarTarefa, item.PodeExcluirTarefa, item.PodeCriarClienteSemEndereco, "", item.FazCheckoutManualComPendencias, item.FazCheckInManualComCheckoutPendente, item.VisualizaContatoCliente, item.NomeEmpresa, item.PodeAbrirTarefaAppGestor, item.TipoUsuario, item.PodeVisualizarPrecosProdutosServicos, item.PodePreencherRelatorioSemCheckin, item.PodeCriarFatura, item.PodeEditarFatura, item.PodeVisualizarFatura, item.PodeExcluirFatura, item.PodeReceberPagamentoFatura, false, true, true, item.PodeEnviarOSPeloApp, false, true, false, false, false));
                            }

                            servicoUsuario.SalveListaDeContatos(listaFinal);

                            // Only reached after the new list has been saved, so the synchronized
                            // mark is never set for a partial download.
                            ServicoDeAmbiente.ObtenhaServico().AtualizeContatosSincronizados();

                            // Announces a change of kind Usuarios with zero codes and no payload
                            // once the new list is in place.
                            CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Usuarios, 0, 0, Enumeradores.TipoAlteracao.NaoInformado, null);

                            retornoWs = true;
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception ex)
                    {
                        exWs = ex;
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                WebService.ObtenhaListaDeContatosAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo);
            }
            catch (Exception ex)
            {
                exWs = ex;
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
            {
                throw exWs;
            }

            return retornoWs;
        }

        /// <summary>
        /// Same wrapper pattern as CarregueContatosPosLogin: exceptions are logged and the result
        /// becomes false.
        /// </summary>
        public static async Task<bool> DescarregueCargaHoraria()
        {
            try
            {
                return await TaskDescarregueCargaHoraria();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            return false;
        }

        /// <summary>
        /// Downloads the user's work schedule and stores it as one row per weekday. A null result
        /// still counts as success: nothing is saved, but the schedule is marked synchronized and
        /// true is returned.
        /// </summary>
        public static async Task<bool> TaskDescarregueCargaHoraria()
        {
            Velnevia_WebServiceSoapClient WebService = null;
            long startTime;
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                WebService = UtilWs.GetSoap();
                if (WebService == null)
                    return false;

                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                WebService.ObtenhaCargaHorariaCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT);

                            var retornoCargaHoraria = NT.Result;

                            if (retornoCargaHoraria != null)
                            {
                                var listaFinal = new List<CargaHoraria>();

                                // Expands one server record into one row per listed day. For
                                // example, DiasDaSemana {1, 2, 3} yields three CargaHoraria rows
                                // that share the same Codigo, Inicio, Fim and break times.
                                foreach (int diaSemana in retornoCargaHoraria.DiasDaSemana)
                                {
                                    // The user code comes from UtilAmbiente.UserLogado when the
                                    // callback runs, not from the server record.
                                    listaFinal.Add(new CargaHoraria(retornoCargaHoraria.Codigo, UtilAmbiente.UserLogado.Codigo, diaSemana, retornoCargaHoraria.Inicio, retornoCargaHoraria.Fim, retornoCargaHoraria.InicioIntervalo, retornoCargaHoraria.FimIntervalo));
                                }

                                ServicoDeUsuario.ObtenhaServico().SalveCargaHoraria(listaFinal);
                            }

                            ServicoDeAmbiente.ObtenhaServico().AtualizeCargaHorariaSincronizada();

                            retornoWs = true;
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception ex)
                    {
                        exWs = ex;
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                WebService.ObtenhaCargaHorariaAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo);
            }
            catch (Exception ex)
            {
                exWs = ex;
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
            {
                throw exWs;
            }

            return retornoWs;
        }

        /// <summary>
        /// Starts the async base point update and returns without waiting for it; that method
        /// catches and logs its own exceptions.
        /// </summary>
        public static void AtualizePontoBaseUsuario(long CodigoUsuario, double Latitude, double Longitude)
        {
            AtualizePontoBaseUsuarioAssync(CodigoUsuario, Latitude, Longitude);
        }

        /// <summary>
        /// Shared by every base point update; a caller that cannot get the lock within this time
        /// gets a TimeoutException, which is logged like any other failure.
        /// </summary>
        static readonly TimeSpan LockEditUserTimeout = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Count of one, so only one base point update runs at a time across all callers.
        /// </summary>
        static readonly SemaphoreSlim LockEditUser = new SemaphoreSlim(1);

        /// <summary>
        /// Serializes base point updates through LockEditUser and logs any failure instead of
        /// throwing. Callers such as SincronizeAsync can therefore await it without catching.
        /// </summary>
        public static async Task AtualizePontoBaseUsuarioAssync(long CodigoUsuario, double Latitude, double Longitude)
        {
            bool lockObtido = false;
            try
            {
                // If the lock is not obtained within a minute the update fails. Release in the
                // finally block runs on every path that took the lock.
                lockObtido = await LockEditUser.WaitAsync(LockEditUserTimeout);
                // lockObtido stays false on timeout, so the finally does not release a lock this
                // call never took.
                if (!lockObtido) throw new TimeoutException();
                await TaskAtualizePontoBaseUsuarioAssync(CodigoUsuario, Latitude, Longitude);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            finally
            {
                if (lockObtido)
                    LockEditUser.Release();
            }
        }

        /// <summary>
        /// Sends the new base coordinates for the given user code. On success it marks that user's
        /// base point as synced locally, so SincronizeAsync skips the step next time.
        /// </summary>
        private static async Task<bool> TaskAtualizePontoBaseUsuarioAssync(long CodigoUsuario, double Latitude, double Longitude)
        {
            Velnevia_WebServiceSoapClient WebService = null;
            long startTime;
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                WebService = UtilWs.GetSoap();
                if (WebService == null)
                    return false;

                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                WebService.AtualizePontoBaseCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            // This call passes true as the last argument to GravaTransacao, where
                            // the other methods pass the event args.
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, true);

                            // CodigoUsuario is the parameter captured by the lambda, so the user
                            // marked as synced is the one that was sent, not
                            // UtilAmbiente.UserLogado.
                            ServicoDeUsuario.ObtenhaServico().AtualizePontoBaseSync(CodigoUsuario);

                            retornoWs = true;
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception ex)
                    {
                        exWs = ex;
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                WebService.AtualizePontoBaseAsync(UtilAmbiente.idApp, CodigoUsuario, Latitude, Longitude);
            }
            catch (Exception ex)
            {
                exWs = ex;
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
            {
                throw exWs;
            }

            return retornoWs;
        }

        /// <summary>
        /// Uploads the profile photo if needed and tells the server its URL, marking the photo as
        /// synced on success. It returns false without a request when there is no logged-in user,
        /// when SyncFoto is already true or when no URL is available. Server errors give false;
        /// other exceptions are logged and also rethrown.
        /// </summary>
        public static async Task<bool> AtualizeFotoPerfilAsync()
        {
            Velnevia_WebServiceSoapClient WebService = null;
            long startTime;
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            bool retornoWs = false;
            Exception exWs = null;

            try
            {
                // The null-coalescing fallback treats a missing user like an already synced photo,
                // so a null UserLogado returns false here.
                if (UtilAmbiente.UserLogado?.SyncFoto ?? true)
                    return false;

                var urlFotoEnviada = await FacaUploadFotoPerfilAsync();
                if (string.IsNullOrEmpty(urlFotoEnviada))
                    return false;

                if (!string.IsNullOrEmpty(urlFotoEnviada))
                {
                    WebService = UtilWs.GetSoap();
                    if (WebService == null)
                        return false;

                    startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                    WebService.AtualizeFotoPerfilUserCompleted += (s, NT) =>
                    {
                        try
                        {
                            if (!NT.Cancelled && NT.Error == null)
                            {
                                UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT);

                                ServicoDeUsuario.ObtenhaServico().AtualizeFotoPerfilSync();

                                retornoWs = true;
                            }
                            else
                            {
                                // A server error or cancellation only sets false; exWs is not set,
                                // so no exception follows for this case.
                                retornoWs = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            exWs = ex;
                        }
                        finally
                        {
                            semaforoWs.Release();
                        }
                    };

                    WebService.AtualizeFotoPerfilUserAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo, urlFotoEnviada);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged here and rethrown after the wait, so SincronizeAsync
                // logs it a second time and skips its later steps.
                UtilExcessao.TrateExcessao(ex, false);
                exWs = ex;
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
            {
                throw exWs;
            }

            return retornoWs;
        }

        /// <summary>
        /// Returns the stored photo URL when there is one, without uploading. Otherwise it uploads
        /// the profile photo stream as a .png to S3, saves the resulting URL on the local user and
        /// returns it. It returns an empty string when there is no photo.
        /// </summary>
        private static async Task<string> FacaUploadFotoPerfilAsync()
        {
            if (!string.IsNullOrEmpty(UtilAmbiente.UserLogado?.UrlFoto))
                return UtilAmbiente.UserLogado.UrlFoto;

            // FotoPerfilStreamAsync is called twice: once here to test for a photo and again below
            // to get the stream that is uploaded.
            if ((await UtilAmbiente.UserLogado.FotoPerfilStreamAsync()) != null)
            {
                // Faz o Upload da foto
                var urlFoto = await UtilAwsS3.UploadFileAsync(await UtilAmbiente.UserLogado.FotoPerfilStreamAsync(), Enumeradores.AnexoPara.Usuario, ".png");

                // Saving the URL locally means the next call returns it at the first check and
                // does not upload again.
                ServicoDeUsuario.ObtenhaServico().AtualizaFotoUsuario(UtilAmbiente.UserLogado.Codigo, urlFoto);
                return urlFoto;
            }

            return string.Empty;
        }


        /// <summary>
        /// Unlike the other public wrappers, this one logs and then rethrows, so callers must
        /// handle failures themselves.
        /// </summary>
        public static async Task<List<EquipeApp>> GetEquipesUser()
        {
            try
            {
                return await GetEquipesUserAsync();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Fetches the teams of the logged-in user and maps each server item to an EquipeApp with
        /// its members copied into a List. Nothing is stored locally, and the method returns null
        /// when no SOAP client is available or the wait times out.
        /// </summary>
        private static async Task<List<EquipeApp>> GetEquipesUserAsync()
        {
            Velnevia_WebServiceSoapClient WebService = null;
            long startTime;
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            List<EquipeApp> retornoWs = null;
            Exception exWs = null;

            try
            {
                // This is the only call here that passes a 30-second TimeSpan to UtilWs.GetSoap;
                // the others use its default.
                WebService = UtilWs.GetSoap(TimeSpan.FromSeconds(30));
                if (WebService == null)
                    return null;

                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                WebService.GetEquipesDoUsuarioCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT);
                            var listaEquipes = new List<EquipeApp>();
                            foreach (var item in NT.Result)
                            {
                                listaEquipes.Add(new EquipeApp()
                                {
                                    Codigo = item.Codigo,
                                    Descricao = item.Descricao,
                                    Membros = item.Membros.ToList()
                                });
                            }

                            retornoWs = listaEquipes;
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception ex)
                    {
                        exWs = ex;
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                WebService.GetEquipesDoUsuarioAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Codigo);
            }
            catch (Exception ex)
            {
                exWs = ex;
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
            {
                throw exWs;
            }

            return retornoWs;
        }

        /// <summary>
        /// Requests a new auth token using the login and password of the given user. The expiry
        /// date is written against the code of UtilAmbiente.UserLogado, not of the usuario
        /// parameter, so both should be the same user.
        /// </summary>
        public static async Task<TokenApp> ObtenhaNovoTokenAutenticacao(Usuario usuario)
        {
            Velnevia_WebServiceSoapClient WebService = null;
            long startTime;
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            TokenApp retornoWs = null;
            Exception exWs = null;

            try
            {
                WebService = UtilWs.GetSoap();
                if (WebService == null)
                    return null;

                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                WebService.ObtenhaNovoTokenAutenticacaoCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT);

                            var result = NT.Result;
                            // The expiry is stored before the token is returned, so a failure
                            // while storing it surfaces as an exception and no token is returned.
                            ServicoDeUsuario.ObtenhaServico().NG_AtualizeDataExpToken(UtilAmbiente.UserLogado.Codigo, result.DataExpiracao);
                            retornoWs = result;
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception ex)
                    {
                        exWs = ex;
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                WebService.ObtenhaNovoTokenAutenticacaoAsync(UtilAmbiente.idApp, usuario.Login, usuario.Senha);
            }
            catch (Exception ex)
            {
                exWs = ex;
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
            {
                throw exWs;
            }

            return retornoWs;
        }

        /// <summary>
        /// Fetches a TokenApp for the user's admin code (CodigoAdm) and returns it unchanged;
        /// nothing is stored locally and nothing is read from UtilAmbiente.UserLogado besides what
        /// the caller passes in.
        /// </summary>
        public static async Task<TokenApp> ObtenhaAdesaoId(Usuario usuario)
        {
            Velnevia_WebServiceSoapClient WebService = null;
            long startTime;
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            TokenApp retornoWs = null;
            Exception exWs = null;

            try
            {
                WebService = UtilWs.GetSoap();
                if (WebService == null)
                    return null;

                startTime = DateTimeOffset.Now.ToUnixTimeMilliseconds();

                WebService.ObtenhaAdesaoIdCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            UtilNewRelic.GravaTransacao(WebService.Endpoint.Address.Uri.AbsoluteUri + "/" + NT.ToString().Replace("CydaTro.Velnevia_WebService.", "").Replace("CompletedEventArgs", ""), startTime, 0, 0, NT);

                            var result = NT.Result;

                            retornoWs = result;
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception ex)
                    {
                        exWs = ex;
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                WebService.ObtenhaAdesaoIdAsync(UtilAmbiente.idApp, usuario.CodigoAdm);
            }
            catch (Exception ex)
            {
                exWs = ex;
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
            {
                throw exWs;
            }

            return retornoWs;
        }

        /// <summary>
        /// Fetches the logged-in user's configuration, rebuilds the local Usuario from it and saves
        /// both the user settings and the general app settings. It returns null when the server
        /// returns no item, or when the wait times out.
        /// </summary>
        public static async Task<Usuario> ObtenhaConfigUsuario()
        {
            SemaphoreSlim semaforoWs = new SemaphoreSlim(0);
            Usuario retornoWs = null;
            Exception exWs = null;

            try
            {
                // The second argument false and the missing GravaTransacao call set this method
                // apart from the others, which log their transactions.
                Velnevia_WebServiceSoapClient WebService = UtilWs.GetSoap(null, false);
                if (WebService == null)
                    throw new Exception();

                WebService.ObtenhaConfigUsuarioCompleted += (s, NT) =>
                {
                    try
                    {
                        if (!NT.Cancelled && NT.Error == null)
                        {
                            var item = NT.Result;

                            if (item != null)
                            {
                                // Unlike the contact list, this Usuario keeps the server's
                                // TokenAuth and several flags such as LogadoEmOutroAparelho and
                                // PodeVisualizaChat, and passes true as the seventh argument.
                                retornoWs = new Usuario(item.Codigo, item.CodigoAdmin, item.Nome, item.Cargo, item.Login, "", true, item.Foto64, item.CheckInManual, item.PrecisaoGps, item.FrequenciaGps, item.PodeAbrirTarefaLocal, item.PodePegarFotoGaleria, item.LatitudeBase, item.LongitudeBase, item.RaioCheckIn, item.RaioCheckOut, item.PodeEditarTarefaFinalizada, item.EnviaInfoDeslocamento, item.AwsARN, item.ModoEconomiaGpsIos, item.CheckOutManual, item.IndisponivelParaExecutarTarefas, item.PodeAlterarPontoBase, item.UrlFotoPerfil, item.PodeReagenderTarefa, item.PodeCriarCliente, item.VelneviaServiceAtivo, item.VelneviaBasicAtivo, item.PodePausarTarefa, item.PodeEditarTarefa, item.PodeExcluirTarefa, item.PodeCriarClienteSemEndereco, item.TokenAuth, item.FazCheckoutManualComPendencias, item.FazCheckInManualComCheckoutPendente, item.VisualizaContatoCliente, item.NomeEmpresa, item.PodeAbrirTarefaAppGestor, item.TipoUsuario, item.PodeVisualizarPrecosProdutosServicos, item.PodePreencherRelatorioSemCheckin, item.PodeCriarFatura, item.PodeEditarFatura, item.PodeVisualizarFatura, item.PodeExcluirFatura, item.PodeReceberPagamentoFatura, item.LogadoEmOutroAparelho, item.PodeEditarEnderecoCliente, true, item.PodeEnviarOSPeloApp, item.PodeVisualizaChat, true, false, false, item.PossuiIntegracaoSigma);

                                // The user settings are saved before the general settings; an
                                // exception in either is stored in exWs and rethrown after the
                                // wait.
                                ServicoDeUsuario.ObtenhaServico().AtualizeConfigUsuario(retornoWs);

                                ServicoDeAmbiente.ObtenhaServico().AtualizeConfigGerais(item.AtivaCarteiraDeCliente, item.ObrigaTipoDeTarefa, item.BloqueiaTarefaMesmoHorario, item.CPFCnpjObrigatorioCliente, item.PermiteCPFCNPJDuplicado, item.PodeVisualizarPropaganda, item.HabilitarEscolhaCategoriaFinanceira, item.ObrigarEscolhaCategoriaFinanceira);
                            }
                            else
                            {
                                retornoWs = null;
                            }
                        }
                        else
                        {
                            exWs = NT.Error;
                        }
                    }
                    catch (Exception ex)
                    {
                        exWs = ex;
                    }
                    finally
                    {
                        semaforoWs.Release();
                    }
                };

                var usuario = UtilAmbiente.UserLogado;
                // The request sends the login, the current auth token and the LogadoEmOutroApp
                // flag of UtilAmbiente.UserLogado, so a logged-in user must already be set.
                WebService.ObtenhaConfigUsuarioAsync(UtilAmbiente.idApp, UtilAmbiente.UserLogado.Login.ToString(), UtilAmbiente.UserLogado.TokenAutenticacao, UtilAmbiente.UserLogado.LogadoEmOutroApp);
            }
            catch (Exception ex)
            {
                exWs = ex;
                semaforoWs.Release();
            }

            await semaforoWs.WaitAsync(TIME_OUT_SEMAFOROS_WS);

            if (exWs != null)
            {
                throw exWs;
            }

            return retornoWs;
        }
        #endregion
    }
}
