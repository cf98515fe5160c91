/*
 * Reports, through a lazily created singleton, whether the platform environment service says
 * Xamarin.Forms has started.
 */
using QuaroTro.Controladores;
using Xamarin.Forms;


public class UtilDependencyService
{
    private static UtilDependencyService _Instancia;
    public static UtilDependencyService Instancia
    {
        get
        {
            if (_Instancia == null)
            {
                _Instancia = new UtilDependencyService();
            }
            return _Instancia;
        }
    }

    public bool isSafe
    {
        get
        {
            // Any exception is turned into false, including the one raised when no implementation
            // is registered and d is null.
            try
            {
                var d = DependencyService.Get<IControladorDeAmbiente>();
                return d.FormsIniciado();
            } catch {
                return false;
            }
        }
    }
}
