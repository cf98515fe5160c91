/*
 * Hands each tapped list item to the bound MotivoAusenciaViewModel, then clears the selection.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Ausencia
{
    public partial class MotivoAusenciaView : ContentView
    {
        public MotivoAusenciaViewModel ViewModel => BindingContext as MotivoAusenciaViewModel;
        public MotivoAusenciaView()
        {
            InitializeComponent();
            new TapGestureRecognizer().SetBinding(TapGestureRecognizer.CommandProperty, "ShowComprovante");
        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection raises this event again with a null item. This check turns
            // that second call into a no-op, and clearing lets the same row be tapped again.
            if (e.SelectedItem != null)
            {
                var t = e.SelectedItem as CelulaGenericaViewModel;
                await this.ViewModel.TrateItemSelecionadoAsync(t);
                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}
