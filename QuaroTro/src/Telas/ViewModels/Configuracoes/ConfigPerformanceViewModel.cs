/*
 * Shows a one-row settings list for the questionnaire photo-thumbnail limit and flips that setting
 * when the row is tapped. Start clears the collection and rebuilds it through AdicionaPermissoes,
 * which reads the current values from UtilAmbiente.Ambiente. TrateItemSelecionado sends row 1 to a
 * handler that asks a yes/no question, writes the new value through ServicoDeAmbiente and calls
 * Start again. A second handler follows the same pattern for automatic questionnaire saving.
 * PosConstrutor needs Navegacao already assigned and hides the second navigation button.
 */
using CydaTro.Objetos;
using CydaTro.Servicos;
using QuaroTro;
using QuaroTro.Controladores;
using QuaroTro.Telas.Models;
using QuaroTro.Util;
using System;
using System.Collections.ObjectModel;
using QuaroTro.Telas.ViewModels.Interfaces;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using Xamarin.Forms;
using CydaTro;

namespace QuaroTro.Telas.ViewModels.Configuracoes
{
    /// <summary>
    /// Settings screen with a toggle that limits photo thumbnails in questionnaires.
    /// </summary>
    public class ConfigPerformanceViewModel : BaseViewModel, INavegacaoView
    {

        /// <summary>
        /// Bound rows; a row's number must match a case in TrateItemSelecionado for a tap on it to
        /// do anything.
        /// </summary>
        public ObservableCollection<CelulaGenericaViewModel> itensPerformance { get; set; }
        public NavegacaoViewModel Navegacao { get; set; }

        public ConfigPerformanceViewModel()
        {
            itensPerformance = new ObservableCollection<CelulaGenericaViewModel>();

            // Start is async void, so the constructor returns before the list is filled, and
            // failures are shown by Start's own catch.
            Start();
        }

        public void PosConstrutor()
        {
            // Throws if Navegacao is still null, so the caller must set it before calling this.
            Navegacao.TextoSegundoBotao = string.Empty;
            Navegacao.SegundoBotao = null;
        }

        private async void Start()
        {
            try
            {
                // Clearing before AdicionaPermissoes keeps each refresh from appending another
                // copy of the row.
                await itensPerformance.ClearSafeAsync();

                // Only the thumbnail-limit row is added, so index 1 is the only selectable item.
                AdicionaPermissoes();
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        private void AdicionaPermissoes()
        {
            // The setting's current value sets the row's blue or grey indicator.
            var LimiteDeMidiasQuestionario = UtilAmbiente.Ambiente.PermitidoLimiteFotoQuestionario;
            var PermitidoSalvarAutomaticoQuestionario = UtilAmbiente.Ambiente.SalvamentoAutomaticoQuestionario;

            itensPerformance.Add(
                UtilCelula.Instancia.CrieCelulaGenerica(
                    "", 
                    "Limitar miniaturas de fotos nos questionários", 
                    "Ao habilitar, a visualização das miniaturas de fotos tirandas nos questionários será limitada a inicialmente 3, assim melhorando a velocidade da tela de questionários.",
                    1, LimiteDeMidiasQuestionario ? Enumeradores.IndicadorCellView.Go : Enumeradores.IndicadorCellView.Go));
        }

        public void TrateItemSelecionado(int Index)
        {
            try
            {
                // Only 1 is handled; any other index falls to default and does nothing.
                switch (Index)
                {
                    case 1:
                        TrateItemPerformancePermissao();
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

        /// <summary>
        /// Asks whether to flip the photo-limit setting to the opposite of its current value, then
        /// rebuilds the list whether or not the user agreed.
        /// </summary>
        private async void TrateItemPerformancePermissao()
        {
            try
            {                
                if (!UtilAmbiente.Ambiente.PermitidoLimiteFotoQuestionario)
                {
                    if (await UtilDisplayAlert.DisplayAlertYesNo("Habilitar limite de fotos nos questionários?", "Velnevia", "Sim", "Não"))
                    {
                        // The new value is written through the environment service, and Start then
                        // rebuilds the row from UtilAmbiente.Ambiente.
                        ServicoDeAmbiente.ObtenhaServico().HabilitaLimiteFotosQuestionario(true);                        
                    }
                    Start();
                    // The return keeps the disable question below from also appearing after the
                    // enable branch.
                    return;
                }

                if (await UtilDisplayAlert.DisplayAlertYesNo("Desabilitar limite de fotos nos questionários?", "Velnevia", "Sim", "Não"))
                {
                    ServicoDeAmbiente.ObtenhaServico().HabilitaLimiteFotosQuestionario(false);                    
                }

                Start();
            }
            catch (Exception ex)
            {
                // Errors from the dialog or the service are passed to UtilExcessao.TrateExcessao
                // instead of the on-screen display that Start uses.
                UtilExcessao.TrateExcessao(ex);
            }
        }
       
        /// <summary>
        /// Same flip-and-rebuild pattern for automatic saving of questionnaire answers.
        /// </summary>
        private async void TrateItemPerformanceSalvarAutomaticoQuestionario()
        {
            try
            {
                // The current automatic-saving value chooses the question: off asks to enable it,
                // on asks to disable it.
                if (!UtilAmbiente.Ambiente.SalvamentoAutomaticoQuestionario)
                {
                    if (await UtilDisplayAlert.DisplayAlertYesNo("Habilitar salvamento automatico de respostas no questionário?", "Velnevia", "Sim", "Não"))
                    {
                        ServicoDeAmbiente.ObtenhaServico().HabilitaSalvamentoAutomaticoQuestionario(true);
                    }
                    Start();
                    // As in the photo-limit handler, this return stops the disable question from
                    // following the enable branch.
                    return;
                }

                if (await UtilDisplayAlert.DisplayAlertYesNo("Desabilitar salvamento automatico de respostas no questionário?", "Velnevia", "Sim", "Não"))
                {
                    ServicoDeAmbiente.ObtenhaServico().HabilitaSalvamentoAutomaticoQuestionario(false);
                }

                // Answering Não changes nothing, but the list is rebuilt anyway.
                Start();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }
        }
    }
}
