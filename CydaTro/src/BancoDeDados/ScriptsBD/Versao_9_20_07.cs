/*
 * Drops tbContextoFoto, discarding its rows, and recreates it from the ContextoFoto class mapping;
 * if the DROP throws, CreateTable is not reached and the catch ignores it.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using SQLite;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_20_07
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("DROP TABLE tbContextoFoto");
                    db.CreateTable<ContextoFoto>();
                }
            }
            catch
            {
            }
        }
    }
}
