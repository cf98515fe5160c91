/*
 * Lets the user draw a signature in landscape and hands it back as a PNG file. Saving writes the
 * pad's image to a temporary file and then runs the back-button path. That path restores portrait
 * and passes FileRet to the Assinatura callback. Exit and the hardware back button take the same
 * path without setting FileRet, so the callback gets null unless a save stored a file.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using QuaroTro.Telas.Componentes.Forms;
using QuaroTro.Util;
using CydaTro;
using SignaturePad.Forms;
using Xamarin.Forms;

namespace QuaroTro.Telas.Views.PadAssinatura
{
    public partial class PadAssinaturaView : ContentPage
    {
        /// <summary>
        /// Receives the saved signature file, or null when nothing was saved.
        /// </summary>
        public Action<FileInfo> Assinatura { get; set; }

        public PadAssinaturaView(string nome, string documento)
        {
            this.InitializeComponent();
            this.ConfigureComponentes();
            // Landscape is undone only in OnBackButtonPressed, which the exit, save and back
            // actions all go through.
            AparelhoForms.Instancia.ForceDisplayLandscape();
        }

        private void ConfigureComponentes()
        {
            clqLimpar.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(signatureView.Clear) });
            clqSair.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(Sair) });
            btnSalvar.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(AcaoSalvar) });
        }

        FileInfo FileRet { get; set; }

        protected override bool OnBackButtonPressed()
        {
            AparelhoForms.Instancia.ForceDisplayPortrait();
            Assinatura?.Invoke(FileRet);
            return base.OnBackButtonPressed();
        }

        private async void AcaoSalvar()
        {
            try
            {
                // A blank pad or an empty image stream yields null here.
                FileRet = await GetAssinatura();
                OnBackButtonPressed();
            }
            catch (Exception ex)
            {
                // After an error, the back path still runs with FileRet left unchanged.
                UtilEx.MostreExTela(ex);
                OnBackButtonPressed();
            }
        }

        private async Task<FileInfo> GetAssinatura()
        {
            Task<FileInfo> tArq = null;
            FileInfo fArwRet = null;
            if (!signatureView.IsBlank)
            {
                tArq = UtilProgressao.InvokeShowAsync(async () =>
                {
                    Stream tS = await signatureView.GetImageStreamAsync(SignatureImageFormat.Png);
                    if (tS != null && tS.Length > 0)
                    {
                        return new FileInfo(await UtilAnexo.SalveFotoDiretorioTempVelneviaAsync(tS));
                    }
                    return null;
                });

                fArwRet = await tArq;
            }

            return fArwRet;
        }

        private void Sair()
        {
            OnBackButtonPressed();
        }
    }
}
