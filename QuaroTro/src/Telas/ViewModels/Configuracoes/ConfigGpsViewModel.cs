/*
 * Builds a two-row list for the location settings screen and reacts to taps on those rows. Start
 * clears the collection and re-adds a permission row numbered 1 and a service-status row numbered
 * 2. It reads the permission check and GpsForms.Instancia.GpsOperacao to fill them.
 * TrateItemSelecionado maps those numbers to handlers that may request permission or open the
 * device location settings, then call Start again to refresh. TestarGps runs a one-off position
 * read and reports either the accuracy or a no-position alert.
 */
using CydaTro.Objetos;
using QuaroTro;
using QuaroTro.Controladores;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.Configuracoes
{
    /// <summary>
    /// Settings screen that shows the location permission and service status and runs a position
    /// test.
    /// </summary>
    public class ConfigGpsViewModel : BaseViewModel, INavegacaoView
    {

        bool _Testando;
        /// <summary>
        /// Bound rows that Start replaces; the number given to each row (1 or 2) matches the cases
        /// handled in TrateItemSelecionado.
        /// </summary>
        public ObservableCollection<CelulaGenericaViewModel> itensGps { get; set; }
        /// <summary>
        /// The expression-bodied getter creates a new Command on every read rather than caching one
        /// instance.
        /// </summary>
        public Command TestarGps => new Command(TesteGps);
        public NavegacaoViewModel Navegacao { get; set; }
       
        public ConfigGpsViewModel()
        {
            itensGps = new ObservableCollection<CelulaGenericaViewModel>();

            // Start is async void, so the constructor returns before the rows are filled, and any
            // failure is shown by Start's own catch instead of reaching the caller.
            Start();
        }

        public void PosConstrutor()
        {
            // Navegacao must already be assigned when this runs, or these writes throw.
            Navegacao.TextoSegundoBotao = string.Empty;
            Navegacao.SegundoBotao = null;
        }

        /// <summary>
        /// _Testando stops a second test starting while one is running; finally clears it even on
        /// failure.
        /// </summary>
        private async void TesteGps()
        {
            if (!_Testando)
            {
                try
                {
                    _Testando = true;

                    var local = await GpsForms.Instancia.GetPosicaoAtual(false, true, true);

                    // A null result leads to the no-position alert; otherwise the int cast
                    // truncates Precisao, so 12.8 metres is reported as 12.
                    if (local != null)
                        await UtilDisplayAlert.DisplayAlertOk($"Teste finalizado com sucesso, determinamos sua localização com {(int)local.Precisao} metro(s) de precisão.");                    
                    else
                        UtilDisplayAlert.ShowAlertSemPosicao();
                }
                catch (Exception ex)
                {
                    UtilEx.MostreExTela(ex);
                }
                finally
                {
                    _Testando = false;
                }
            }
        }

        /// <summary>
        /// Rebuilds both rows from scratch; it is called again after any change so the rows match
        /// the current state.
        /// </summary>
        private async void Start()
        {
            try
            {
                // Clearing first lets repeated calls to Start rebuild the list instead of
                // appending duplicate rows.
                await itensGps.ClearSafeAsync();

                // The permission check only decides the row's value text, Permitido or Não
                // permitido.
                var PermissaoPermitida = await UtilPermissao.Instancia.Pode<LocationPermission>(Permission.Location);
                var rowPermissao = UtilCelula.Instancia.CrieCelulaGenerica("", "Permissão do GPS", PermissaoPermitida ? "Permitido" : "Não permitido", 1, PermissaoPermitida ? (Enumeradores.IndicadorCellView.Go) : (Enumeradores.IndicadorCellView.Go));
                string status = "";
                // Stays 0 with an empty status if GpsOperacao is none of the three listed values.
                Enumeradores.IndicadorCellView indicador = 0;
                switch (GpsForms.Instancia.GpsOperacao)
                {
                    case Enumeradores.OperacaoGps.AltaPrecisao:
                        status = "Ativo";
                        indicador = Enumeradores.IndicadorCellView.Go;
                        break;
                    case Enumeradores.OperacaoGps.BaixaPrecisao:
                        status = "Ativo em baixa precisão";
                        indicador = Enumeradores.IndicadorCellView.Go;
                        break;
                    case Enumeradores.OperacaoGps.Inativo:
                        status = "Inativo";
                        indicador = Enumeradores.IndicadorCellView.Go;
                        break;
                        
                }

                var rowStatus =
                    UtilCelula.Instancia.CrieCelulaGenerica("", "Status", status, 2, indicador);

                // Both rows are added together after every await has finished, so the list stays
                // empty while the permission check is pending.
                itensGps.AddRange(new[] { rowPermissao, rowStatus });

            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        public void TrateItemSelecionado(int Index)
        {
            try
            {
                switch (Index)
                {
                    case 1:
                        TrateItemGpsPermissao();
                        break;
                    case 2:
                        TrateItemGpsStatus();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        private async void TrateItemGpsStatus()
        {
            var gpsOper = GpsForms.Instancia.GpsOperacao;
            // Settings open only when the service is off or in low precision; an active service
            // does nothing.
            if ((gpsOper == Enumeradores.OperacaoGps.Inativo || gpsOper == Enumeradores.OperacaoGps.BaixaPrecisao))                
            {
                await GpsForms.Instancia.AbraConfiguracaoGps();
                // Start runs after the settings call returns, so the status row reflects whatever
                // GpsOperacao reports at that moment.
                Start();
            }

        }

        private async void TrateItemGpsPermissao()
        {
            try
            {
                // A request is made only when the status is Denied; if the user still refuses, the
                // system permission screen opens.
                if (await UtilPermissao.Instancia.ObtenhaStatusPermissao<LocationPermission>(Permission.Location) ==
                    PermissionStatus.Denied)
                {                    
                    if (!await UtilPermissao.Instancia.SolicitePermissao<LocationPermission>(Permission.Location,
                        "O Velnevia precisa de acesso a sua localização"))
                    {
                        await DependencyService.Get<IControladorPermissoes>().AbraTelaDePermissoes();
                    }

                    // Start runs whatever the outcome of the request, so the permission row is
                    // refreshed whether or not access was granted.
                    Start();
                }
            }
            catch (Exception ex)
            {
                // Errors here go to UtilExcessao.TrateExcessao rather than to the on-screen
                // display used by the other handlers.
                UtilExcessao.TrateExcessao(ex);
            }
        }
    }

}
