/*
 * Holds the complement text the user types and passes it to the Complemento callback when
 * Finalizar runs.
 */
using System;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.ViewModelComponente
{
    public class PopupComplementoEnderecoViewModel : BaseViewModel
    {
        private string _txtComplemento;

        public Action<string> Complemento { get; set; }

        public string txtComplemento
        {
            get => _txtComplemento;
            set => SetProperty(ref _txtComplemento, value);
        }

        public Command Finalizar
        {
            get
            {
                // Passes the text as typed, null if nothing was entered, with no validation.
                return new Command(() => Complemento?.Invoke(txtComplemento));
            }
        }
    }
}
