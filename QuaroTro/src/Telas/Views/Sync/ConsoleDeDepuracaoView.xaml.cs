/*
 * Debug console list in which tapping a row copies its subtitle to the clipboard and a button
 * clears the Depuracao log.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QuaroTro.Telas.ViewModels.Sync;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.Models;
using CydaTro.Utilidades;
using Xamarin.Essentials;

namespace QuaroTro.Telas.Views.Sync
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConsoledeDepuracaoView : ContentView
    {
        public ConsoledeDepuracaoView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Pattern match that filters out null and foreign items and binds the cell in one
            // step.
            if (!(e.SelectedItem is CelulaGenericaViewModel celula))
                return;

            // The clipboard write is not awaited, and the selection is kept, so tapping the same
            // row again raises no new event.
            _ = Clipboard.SetTextAsync(celula.Subtitulo);
        }

        void Button_OnClicked(System.Object Sender, System.EventArgs E)
        {
            // Clears the shared Depuracao log; the view only shows the new contents if its list is
            // bound to that log.
            Depuracao.Limpar();
        }
    }
}
