/*
 * Adds a CodigoEquipamento column to tbHistoricoTarefa without filling existing rows; any error is
 * passed to UtilExcessao.TrateExcessao and not rethrown.
 */
using System;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao91
    {
        public static void Converta()
        {
            try
            {
                using (AppDb conn = new AppDb())
                {
                    conn.Execute("ALTER TABLE tbHistoricoTarefa ADD COLUMN CodigoEquipamento LONG");
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
