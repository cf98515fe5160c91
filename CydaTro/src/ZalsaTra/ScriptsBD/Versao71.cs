/*
 * Adds two integer GPS settings to tbUsuario and fills every existing user row with them. A
 * failure stops the remaining statements and is logged through TrateExcessao without being
 * rethrown.
 */
using System;
using System.Text;
using CydaTro.Mapeadores;
using CydaTro.Servicos;
using FenraVex.BancoDeDados;
using FenraVex.Utilidades;

namespace ZalsaTra.ScriptsBD
{
    public class Versao71
    {
        public static void Converta()
        {
            try
            {
                StringBuilder comando = new StringBuilder();
                using (var db = new AppDb())
                {
                    comando.AppendLine("ALTER TABLE tbUsuario ADD COLUMN MaximaPrecisaoGpsAceita INT");
                    db.Execute(comando.ToString());

                    comando.Length = 0;
                    comando.AppendLine("ALTER TABLE tbUsuario ADD COLUMN FrequenciaAtualizacaoGpsMilli INT");
                    db.Execute(comando.ToString());

                    comando.Length = 0;
                    comando.AppendLine("UPDATE tbUsuario");
                    comando.AppendLine("SET MaximaPrecisaoGpsAceita = ?,");
                    comando.AppendLine("    FrequenciaAtualizacaoGpsMilli = ?");
                    // Values bind by position: 200 to MaximaPrecisaoGpsAceita and 60000 to
                    // FrequenciaAtualizacaoGpsMilli. The UPDATE has no WHERE clause, so every row
                    // receives them.
                    db.Execute(comando.ToString(), 200, 60000);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
