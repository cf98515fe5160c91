/*
 * Builds the expiry message for the installed app version and offers a command that opens the
 * store to update. Leaving the screen records when the next new-version notice is due and shows
 * the status bar again.
 */
using System;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using CydaTro.Servicos;
using Xamarin.Forms;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Lembrete
{
    public class NovaVersaoAppViewModel : BaseViewModel,INavegacaoView
    {
        public NavegacaoViewModel Navegacao { get; set; }
        public NovaVersaoAppViewModel()
        {
            Start();
        }

        private void Start()
        {
            try
            {
                // Without an environment object, txtExpira stays null and no message is shown.
                if (UtilAmbiente.Ambiente is  {} v)
                {
                    // Whole days from now until expiry, rounded by Convert.ToInt32 to the nearest
                    // integer with ties to even. For example, 3.6 becomes 4 and shows the
                    // formatted date, 12.2 gives "em 12 dias", 0.4 gives "hoje", and -0.6 becomes
                    // -1, "expirou".
                    var dias = v.DataExpiraVersao.Subtract(DateTime.Now).TotalDays;
                    dias = Convert.ToInt32(dias);
                    if (dias > 0)
                    {
                        if (dias <= 5)
                        {
                            txtExpira = "Esta versão expira " + UtilString.FormataData(v.DataExpiraVersao, false, true)?.ToLower();
                        }
                        else
                        {
                            txtExpira = $"Esta versão expira em {dias} dias";
                        }
                    }
                    else if (dias == 0)
                    {
                        txtExpira = "Esta versão expira hoje";
                    }
                    else
                    {
                        txtExpira = "Esta versão expirou";
                    }
                }


            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Requires Navegacao to be set first; errors raised by the back action are shown on screen
        /// instead of propagating.
        /// </summary>
        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = "";
            Navegacao.AcaoVoltar += (o) =>
            {
                try
                {
                    ServicoDeAmbiente.ObtenhaServico().AtualizeProximaNotificacaoNovaVersao();
                    VelneviaNavegacao.MostrarBarraDeStatus();
                }
                catch (Exception ex)
                {
                    UtilEx.MostreExTela(ex);
                }

            };
        }

        public Command Atualize => new Command(AbraLojaUpdate);

        private string _txtExpira;
        public string txtExpira
        {
            get => _txtExpira;
            set => SetProperty(ref _txtExpira, value);
        }

        /// <summary>
        /// Reload notifications are ignored on this screen.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {
            
        }

        private void AbraLojaUpdate()
        {
            AmbienteForms.Instancia.AbraLojaToUpdate();
        }
    }
}
