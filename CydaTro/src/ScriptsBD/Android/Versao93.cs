/*
 * Adds PodeVerContatosDoCliente to tbUsuario, set true, and memory and GPS columns to
 * tbAuditoriaApp, with GpsPermitido set true. It then reloads task types through ServicoDeTarefa.
 */
using System;
using CydaTro.Servicos;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao93
    {
        public static void Converta()
        {
            try
            {
                using (AppDb conn = new AppDb())
                {
                    conn.Execute("ALTER TABLE tbUsuario ADD COLUMN PodeVerContatosDoCliente BOOLEAN");
                    conn.Execute("UPDATE tbUsuario SET  PodeVerContatosDoCliente = ?", true);

                    conn.Execute("ALTER TABLE tbAuditoriaApp ADD COLUMN ConsumoMemoriaApp LONG");
                    conn.Execute("ALTER TABLE tbAuditoriaApp ADD COLUMN GpsPermitido BOOLEAN");
                    conn.Execute("UPDATE tbAuditoriaApp SET GpsPermitido = ?", true);

                    // The reload runs inside the try after the schema changes, so it is skipped if
                    // any of them throws.
                    ServicoDeTarefa.ObtenhaServico().RecarregueTiposDeTarefa();
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
