/*
 * Adds a phone number column to the audit table and sets it to an empty string on existing rows,
 * passing any failure to the shared exception handler.
 */
using System;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao819
    {
        public static void Converta()
        {
            try
            {
                var sql = "ALTER TABLE tbAuditoriaApp ADD COLUMN NumeroTelefone TEXT";
                using (var db = new AppDb())
                {
                    // On a rerun this throws because the column exists, which skips the update and
                    // keeps stored numbers.
                    db.Execute(sql);
                    // Existing audit rows get an empty phone number instead of NULL.
                    sql = "UPDATE tbAuditoriaApp SET NumeroTelefone = ?";
                    db.Execute(sql, "");
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
