/*
 * Sets Sync to false on synced tbResposta rows that have a non-empty PathFoto and an empty
 * DescricaoResposta; errors go to UtilExcessao.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_22_16
    {

        /// <summary>
        /// Atualiza sync na tabela de resposta
        /// </summary>
        public static void Converta()
        {
            try
            {
                string query = "UPDATE tbResposta SET Sync = ? where Sync = ? and PathFoto <> ? and DescricaoResposta = ?";

                using (var db = new AppDb())
                {
                    // Rows with NULL PathFoto or NULL DescricaoResposta fail the SQL comparisons
                    // and keep Sync unchanged.
                    db.Execute(query, false, true, string.Empty, string.Empty);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
