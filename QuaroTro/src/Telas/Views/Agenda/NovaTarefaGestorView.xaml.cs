/*
 * Code-behind for the NovaTarefaGestorView form. It loads its XAML and exposes the bound view
 * model, typed from BindingContext.
 */
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.ViewModels.Agenda;
using QuaroTro.Util;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NovaTarefaGestorView : ContentView
    {
        /// <summary>
        /// Null when BindingContext is not a NovaTarefaGestorViewModel.
        /// </summary>
        public NovaTarefaGestorViewModel ViewModel => BindingContext as NovaTarefaGestorViewModel;

        public NovaTarefaGestorView()
        {
            InitializeComponent();
        }
    }
}
