/*
 * Sets Sync back to false on QuestionarioRealizado attachments in tbAnexoTarefa that are marked
 * synced but have an empty Url; errors go to UtilExcessao.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_21_04
    {

        /// <summary>
        /// Atualiza sync na tabela de anexos da tarefa
        /// </summary>
        public static void Converta()
        {
            try
            {
                string query = "UPDATE tbAnexoTarefa SET Sync = ? WHERE Url = ? AND Sync = ? AND TipoAnexo = ?";

                using (var db = new AppDb())
                {
                    // A NULL Url does not equal the empty string in SQL, so those rows keep their
                    // Sync value.
                    db.Execute(query, false, string.Empty, true, (int)Enumeradores.TipoAnexo.QuestionarioRealizado);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
