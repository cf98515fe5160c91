/*
 * Adds three columns to tbTarefa, two to tbUsuario and one to tbAmbiente, each followed by an
 * UPDATE that replaces the NULL on existing rows. It then resets attachment sync for tasks within
 * a fixed range of hours. CrieColunas has no catch of its own, so an exception there reaches
 * Converta's catch and ConvertaAssinaturas doesn't run. ConvertaAssinaturas runs the same steps as
 * Versao810.Converta.
 */
using System;
using CydaTro.Objetos;

namespace CydaTro.ScriptsBD.IOS
{
    public class Versao20_Comp61
    {
        public static void Converta()
        {
            try
            {
                CrieColunas();
                ConvertaAssinaturas();
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }

        private static void CrieColunas()
        {
            using (var db = new AppDb())
            {
                db.Execute("ALTER TABLE tbTarefa ADD COLUMN EmPausa BOOLEAN");
                db.Execute("UPDATE tbTarefa SET EmPausa = ?", false);

                db.Execute("ALTER TABLE tbTarefa ADD COLUMN DataOriginal DATETIME");
                // Both DATETIME columns get DateTime.MinValue, the same value Versao78 gives the
                // task date columns.
                db.Execute("UPDATE tbTarefa SET DataOriginal = ?", DateTime.MinValue);

                db.Execute("ALTER TABLE tbTarefa ADD COLUMN TempoDuracao DATETIME");
                db.Execute("UPDATE tbTarefa SET TempoDuracao = ?", DateTime.MinValue);

                db.Execute("ALTER TABLE tbUsuario ADD COLUMN PodePausarTarefa BOOLEAN");
                db.Execute("UPDATE tbUsuario SET PodePausarTarefa = ?", false);

                db.Execute("ALTER TABLE tbUsuario ADD COLUMN PodeCriarClienteSemEndereco BOOLEAN");
                db.Execute("UPDATE tbUsuario SET PodeCriarClienteSemEndereco = ?", false);

                db.Execute("ALTER TABLE tbAmbiente ADD COLUMN SincronizouMotivosPausaTarefa BOOLEAN");
                db.Execute("UPDATE tbAmbiente SET SincronizouMotivosPausaTarefa = ?", false);                
            }
        }

        private static void ConvertaAssinaturas()
        {
            var primeiroDia = new DateTime(2019, 7, 5, 11, 0, 0);
            var ultimodia = new DateTime(2019, 7, 8, 15, 0, 0);

            var db = new AppDb();

            // Selects tasks whose DataDaTarefa falls in a closed range of hours and whose
            // CodigoTarefa is positive. For each one, its attachments of TipoAnexo 1 get Enviando
            // and Sync set to false.
            var tarefas = db.Query<Tarefa>(
                            "SELECT * FROM tbTarefa WHERE DataDaTarefa >= ? AND DataDaTarefa <= ? AND CodigoTarefa > ?",
                             primeiroDia, ultimodia, 0);

            var sql = @"Update tbAnexoTarefa
                            set Enviando = ?, Sync = ?
                            where CodigoInternoTarefa = ? 
                            AND TipoAnexo = ?";

            foreach (var tarefa in tarefas)
            {
                db.Execute(sql, false, false, tarefa.CodigoInterno, 1);
            }

        }
    }
}
