/*
 * Collects a signature: it asks who is signing, shows a signature pad and builds an Assinatura
 * from the saved file and the signer's name and document. It returns null if any step is cancelled
 * or fails.
 */
using CydaTro.Objetos;
using System;
using System.IO;
using System.Threading.Tasks;
using QuaroTro.Util;
using QuaroTro.Telas.Views.PadAssinatura;

namespace QuaroTro.UtilUx
{
    public class UtilPadAssinatura
    {
        private static UtilPadAssinatura _Intancia = null;
        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public static UtilPadAssinatura Instancia
        {
            get
            {
                if (_Intancia == null)
                {
                    _Intancia = new UtilPadAssinatura();
                }
                return _Intancia;
            }
        }


        public async Task<Assinatura> GetAssinatura()
        {
            try
            {
                var QuemAssina = await UtilPopup.ShowQuemEstaAssinando();
                // A null from the signer popup ends the flow before the pad is shown.
                if (QuemAssina == null)
                {
                    return null;
                }

                // The returned task finishes only when the pad invokes its Assinatura callback.
                var file = await Assine(QuemAssina?.Nome ?? "", QuemAssina?.Documento ?? "");
                // A null file from the pad is treated like a cancel.
                if (file == null)
                {
                    return null;
                }

                return new Assinatura()
                {
                    Path = file.FullName,
                    Nome = QuemAssina?.Nome ?? "",
                    Documento = QuemAssina?.Documento ?? ""
                };
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
                return null;
            }
        }

        /// <summary>
        /// The pad reports its file through a callback. TrySetResult keeps the first file reported
        /// and ignores any later one.
        /// </summary>
        private Task<FileInfo> Assine(string Nome, string Doc)
        {
            var Retorno = new TaskCompletionSource<FileInfo>();

            var Pad = new PadAssinaturaView(Nome, Doc);
            Pad.Assinatura = (file) =>
            {
                Retorno.TrySetResult(file);
            };

            // ShowPad is not awaited, so the returned task depends only on the pad's callback.
            ShowPad(Pad);
            return Retorno.Task;
        }

        private async void ShowPad(PadAssinaturaView Pad)
        {
            await VelneviaNavegacao.Push(Pad);
        }

    }
}
