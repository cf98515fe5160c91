/*
 * Adds the UtcDataCriacaoTarefa text column to tbTarefa and fills every existing row with the
 * string form of a zero TimeSpan; errors go to UtilExcessao.TrateExcessao without being rethrown.
 */
using System;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao854
    {
        public static void Converta()
        {
            try
            {
                string sql = "ALTER TABLE tbTarefa ADD COLUMN UtcDataCriacaoTarefa STRING";
                // A new TimeSpan is zero, so its ToString() gives "00:00:00", which is the value
                // written to every row.
                var pbCalendaradiferencaUtc = new TimeSpan();

                using (AppDb conn = new AppDb())
                {
                    conn.Execute(sql);
                    sql = "UPDATE tbTarefa SET UtcDataCriacaoTarefa = ?";
                    conn.Execute(sql, new object[] { pbCalendaradiferencaUtc.ToString() });

                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
