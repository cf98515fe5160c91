/*
 * List cell whose tap handlers pass the Label's ContatoCliente context to
 * ContatosClienteViewModel, either to call the contact or to edit it. For editing, the contact's
 * CodigoInternoCliente decides which client the view model is built with.
 */
using QuaroTro.Telas.ViewModels;
using CydaTro.Objetos;
using CydaTro.Servicos;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContatoClienteViewCell : ViewCell
    {
        public ContatoClienteViewCell()
        {
            InitializeComponent();
        }

        private void LigarContato_Tapped(object sender, EventArgs e)
        {
            // The sender must be a Label; the contact is null if its context is of another type.
            var contato = ((Label)sender).BindingContext as ContatoCliente;

            var viewModel = new ContatosClienteViewModel(null);

            viewModel.LigarContatoCliente(contato);
        }

        private void EditarContato_Tapped(object sender, EventArgs e)
        {
            var contato = ((Label)sender).BindingContext as ContatoCliente;

            // A code of 0 takes the branch that builds the view model with no client and true as
            // the second argument; any other code first loads that client through
            // ServicoDeCliente. A null contact throws here.
            if (contato.CodigoInternoCliente == 0)
            {
                var viewModel = new ContatosClienteViewModel(null, true);
                viewModel.EditarCliente(contato);
            }
            else
            {
                var cliente = ServicoDeCliente.ObtenhaServico().ObtenhaCliente(contato.CodigoInternoCliente);
                var viewModel = new ContatosClienteViewModel(cliente);
                viewModel.EditarCliente(contato);
            }
        }
    }
}
