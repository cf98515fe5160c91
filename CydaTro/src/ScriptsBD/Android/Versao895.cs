/*
 * Adds three SyncFull flags to tbAmbiente and sets each to false. Because each UPDATE directly
 * follows its own ALTER, a failure on the second or third column still leaves the earlier columns
 * added and filled; the error is only logged.
 */
using System;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao895
    {
        public static void Converta()
        {
            try
            {
                using (AppDb conn = new AppDb())
                {
                    conn.Execute("ALTER TABLE tbAmbiente ADD COLUMN SyncFullAmbiente");
                    conn.Execute("UPDATE tbAmbiente SET SyncFullAmbiente = ?", false);

                    conn.Execute("ALTER TABLE tbAmbiente ADD COLUMN SyncFullUser");
                    conn.Execute("UPDATE tbAmbiente SET SyncFullUser = ?", false);

                    conn.Execute("ALTER TABLE tbAmbiente ADD COLUMN SyncFullTasks");
                    conn.Execute("UPDATE tbAmbiente SET SyncFullTasks = ?", false);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
