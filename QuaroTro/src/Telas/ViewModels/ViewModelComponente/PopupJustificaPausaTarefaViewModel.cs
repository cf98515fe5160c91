/*
 * Holds the justification typed for pausing a task and passes it to the Justificativa callback
 * when cmdContinue runs.
 */
using System;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.ViewModelComponente
{
    public class PopupJustificaPausaTarefaViewModel : BaseViewModel
    {

        private string _txtJustificativa;

        public Action<string> Justificativa { get; set; }

        public string txtJustificativa
        {
            get => _txtJustificativa;
            set => SetProperty(ref _txtJustificativa, value);
        }

        public Command cmdContinue
        {
            get => new Command(Continue);
        }

        public void Continue()
        {
            // Passes the text unchecked, so an empty or null justification is also passed on.
            Justificativa?.Invoke(txtJustificativa);
        }
    }
}
