/*
 * Code-behind for a task's attachment list. A tapped CelulaGenericaViewModel is handed to the view
 * model's TrateItemSelecionadoAsync, and the selection is cleared only after that call completes.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Agenda;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaAnexosView : ContentView
    {
        public TarefaAnexosViewModel ViewModel => BindingContext as TarefaAnexosViewModel;

        public TarefaAnexosView()
        {
            InitializeComponent();
        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var item = e.SelectedItem as CelulaGenericaViewModel;

                // Awaiting first keeps the row selected until the view model finishes. The
                // clearing that follows re-raises this handler with null, which the check skips.
                await ViewModel.TrateItemSelecionadoAsync(item);

                (sender as ListView).SelectedItem = null;
            }
        }
    }
}
