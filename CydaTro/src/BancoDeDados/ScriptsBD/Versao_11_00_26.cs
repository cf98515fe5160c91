/*
 * Adds UrlThumb to the response table; SQLite matches table names without regard to case, so
 * tbresposta is tbResposta. Exceptions are ignored.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using SQLite;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_11_00_26
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbresposta ADD COLUMN UrlThumb STRING");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
