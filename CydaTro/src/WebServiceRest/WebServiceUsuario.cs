/*
 * Makes the web-service calls for the logged-in user. It pushes the base location and profile
 * photo when they are not yet synced, and downloads contacts and the work-hour load into local
 * services. Each public method catches its own exceptions and passes them to UtilExcessao, so
 * callers never see one; only CarregueContatosAsync reports success, as a bool. Base-point updates
 * are serialized by a one-slot semaphore. The photo path first uploads the image through UtilAwsS3
 * when no URL exists yet, then sends the URL.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using CydaTro.ObjetosJSON;
using CydaTro.ParametrosWs;
using Xamarin.Essentials;

namespace CydaTro.WebserviceRest
{
    public class WebServiceUsuario
    {
        public static async Task SincronizeAsync()
        {
            try
            {
                var UserLogado = UtilAmbiente.UserLogado;
                // The base point is sent before the photo. Because AtualizePontoBaseUsuarioAssync
                // handles its own exceptions, a failed base update does not stop the photo upload.
                if (!UserLogado.SyncBase)
                    await AtualizePontoBaseUsuarioAssync(UserLogado.Codigo, UserLogado.LatitudeBase, UserLogado.LongitudeBase);

                if (!UserLogado.SyncFoto)
                    await AtualizeFotoPerfilAsync();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
        }

        public static async Task<bool> CarregueContatosAsync()
        {
            try
            {
                var p = new ParamWsGenerico();
                var Response = await UtilWs.ObtenhaUtil().InvokeAsync<List<UsuarioApp>>("obtenhalistadecontatos", p);
                var ListaClientes = new List<Objetos.Usuario>();
                // A null response makes this loop throw, which is caught, and the method returns
                // false.
                foreach (var U in Response)
                {
                    ListaClientes.Add(U.ToUsuario());
                }
                var U2 = Servicos.ServicoDeUsuario.ObtenhaServico();
                // The stored contacts are reset before saving, so the server list replaces them.
                // The change event is raised only after the save and the sync mark succeed.
                U2.ResetListaDeContatos();
                U2.SalveListaDeContatos(ListaClientes);
                Servicos.ServicoDeAmbiente.ObtenhaServico().AtualizeContatosSincronizados();
                CentralDeEventos.LanceEventoAlteracao(Enumeradores.Alteracao.Usuarios, 0, 0, Enumeradores.TipoAlteracao.NaoInformado, null);
                return true;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
            // This is reached only when an exception was handled above.
            return false;
        }

        public static async Task DescarregueCargaHorariaAsync()
        {
            try
            {
                var p = new ParamWsGenerico();
                var Response = await UtilWs.ObtenhaUtil().InvokeAsync<List<CargaHorariaApp>>("obtenhacargahoraria", p);
                var ListaCargaHoraria = new List<Objetos.CargaHoraria>();
                foreach (var U in Response)
                {
                    ListaCargaHoraria.Add(U.ToCargaHoraria());
                }
                // The load is saved locally before it is marked as synchronized, so a failed save
                // leaves the sync mark unset.
                Servicos.ServicoDeUsuario.ObtenhaServico().SalveCargaHoraria(ListaCargaHoraria);
                Servicos.ServicoDeAmbiente.ObtenhaServico().AtualizeCargaHorariaSincronizada();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
        }

        /// <summary>
        /// The update call waits up to one minute for the single slot of LockEditUser, so only one
        /// base-point update runs at a time.
        /// </summary>
        static readonly TimeSpan LockEditUserTimeout = TimeSpan.FromMinutes(1);
        static readonly SemaphoreSlim LockEditUser = new SemaphoreSlim(1);

        public static void AtualizePontoBaseUsuario(long CodigoUsuario, double Latitude, double Longitude)
        {
            Task.Factory.StartNew(() =>
            {
                // The task is not awaited, so the caller returns at once; failures surface only
                // through UtilExcessao.
                AtualizePontoBaseUsuarioAssync(CodigoUsuario, Latitude, Longitude);
            });
        }

        public static async Task AtualizePontoBaseUsuarioAssync(long CodigoUsuario,
                                                                 double Latitude,
                                                                 double Longitude)
        {
            bool lockObtido = false;
            try
            {
                // After a timeout the update is not sent, and the finally block releases only a
                // slot it took.
                lockObtido = await LockEditUser.WaitAsync(LockEditUserTimeout);
                if (!lockObtido) throw new TimeoutException();
                var P = new ParamWsPontoBase()
                {
                    Latitude = Latitude.ToString(),
                    Longitude = Longitude.ToString()
                };
                await UtilWs.ObtenhaUtil().InvokeAsync("atualizepontobase", P);
                // The local sync flag is set only after the server call succeeds, so a failure
                // leaves the point to be resent by SincronizeAsync.
                Servicos.ServicoDeUsuario.ObtenhaServico().AtualizePontoBaseSync(CodigoUsuario);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
            finally
            {
                if (lockObtido)
                    LockEditUser.Release();
            }
        }

        public static async Task AtualizeFotoPerfilAsync()
        {
            try
            {
                var LocalFile = await FacaUploadFotoPerfilAsync();
                // An empty result means there is no photo to send, so the server is not called and
                // the sync flag stays unset.
                if (!string.IsNullOrEmpty(LocalFile))
                {
                    var P = new ParamWsGenerico
                    {
                        ValorStr = UtilAmbiente.UserLogado.UrlFoto
                    };
                    await UtilWs.ObtenhaUtil().InvokeAsync("atualizefotoperfilusuario", P);
                    Servicos.ServicoDeUsuario.ObtenhaServico().AtualizeFotoPerfilSync();
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
        }

        static async Task<string> FacaUploadFotoPerfilAsync()
        {
            // If a URL already exists, it is returned without uploading again.
            if (!string.IsNullOrEmpty(UtilAmbiente.UserLogado?.UrlFoto))
                return UtilAmbiente.UserLogado.UrlFoto;

            // The photo stream is requested twice, once for this check and again for the upload.
            if (await UtilAmbiente.UserLogado?.FotoPerfilStreamAsync() != null)
            {
                var url = await UtilAwsS3.UploadFileAsync(await UtilAmbiente.UserLogado.FotoPerfilStreamAsync(), Enumeradores.AnexoPara.Usuario, ".png");
                Servicos.ServicoDeUsuario.ObtenhaServico().AtualizaFotoUsuario(UtilAmbiente.UserLogado.Codigo, url);
                return url;
            }
            // Empty string signals that there is no photo to upload, which AtualizeFotoPerfilAsync
            // treats as nothing to send.
            return string.Empty;
        }
    }
}
