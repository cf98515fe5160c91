/*
 * Adds the nullable ClassificacaoPeriodicidade integer column to tbTarefa; any exception is caught
 * by the bare catch and ignored.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_20_04
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbTarefa ADD COLUMN ClassificacaoPeriodicidade int");
                }
            }
            catch
            {
            }
        }
    }
}
