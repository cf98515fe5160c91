using QuaroTro.Controladores;
using Xamarin.Forms;

namespace QuaroTro.Util
{
    /// <summary>
    /// Orientação da tela, repassada ao controlador do aparelho
    /// </summary>
    public class AparelhoForms
    {
        private static AparelhoForms _Instancia;

        public static AparelhoForms Instancia
        {
            get
            {
                if (_Instancia == null)
                    _Instancia = new AparelhoForms();

                return _Instancia;
            }
        }

        public void ForceDisplayLandscape()
        {
            if (UtilDependencyService.Instancia.isSafe)
                DependencyService.Get<IControladorDoAparelho>().ForceLandscape();
        }

        public void ForceDisplayPortrait()
        {
            if (UtilDependencyService.Instancia.isSafe)
                DependencyService.Get<IControladorDoAparelho>().ForcePortrait();
        }
    }
}
