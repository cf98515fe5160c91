/*
 * Adds PodePreencherRelatorioSemCheckin to tbUsuario, then sets SincronizouContatos false on every
 * tbAmbiente row; if the ALTER throws, the bare catch skips that reset.
 */
using CydaTro.BancoDeDados;
using CydaTro.Objetos;

namespace CydaTro.BancoDeDados.ScriptsBD
{
    public class Versao_9_17_11
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbUsuario ADD COLUMN PodePreencherRelatorioSemCheckin BOOLEAN");
                    db.Execute("UPDATE tbAmbiente SET SincronizouContatos = ?", false);
                }
            }
            catch
            {
            }
        }
    }
}
