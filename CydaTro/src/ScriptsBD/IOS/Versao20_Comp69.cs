/*
 * Adds DataExpiraVersao and DataNotificaVersao to tbAmbiente with no default values. If the first
 * ALTER fails, the second is skipped and the exception goes to UtilExcessao.TrateExcessao.
 */
using System;

namespace CydaTro.ScriptsBD.IOS
{
    public class Versao20_Comp69
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbAmbiente ADD COLUMN DataExpiraVersao DATETIME");
                    db.Execute("ALTER TABLE tbAmbiente ADD COLUMN DataNotificaVersao DATETIME");
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
