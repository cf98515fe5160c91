/*
 * Shared entry point for location features, built on the platform IControladorDeGps obtained from
 * DependencyService. Every call to the platform is guarded by
 * UtilDependencyService.Instancia.isSafe and falls back to null, false or Desconhecido.
 * GetPosicaoAtual runs these steps in order. First, an optional location-permission check. Second,
 * a confirmation alert when the platform reports low-precision mode. Third, the fix itself, with
 * or without a progress overlay. Optionally, the fix is then saved to the database after the last
 * stored position's Data and Sync values are copied onto it.
 */
using CydaTro.Objetos;
using CydaTro.Servicos;
using QuaroTro.Controladores;
using QuaroTro.Util;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using CydaTro;
using static Enumeradores;

namespace QuaroTro.Util
{
    public class GpsForms
    {
        private static GpsForms _Instancia;

        public static GpsForms Instancia
        {
            get
            {
                if (_Instancia == null)
                    _Instancia = new GpsForms();
                return _Instancia;
            }
        }
        /// <summary>
        /// Read fresh from the platform on each access. It is Desconhecido whenever dependency
        /// resolution is not considered safe.
        /// </summary>
        public OperacaoGps GpsOperacao
        {
            get 
            {
                if (UtilDependencyService.Instancia.isSafe)
                    return DependencyService.Get<IControladorDeGps>(DependencyFetchTarget.GlobalInstance).GetOperacaoGps();
                return OperacaoGps.Desconhecido;
            }
        }
        /// <summary>
        /// Returns null when permission is refused or the user declines the low-precision alert.
        /// Passing showMensagemSolicitacao = false skips the permission check entirely and treats
        /// location as allowed. Exceptions are logged and then rethrown.
        /// </summary>
        public async Task<Gps> GetPosicaoAtual(bool SalvaNoBanco = false, bool ShowProgressao = true, bool showMensagemSolicitacao = true) {
            try
            {
                var gpsPermitido = showMensagemSolicitacao ? await GpsPermitido() : true;
                if (gpsPermitido)
                {
                    var gpsSelecao = true;
                    if (GpsOperacao == OperacaoGps.BaixaPrecisao)
                        gpsSelecao = await UtilDisplayAlert.AlertGpsInativo(false);
                    if (gpsSelecao)
                        return ShowProgressao ? 
                            await GetPosicaoComProgressao(SalvaNoBanco) :
                            await GetPosicaoSemProgressao(SalvaNoBanco);
                    else 
                        return null;                   
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                ex.TrateExcessao(false);
                throw;
            }



        }

       

        private async Task<bool> GpsPermitido()
        {
            // On iOS this block is skipped, and only Pode is consulted at the end.
            if (UtilAmbiente.SistemaOperacional != SO.IOS)
            {
                // A new request is made only when the status is exactly Denied. If the request is
                // refused, the permission settings screen is opened and false is returned.
                if (await UtilPermissao.Instancia.ObtenhaStatusPermissao<LocationPermission>(Permission.Location) == PermissionStatus.Denied)
                {
                    var Configurou = await UtilPermissao.Instancia.SolicitePermissao<LocationPermission>(Permission.Location, "O Velnevia precisa de acesso a sua localização");
                    if(!Configurou)
                        await DependencyService.Get<IControladorPermissoes>(DependencyFetchTarget.GlobalInstance).AbraTelaDePermissoes();
                    return Configurou;
                }
            }
            return  await UtilPermissao.Instancia.Pode<LocationPermission>(Permission.Location); 
        }

        private async Task<Gps> GetPosicaoSemProgressao(bool SalvaNoBanco)
        {
            if (!UtilDependencyService.Instancia.isSafe)
                return null;
            var PosicaoGps = await DependencyService.Get<IControladorDeGps>(DependencyFetchTarget.GlobalInstance).GetPosicaoAtual();
            if (SalvaNoBanco && PosicaoGps != null)
                ServicoDeGps.ObtenhaServico().SalvePosicao(GetPosicaoToUpdate(PosicaoGps));
            return PosicaoGps;
        }

        private async Task<Gps> GetPosicaoComProgressao(bool SalvaNoBanco)
        {
            // The progress helper takes a callback, so the position is carried out of it through
            // this completion source. TrySetResult means a second completion attempt is ignored.
            var TaskRet = new TaskCompletionSource<Gps>();

            if (UtilDependencyService.Instancia.isSafe)
            {
                await UtilProgressao.InvokeShowAsync("Obtendo a localização", async () =>
                {
                    try
                    {
                        var PosicaoGps = await DependencyService.Get<IControladorDeGps>(DependencyFetchTarget.GlobalInstance).GetPosicaoAtual();

                        if (SalvaNoBanco && PosicaoGps != null)
                            ServicoDeGps.ObtenhaServico().SalvePosicao(GetPosicaoToUpdate(PosicaoGps));

                        TaskRet.TrySetResult(PosicaoGps);
                    }
                    catch (Exception ex)
                    {
                        // Errors inside the overlay are logged and turned into a null result
                        // instead of being thrown to the caller.
                        ex.TrateExcessao(false);
                        TaskRet.TrySetResult(null);
                    }
                });
            }
            else
                TaskRet.TrySetResult(null);
            return await TaskRet.Task;
        }

        /// <summary>
        /// Overwrites Data and Sync on the new fix with the values from the last stored position,
        /// if there is one. The latitude and longitude of the new reading are left as they are.
        /// </summary>
        private Gps GetPosicaoToUpdate(Gps PosicaoCorrente)
        {
            var PosicaoNoBanco = ServicoDeGps.ObtenhaServico().ObtenhaUltimaPosicao();
            if (PosicaoNoBanco != null)
            {
                PosicaoCorrente.Data = PosicaoNoBanco.Data;
                PosicaoCorrente.Sync = PosicaoNoBanco.Sync;
            }
            return PosicaoCorrente;
        }
        public async Task<bool> AbraConfiguracaoGps()
        {
            if (UtilDependencyService.Instancia.isSafe)
                return await DependencyService.Get<IControladorDeGps>(DependencyFetchTarget.GlobalInstance).AbraConfigGps();
            return false;
        }
        /// <summary>
        /// Fire-and-forget: the reason is passed to the platform, and nothing is returned.
        /// </summary>
        public void SolicitePosicao(RazaoSolicitacaoPosicao Razao)
        {
            if (UtilDependencyService.Instancia.isSafe)
                DependencyService.Get<IControladorDeGps>(DependencyFetchTarget.GlobalInstance).SolicitePosicao(Razao);
        }
    }
}
