/*
 * Singleton pass-through to the platform IControladorDeImagem. When isSafe is false, each method
 * returns a neutral value: rotation and banner icon return 0, and Redimensione returns the
 * original path unchanged. Callers can therefore use the result without a null check.
 */
using QuaroTro.Controladores;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Util
{
    public class ImagemForms
    {
        private static ImagemForms _Instancia;

        public static ImagemForms Instancia
        {
            get
            {
                if (_Instancia == null)
                    _Instancia = new ImagemForms();
                return _Instancia;
            }
        }

        public int GetRotacaoImagem(string FullPath) => UtilDependencyService.Instancia.isSafe ? 
            DependencyService.Get<IControladorDeImagem>(DependencyFetchTarget.GlobalInstance).ObtenhaRotacao(FullPath) :
            0;

        public async Task<string> Redimensione(string FullPath, int TamanhoMaxKb) => UtilDependencyService.Instancia.isSafe ? 
            await DependencyService.Get<IControladorDeImagem>(DependencyFetchTarget.GlobalInstance).Redimensione(FullPath, TamanhoMaxKb) :
            FullPath;

        public int GetIconeBanner() => UtilDependencyService.Instancia.isSafe ? 
            DependencyService.Get<IControladorDeImagem>(DependencyFetchTarget.GlobalInstance).GetIconeNotificacaoBanner() :
            0;
    }
}
