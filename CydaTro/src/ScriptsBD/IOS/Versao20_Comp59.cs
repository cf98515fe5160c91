/*
 * Runs four repairs in a fixed order. It adds TokenAutenticacao to tbUsuario, clears stored photo
 * paths and image URLs for users, products and equipment, and then detaches two sets of tasks from
 * their server codes. ProcesseApagaoFuturo and ProcesseResquicio select tasks from a start date
 * onward with CodigoTarefa below 6000000. For each one they set the task's codes and the matching
 * codes in seven child tables to 0, set sync flags, and mark the task ehRecoveryDiaD. The first
 * two steps catch their own errors and never stop the later ones, but an exception in either task
 * pass ends Converta and goes to UtilExcessao.TrateExcessao.
 */
using System;
using CydaTro.Objetos;
using CydaTro.Servicos;

namespace CydaTro.ScriptsBD.IOS
{
    public class Versao20_Comp59
    {
        public static void Converta()
        {
            try
            {
                CrieColunaToken();
                LimpeFezes();
                ProcesseApagaoFuturo();
                // Tasks already handled by ProcesseApagaoFuturo now have CodigoTarefa 0, so they
                // match this query again if their date also meets its start. The updates then
                // write the same values, so the repeat changes nothing.
                ProcesseResquicio();
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }

        private static void CrieColunaToken()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE  tbUsuario ADD COLUMN TokenAutenticacao STRING");
                    // Existing users get an empty token in place of NULL. If the ALTER fails, this
                    // UPDATE is skipped and the error is logged.
                    db.Execute("UPDATE tbUsuario SET TokenAutenticacao = ?", "");
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }

        private static void LimpeFezes()
        {
            try
            {
                using (var db = new AppDb())
                {
                    // None of these three UPDATEs has a WHERE, so every row is cleared, and
                    // products and equipment are also flagged Sync = true. The empty catch
                    // swallows any failure and skips the updates that remain.
                    db.Execute("update tbusuario set UrlFoto = ?, PathThumbFoto = ?", "", "");

                    db.Execute("update tbProduto set PathFotoTamanhoMax = ?, PathFotoThumbLista = ?, " +
                                    "PathFotoThumbDetalhes = ?, UrlImagem = ?, sync = ?", "", "", "", "", true);

                    db.Execute("update tbEquipamento set PathFotoTamanhoMax = ?,PathFotoThumbLista = ?, " +
                                    "PathFotoThumbDetalhes = ?, UrlImagem = ?, Sync = ?", "", "", "", "", true);
                }
            }
            catch (Exception)
            {
            }
        }

        private static void ProcesseResquicio()
        {
            var comando = "SELECT * FROM tbTarefa WHERE DataDaTarefa >= ? and CodigoTarefa < ?";

            var dia = UtilData.ObtenhaDataInicio(new DateTime(2019, 6, 14));

            using (var db = new AppDb())
            {
                // The tasks are read into a list first, so updating tbTarefa inside the loop
                // doesn't change which rows are walked.
                var tarefas = db.Query<Tarefa>(comando, dia, 6000000);

                foreach (var t in tarefas)
                {
                    // Each task's rows are found by its internal code: _Codigo in tbTarefa, and
                    // CodigoInternoTarefa, CodigoTarefaInterno or CodigoTarefaApp in the child
                    // tables. These updates never change those codes, while the server-side codes
                    // are set to 0.
                    comando = "UPDATE tbTarefa SET CodigoTarefa = ?, SyncKm = ? WHERE _Codigo = ?";
                    db.Execute(comando, 0, false, t.CodigoInterno);
                    comando = "UPDATE tbTarefa SET ehRecoveryDiaD = ? where _Codigo = ?";
                    db.Execute(comando, true, t.CodigoInterno);
                    comando = "UPDATE tbTarefa SET SyncVisualizada = ? WHERE _Codigo = ?";
                    db.Execute(comando, true, t.CodigoInterno);
                    // Attachments lose CodigoTarefa, CodigoAbs and Url and get Sync = false.
                    comando = "UPDATE tbAnexoTarefa SET CodigoTarefa = ?, Sync = ?, CodigoAbs = ?, Url = ? WHERE CodigoInternoTarefa = ?";
                    db.Execute(comando, 0, false, 0, "", t.CodigoInterno);
                    comando = "UPDATE tbResposta SET CodigoTarefaAbs = ?, Enviando = ?, Sync = ? WHERE CodigoTarefaInterno = ?";
                    db.Execute(comando, 0, false, false, t.CodigoInterno);
                    comando = "UPDATE tbAssociacaoTagTarefa SET CodigoTarefa = ?, Sync = ? WHERE CodigoInternoTarefa = ?";
                    db.Execute(comando, 0, false, t.CodigoInterno);
                    comando = "UPDATE tbProdutoOrcamento SET CodigoTarefa = ? WHERE CodigoTarefaApp = ?";
                    db.Execute(comando, 0, t.CodigoInterno);
                    comando = "UPDATE tbEquipamentoTarefa SET CodigoTarefa = ?  WHERE CodigoTarefaApp = ?";
                    db.Execute(comando, 0, t.CodigoInterno);
                    comando = "UPDATE tbEquipamentoMovimentacao SET CodigoTarefa = ?  WHERE CodigoTarefaApp = ?";
                    db.Execute(comando, 0, t.CodigoInterno);
                    comando = "UPDATE tbRegistroEmailTarefa SET CodigoTarefa = ? WHERE CodigoTarefaApp = ?";
                    db.Execute(comando, 0, t.CodigoInterno);
                }
            }
        }

