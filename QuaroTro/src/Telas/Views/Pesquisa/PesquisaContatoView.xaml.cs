/*
 * Code-behind that calls the view model's AutoCompleteAsync when the search text is cleared or the
 * search button is pressed. Nothing happens when the binding context is not a
 * PesquisaContatoViewModel.
 */
using QuaroTro.Telas.Componentes.Forms;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Pesquisa;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Pesquisa
{
    public partial class PesquisaContatoView : ContentView
    {
        public PesquisaContatoViewModel ViewModel => BindingContext as PesquisaContatoViewModel;

        public PesquisaContatoView()
        {
            InitializeComponent();
        }

        private void entSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (String.IsNullOrEmpty(e.NewTextValue))
            {
                // Clearing the field makes the same call as the search button, so both paths share
                // one view model entry point.
                this.ViewModel?.AutoCompleteAsync();
            }
        }

        private void OnSearchBarButtonPressed(object sender, EventArgs args)
        {
            this.ViewModel?.AutoCompleteAsync();
        }
    }
}
