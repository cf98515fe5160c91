/*
 * Android-side image helper: reads a file's EXIF orientation and turns it into degrees, hands
 * resizing to UtilImagemAndroid, picks a notification banner icon by API level, and returns a
 * drawable resource as PNG bytes. The public ObtenhaRotacao opens the EXIF data and hands it to
 * the private overload, which does the mapping.
 */
using Android;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using QuaroTro;
using QuaroTro.Controladores;
using QuaroTro.Droid.UtilAndroid;
using CydaTro.Extensoes;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using static Android.Graphics.ColorMatrix;
using ExifInterface = Android.Media.ExifInterface;

namespace QuaroTro.Droid.Controladores
{
    public class ControladorDeImagem : IControladorDeImagem
    {

        /// <summary>
        /// Obtenha a Rotacao da Imagem, pois o Android abre a câmera em uma orientação diferente
        /// </summary>
        /// <param name="imagePath">O Caminho do Arquivo</param>
        public int ObtenhaRotacao(string imagePath)
        {
            // Any failure opening or reading the file goes to TrateExcessao and is then rethrown,
            // so callers still receive the exception.
            try
            {
                ExifInterface exif = new ExifInterface(imagePath);
                return ObtenhaRotacao(exif);
            }
            catch (Exception ex)
            {
                ex.TrateExcessao();
                throw;
            }
        }

        private int ObtenhaRotacao(ExifInterface Ex)
        {
            // A missing orientation tag yields -1, and that value, like Normal, Undefined or any
            // flip value, falls to the default case and gives 0 degrees.
            int orientacao = Ex.GetAttributeInt(ExifInterface.TagOrientation, -1);
            switch (orientacao)
            {
                case (int)Android.Media.Orientation.Rotate90:
                    return 90;
                case (int)Android.Media.Orientation.Rotate180:
                    return 180;
                case (int)Android.Media.Orientation.Rotate270:
                    return 270;
                default:
                    return 0;
            }
        }

        public Task<string> Redimensione(string Path, int TamanhoMaxKb)
        {
            return UtilImagemAndroid.Instancia.Resize(Path, TamanhoMaxKb);
        }

        public int GetIconeNotificacaoBanner()
        {
            // API levels below 21 get logoahut_24dp; level 21 and above get logoahut_preto_24dp.
            return (int)global::Android.OS.Build.VERSION.SdkInt < 21 ? QuaroTro.Droid.Resource.Drawable.logoahut_24dp : QuaroTro.Droid.Resource.Drawable.logoahut_preto_24dp;
        }

        public byte[] GetPinByPrimeiraLetra(string primeiraLetra)
        {
            Resources resources = UtilApp.Contexto.Resources;
            Bitmap pinSemAlterar = BitmapFactory.DecodeResource(resources, QuaroTro.Droid.Resource.Drawable.icon_search);
            using (MemoryStream stream = new MemoryStream())
            {
                // PNG is lossless, so the quality argument 0 does not lower the image quality.
                pinSemAlterar.Compress(Bitmap.CompressFormat.Png, 0, stream);
                return stream.ToArray();
            }
        }
    }
}
