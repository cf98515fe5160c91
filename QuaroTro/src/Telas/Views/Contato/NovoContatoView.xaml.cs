/*
 * Code-behind for a contact entry view that takes its view model from the binding context and,
 * when the email or phone entry loses focus, tells that view model to add the entered value.
 */
using QuaroTro.Telas.ViewModels.Contato;
using Xamarin.Forms;

namespace QuaroTro.Telas.Views.Contato
{
    public partial class NovoContatoView : ContentView
    {
        /// <summary>
        /// Null when the binding context is not a NovoContatoViewModel, which is why the focus
        /// handlers use null-conditional calls.
        /// </summary>
        public NovoContatoViewModel ViewModel => BindingContext as NovoContatoViewModel;

        string _TextoTelefoneFormatado { get; set; } = "";

        public NovoContatoView()
        {
            InitializeComponent();
        }

        bool EstaApagandoTelefone()
        {
            // True only when the entry text is shorter than the stored formatted text; a null
            // stored text makes the lifted comparison false.
            return txtTelefone.Text.Length < _TextoTelefoneFormatado?.Length;
        }

        #region EVENTOS

        private void EmailEntry_Unfocused(object sender, FocusEventArgs e)
        {
            ViewModel?.InserirEmail();
        }

        private void TelefoneEntry_Unfocused(object sender, FocusEventArgs e)
        {
            ViewModel?.InserirTelefone();
        }

        #endregion
    }
}
