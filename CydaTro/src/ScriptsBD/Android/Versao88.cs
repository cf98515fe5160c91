/*
 * Adds CodigoCriador to tbEquipamento and an Ativo flag to tbTipoTarefa, marking every existing
 * task type active; if the first ALTER throws, the tbTipoTarefa changes are skipped.
 */
using System;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao88
    {
        public static void Converta()
        {
            try
            {
                using (AppDb conn = new AppDb())
                {
                    conn.Execute("ALTER TABLE tbEquipamento ADD COLUMN CodigoCriador LONG");
                    conn.Execute("ALTER TABLE tbTipoTarefa ADD Column Ativo BOOLEAN");
                    conn.Execute("UPDATE tbTipoTarefa SET Ativo = ?",true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
