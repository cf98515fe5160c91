using System;

namespace CydaTro.Extensoes
{
    public static class ExtensoesDeExcessao
    {
        /// <summary>
        /// ex.TrateExcessao() is UtilExcessao.TrateExcessao(ex).
        /// </summary>
        public static void TrateExcessao(this Exception ex)
        {
            UtilExcessao.TrateExcessao(ex);
        }
    }
}
