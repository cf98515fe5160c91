/*
 * Repeats the task-detaching reset for tasks dated on or after a bound derived from a fixed date.
 * It only picks tasks not yet flagged ehRecoveryDiaD and with CodigoTarefa below 6000000. It needs
 * the ehRecoveryDiaD column that Versao897 creates; if that column is missing, the query throws
 * and the error is only logged.
 */
using System;
using CydaTro.Servicos;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao898
    {
        public static void Converta()
        {
            try
            {
                ProcesseApagaoFuturo();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        private static void ProcesseApagaoFuturo()
        {
            DateTime dataMinima = UtilData.ObtenhaDataInicio(new DateTime(2019, 6, 16));
            // The ehRecoveryDiaD = false filter, together with the update that sets it true, means
            // a second run skips tasks already processed here or by Versao897.
            string sql = "select * from tbtarefa where DataDaTarefa >= ? and ehRecoveryDiaD = ? and CodigoTarefa < ?";

            using (var conn = new AppDb())
            {
                var tarefas = conn.Query<Objetos.Tarefa>(sql, new object[] { dataMinima, false, 6000000 });

                foreach (var tarefa in tarefas)
                {
                    // Each task's server code and SyncKm are cleared first. Then the same local
                    // key zeroes CodigoTarefa, and where present clears Sync, in the attachment,
                    // answer, tag, budget product, equipment, equipment movement and email tables.
                    sql = "UPDATE tbTarefa SET CodigoTarefa = ?, SyncKm = ? WHERE _Codigo = ?";
                    conn.Execute(sql, new object[] { 0, false, tarefa.CodigoInterno });
                    sql = "UPDATE tbTarefa SET ehRecoveryDiaD = ? where _Codigo = ?";
                    conn.Execute(sql, new object[] { true, tarefa.CodigoInterno });
                    sql = "UPDATE tbTarefa SET SyncVisualizada = ? WHERE _Codigo = ?";
                    conn.Execute(sql, new object[] { true, tarefa.CodigoInterno });

                    // Attachments also lose CodigoAbs and Url, so none of them still points at the
                    // server copy.
                    sql = "UPDATE tbAnexoTarefa SET CodigoTarefa = ?, Sync = ?, CodigoAbs = ?, Url = ? WHERE CodigoInternoTarefa = ?";
                    conn.Execute(sql, new object[] { 0, false, 0, "", tarefa.CodigoInterno });
                    sql = "UPDATE tbResposta SET CodigoTarefaAbs = ?, Enviando = ?, Sync = ? WHERE CodigoTarefaInterno = ?";
                    conn.Execute(sql, new object[] { 0, false, false, tarefa.CodigoInterno });
                    sql = "UPDATE tbAssociacaoTagTarefa SET CodigoTarefa = ?, Sync = ? WHERE CodigoInternoTarefa = ?";
                    conn.Execute(sql, new object[] { 0, false, tarefa.CodigoInterno });
                    sql = "UPDATE tbProdutoOrcamento SET CodigoTarefa = ? WHERE CodigoTarefaApp = ?";
                    conn.Execute(sql, new object[] { 0, tarefa.CodigoInterno });
                    sql = "UPDATE tbEquipamentoTarefa SET CodigoTarefa = ?  WHERE CodigoTarefaApp = ?";
                    conn.Execute(sql, new object[] { 0, tarefa.CodigoInterno });
                    sql = "UPDATE tbEquipamentoMovimentacao SET CodigoTarefa = ?  WHERE CodigoTarefaApp = ?";
                    conn.Execute(sql, new object[] { 0, tarefa.CodigoInterno });
                    sql = "UPDATE tbRegistroEmailTarefa SET CodigoTarefa = ? WHERE CodigoTarefaApp = ?";
                    conn.Execute(sql, new object[] { 0, tarefa.CodigoInterno });
                }
            }
        }
    }
}
