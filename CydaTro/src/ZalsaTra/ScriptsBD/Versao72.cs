/*
 * Migrates the local database by adding GPS columns to tbGps and base-location and permission
 * columns to tbUsuario, then filling them with fixed values. AddColunaGps runs first on its own
 * connection and swallows its errors, so its two ALTERs never block the rest. The statements in
 * Converta share one try, so the first failing statement skips every later one and the error goes
 * to UtilExcessao.
 */
using System;
using System.Data.Common;
using System.Text;

using CydaTro.Servicos;
using CydaTro.Objetos;
using FenraVex.Utilidades;


namespace ZalsaTra.ScriptsBD
{
    public class Versao72
    {

        public static void Converta()
        {

            try
            {
                StringBuilder sb = new StringBuilder();

                using (AppDb conexao = new AppDb())
                {
                    // Must run before the UPDATE below, which sets the columns it adds.
                    AddColunaGps();

                    // No WHERE clause, so every tbGps row gets 0 for both values.
                    sb.AppendLine("UPDATE tbGps");
                    sb.AppendLine("SET Altitude = ?,");
                    sb.AppendLine("    VelocidadeMediaMs = ?");
                    conexao.Execute(sb.ToString(),new object[]{0,0});

                    // Resetting Length to 0 empties the builder so each statement is sent alone.
                    sb.Length = 0;
                    sb.AppendLine("ALTER TABLE tbUsuario ADD COLUMN PodeAbrirTarefaNoLocal BOOLEAN");
                    conexao.Execute(sb.ToString(),new object[]{});

                    sb.Length = 0;
                    sb.AppendLine("ALTER TABLE tbUsuario ADD COLUMN PodePegarFotoGaleria BOOLEAN");
                    conexao.Execute(sb.ToString(),new object[]{});

					sb.Length = 0;
                    sb.AppendLine("ALTER TABLE tbUsuario ADD COLUMN LatitudeBase DOUBLE");
                    conexao.Execute(sb.ToString(),new object[]{});

                    sb.Length = 0;
                    sb.AppendLine("ALTER TABLE tbUsuario ADD COLUMN LongitudeBase DOUBLE");
                    conexao.Execute(sb.ToString(),new object[]{});

                    sb.Length = 0;
                    sb.AppendLine("ALTER TABLE tbUsuario ADD COLUMN SyncBase BOOLEAN");
                    conexao.Execute(sb.ToString(),new object[]{});

                    sb.Length = 0;
                    sb.AppendLine("UPDATE tbUsuario");
                    sb.AppendLine("SET PodeAbrirTarefaNoLocal = ?,");
                    sb.AppendLine("    PodePegarFotoGaleria = ?,");
                    sb.AppendLine("    LatitudeBase = ?,");
                    sb.AppendLine("    LongitudeBase = ?,");
                    sb.AppendLine("    SyncBase = ?");
                    // Every tbUsuario row gets both permissions true, base coordinates 0 and
                    // SyncBase true.
                    conexao.Execute(sb.ToString(),new object[]{true,true,0,0,true});

                    sb.Length = 0;
                    // These two columns are not added here, so this UPDATE relies on them already
                    // existing in tbUsuario; it writes 200 and 60000 into every row.
                    sb.AppendLine("UPDATE tbUsuario");
                    sb.AppendLine("SET MaximaPrecisaoGpsAceita = ?,");
                    sb.AppendLine("    FrequenciaAtualizacaoGpsMilli = ?");
                    conexao.Execute(sb.ToString(),new object[]{200,60000});

                }

            }
            #region trata excessoes
            catch (Exception ex)
            {

                UtilExcessao.TrateExcessao(ex, false);


            }
            #endregion
        }

        private static void AddColunaGps()
        {
            // Any error here, such as an ALTER failing, is discarded and Converta carries on.
            try
            {
                using (AppDb conexao = new AppDb())
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("ALTER TABLE tbGps ADD COLUMN Altitude DOUBLE"); conexao.Execute(sb.ToString(),new object[]{});
                    sb.Length = 0;
                    sb.AppendLine("ALTER TABLE tbGps ADD COLUMN VelocidadeMediaMs DOUBLE"); conexao.Execute(sb.ToString(),new object[]{});
                }

            }
            catch
            {

            }
        }
    }
}
