using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using SQLite;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_10_03_83
    {
        /// <summary>
        /// Adiciona a propriedade de limitar o número de fotos nos questionários da tarefa
        /// </summary>
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    // Existing environments get the DEFAULT, so the photo limit on questionnaires
                    // is on right away.
                    db.Execute("ALTER TABLE tbAmbiente ADD COLUMN PermitidoLimiteFotoQuestionario BOOLEAN DEFAULT TRUE");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
