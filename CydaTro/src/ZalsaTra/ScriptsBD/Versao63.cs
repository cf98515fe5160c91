/*
 * Adds SyncLegenda to tbAnexoTarefa, and IdDoItem and Excluida to tbResposta, following each ALTER
 * with an UPDATE that writes a value into every existing row. It then sets
 * tbAmbiente.SincronizouCheckLists to false. The statements share one try block, so a failure
 * stops the rest and is logged without being rethrown.
 */
using System;
using System.Text;
using CydaTro.Servicos;
using FenraVex.BancoDeDados;
using FenraVex.Utilidades;

namespace ZalsaTra.ScriptsBD
{
    public class Versao63
    {
        public static void Converta()
        {
            using (var db = new AppDb())
            {
                try
                {
                    StringBuilder comando = new StringBuilder();
                    comando.AppendLine("ALTER TABLE tbAnexoTarefa ADD COLUMN SyncLegenda BOOLEAN DEFAULT TRUE");
                    db.Execute(comando.ToString());

                    comando.Length = 0;
                    comando.AppendLine("UPDATE tbAnexoTarefa SET SyncLegenda = ?");
                    db.Execute(comando.ToString(), true);

                    comando.Length = 0;
                    comando.AppendLine("ALTER TABLE tbResposta ADD COLUMN IdDoItem INTEGER DEFAULT 0");
                    db.Execute(comando.ToString());

                    comando.Length = 0;
                    // The SQL names idDoItem in lower case; SQL column names are matched
                    // regardless of case, so this updates the IdDoItem column added just above.
                    comando.AppendLine("UPDATE tbResposta SET idDoItem = ?");
                    db.Execute(comando.ToString(), 0);

                    comando.Length = 0;
                    comando.AppendLine("ALTER TABLE tbResposta ADD COLUMN Excluida BOOLEAN DEFAULT FALSE");
                    db.Execute(comando.ToString());

                    comando.Length = 0;
                    comando.AppendLine("UPDATE tbResposta SET Excluida = ?");
                    db.Execute(comando.ToString(), false);

                    comando.Length = 0;
                    comando.AppendLine("UPDATE tbAmbiente SET SincronizouCheckLists = ?"); // DEVE SER FEITO ISSO PORQUE COMO NO BANCO SYNC RESPOSTA É TRUE POR PADRÃO PODERIA ENVIAR RESPOSTAS COM ID 0 PARA O SERVIDOR
                    db.Execute(comando.ToString(), false);

                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex, false);
                }
            }
        }
    }
}
