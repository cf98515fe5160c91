/*
 * Adds a UrlThumb text column to tbresposta over its own AppDb connection. Any failure, such as
 * the column already existing, is caught and ignored.
 */
using System;
using FenraVex.Utilidades;

namespace FenraVex.BancoDeDados.ScriptsBD
{
    public class Versao_11_00_29
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    string comandErrosMais = "ALTER TABLE tbresposta ADD COLUMN UrlThumb STRING";
                    db.Execute(comandErrosMais);
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
