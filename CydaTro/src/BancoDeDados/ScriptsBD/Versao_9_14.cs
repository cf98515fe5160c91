/*
 * Adds four nullable INTEGER counter columns to tbResumoTarefasAppGestor in one connection;
 * exceptions are caught and ignored.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;
using System;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_14
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    // Order matters: the first ALTER that throws ends the block, so if
                    // QuantidadePausa already exists, none of the three columns after it is added.
                    db.Execute("ALTER TABLE tbResumoTarefasAppGestor ADD COLUMN QuantidadePausa INTEGER");
                    db.Execute("ALTER TABLE tbResumoTarefasAppGestor ADD COLUMN QuantideFimSemPendencia INTEGER");
                    db.Execute("ALTER TABLE tbResumoTarefasAppGestor ADD COLUMN QuantideFimComPendencia INTEGER");
                    db.Execute("ALTER TABLE tbResumoTarefasAppGestor ADD COLUMN QuantidadeEmDeslocamento INTEGER");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
