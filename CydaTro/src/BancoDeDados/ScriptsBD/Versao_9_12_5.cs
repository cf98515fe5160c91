/*
 * Sets Sync to false on every tbResposta row whose Data falls within a fixed two-day window;
 * errors go to UtilExcessao.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_12_5
    {
        /// <summary>
        /// Reseta atividades sincronizadas entre os dias 03/06/2020 até 04/06/2020
        /// </summary>
        public static void Converta()
        {
            try
            {
                DateTime dataInicio = new DateTime(2020,6, 3);
                DateTime dataFim = new DateTime(2020, 6, 4);

                string query = "UPDATE tbResposta SET Sync = ? WHERE Data >= ? and Data <= ?";
                // Both bounds pass through UtilData before the query, and the query compares with
                // >= and <=, so each bound is inclusive.
                dataInicio = UtilData.ObtenhaDataInicio(dataInicio);
                dataFim = UtilData.ObtenhaDataFim(dataFim);

                using (var db = new AppDb())
                {
                    db.Execute(query, false, dataInicio, dataFim);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
