/*
 * Sends named analytics events through App Center Analytics, prefixing menu items with "Menu: "
 * and actions with "Ação: " before both pass to Trace.
 */
using Microsoft.AppCenter.Analytics;

namespace QuaroTro
{
    public class UtilTrace
    {
        private static UtilTrace _Instancia;

        public static UtilTrace Instancia
        {
            get
            {
                if (_Instancia == null)
                    _Instancia = new UtilTrace();

                return _Instancia;
            }
        }

        public void TraceMenu(string Item)
        {
            var evento = "Menu: " + Item;
            Trace(evento);
        }

        public void TraceAcao(string Acao)
        {
            var evento = "Ação: " + Acao;
            Trace(evento);
        }

        /// <summary>
        /// Any exception from Analytics.TrackEvent is swallowed, so tracing never interrupts the
        /// caller.
        /// </summary>
        public void Trace(string evento)
        {
            try
            {
                Analytics.TrackEvent(evento);
            }
            catch { }
        }
    }
}
