/*
 * Adds a CodigoPmoc integer column to tbTarefa with no value set on existing rows; errors are
 * passed to UtilExcessao.TrateExcessao and not rethrown.
 */
using System;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao_9_12_4
    {
        public static void Converta()
        {
            try
            {
                using (AppDb conn = new AppDb())
                {
                    conn.Execute($"ALTER TABLE tbTarefa ADD COLUMN CodigoPmoc INTEGER");
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }

        }
    }
}
