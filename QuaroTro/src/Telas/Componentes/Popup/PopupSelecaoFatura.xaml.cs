/*
 * Popup page that forwards a choice to its view model: a tapped Grid's ClassId is parsed as a Guid
 * for TrateItemSelecionado, while back button or background dismissal invokes FaturaSelecionada
 * with null.
 */
using System;
using QuaroTro.Telas.ViewModels.ViewModelComponente;
using CydaTro.Objetos;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupSelecaoFatura : PopupPage
    {
        private string _TextoFormatado { get; set; } = "";
        public PopupSelecaoFaturaViewModel ViewModel => BindingContext as PopupSelecaoFaturaViewModel;
        public PopupSelecaoFatura()
        {
            InitializeComponent();
            BindingContext = ViewModel;
        }

        protected override bool OnBackButtonPressed()
        {
            // Null tells the listener nothing was chosen before the popup closes.
            ViewModel?.FaturaSelecionada?.Invoke(null);
            return base.OnBackButtonPressed();
        }

        protected override bool OnBackgroundClicked()
        {
            ViewModel?.FaturaSelecionada?.Invoke(null);
            return base.OnBackgroundClicked();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The cast and Guid.Parse throw unless sender is a Grid whose ClassId holds a Guid
            // string.
            var view = (Grid)sender;
            ViewModel.TrateItemSelecionado(Guid.Parse(view.ClassId));
        }
    }
}
