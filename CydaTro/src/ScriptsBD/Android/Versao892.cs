/*
 * Adds NomeAssinatura and DocumentoAssinatura to tbAnexoTarefa, filled with empty strings, and
 * QuantideComigo to tbProduto, set to 0. Every step runs in order on one connection, so a failure
 * skips all later steps and is only logged.
 */
using System;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao892
    {
        public static void Converta()
        {
            try
            {
                using (AppDb conn = new AppDb())
                {
                    conn.Execute("ALTER TABLE tbAnexoTarefa ADD COLUMN NomeAssinatura");                   
                    conn.Execute("ALTER TABLE tbAnexoTarefa ADD COLUMN DocumentoAssinatura");
                    conn.Execute("UPDATE tbAnexoTarefa SET NomeAssinatura = ?, DocumentoAssinatura = ?", "" , "");
                    conn.Execute("ALTER TABLE tbProduto ADD COLUMN QuantideComigo");
                    conn.Execute("UPDATE tbProduto SET QuantideComigo = ?", 0);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
