/*
 * Exposes a single command that tells the Retorno callback, with true, that the user chose to open
 * the offer.
 */
using System;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.ViewModelComponente
{
    public class PopupMensagemIndiqueGanheViewModel : BaseViewModel
    {

        public Action<bool> Retorno{ get; set;}

        public Command AbrirIndiqueGanhe
        {
            get => new Command(() => Retorno?.Invoke(true));
        }
    }
}
