/*
 * Adds an AddPorMim column to tbEquipamentoTarefa with no default, so existing rows read NULL. An
 * exception from the ALTER, for instance on a second run, is logged through
 * UtilExcessao.TrateExcessao.
 */
using System;

namespace CydaTro.ScriptsBD.IOS
{
    public class Versao20_Comp67
    {
        public static void Converta()
        {
            try
            {
                var sql = "ALTER TABLE tbEquipamentoTarefa ADD COLUMN AddPorMim BOOLEAN";
                using (var db = new AppDb())
                {
                    db.Execute(sql);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
