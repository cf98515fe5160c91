/*
 * Sync detail view that forwards two kinds of taps to SyncDetalhesViewModel, each with the tap's
 * CommandParameter.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.ViewModels.Sync;


namespace QuaroTro.Telas.Views.Sync
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SyncDetalhesView : ContentView
    {
        private SyncDetalhesViewModel ViewModel => BindingContext as SyncDetalhesViewModel;

        public SyncDetalhesView()
        {
            InitializeComponent();
        }

        void TapGestureRecognizer_Tapped(System.Object sender, EventArgs e)
        {
            // The direct cast throws InvalidCastException if the args are not TappedEventArgs, so
            // the null check below only covers null args.
            TappedEventArgs t = (TappedEventArgs)e;
            if (t is object)
            {
                // Parameter carries whatever CommandParameter the XAML gesture recognizer sets on
                // the tapped element.
                ViewModel.TappedGestureCommandMethod(t.Parameter);
            }
        }

        void NavegacaoTapped(object sender, EventArgs e)
        {
            TappedEventArgs t = (TappedEventArgs)e;
            // Same pattern as above, but for navigation taps, sent to NavegacaoItemSelecionado.
            if (t is object)
                ViewModel.NavegacaoItemSelecionado(t.Parameter);
        }
    }
}
