/*
 * Finds tasks dated on or after a bound derived from a fixed date whose CodigoTarefa is below
 * 6000000. For each one it clears every link to a server-side record: CodigoTarefa is set to 0 on
 * the task and on its attachments, tag links, budget products, equipment, equipment movements and
 * email records, and the Sync flags are set false. The task is also given ehRecoveryDiaD and
 * SyncVisualizada true. Converta only wraps ProcesseResquicio, so any exception is passed to
 * UtilExcessao.TrateExcessao and not rethrown.
 */
using System;
using CydaTro.Objetos;
using CydaTro.Servicos;
using Xamarin.Essentials;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao8914
    {
        public static void Converta()
        {
            try
            {
               ProcesseResquicio();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        private static void ProcesseResquicio()
        {
            // A task whose CodigoTarefa is already 0 still matches CodigoTarefa < ?, so running
            // this again revisits it.
            string sql = "SELECT * FROM tbTarefa WHERE DataDaTarefa >= ? and CodigoTarefa < ?";
            var dataMinima = UtilData.ObtenhaDataInicio(new DateTime(2019, 6, 14));

            using (AppDb conn = new AppDb())
            {
                var lst = conn.Query<Tarefa>(sql, new object[] { dataMinima, 6000000 });

                foreach (var tarefa in lst)
                {
                    sql = "UPDATE tbTarefa SET CodigoTarefa = ?, SyncKm = ? WHERE _Codigo = ?";
                    // tarefa.CodigoInterno is the local key: here it is matched against _Codigo,
                    // and in the child tables against CodigoInternoTarefa, CodigoTarefaInterno or
                    // CodigoTarefaApp.
                    conn.Execute(sql, new object[] { 0, false, tarefa.CodigoInterno });                  
                    sql = "UPDATE tbTarefa SET ehRecoveryDiaD = ? where _Codigo = ?";
                    conn.Execute(sql, new object[] { true, tarefa.CodigoInterno });
                    sql = "UPDATE tbTarefa SET SyncVisualizada = ? WHERE _Codigo = ?";
                    conn.Execute(sql, new object[] { true, tarefa.CodigoInterno });

                    // Attachments also have Url emptied and CodigoAbs zeroed, along with Sync set
                    // false.
                    sql = "UPDATE tbAnexoTarefa SET CodigoTarefa = ?, Sync = ?, CodigoAbs = ?, Url = ? WHERE CodigoInternoTarefa = ?";
                    conn.Execute(sql, new object[] { 0, false, 0, "",tarefa.CodigoInterno });
                    sql = "UPDATE tbResposta SET CodigoTarefaAbs = ?, Enviando = ?, Sync = ? WHERE CodigoTarefaInterno = ?";
                    conn.Execute(sql,new object[] { 0, false, false, tarefa.CodigoInterno });
                    sql = "UPDATE tbAssociacaoTagTarefa SET CodigoTarefa = ?, Sync = ? WHERE CodigoInternoTarefa = ?";
                    conn.Execute(sql, new object[] { 0,false, tarefa.CodigoInterno });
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
