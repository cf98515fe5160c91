/*
 * Adds OtimizacaoBateria to tbAuditoriaApp and sets it to false on existing rows, which SQLite
 * would otherwise leave NULL. An exception from either statement goes to
 * UtilExcessao.TrateExcessao.
 */
using System;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao828
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    var sql = "Alter table tbAuditoriaApp ADD COLUMN OtimizacaoBateria BOOLEAN";
                    db.Execute(sql);
                    sql = "UPDATE tbAuditoriaApp set OtimizacaoBateria = ?";
                    db.Execute(sql, false);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
