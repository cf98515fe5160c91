/*
 * Backs a login-validation screen that reports its outcome through the ContinueLogin callback:
 * true once the server confirms DesconecteApp for the stored login, false when the user goes back.
 * Navegacao must be assigned before PosConstrutor runs, since it is dereferenced there.
 */
using System;
using System.Runtime.CompilerServices;
using QuaroTro.Telas.ViewModels.Interfaces;
using Acr.UserDialogs;
using CydaTro;
using CydaTro.WebServiceSoap;
using Xamarin.Forms;
using QuaroTro.Util;

namespace QuaroTro.Telas.ViewModels.Login
{
    public class ValidacaoLoginViewModel : BaseViewModel, INavegacaoView
    {
        public Action<bool> ContinueLogin { get; set; }

        public Command DesconecteApp =>  new Command(DesconecteAll);

        public NavegacaoViewModel Navegacao { get; set; }

        string Login { get; set; }

        public ValidacaoLoginViewModel(string LoginUser)
        {
            Login = LoginUser;
        }

        public void DesconecteAll()
        {
            try
            {
                UtilProgressao.InvokeShowAsync("Aguarde", async () =>
                {
                    // On success the screen is left and the caller continues; a false result is
                    // shown as a connectivity alert.
                    if (await WebServiceLogin.DesconecteApp(Login))
                    {
                        VelneviaNavegacao.Voltar(true);
                        ContinueLogin?.Invoke(true);
                    }
                    else
                    {
                        UtilDisplayAlert.ShowAlertSemInternet();
                    }
                });
            }
            catch (Exception Ex)
            {
                UtilEx.MostreExTela(Ex);
            }
        }

        public void PosConstrutor()
        {
            Navegacao.TextoSegundoBotao = "";

            // Going back counts as declining, so the callback receives false.
            Navegacao.AcaoVoltar += o => ContinueLogin?.Invoke(false);
        }

        public void Reload(Enumeradores.Reload r, object o)
        {

        }
    }
}
