using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuaroTro.Telas.ViewModels.ViewModelComponente;
using QuaroTro.Telas.Views.SelecaoDestinatario;
using QuaroTro.Util;
using System.ComponentModel.DataAnnotations;
using System.Net.Mail;

namespace QuaroTro.UtilUx
{
    public static class UtilEmail
    {
        /// <summary>
        /// Resolves only when the view model's Retorno is called; if it never is, the awaiting
        /// caller waits indefinitely.
        /// </summary>
        public static async Task<List<string>> ObtenhaListaDestinatarios(List<string> sugestoes)
        {
            var resultado = new TaskCompletionSource<List<string>>();
            var view = VelneviaNavegacao.ObtenhaView<SelecaoDestinatariosViewModel, SelecaoDestinatariosView>(sugestoes);

            (view.BindingContext as SelecaoDestinatariosViewModel).Retorno = new Action<List<string>>((destinatarios) =>
            {
                resultado.TrySetResult(destinatarios);
            });

            // Retorno is set before the push so a return can't happen before a handler exists.
            await VelneviaNavegacao.PushNavegacao(view);
            return await resultado.Task;
        }

        /// <summary>
        /// Verifica se o email é um email valido.
        /// </summary>
        /// <param name="email">O email que será validado.</param>
        /// <returns>False para email invalido, caso contrario, True.</returns>
        /// <remarks>Captura erros "FormatException" e retorna False.</remarks>
        public static bool ValidaEnderecoEmail(string email)
        {
            try
            {
                if (string.IsNullOrEmpty(email)) { return false; }

                //Nativo do .Net, lança FormatException em caidas.
                MailAddress mail = new MailAddress(email);
                if (!new EmailAddressAttribute().IsValid(email)) { return false; }

                if (email.Length >= 100) { return false; }
                if (email.Length <= 5) { return false; }

                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
