/*
 * Adds two DATETIME columns, DataExpiraVersao and DataNotificaVersao, to tbAmbiente without
 * setting values; if the first ALTER throws, the second is skipped and the error is only logged.
 */
using System;
using CydaTro.Servicos;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao946
    {
        public static void Converta()
        {
            try
            {
                using (AppDb conn = new AppDb())
                {
                    conn.Execute("ALTER TABLE tbAmbiente ADD COLUMN DataExpiraVersao DATETIME");
                    conn.Execute("ALTER TABLE tbAmbiente ADD COLUMN DataNotificaVersao DATETIME");
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
