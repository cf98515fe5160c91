/*
 * Adds two checkout and check-in flags to tbUsuario, both set true for existing users, and a
 * DataCriacao column to tbDespesa that is left unfilled. A failure at any step skips the later
 * ones and is only logged.
 */
using System;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao92
    {
        public static void Converta()
        {
            try
            {
                using (AppDb conn = new AppDb())
                {
                    conn.Execute("ALTER TABLE tbUsuario ADD COLUMN FazCheckoutManualComPendencias BOOLEAN");
                    conn.Execute("ALTER TABLE tbUsuario ADD COLUMN FazCheckInManualComCheckoutPendente BOOLEAN");
                    conn.Execute("UPDATE tbUsuario SET FazCheckoutManualComPendencias = ?, FazCheckInManualComCheckoutPendente = ?", true, true);
                   
                    conn.Execute("ALTER TABLE tbDespesa ADD COLUMN DataCriacao DATETIME");
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
