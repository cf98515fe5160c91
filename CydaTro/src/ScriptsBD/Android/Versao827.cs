/*
 * Adds LogadoApp to tbAuditoriaApp and sets it to true on every existing row. If the ALTER fails,
 * the UPDATE is skipped and the error is passed to UtilExcessao.TrateExcessao.
 */
using System;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao827
    {
        public static void Converta()
        {
            try
            {
                var sql = "ALTER TABLE tbAuditoriaApp ADD COLUMN LogadoApp BOOLEAN";
                using (var db = new AppDb())
                {
                    db.Execute(sql);
                    sql = "UPDATE tbAuditoriaApp SET LogadoApp = ?";
                    db.Execute(sql, true);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
