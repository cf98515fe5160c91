/*
 * Loads the XAML for TarefaFiltroView and exposes its bound view model.
 */
using QuaroTro.Telas.ViewModels.Agenda;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaFiltroView : ContentView
    {
        /// <summary>
        /// Null when BindingContext is not a TarefaFiltroViewModel.
        /// </summary>
        public TarefaFiltroViewModel ViewModel => BindingContext as TarefaFiltroViewModel;

        public TarefaFiltroView()
        {
            InitializeComponent();
        }
    }
}
