/*
 * Code-behind for a questionnaire-answering view. Each handler reads the question code from the
 * sending control's ClassId and passes the answer to the view model taken from BindingContext.
 * Yes/no checkboxes exclude each other by walking the visual tree, text fields are masked while
 * typing and committed on losing focus, and a signature tap asks for an option before capturing or
 * clearing the signature. Photo taps and selections open image editing, and date and time pickers
 * commit their values on unfocus.
 */
using System;
using System.Threading.Tasks;
using QuaroTro.Telas.ViewModels.Agenda.Relatorio.Questionario;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CydaTro.Objetos;
using System.Linq;
using QuaroTro.Telas.Componentes.Forms;
using QuaroTro.UtilUx;

namespace QuaroTro.Telas.Views.Agenda.Relatorio.Questionario
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaRelatorioResponderQuestionarioView : ContentView
    {
        /// <summary>
        /// Read from BindingContext on every access, so it follows context changes and is null when
        /// the context is another type.
        /// </summary>
        private TarefaRelatorioResponderQuestionarioViewModel viewModel => BindingContext as TarefaRelatorioResponderQuestionarioViewModel;

        public TarefaRelatorioResponderQuestionarioView()
        {
            InitializeComponent();
        }

        private void editorResposta_Unfocused(object sender, FocusEventArgs e)
        {
            if (sender == null) return;

            var editor = sender as VelneviaEditor;
            // ClassId carries the question code as text and is parsed to a long here.
            viewModel.AtualizeResposta(Convert.ToInt64(editor.ClassId), editor.Text);
        }

        private void TipoBoolSim_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (sender == null) return;

            var checkbox = sender as CheckBox;
            // The sender is disabled whether it was checked or unchecked. A checked box therefore
            // cannot be cleared by tapping it again, and only the opposite box turns it back on.
            checkbox.IsEnabled = false;

            if (checkbox.IsChecked == false) return;

            // Expects the Sim Grid at index 0 and the Não Grid at index 1 of the shared
            // StackLayout, with each checkbox as the first child of its Grid.
            var checkboxNao = ((((checkbox.Parent.Parent as StackLayout).Children[1] as Grid).Children[0] as CheckBox));
            // Unchecking raises the Não handler, which disables that box. The re-enable on the
            // next line must come after this, or the Não box would stay locked.
            checkboxNao.IsChecked = false;
            checkboxNao.IsEnabled = true;
            viewModel.AtualizeResposta(Convert.ToInt64(checkbox.ClassId), "S");
        }
        private void TipoBoolNao_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (sender == null) return;

            var checkbox = sender as CheckBox;
            checkbox.IsEnabled = false;

            if (checkbox.IsChecked == false) return;

            var checkboxSim = ((((checkbox.Parent.Parent as StackLayout).Children[0] as Grid).Children[0] as CheckBox));
            checkboxSim.IsChecked = false;
            checkboxSim.IsEnabled = true;
            viewModel.AtualizeResposta(Convert.ToInt64(checkbox.ClassId), "N");
        }

        private void TapBoolSim_Tapped(object sender, EventArgs e)
        {
            if (sender == null) return;

            var label = sender as Label;
            // Tapping the label records "S" directly and leaves the checkboxes as they are.
            viewModel.AtualizeResposta(Convert.ToInt64(label.ClassId), "S");
        }

        private void TapBoolNao_Tapped(object sender, EventArgs e)
        {
        }

        private void entryResposta_Unfocused(object sender, FocusEventArgs e)
        {
            if (sender == null) return;

            var entry = sender as VelneviaEntry;
            // After focus leaves, the currency mask is detached from this entry, so later text
            // changes are no longer reformatted.
            entry.TextChanged -= textChangedMonetario_TextChanged;
            viewModel.AtualizeResposta(Convert.ToInt64(entry.ClassId), entry.Text);
        }

        private async void TapAssinatura_Tapped(object sender, EventArgs e)
        {
            if (sender == null) return;

            var assinaturaTapped = sender as StackLayout;
            // The view model returns the chosen option, or null when the dialog is dismissed.
            var opcaoLimpaOuAssine = await viewModel.GetOpcaoLimparOuAssinar(Convert.ToInt64(assinaturaTapped.ClassId));

            if (opcaoLimpaOuAssine == null) return;


            switch (opcaoLimpaOuAssine.Index)
            {
                case OpcaoListaDialogo.AssineComDedo:
                    Assine(Convert.ToInt64(assinaturaTapped.ClassId));
                    break;
                case OpcaoListaDialogo.LimpePergunta:
                    Limpe(Convert.ToInt64(assinaturaTapped.ClassId));
                    break;
            }
        }

        private async void Assine(long codigoPergunta)
        {
            // A null result means no signature was captured, and the stored answer is left
            // unchanged.
            var assinatura = await UtilPadAssinatura.Instancia.GetAssinatura();

            if (assinatura == null) return;

            viewModel.RespondaPath(codigoPergunta, assinatura);
        }

        private void Limpe(long codigoPergunta)
        {
            // Passing null as the path is how a signature answer is cleared.
            viewModel.RespondaPath(codigoPergunta, null);
        }

        private void TapSelectionarItem_Tapped(object sender, EventArgs e)
        {
            if (sender == null) return;

            var itemSelecionado = sender as StackLayout;
            viewModel.EscolhaItem(itemSelecionado.ClassId);
        }

        private void textChangedMonetario_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == null) return;

            var editor = sender as VelneviaEntry;

            // Only text of 20 characters or fewer is reformatted. Setting Text raises this handler
            // again, so the mask is applied to its own output.
            if (e.NewTextValue.Length <= 20)
            {
                string text = UtilString.FormataMoedaDigitando(editor.Text);
                editor.Text = text;
            }
        }

        private void textChangedCpf_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender == null) return;

            var editor = sender as VelneviaEntry;
            var text = UtilString.ApenasNumeros(editor.Text);


            // Shorter new text means a deletion, and reformatting is skipped so the user can erase
            // mask characters.
            if (e.NewTextValue != null && e.OldTextValue != null)
                if (e.NewTextValue.Length < e.OldTextValue.Length)
                    return;

            // Up to 11 digits are masked as CPF and more as CNPJ. For example, "123456789012" has
            // 12 digits and gets the CNPJ mask.
            if (text.Length <= 11)
                editor.Text = UtilString.FormataCpf(text, editor.Text);
            else
                editor.Text = UtilString.FormataCnpj(text, editor.Text);
        }

        private void TapResponderPorVoz_Tapped(object sender, EventArgs e)
        {
            if (sender == null) return;
            var label = (Label)sender;
            // The question code is passed as the ClassId string, not parsed.
            viewModel.RespondaFalando(label.ClassId);
        }


        private void SelectedItem_Foto(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null) return;

            var imagemSelecionada = e.SelectedItem as AppImagem;

            // The editing task is started without being awaited, so this handler returns before
            // editing finishes.
            SelectionImage(imagemSelecionada);
        }

        async Task SelectionImage(AppImagem imagem)
        {
            await viewModel.EditarFoto(imagem);
        }


        private void VelneviaDataPlaceholder_Unfocused(object sender, FocusEventArgs e)
        {
            if (sender == null) return;

            var data = sender as VelneviaDataPlaceholder;
            // The date is committed when the picker loses focus, not when it changes.
            viewModel.TrateDataEscolhida(data.ClassId, data.Date);
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (sender == null) return;
            // The tapped StackLayout's BindingContext is expected to be the AppImagem it displays.
            var imagemSelecionada = (AppImagem)(sender as StackLayout).BindingContext;
            SelectionImage(imagemSelecionada);
        }

        private void VelneviaTimePicker_Unfocused(object sender, FocusEventArgs e)
        {
            if (sender == null) return;

            var time = sender as TimePicker;
            // The selected TimeSpan is sent with the question code when focus leaves the picker.
            viewModel.TrateHoraEscolhida(time.ClassId, time.Time);
        }
    }
}
