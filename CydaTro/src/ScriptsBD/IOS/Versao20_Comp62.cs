/*
 * Adds a CodigoEquipamento column to tbHistoricoTarefa with no default, so existing rows hold
 * NULL. An exception, such as the one raised when the column already exists, goes to
 * UtilExcessao.TrateExcessao.
 */
using System;

namespace CydaTro.ScriptsBD.IOS
{
    public class Versao20_Comp62
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbHistoricoTarefa ADD COLUMN CodigoEquipamento LONG");
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
