/*
 * Code-behind for a team agenda that turns search and list events into calls on the bound
 * AgendaEquipeViewModel. Both search handlers use PesquisePeloNomeOuLimpe: emptying the box passes
 * an empty string, and pressing search passes the text only when it is non-empty. A picked contact
 * cell passes its Contato, cast to Usuario, to TrateUserEscolhido.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Agenda;

using CydaTro.Objetos;

using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaEquipeView : ContentView
    {
        public AgendaEquipeViewModel ViewModel => BindingContext as AgendaEquipeViewModel;
        public AgendaEquipeView()
        {
            InitializeComponent();
        }
        private void VelneviaSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
                this.ViewModel.PesquisePeloNomeOuLimpe("");
        }
        private void VelneviaSearch_SearchButtonPressed(object sender, EventArgs e)
        {
            var search = sender as Componentes.Forms.VelneviaSearch;
            if (!string.IsNullOrEmpty(search?.Text))
                this.ViewModel.PesquisePeloNomeOuLimpe(search.Text);
        }
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below re-raises ItemSelected with a null item, which this
            // check ignores, and lets the same row be picked again.
            if (e.SelectedItem != null)
            {
                if (e.SelectedItem is CelulaContatoViewModel celulaContatoViewModel)
                {
                    this.ViewModel.TrateUserEscolhido(celulaContatoViewModel.Contato as Usuario);
                }
                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}
