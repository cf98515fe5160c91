/*
 * Adds UltimoIDClienteFromServer to tbAmbiente, sets it to 0 through the environment service, and
 * clears Url and Sync on attachments of TipoAnexo 1.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CydaTro.Servicos;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao824
    {
        public static void Converta()
        {
            try
            {
                var sql = "ALTER TABLE tbAmbiente ADD COLUMN UltimoIDClienteFromServer LONG";
                var sqlAnexoKm = new StringBuilder();
                sqlAnexoKm.AppendLine("UPDATE tbAnexoTarefa");
                sqlAnexoKm.AppendLine("SET Sync = ?, Url = ?");
                sqlAnexoKm.AppendLine("WHERE TipoAnexo = ?");
                // Bound in order: Sync = false, Url = empty string, TipoAnexo = 1.
                var params1 = new List<object> { false, "", 1 };

                using (var db = new AppDb())
                {
                    db.Execute(sql);

                    // Runs after the ALTER, so the column it sets already exists. If the ALTER
                    // throws, neither this call nor the attachment update runs.
                    ServicoDeAmbiente.ObtenhaServico().AtualizeUltimoIDAbsClienteFromServer(0);

                    db.Execute(sqlAnexoKm.ToString(), params1.ToArray());
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
