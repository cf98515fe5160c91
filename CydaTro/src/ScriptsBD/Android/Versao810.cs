/*
 * Sets Enviando and Sync to false on attachments of TipoAnexo 1 for tasks whose DataDaTarefa falls
 * within a fixed closed range of hours and whose CodigoTarefa is positive, so those attachments
 * are sent again. Errors go to UtilExcessao.TrateExcessao. Versao20_Comp61.ConvertaAssinaturas
 * runs the same steps.
 */
using System;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao810
    {
        public static void Converta()
        {
            try
            {
                var primeiroDia = new DateTime(2019, 7, 5, 11, 0, 0);
                var ultimodia = new DateTime(2019, 7, 8, 15, 0, 0);

                var db = new AppDb();

                var tarefas = db.Query<Objetos.Tarefa>(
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
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
