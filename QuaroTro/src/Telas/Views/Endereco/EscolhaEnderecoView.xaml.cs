/*
 * Code-behind that passes the Endereco behind a tapped generic list cell to the view model's
 * TrateEnderecoEscolhido and then clears the selection.
 */
using QuaroTro.Util;
using CydaTro.Objetos;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Endereco
{
    public partial class EscolhaEnderecoView : ContentView
    {
        public EscolhaEnderecoViewModel ViewModel => BindingContext as EscolhaEnderecoViewModel;

        public EscolhaEnderecoView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Resetting the selection below raises ItemSelected again with null, which this check
            // skips; the reset also lets the same row be chosen twice in a row.
            if (e.SelectedItem != null)
            {
                // The `as` cast yields null when the cell's Objeto is not an Endereco, and that
                // null is passed on as is.
                var endereco = (e.SelectedItem as CelulaGenericaViewModel).Objeto as CydaTro.Objetos.Endereco;
                this.ViewModel.TrateEnderecoEscolhido(endereco);
                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}
