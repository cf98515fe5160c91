/*
 * Adds UrlWs and UrlSignalR to tbAmbiente and fills both with empty strings. Both ALTERs must
 * succeed before the UPDATE runs, and the first failure skips the rest and is passed to
 * UtilExcessao.TrateExcessao.
 */
using CydaTro.Servicos;
using System;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao83
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    var sql = "ALTER TABLE tbAmbiente ADD COLUMN UrlWs STRING";
                    db.Execute(sql);
                    sql = "ALTER TABLE tbAmbiente ADD COLUMN UrlSignalR STRING";
                    db.Execute(sql);

                    sql = "UPDATE tbAmbiente SET UrlWs = ?, UrlSignalR = ?";
                    db.Execute(sql, "","");
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
