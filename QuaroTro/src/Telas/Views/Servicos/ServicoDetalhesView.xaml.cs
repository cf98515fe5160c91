/*
 * Service detail view that passes edits to ServicoDetalhesViewModel when fields lose focus.
 * Leaving the discount entry triggers the discount handling, and leaving the quantity editor sends
 * its text.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QuaroTro.Telas.ViewModels.Servicos;

namespace QuaroTro.Telas.Views.Servicos
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicoDetalhesView : ContentView
    {
        private ServicoDetalhesViewModel ViewModel => BindingContext as ServicoDetalhesViewModel;

        public ServicoDetalhesView()
        {
            InitializeComponent();
        }

        private void VelneviaEntry_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            // Uses a null-conditional call, so nothing happens until a ServicoDetalhesViewModel is
            // bound.
            ViewModel?.TrateDesconto();
        }

        private void VelneviaEditor_Unfocused(object sender, FocusEventArgs e)
        {
            var editQde = sender as QuaroTro.Telas.Componentes.Forms.VelneviaEditor;
            // The raw editor text is passed unparsed, so converting and validating it is left to
            // the view model.
            ViewModel.TrateQdeInformada(editQde.Text);
        }

    }
}
