/*
 * Adds three columns to tbUsuario, DataCriacao to tbDespesa and two columns to tbAuditoriaApp,
 * then reloads task types through ServicoDeTarefa. Only the new boolean columns get defaults, all
 * true, while DataCriacao and ConsumoMemoriaApp stay NULL on existing rows. The statements run in
 * order under one try, so the first failure skips the rest, including the reload.
 */
using System;
using CydaTro.Servicos;

namespace CydaTro.ScriptsBD.IOS
{
    public class Versao20_Comp63
    {
        public static void Converta()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("ALTER TABLE tbUsuario ADD COLUMN FazCheckoutManualComPendencias BOOLEAN");
                    db.Execute("ALTER TABLE tbUsuario ADD COLUMN FazCheckInManualComCheckoutPendente BOOLEAN");
                    db.Execute("UPDATE tbUsuario SET FazCheckoutManualComPendencias = ?, FazCheckInManualComCheckoutPendente = ?", true, true);
                    db.Execute("ALTER TABLE tbDespesa ADD COLUMN DataCriacao DATETIME");
                    db.Execute("ALTER TABLE tbUsuario ADD COLUMN PodeVerContatosDoCliente BOOLEAN");
                    db.Execute("UPDATE tbUsuario SET  PodeVerContatosDoCliente = ?", true);
                    db.Execute("ALTER TABLE tbAuditoriaApp ADD COLUMN ConsumoMemoriaApp LONG");
                    db.Execute("ALTER TABLE tbAuditoriaApp ADD COLUMN GpsPermitido BOOLEAN");
                    db.Execute("UPDATE tbAuditoriaApp SET GpsPermitido = ?", true);

                    ServicoDeTarefa.ObtenhaServico().RecarregueTiposDeTarefa();
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
