/*
 * Content view that lists invoice attachments, passes each chosen cell to its bound view model,
 * then resets the list's selection.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QuaroTro.Telas.ViewModels.Agenda;
using QuaroTro.Telas.Models;

namespace QuaroTro.Telas.Views.Fatura
{
    public partial class FaturaAnexosView : ContentView
    {
        /// <summary>
        /// Null when the binding context is another type, so the selection handler would then
        /// throw.
        /// </summary>
        public FaturaAnexosViewModel ViewModel => BindingContext as FaturaAnexosViewModel;

        public FaturaAnexosView()
        {
            InitializeComponent();
        }

        async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var celula = e.SelectedItem as CelulaGenericaViewModel;
                await ViewModel.TrateItemSelecionadoAsync(celula);
                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}
