/*
 * Adds a nullable UrlFoto column to tbProdutoAssociadoOrcamento; the bare catch ignores any
 * exception, such as a column already present.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_17_14
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbProdutoAssociadoOrcamento ADD COLUMN UrlFoto VARCHAR");
                }
            }
            catch
            {
            }
        }
    }
}
