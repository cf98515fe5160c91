/*
 * Runs a repair in a fixed order. CrieColuna adds the ehRecoveryDiaD flag to tbtarefa and clears
 * it; ProcesseApagao detaches tasks in one date window from their server records and flags them;
 * ProcesseErroDeSync marks attachments of type 1 unsynced for tasks in a second window; then a
 * task sync is started and waited on. CrieColuna must run first because ProcesseApagao writes
 * ehRecoveryDiaD. Each helper opens its own AppDb, and any exception, including a failing ALTER,
 * stops the sequence and is only passed to UtilExcessao.TrateExcessao.
 */
using System;
using CydaTro.Servicos;
using CydaTro.WebServiceSoap;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao897
    {
        public static void Converta()
        {
            try
            {      
                CrieColuna();
                ProcesseApagao();
                ProcesseErroDeSync();
                // Wait() blocks until the asynchronous sync finishes; an exception inside it
                // surfaces wrapped in an AggregateException and reaches the catch below.
                WebServiceTarefa.SincronizeAsync(false, false).Wait();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        private static void ProcesseErroDeSync()
        {
            DateTime dataMinima = UtilData.ObtenhaDataInicio(new DateTime(2019, 6, 17));
            // The upper bound is a fixed hour on a fixed day rather than a derived end-of-day
            // value, so tasks later that day fall outside the window.
            DateTime dataMaxima = new DateTime(2019, 6, 19, 13,0,0);

            string sql = "select * from tbtarefa where DataDaTarefa >= ? and DataDaTarefa <= ?";

            using (var conn = new AppDb())
            {
                var tarefas = conn.Query<Objetos.Tarefa>(sql, new object[] { dataMinima, dataMaxima });

                foreach (var tarefa in tarefas)
                {
                    // Only attachments whose TipoAnexo equals 1 are touched; other attachment
                    // types keep their Sync value.
                    conn.Execute("update tbAnexoTarefa set Sync = ? WHERE CodigoInternoTarefa = ? And TipoAnexo = ?",new object[] { false, tarefa.CodigoInterno , 1});
                }
            }
        }
        private static void ProcesseApagao()
        {
            DateTime dataMinima = UtilData.ObtenhaDataInicio(new DateTime(2019, 4, 17));
            DateTime dataMaxima = UtilData.ObtenhaDataFim(new DateTime(2019, 6, 16));

            // Both bounds are inclusive, so a task exactly at either bound is reset.
            string sql = "select * from tbtarefa where DataDaTarefa >= ? and DataDaTarefa <= ?";

            using (var conn = new AppDb())
            {
                var tarefas = conn.Query<Objetos.Tarefa>(sql, new object[] { dataMinima, dataMaxima });

                foreach (var tarefa in tarefas)
                {
                    // Zeroing CodigoTarefa removes the task's link to its server record; the
                    // statements below do the same in each related table, keyed by the task's
                    // local code.
                    sql = "UPDATE tbTarefa SET CodigoTarefa = ?, SyncKm = ? WHERE _Codigo = ?";
                    conn.Execute(sql, new object[] { 0, false, tarefa.CodigoInterno });
                    sql = "UPDATE tbTarefa SET ehRecoveryDiaD = ? where _Codigo = ?";
                    conn.Execute(sql, new object[] { true, tarefa.CodigoInterno });
                    sql = "UPDATE tbTarefa SET SyncVisualizada = ? WHERE _Codigo = ?";
                    conn.Execute(sql, new object[] { true, tarefa.CodigoInterno });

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

        private static void CrieColuna()
        {
            try
            {
                using (AppDb conn = new AppDb())
                {
                    conn.Execute("alter table tbtarefa add column ehRecoveryDiaD boolean");
                    conn.Execute("update tbtarefa set ehRecoveryDiaD = ?", false);
                }
            }
            catch (Exception)
            {

                // Rethrowing lets a failed column creation abort Converta before the data fixes
                // and the sync run.
                throw;
            }
           
        }
    }
}
