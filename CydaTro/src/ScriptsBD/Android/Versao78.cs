/*
 * Adds one column to tbAmbiente, seven to tbTarefa and one to tbCliente, fills every existing row
 * with defaults, and then starts a sync. All statements share one connection inside a single try.
 * The first statement that fails, for instance an ALTER on a column that already exists, skips
 * every later step, including the sync, and its exception goes to UtilExcessao.TrateExcessao.
 */
using CydaTro.Objetos;
using SQLite;
using System;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao78
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    string sql = "";

                    sql = "ALTER TABLE tbAmbiente ADD COLUMN SincronizouSegmentos BOOLEAN";
                    db.Execute(sql);

                    sql = "ALTER TABLE tbTarefa ADD COLUMN CodigoSegmento LONG";
                    db.Execute(sql);

                    sql = "ALTER TABLE tbTarefa ADD COLUMN NotificouDeslocamento BOOLEAN";
                    db.Execute(sql);

                    sql = "ALTER TABLE tbTarefa ADD COLUMN DataNotificacaoDeslocamento DATETIME";
                    db.Execute(sql);

                    sql = "ALTER TABLE tbTarefa ADD COLUMN SyncNotificacaoDeslocamento BOOLEAN";
                    db.Execute(sql);

                    sql = "ALTER TABLE tbTarefa ADD COLUMN CancelouNotificacaoDeslocamento BOOLEAN";
                    db.Execute(sql);

                    sql = "ALTER TABLE tbTarefa ADD COLUMN DataCancelamentoNotificacaoDeslocamento DATETIME";
                    db.Execute(sql);

                    sql = "ALTER TABLE tbTarefa ADD COLUMN SyncCancelamentoNotificacaoDeslocamento BOOLEAN";
                    db.Execute(sql);

                    // SQLite leaves a newly added column NULL on existing rows. This UPDATE has no
                    // WHERE, so every task gets both flags false, both dates DateTime.MinValue and
                    // both Sync flags true.
                    sql = "UPDATE TBTAREFA SET NotificouDeslocamento = ?, DataNotificacaoDeslocamento = ?, " +
                                        "SyncNotificacaoDeslocamento = ?, CancelouNotificacaoDeslocamento = ?, " +
                                        "DataCancelamentoNotificacaoDeslocamento = ?, SyncCancelamentoNotificacaoDeslocamento = ?";

                    db.Execute(sql, false, DateTime.MinValue, true, false, DateTime.MinValue, true);

                    sql = "ALTER TABLE tbCliente ADD COLUMN CodigoSegmento LONG";
                    db.Execute(sql);

                    // Runs only after every ALTER above has succeeded, so the columns it writes
                    // exist.
                    sql = "UPDATE tbAmbiente SET SincronizouSegmentos = ?";
                    db.Execute(sql, false);

                    sql = "UPDATE tbTarefa SET CodigoSegmento = ?";
                    db.Execute(sql, 0);

                    sql = "UPDATE tbCliente SET CodigoSegmento = ?";
                    db.Execute(sql, 0);

                    // Reached only when every statement above succeeded.
                    UtilSync.SincronizeAsync("Converta");
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
