/*
 * Code-behind that forwards user input from a questionnaire answer screen to the view model bound
 * as its BindingContext. Each control carries its question's code in ClassId, which is passed
 * along (converted to long where the view model expects a number). Text fields save their answer
 * when they lose focus, and money and CPF/CNPJ fields are reformatted as the user types. Yes/no
 * checkboxes act as an exclusive pair, and signatures go through a sign-or-clear popup. Photos,
 * times and dates are forwarded as they are picked.
 */
using QuaroTro.Telas.ViewModels.Agenda.Relatorio.Questionario;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UtilPadAssinatura = QuaroTro.UtilUx.UtilPadAssinatura;
using CydaTro.Objetos;
using QuaroTro.Telas.Componentes.Forms;
using Xamarin.Essentials;
using QuaroTro.Telas.ViewModels.Agenda.Relatorio;
using QuaroTro.Telas.Componentes;
using System.Text.Json;
using QuaroTro.Telas.ViewModels;
using QuaroTro.UtilUx;

namespace QuaroTro.Telas.Views.Agenda.Relatorio.Questionario
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaRelatorioResponderQuestionarioIOSView : ContentView
    {
        /// <summary>
        /// Resolved on each access, so it follows any later BindingContext change; the as-cast
        /// yields null when the context is some other type.
        /// </summary>
        private TarefaRelatorioResponderQuestionarioViewModel viewModel => BindingContext as TarefaRelatorioResponderQuestionarioViewModel;
        public TarefaRelatorioResponderQuestionarioIOSView()
        {
            InitializeComponent();
        }

        #region Editor

        private void editorResposta_Unfocused(object sender, FocusEventArgs e)
        {
            if (sender == null)
                return;

            var editorResposta = sender as VelneviaEditor;

            // The answer is saved only on unfocus, not on each keystroke.
            viewModel.AtualizeResposta(Convert.ToInt64(editorResposta.ClassId), editorResposta.Text);
        }

        #endregion Editor

        #region Bool

        private void TipoBoolSim_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (sender == null)
                return;

            var boolSim = sender as CheckBox;

            // Disabling the box the user just touched stops them from unchecking it again by
            // tapping it, so one of the pair always stays selected.
            boolSim.IsEnabled = false;

            if (boolSim.IsChecked == false)
                return;

            #region recupera radio Nao

            // Relies on the layout: each checkbox sits in a Grid inside a shared StackLayout, with
            // the "Sim" grid first and the "Não" grid last.
            var gridSim = (boolSim.Parent.Parent as StackLayout).Children.Last() as Grid;

            CheckBox chBoxNao = gridSim.Children.First() as CheckBox;

            #endregion recupera radio Nao

            #region deixa o Nao desmarcado

            // Unchecking the partner raises its own CheckedChanged, which disables it and returns
            // early. That is why IsEnabled is set back to true only after this line.
            chBoxNao.IsChecked = false;

            chBoxNao.IsEnabled = true; //Reabilita, se deixar desabilitado, depois o usuário não consegue voltar a marca-lo como feito no Componente

            #endregion deixa o Nao desmarcado

            #region atualiza stackpointer

            // "S" is stored for yes; the partner handler stores "N".
            viewModel.AtualizeResposta(Convert.ToInt64(boolSim.ClassId), "S");

            #endregion atualiza stackpointer
        }

        private void TipoBoolNao_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (sender == null)
                return;

            var boolNao = sender as CheckBox;

            boolNao.IsEnabled = false;

            if (boolNao.IsChecked == false)
                return;

            #region recupera radio Sim

            // Mirror of the Sim handler: from the "Não" box, the first grid of the StackLayout
            // holds the "Sim" checkbox.
            var gridNao = (boolNao.Parent.Parent as StackLayout).Children.First() as Grid;

            CheckBox chBoxSim = gridNao.Children.First() as CheckBox;

            #endregion recupera radio Sim

            #region deixa o sim desmarcado

            chBoxSim.IsChecked = false;

            chBoxSim.IsEnabled = true; //Reabilita, se deixar desabilitado, depois o usuário não consegue voltar a marca-lo como feito no Componente

            #endregion deixa o sim desmarcado

            #region atualiza stackpointer

            viewModel.AtualizeResposta(Convert.ToInt64(boolNao.ClassId), "N");

            #endregion atualiza stackpointer
        }

        private void TapBoolSim_Tapped(object sender, EventArgs e)
        {
            if (sender == null)
                return;

            var simPadronizado = sender as Label;

            // Tapping the "Sim" label records "S" directly, without touching the checkbox states.
            viewModel.AtualizeResposta(Convert.ToInt64(simPadronizado.ClassId), "S");
        }

        private void TapBoolNao_Tapped(object sender, EventArgs e)
        {
        }

        #endregion Bool

        #region Entry

        private void entryResposta_Unfocused(object sender, FocusEventArgs e)
        {
            if (sender == null)
                return;

            var entryResposta = sender as VelneviaEntry;

            // Detaches the money formatter from this entry, so later text changes on it are no
            // longer reformatted as currency.
            entryResposta.TextChanged -= textChangedMonetario_TextChanged;

            viewModel.AtualizeResposta(Convert.ToInt64(entryResposta.ClassId), entryResposta.Text);
        }

        #endregion Entry

        #region Assinatura

        private async void TapAssinatura_Tapped(object sender, EventArgs e)
        {
            if (sender == null)
                return;

            var assinaturaTapped = sender as StackLayout;

            // The popup result's Index decides the action. 0 signs, 1 clears, and a null result or
            // any other index leaves the answer unchanged.
            ItemPopup opcaoAssinar = await viewModel.GetOpcaoLimparOuAssinar(Convert.ToInt64(assinaturaTapped.ClassId));

            if (opcaoAssinar == null)
                return;

            switch (opcaoAssinar.Index)
            {
                case 0:

                    Assine(Convert.ToInt64(assinaturaTapped.ClassId));

                    break;

                case 1:

                    Limpe(Convert.ToInt64(assinaturaTapped.ClassId));

                    break;
            }
        }

        private async void Assine(long codigoPergunta)
        {
            // A null signature means nothing was captured, so the existing answer is kept.
            var assinatura = await UtilPadAssinatura.Instancia.GetAssinatura();

            if (assinatura == null)
                return;

            viewModel.RespondaPath(codigoPergunta, assinatura);
        }

        private void Limpe(long codigoPergunta)
        {
            // Passing null as the path clears the stored signature for this question.
            viewModel.RespondaPath(codigoPergunta, null);
        }

        #endregion Assinatura

        #region Escolha

        private void TapSelectionarItem_Tapped(object sender, EventArgs e)
        {
            if (sender == null)
                return;

            var item = sender as StackLayout;

            // ClassId is passed as a string here, so the view model does the item lookup itself.
            viewModel.EscolhaItem(item.ClassId);
        }

        #endregion Escolha

        #region Monetario

        private void textChangedMonetario_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == null)
                return;

            var campo = sender as QuaroTro.Telas.Componentes.Forms.VelneviaEntry;

            // Text longer than 20 characters is left unformatted. Setting Text below raises
            // TextChanged again, so this handler also runs on its own formatted output.
            if (e.NewTextValue.Length <= 20)
            {
                var moneyValue = UtilString.FormataMoedaDigitando(campo.Text, false);

                campo.Text = moneyValue;
            }
        }

        #endregion Monetario

        #region Cpf

        private void textChangedCpf_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == null)
                return;

            var campo = sender as QuaroTro.Telas.Componentes.Forms.VelneviaEntry;

            // Digits only, so the mask characters are ignored when counting length. For example,
            // "123.456.789-01" gives 11 digits.
            string dirtyText = UtilString.ApenasNumeros(campo.Text);

            // When text gets shorter, the user is deleting, so no mask is reapplied. Otherwise the
            // mask would add separators back as they are removed.
            if (e.NewTextValue != null && e.OldTextValue != null && e.NewTextValue.Length < e.OldTextValue.Length)
                return;

            //11 é o número máximo é CPF, se o texto tiver número maior que 11 vai ser formatado para CNPJ
            if (dirtyText.Length <= 11)
                campo.Text = UtilString.FormataCpf(dirtyText, campo.Text);
            else
                campo.Text = UtilString.FormataCnpj(dirtyText, campo.Text);
        }

        #endregion Cpf

        #region Responder por Voz

        private void TapResponderPorVoz_Tapped(object sender, EventArgs e)
        {
            if (sender == null)
                return;

            var speech = (Label)sender;

            // ClassId tells the view model which question the spoken answer belongs to.
            viewModel.RespondaFalando(speech.ClassId);
        }

        #endregion Responder por Voz

        #region Imagem

        private void SelectedItem_Foto(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;

            var fotoSelecionada = e.SelectedItem as AppImagem;

            // Fire-and-forget: the handler cannot await, so the returned task is discarded.
            _ = SelectionImage(fotoSelecionada);
        }

        private async Task SelectionImage(AppImagem imagem)
        {
            await viewModel.EditarFoto(imagem);
        }

        #endregion Imagem

        #region TimePicker

        private void TimePicker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == null)
                return;

            // PropertyChanged fires for every property of the picker; only a change of "Time"
            // counts as a new answer.
            if (e.PropertyName == "Time")
            {
                TimePicker time = sender as TimePicker;

                viewModel.TrateHoraEscolhida(time.ClassId, time.Time);
            }
        }

        #endregion

        #region DatePlaceHolder

        private void VelneviaDataPlaceholder_Unfocused(object sender, FocusEventArgs e)
        {
            if (sender == null)
                return;

            VelneviaDataPlaceholder dataPlaceholder = sender as VelneviaDataPlaceholder;

            // The date is taken when the control loses focus, not on each change.
            viewModel.TrateDataEscolhida(dataPlaceholder.ClassId, dataPlaceholder.Date);
        }
        #endregion

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (sender == null)
                return;

            // The tapped StackLayout's BindingContext is the AppImagem it displays, and it opens
            // the same edit flow as selecting the item in the list.
            _ = SelectionImage((AppImagem)(sender as StackLayout).BindingContext);
        }
    }
}
