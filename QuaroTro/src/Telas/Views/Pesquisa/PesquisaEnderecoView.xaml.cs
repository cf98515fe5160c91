/*
 * Code-behind that passes the Endereco behind a tapped generic list cell to the view model's
 * TrateEnderecoSelecionado, then clears the selection so the row can be tapped again.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Pesquisa;
using QuaroTro.Util;
using CydaTro.Objetos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Pesquisa
{
    public partial class PesquisaEnderecoView : ContentView
    {
        public PesquisaEnderecoViewModel ViewModel => BindingContext as PesquisaEnderecoViewModel;

        public PesquisaEnderecoView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // This check skips the second ItemSelected, which is raised with null when the
            // selection is reset below.
            if (e.SelectedItem != null)
            {
                var endereco = (e.SelectedItem as  CelulaGenericaViewModel).Objeto as CydaTro.Objetos.Endereco;
                this.ViewModel.TrateEnderecoSelecionado(endereco);
                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}
