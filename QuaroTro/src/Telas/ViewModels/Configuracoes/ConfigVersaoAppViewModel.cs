/*
 * Builds a two-row read-only list when the screen is created. The first row shows the app version
 * name and the second shows the operating system version. Both values are read from AmbienteForms,
 * and any failure is shown on screen.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using System;
using System.Collections.ObjectModel;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Configuracoes
{
    public class ConfigVersaoAppViewModel : BaseViewModel, INavegacaoView
    {
        public ObservableCollection<CelulaGenericaViewModel> itensVersao { get; set; }

        public NavegacaoViewModel Navegacao { get; set; }

        public ConfigVersaoAppViewModel()
        {
            itensVersao = new ObservableCollection<CelulaGenericaViewModel>();
            Start();
        }
        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = string.Empty;
            Navegacao.SegundoBotao = null;
        }

        public void Start()
        {
            try
            {
                CelulaGenericaViewModel VersaoApp = UtilCelula.Instancia.CrieCelulaGenerica("", "Versão do app", AmbienteForms.Instancia.NomeVersaoApp);
                // Any system that is not Android is labelled "IOS" in the second row.
                string So = UtilAmbiente.SistemaOperacional == Enumeradores.SO.Android ? "android" : "IOS";
                CelulaGenericaViewModel VersaoSO = UtilCelula.Instancia.CrieCelulaGenerica("", "Versão do " + So, AmbienteForms.Instancia.VersaoSo);

                // Both cells are added in one call, with the app version row first and the system
                // row second.
                itensVersao.AddRange(new[] { VersaoApp, VersaoSO });
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }
    }
}
