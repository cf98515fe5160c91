/*
 * Adds a ThumbPath column to tbAnexoDespesa and sets it to an empty string on every existing row,
 * so no row is left without a value; errors are handed to UtilExcessao.TrateExcessao and not
 * rethrown.
 */
using System;
using CydaTro.WebServiceSoap;
using CydaTro.Servicos;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao869
    {
        public static void Converta()
        {
            try
            {
                using (AppDb conn = new AppDb())
                {
                    string sql = "ALTER TABLE tbAnexoDespesa ADD COLUMN ThumbPath STRING";
                    conn.Execute(sql);
                    sql = "UPDATE tbAnexoDespesa SET ThumbPath = ?";
                    conn.Execute(sql,"");
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
