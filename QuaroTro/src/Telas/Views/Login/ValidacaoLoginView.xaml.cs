/*
 * Code-behind that loads its XAML and exposes the binding context typed as
 * ValidacaoLoginViewModel.
 */
using QuaroTro.Telas.ViewModels.Login;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Login
{
    public partial class ValidacaoLoginView : ContentView
    {
        #region Propriedades
        /// <summary>
        /// Null if another type is bound.
        /// </summary>
        public ValidacaoLoginViewModel ViewModel => BindingContext as ValidacaoLoginViewModel;
        #endregion

        public ValidacaoLoginView()
        {
            InitializeComponent();
        }
    }
}
