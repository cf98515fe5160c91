using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_21_02
    {

        /// <summary>
        /// Adiciona propriedade de codigo hash na tabela de anexos da tarefa
        /// </summary>
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    // A rerun throws on the duplicate column, and the empty catch hides it.
                    db.Execute("ALTER TABLE tbAnexoTarefa ADD COLUMN Hash varchar");
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
