/*
 * Adds SalvamentoAutomaticoQuestionario to tbAmbiente with DEFAULT TRUE, so existing environment
 * rows start with it set to TRUE; any exception from the ALTER, such as a duplicate column, is
 * caught and ignored.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using SQLite;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_11_00_25
    {
        /// <summary>
        /// Adiciona a propriedade de salvamento automatico de questionario
        /// </summary>
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbAmbiente ADD COLUMN SalvamentoAutomaticoQuestionario BOOLEAN DEFAULT TRUE");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
