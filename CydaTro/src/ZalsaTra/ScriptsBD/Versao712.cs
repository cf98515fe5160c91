/*
 * Adds Altitude and VelocidadeMediaMs DOUBLE columns to tbGps and sets both to 0 in every existing
 * row. A failure stops the remaining statements and is logged without being rethrown.
 */
using System;
using System.Text;
using CydaTro.Mapeadores;
using CydaTro.Servicos;
using FenraVex.BancoDeDados;
using FenraVex.Utilidades;

namespace ZalsaTra.ScriptsBD
{
    public class Versao712
    {
        public static void Converta()
        {
            try
            {
                StringBuilder comando = new StringBuilder();
                using (var db = new AppDb())
                {
                    comando.AppendLine("ALTER TABLE tbGps ADD COLUMN Altitude DOUBLE");
                    db.Execute(comando.ToString());

                    comando.Length = 0;
                    comando.AppendLine("ALTER TABLE tbGps ADD COLUMN VelocidadeMediaMs DOUBLE");
                    db.Execute(comando.ToString());

                    comando.Length = 0;
                    comando.AppendLine("UPDATE tbGps");
                    comando.AppendLine("SET Altitude = ?,");
                    comando.AppendLine("    VelocidadeMediaMs = ?");
                    // Binds 0 to both columns by position. With no WHERE clause, every stored GPS
                    // row is updated, so the new columns are not left null in older rows.
                    db.Execute(comando.ToString(), 0, 0);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
