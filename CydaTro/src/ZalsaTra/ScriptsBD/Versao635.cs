/*
 * Empties Anexo64 in tbAnexoTarefa for old, already synced attachments of a single type. A failure
 * is logged and not rethrown.
 */
using System;
using System.Text;
using FenraVex.BancoDeDados;
using FenraVex.Utilidades;
using Newtonsoft.Json;

namespace ZalsaTra.ScriptsBD
{
    public class Versao635
    {
        public static void Converta()
        {
            try
            {
               using (var db = new AppDb())
               {                  
                  // The cutoff is UtilData.ObtenhaDataFim applied to the moment fifteen days
                  // before now.
                  DateTime dataFim = UtilData.ObtenhaDataFim(UtilData.Now().AddDays(-15));
                  
                  StringBuilder comando = new StringBuilder();
                  comando.AppendLine("UPDATE tbAnexoTarefa");
                  comando.AppendLine("SET Anexo64 = ?");
                  comando.AppendLine("WHERE CodigoAbs > ?");
                  comando.AppendLine("AND Sync = ?");
                  comando.AppendLine("AND DataAnexo <= ?");
                  comando.AppendLine("AND TipoAnexo = ?");
                  // Parameters bind in order to the five placeholders: Anexo64 = "", CodigoAbs >
                  // 0, Sync = true, DataAnexo <= the cutoff, TipoAnexo = 2.
                  db.Execute(comando.ToString(), "", 0, true, dataFim, 2);
               }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
