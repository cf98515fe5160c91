/*
 * Inserts an ExplicacaoApp through a short-lived AppDb. A failure is logged through
 * UtilExcessao.TrateExcessao and then rethrown.
 */
using System;
using CydaTro.Objetos;

namespace CydaTro.Mapeadores
{
    public class MapeadorDeExplicacaoApp
    {
        public void SalveExplicacao(ExplicacaoApp E)
        {
            try
            {
                using (AppDb AppDb = new AppDb())
                {
                    AppDb.Insert(E);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }
    }
}
