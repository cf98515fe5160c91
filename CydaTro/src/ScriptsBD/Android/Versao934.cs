/*
 * Adds an AddPorMim flag column to tbEquipamentoTarefa and leaves existing rows unfilled; failures
 * are passed to UtilExcessao.TrateExcessao and not rethrown.
 */
using System;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao934
    {
        public static void Converta()
        {
            try
            {
                string sql = $"ALTER TABLE tbEquipamentoTarefa ADD COLUMN AddPorMim BOOLEAN";
                using (AppDb conn = new AppDb())
                {
                    conn.Execute(sql);

                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
