/*
 * Code-behind for a new-client form. SetCmd redirects the view model's NovoCliente command to this
 * view's own NovoCliente property, so a created client reaches whoever sets it here. The phone and
 * email fields push their values to the view model when they lose focus.
 */
using QuaroTro.Telas.Componentes.Forms;
using QuaroTro.Telas.ViewModels;
using CydaTro.Objetos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Cliente
{
    public partial class NovoClienteView : ContentView
    {
        public Command<CydaTro.Objetos.Cliente> NovoCliente { get; set; }
        public NovoClienteViewModel ViewModel
        {
            get
            {
                return BindingContext as NovoClienteViewModel;
            }
        }
        private string _TextoFormatado { get; set; } = "";
        private string _TextoTelefoneFormatado { get; set; } = "";
        public NovoClienteView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// BindingContext must already be a NovoClienteViewModel; otherwise ViewModel is null and
        /// this throws.
        /// </summary>
        public void SetCmd()
        {
            this.ViewModel.NovoCliente = new Command<CydaTro.Objetos.Cliente>(this.TrateNovoCliente);
        }

        void TrateNovoCliente(CydaTro.Objetos.Cliente C)
        {
            this.NovoCliente?.Execute(C);
        }

        /// <summary>
        /// Returns true when the field is shorter than the last formatted text, meaning a deletion:
        /// 7 characters stored and 6 now typed gives true. A null stored text makes the comparison
        /// false.
        /// </summary>
        private bool EstaApagando()
        {
            var ok = this.txtCfpCNPJ.Text.Length < _TextoFormatado?.Length;
            return ok;
        }

        private bool EstaApagandoTelefone()
        {
            var ok = this.txtTelefone.Text.Length < _TextoTelefoneFormatado?.Length;
            return ok;
        }


        private void txtTelefone_Unfocused(object sender, FocusEventArgs e)
        {
            ViewModel?.InserirTelefone();
        }

        private void txtEmail_Unfocused(object sender, FocusEventArgs e)
        {
            ViewModel?.InserirEmail();
        }
    }
}
