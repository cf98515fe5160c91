using QuaroTro.Telas.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavegacaoPage : ContentPage
    {
        public NavegacaoPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The navigation view model knows the page that shows it.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is NavegacaoViewModel navegacao)
                navegacao.Page = this;
        }

        /// <summary>
        /// The back key does what the bar's back button does.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as NavegacaoViewModel)?.Voltar?.Execute(null);
            return true;
        }
    }
}
