/*
 * Drops the table mapped by Cliente, resets tbAmbiente.SincronizouClientes to false, adds a
 * CarteiraDeClienteAtiva flag to tbAmbiente and adds a StatusTelaChat integer to tbMenu. A failure
 * is logged through TrateExcessao and then rethrown to the caller.
 */
using System;
using System.Text;
using CydaTro.Objetos;
using FenraVex.BancoDeDados;
using FenraVex.Utilidades;

namespace ZalsaTra.ScriptsBD
{
    public class Versao61
    {
        public static void Converta()
        {
            StringBuilder comando = new StringBuilder();
            using (var db = new AppDb())
            {
                try
                {
                    db.DropTable<Cliente>();
                    comando.AppendLine("UPDATE tbAmbiente SET SincronizouClientes = ?");
                    db.Execute(comando.ToString(), false);

                    // Setting Length to 0 clears the builder, so each statement is sent on its
                    // own.
                    comando.Length = 0;
                    comando.AppendLine("ALTER TABLE tbAmbiente ADD COLUMN CarteiraDeClienteAtiva BOOLEAN DEFAULT FALSE");
                    db.Execute(comando.ToString());

                    comando.Length = 0;
                    comando.AppendLine("ALTER TABLE tbMenu ADD COLUMN StatusTelaChat INTEGER DEFAULT 0");
                    db.Execute(comando.ToString());
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex, false);
                    throw;
                }
            }
        }
    }
}
