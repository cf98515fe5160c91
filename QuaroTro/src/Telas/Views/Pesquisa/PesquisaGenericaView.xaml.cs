/*
 * Code-behind for a generic search list. A tapped cell's Objeto goes to whatever callback the host
 * assigned to ItemSelecionado. Both pressing the search button and clearing the text call the view
 * model's PesquisaLimpe.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Pesquisa;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Pesquisa
{
    public partial class PesquisaGenericaView : ContentView
    {
        public PesquisaGenericaViewModel ViewModel => BindingContext as PesquisaGenericaViewModel;

        /// <summary>
        /// Set by the owner of the view; when it is left null, a tap only clears the selection.
        /// </summary>
        public Action<object> ItemSelecionado { get; set; }

        public PesquisaGenericaView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                CelulaGenericaViewModel item = (e.SelectedItem as CelulaGenericaViewModel);
                this.ItemSelecionado?.Invoke(item.Objeto);
                ((ListView)sender).SelectedItem = null;
            }
        }
        /// <summary>
        /// The button makes the same PesquisaLimpe call as clearing the text, and no search text is
        /// passed to it.
        /// </summary>
        private void OnSearchBarButtonPressed(object sender, EventArgs args)
        {
            this.ViewModel.PesquisaLimpe();
        }

        private void VelneviaSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (String.IsNullOrEmpty(e.NewTextValue))
            {
                this.ViewModel.PesquisaLimpe();
            }
        }
    }
}
