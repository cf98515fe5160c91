/*
 * Replaces NULL SequencialFoto values in tbResposta with 0 and leaves rows that already hold a
 * number unchanged; errors go to UtilExcessao.TrateExcessao and are not rethrown.
 */
using System;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao8915
    {
        public static void Converta()
        {
            try
            {
                using (AppDb conn = new AppDb())
                {
                    conn.Execute("update tbResposta set SequencialFoto = 0 where SequencialFoto is null");
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
