/*
 * Replaces NULL SequencialFoto values in tbResposta with 0 and leaves other rows alone, so running
 * it again has no effect. Errors go to UtilExcessao.TrateExcessao.
 */
using System;

namespace CydaTro.ScriptsBD.IOS
{
    public class Versao20_Comp60
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("update tbResposta set SequencialFoto = 0 where SequencialFoto is null");
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
