/*
 * Extends tbRegistroEmailTarefa, tbResposta and tbUsuario with new columns over one connection.
 * Existing email records are marked Sync true with CodigoTarefaApp 0, and users get
 * VelneviaBasicAtivo false. Any failing statement skips the ones after it and is only logged via
 * UtilExcessao.TrateExcessao.
 */
using System;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao89
    {
        public static void Converta()
        {
            try
            {
                using (AppDb conn = new AppDb())
                {
                    conn.Execute("ALTER TABLE tbRegistroEmailTarefa ADD COLUMN CodigoTarefaApp INTEGER");
                    conn.Execute("ALTER TABLE tbRegistroEmailTarefa ADD COLUMN Sync BOOLEAN");
                    conn.Execute("UPDATE tbRegistroEmailTarefa SET Sync = ?", true);
                    conn.Execute("UPDATE tbRegistroEmailTarefa SET CodigoTarefaApp = ?", 0);
                    
                    // The four tbResposta columns get no UPDATE here; Versao8915 later replaces
                    // NULL SequencialFoto values with 0.
                    conn.Execute("ALTER TABLE tbResposta ADD COLUMN Observacao STRING");
                    conn.Execute("ALTER TABLE tbResposta ADD COLUMN PathFoto STRING");
                    conn.Execute("ALTER TABLE tbResposta ADD COLUMN PathFotoThumb STRING");
                    conn.Execute("ALTER TABLE tbResposta ADD COLUMN SequencialFoto INTEGER");

                    conn.Execute("ALTER TABLE tbUsuario ADD COLUMN VelneviaBasicAtivo BOOLEAN");
                    conn.Execute("UPDATE tbUsuario SET VelneviaBasicAtivo = ?",false);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
