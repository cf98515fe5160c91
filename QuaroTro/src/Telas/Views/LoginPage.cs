/*
 * Login page that binds a new LoginViewModel and chains the Completed events of its two entries.
 * Finishing the user field moves focus to the password, and finishing the password runs the
 * sign-in button's command.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using QuaroTro.Telas.ViewModels;

namespace QuaroTro.Telas.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {

        public LoginPage()
        {
            InitializeComponent();

            BindingContext = new LoginViewModel();
        }

        void LoginCompleted(System.Object sender, System.EventArgs e)
        {

            if (object.Equals(sender, entUsuario))
            {
                entSenha.Focus();
            }
            else if (object.Equals(sender, entSenha))
            {
                // Runs the same command a tap on the button would, with a null parameter; the
                // button's Command must already be bound.
                btnEntrar.Command.Execute(null);
            }

        }
    }
}
