/*
 * Collects a signer's name and CPF and, once they pass validation, sends them to
 * ComplementoAssinatura as an Assinatura with an empty path, the name formatted and the document
 * reduced to digits.
 */
using QuaroTro.Util;
using CydaTro.Objetos;
using System;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.ViewModelComponente
{
    public class PopupComplementoAssinaturaViewModel : BaseViewModel
    {
        private string _txtNome;
        private string _txtDoc;

        public Action<Assinatura> ComplementoAssinatura { get; set; }

        public string txtNome
        {
            get => _txtNome;
            set => SetProperty(ref _txtNome, value);
        }
        public string txtDoc
        {
            get => _txtDoc;
            set => SetProperty(ref _txtDoc, value);
        }

        public Command Continuar
        {
            // Builds a new command on each read that runs Salve.
            get { return new Command(Salve); }
        }

        /// <summary>
        /// Nothing is sent when validation fails; the user keeps editing after the alert.
        /// </summary>
        private async void Salve()
        {
            if (await DadosOk())
            {
                ComplementoAssinatura?.Invoke(new Assinatura()
                {
                    Path = "",
                    Nome = UtilString.FormataNome(txtNome),
                    Documento = UtilString.ApenasNumeros(txtDoc)
                });
            }
        }

        /// <summary>
        /// Both fields empty passes, so an Assinatura with empty fields is sent. A document alone
        /// fails with "Informe o nome", and a filled document must pass the CPF check.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> DadosOk()
        {
            if (!string.IsNullOrEmpty(txtNome) || !string.IsNullOrEmpty(txtDoc))
            {
                if (string.IsNullOrEmpty(txtNome))
                {
                    await UtilDisplayAlert.DisplayAlertOk("Informe o nome", false);
                    return false;
                }

                if (!string.IsNullOrEmpty(txtDoc))
                {
                    if (!UtilString.CpfEhValido(txtDoc))
                    {
                        await UtilDisplayAlert.DisplayAlertOk("CPF inválido", false);
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
