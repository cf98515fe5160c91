/*
 * Upgrades the schema in two separate passes. CrieColunas adds columns to four tables and gives
 * one of them a default, then AtualizeDados copies values into the new columns row by row. Each
 * pass opens its own connection and has its own try with an empty catch, so a failure in the first
 * pass still lets the second run, and errors are dropped silently. Within a pass, the first
 * failing statement skips the rest of that pass.
 */
using CydaTro.Objetos;
using CydaTro.Servicos;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao80
    {
        public static void Converta()
        {
            CrieColunas();
            // Must follow CrieColunas, because the UPDATE statements here write to the Id and
            // CheckOutManual columns that pass adds.
            AtualizeDados();
        }

        private static void AtualizeDados()
        {
            try
            {
                using (var db = new AppDb())
                {
                    var sql = "SELECT * FROM tbResposta";
                    // Query returns the whole list before the loop starts, so the updates inside
                    // the loop don't change the rows being walked.
                    var respostas = db.Query<Resposta>(sql);
                    sql = "UPDATE tbResposta SET Id = ? WHERE CodigoCheckList = ? AND CodigoPergunta = ? AND CodigoTarefaInterno = ? AND IdDoItem = ?";

                    foreach (var resposta in respostas)
                    {
                        // Writes Id.ToString() into the new Id column of the rows matched by the
                        // four key values bound after it.
                        db.Execute(sql, resposta.Id.ToString(),
                                        resposta.CodigoCheckList,
                                        resposta.CodigoPergunta,
                                        resposta.CodigoTarefaInterno,
                                        resposta.Id);
                    }


                    sql = "SELECT * FROM tbUsuario";
                    var usuarios = db.Query<Usuario>(sql);
                    sql = "UPDATE tbUsuario SET CheckOutManual = ?";

                    foreach (var u in usuarios)
                    {
                        db.Execute(sql, u.CheckInManual);
                    }


                    sql = "SELECT * FROM tbTarefa";
                    var tarefas = db.Query<Tarefa>(sql);
                    sql = "UPDATE tbTarefa SET CheckOutManual = ? WHERE _Codigo = ?";

                    foreach (var t in tarefas)
                    {
                        // Copies each task's CheckinManual into its new CheckOutManual. The row is
                        // matched on _Codigo, which receives CodigoInterno.
                        db.Execute(sql, t.CheckinManual, t.CodigoInterno);
                    }

                    // Runs only if every statement above succeeded, since any exception jumps to
                    // the empty catch.
                    ServicoDeCliente.ObtenhaServico().ResetListaDeclientes();
                }
            }
            catch
            {
            }
        }

        private static void CrieColunas()
        {
            try
            {
                using (var db = new AppDb())
                {
                    var sql = "ALTER TABLE tbResposta ADD COLUMN Id STRING";
                    db.Execute(sql);

                    sql = "ALTER TABLE tbTarefa ADD COLUMN CheckOutManual BOOLEAN";
                    db.Execute(sql);

                    sql = "ALTER TABLE tbUsuario ADD COLUMN CheckOutManual BOOLEAN";
                    db.Execute(sql);

                    sql = "ALTER TABLE tbCliente ADD COLUMN FalarCom STRING";
                    db.Execute(sql);

                    sql = "ALTER TABLE tbCliente ADD COLUMN CargoFalarCom STRING";
                    db.Execute(sql);

                    sql = "ALTER TABLE tbCliente ADD COLUMN Observacao STRING";
                    db.Execute(sql);

                    sql = "ALTER TABLE tbAmbiente ADD COLUMN TipoDeTarefaObrigatorio BOOLEAN";
                    db.Execute(sql);

                    // Existing environment rows get false in place of the NULL that SQLite leaves
                    // in a newly added column.
                    sql = "UPDATE tbAmbiente SET TipoDeTarefaObrigatorio = ?";
                    db.Execute(sql, false);
                }
            }
            catch
            {
            }
        }
    }
}
