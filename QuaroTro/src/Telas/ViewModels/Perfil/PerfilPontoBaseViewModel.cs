/*
 * Builds the two-option list for the profile's base-point screen and carries out the chosen
 * option. StartAsync fills itensPontoBase with a "view on map" cell and, only for users allowed to
 * change it, a "use current location" cell; TrateItem then maps a tapped cell's number to
 * MostreNoMapa or AtualizePontoBase. Both actions read the logged-in user kept in
 * UtilAmbiente.UserLogado, and AtualizePontoBase replaces that object and rebuilds the list after
 * saving a new point. Errors are shown on screen through UtilEx.MostreExTela rather than thrown to
 * the caller.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Util;
using CydaTro.Servicos;
using CydaTro.Utilidades;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Perfil
{
    public class PerfilPontoBaseViewModel : BaseViewModel
    {
        public ObservableCollection<CelulaGenericaViewModel> itensPontoBase { get; set; }

        private string _LatitudeLongitude;
        public string LatitudeLongitude
        {
            get => _LatitudeLongitude;
            set => SetProperty(ref _LatitudeLongitude, value);
        }

        public PerfilPontoBaseViewModel()
        {
            itensPontoBase = new ObservableCollection<CelulaGenericaViewModel>();
            // Not awaited, so the constructor returns before the list is filled; StartAsync
            // catches its own exceptions.
            StartAsync();
        }

        private async Task StartAsync()
        {
            try
            {
                // Clearing first lets AtualizePontoBase call this again without the cells being
                // duplicated.
                await itensPontoBase.ClearSafeAsync();
                LatitudeLongitude = UtilAmbiente.UserLogado.TextoLatitudeLongitude;

                // The last argument is the number TrateItem switches on: 1 means show on map.
                await itensPontoBase.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Ver no mapa", "", 1));

                if (UtilAmbiente.UserLogado != null)
                {
                    if (UtilAmbiente.UserLogado.PodeAlterarPontoBase)
                    {
                        // Number 2 adds the update action, offered only when the user has
                        // PodeAlterarPontoBase set.
                        await itensPontoBase.AddSafeAsync(UtilCelula.Instancia.CrieCelulaGenerica("", "Usar localização atual", "", 2));
                    }
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Receives the number given to the cell in StartAsync; any value other than 1 or 2 does
        /// nothing.
        /// </summary>
        public void TrateItem(int I)
        {
            try
            {
                switch (I)
                {
                    case 1:
                        MostreNoMapa();
                        break;
                    case 2:
                        AtualizePontoBase();
                        break;
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }

        }

        private async void MostreNoMapa()
        {
            // Without a configured base point there are no coordinates to open, so an alert is
            // shown instead.
            if (UtilAmbiente.UserLogado.ConfigurouPontoBase)
            {
                await AmbienteForms.Instancia.MostreNoMapa(UtilAmbiente.UserLogado.LatitudeBase, UtilAmbiente.UserLogado.LongitudeBase);
            }
            else
            {
                await UtilDisplayAlert.DisplayAlertOk("Não é possível ver no mapa, o ponto base ainda não foi configurado", false);
            }
        }

        private async void AtualizePontoBase()
        {
            try
            {
            // A null position means none could be obtained, which leads to the no-position alert
            // below.
            var Gps = await GpsForms.Instancia.GetPosicaoAtual(false, true, true);
            if (Gps != null)
            {
                if (await UtilDisplayAlert.DisplayAlertYesNo("Confirma alteração do ponto base para a sua localização atual?", "Velnevia", "Sim", "Não"))
                {
                    //atualiza no banco local
                    ServicoDeUsuario.ObtenhaServico().AlterePontoBaseUsuario(UtilAmbiente.UserLogado.Codigo, Gps.Latitude, Gps.Longitude);
                    // Reloads the user from the local store so later reads, such as
                    // LatitudeLongitude in StartAsync and the map coordinates, see the new point.
                    UtilAmbiente.UserLogado = ServicoDeUsuario.ObtenhaServico().ObtenhaUserLogado();
                    //atualiza no banco do server
                    ServicoDeUsuario.ObtenhaServico().AtualizePontoBaseToServer(UtilAmbiente.UserLogado.Codigo, Gps.Latitude, Gps.Longitude);
                    await UtilDisplayAlert.DisplayAlertOk("Ponto base alterado com sucesso.", false);
                    UtilTrace.Instancia.TraceAcao("Perfil/Alterar ponto base");
                    // Rebuilds the list and the displayed coordinates from the reloaded user.
                    await StartAsync();
                }
            }
            else
            {
                UtilDisplayAlert.ShowAlertSemPosicao();
            }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }
    }
}
