/*
 * Loads the XAML for NovaTarefaView and exposes its bound view model.
 */
using QuaroTro.Telas.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NovaTarefaView : ContentView
    {
        /// <summary>
        /// Null when BindingContext is not a NovaTarefaViewModel.
        /// </summary>
        public NovaTarefaViewModel ViewModel => BindingContext as NovaTarefaViewModel;

        public NovaTarefaView()
        {
            InitializeComponent();
        }
    }
}
