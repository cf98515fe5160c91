/*
 * Adds radius columns to tbUsuario, CPFouCnpj to tbCliente, a group sync flag to tbAmbiente and
 * CodigoGrupoCliente to tbTarefa, then fills each with a default. Every statement shares one try.
 * Each ALTER runs before the UPDATE that uses its column, and any failure skips everything after
 * it.
 */
using System;
using System.Data.Common;
using System.Text;

using CydaTro.Servicos;
using CydaTro.Objetos;
using FenraVex.Utilidades;

using Xamarin.Essentials;


namespace ZalsaTra.ScriptsBD
{
    public class Versao74
    {

        public static void Converta()
        {

            try
            {
                StringBuilder sb = new StringBuilder();

                // The single connection is disposed at the end of the block, including when a
                // statement throws.
                using (AppDb conexao = new AppDb())
                {

                    sb.AppendLine("ALTER TABLE tbUsuario ADD COLUMN RaioCheckin INT");
                    conexao.Execute(sb.ToString(), new object[] { });

                    sb.Length = 0;
                    sb.AppendLine("ALTER TABLE tbUsuario ADD COLUMN RaioCheckout INT");
                    conexao.Execute(sb.ToString(), new object[] { });

                    sb.Length = 0;
                    sb.AppendLine("ALTER TABLE tbCliente ADD COLUMN CPFouCnpj STRING");
                    conexao.Execute(sb.ToString(), new object[] { });


                    sb.Length = 0;
                    // Every user row gets 250 for RaioCheckin and 500 for RaioCheckout.
                    sb.AppendLine("UPDATE tbUsuario");
                    sb.AppendLine("SET RaioCheckin = ?,");
                    sb.AppendLine("RaioCheckout = ?");
                    conexao.Execute(sb.ToString(), new object[] { 250, 500 });

                    sb.Length = 0;
                    // An empty string rather than NULL is stored for every client.
                    sb.AppendLine("UPDATE tbCliente SET CPFouCnpj = ?");
                    conexao.Execute(sb.ToString(), new object[] { "" });

                    sb.Length = 0;
                    sb.AppendLine("ALTER TABLE tbAmbiente ADD COLUMN SincronizouGrupoDeCliente BOOLEAN");
                    conexao.Execute(sb.ToString(), new object[] { });

                    sb.Length = 0;
                    sb.AppendLine("UPDATE tbAmbiente SET SincronizouGrupoDeCliente = ?");
                    conexao.Execute(sb.ToString(), new object[] { false });


                    sb.Length = 0;
                    sb.AppendLine("ALTER TABLE tbTarefa ADD COLUMN CodigoGrupoCliente LONG");
                    conexao.Execute(sb.ToString(), new object[] { });

                    sb.Length = 0;
                    // Every existing task gets group code 0.
                    sb.AppendLine("UPDATE tbTarefa SET CodigoGrupoCliente = ?");
                    conexao.Execute(sb.ToString(), new object[] { 0 });

                    sb.Length = 0;
                    // Only tasks whose AbertaNoLocal is false get SyncRecebida set to false; the
                    // others keep their value.
                    sb.AppendLine("UPDATE tbTarefa SET SyncRecebida = ? WHERE AbertaNoLocal = ?");
                    conexao.Execute(sb.ToString(), new object[] { false, false });

                }

            }
            #region trata excessoes
            catch (Exception ex)
            {

                UtilExcessao.TrateExcessao(ex, false);


            }
            #endregion
        }
    }
}
