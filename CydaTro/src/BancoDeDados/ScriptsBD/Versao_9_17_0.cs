/*
 * Sets SincronizouContatos to false on every tbAmbiente row; the bare catch ignores any exception
 * the update throws.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_17_0
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("UPDATE tbAmbiente SET SincronizouContatos = ?", false);
                }
            }
            catch
            {
            }
        }
    }
}