        private static void ProcesseApagaoFuturo()
        {
            var data = UtilData.ObtenhaDataInicio(new DateTime(2019, 6, 16));

            // Differs from ProcesseResquicio only in its start date and in the ehRecoveryDiaD =
            // false filter, which leaves out tasks already marked.
            var consulta = "select * from tbtarefa where DataDaTarefa >= ? and ehRecoveryDiaD = ? and CodigoTarefa < ?";

            using (var db = new AppDb())
            {
                var tarefas = db.Query<Tarefa>(consulta, data, false, 6000000);

                foreach (var t in tarefas)
                {
                    consulta = "UPDATE tbTarefa SET CodigoTarefa = ?, SyncKm = ? WHERE _Codigo = ?";
                    db.Execute(consulta, 0, false, t.CodigoInterno);
                    // Setting ehRecoveryDiaD to true keeps a later run of this query from picking
                    // the same task again.
                    consulta = "UPDATE tbTarefa SET ehRecoveryDiaD = ? where _Codigo = ?";
                    db.Execute(consulta, true, t.CodigoInterno);
                    consulta = "UPDATE tbTarefa SET SyncVisualizada = ? WHERE _Codigo = ?";
                    db.Execute(consulta, true, t.CodigoInterno);
                    consulta = "UPDATE tbAnexoTarefa SET CodigoTarefa = ?, Sync = ?, CodigoAbs = ?, Url = ? WHERE CodigoInternoTarefa = ?";
                    db.Execute(consulta, 0, false, 0, "", t.CodigoInterno);
                    consulta = "UPDATE tbResposta SET CodigoTarefaAbs = ?, Enviando = ?, Sync = ? WHERE CodigoTarefaInterno = ?";
                    db.Execute(consulta, 0, false, false, t.CodigoInterno);
                    consulta = "UPDATE tbAssociacaoTagTarefa SET CodigoTarefa = ?, Sync = ? WHERE CodigoInternoTarefa = ?";
                    db.Execute(consulta, 0, false, t.CodigoInterno);
                    consulta = "UPDATE tbProdutoOrcamento SET CodigoTarefa = ? WHERE CodigoTarefaApp = ?";
                    db.Execute(consulta, 0, t.CodigoInterno);
                    consulta = "UPDATE tbEquipamentoTarefa SET CodigoTarefa = ?  WHERE CodigoTarefaApp = ?";
                    db.Execute(consulta, 0, t.CodigoInterno);
                    consulta = "UPDATE tbEquipamentoMovimentacao SET CodigoTarefa = ?  WHERE CodigoTarefaApp = ?";
                    db.Execute(consulta, 0, t.CodigoInterno);
                    consulta = "UPDATE tbRegistroEmailTarefa SET CodigoTarefa = ? WHERE CodigoTarefaApp = ?";
                    db.Execute(consulta, 0, t.CodigoInterno);
                }
            }
        }
    }
}
