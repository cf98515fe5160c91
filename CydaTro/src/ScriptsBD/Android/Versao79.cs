/*
 * Clears Url and sets Sync to false on tbAnexoTarefa rows with TipoAnexo 1, Sync true and Excluido
 * false, so those attachments count as unsent again. Errors go to UtilExcessao.TrateExcessao.
 */
using System;
using System.Text;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao79
    {
        public static void Converta()
        {
            try
            {
                var sql = new StringBuilder();
                sql.AppendLine("UPDATE tbAnexoTarefa");
                sql.AppendLine("SET Url = ?, Sync = ?");
                sql.AppendLine("WHERE TipoAnexo = ? AND Sync = ? AND Excluido = ?");

                using (var db = new AppDb())
                {
                    // Arguments bind in order: the two SET values first, then the three WHERE
                    // values.
                    db.Execute(sql.ToString(), string.Empty, false, 1, true, false);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
