/*
 * Adds Quilometragem, SyncKm and CheckinManual columns to tbTarefa, then sets them in every row to
 * 0, true and false. All four statements share one try block, so a failed ALTER skips the
 * remaining ones, and the error is logged without being rethrown.
 */
using System;
using System.Text;
using CydaTro.Servicos;
using FenraVex.BancoDeDados;
using FenraVex.Utilidades;

namespace ZalsaTra.ScriptsBD
{
    public class Versao639
    {
        public static void Converta()
        {
            using (var db = new AppDb())
            {
                try
                {
                    StringBuilder comando = new StringBuilder();
                    // The table is written tbTArefa here and tbTarefa in the UPDATE; table names
                    // are matched regardless of case, so both refer to the same table.
                    comando.AppendLine("ALTER TABLE tbTArefa ADD COLUMN Quilometragem DOUBLE");
                    db.Execute(comando.ToString());

                    comando.Length = 0;
                    comando.AppendLine("ALTER TABLE tbTArefa ADD COLUMN SyncKm BOOLEAN");
                    db.Execute(comando.ToString());

                    comando.Length = 0;
                    comando.AppendLine("ALTER TABLE tbTArefa ADD COLUMN CheckinManual BOOLEAN");
                    db.Execute(comando.ToString());

                    comando.Length = 0;
                    comando.AppendLine("UPDATE tbTarefa");
                    comando.AppendLine("SET Quilometragem = ?,");
                    comando.AppendLine("SyncKm = ?,");
                    comando.AppendLine("CheckinManual = ?");
                    db.Execute(comando.ToString(), 0, true, false);
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex, false);
                }
            }
        }
    }
}
