/*
 * Drops tbTagTarefa and adds a SincronizouTagsTarefa flag to tbAmbiente, set to false.
 */
using System;
using System.Data.Common;

using CydaTro.Servicos;
using CydaTro.Objetos;
using FenraVex.Utilidades;

using Xamarin.Essentials;


namespace ZalsaTra.ScriptsBD
{
    public class Versao77
    {

        public static void Converta()
        {

            try
            {
                string sql = "";

                using (AppDb conexao = new AppDb())
                {
                    // The drop has its own empty catch, so a failure, for example when the table
                    // is absent, does not stop the flag step.
                    try
                    {
                        sql = "DROP TABLE tbTagTarefa";
                        conexao.Execute(sql, new object[] { });
                    }
                    catch { }

                    // The ALTER and UPDATE share one guard, so if the ALTER fails the flag is not
                    // reset either.
                    try
                    {
                        sql = "ALTER TABLE tbAmbiente ADD COLUMN SincronizouTagsTarefa BOOLEAN";
                        conexao.Execute(sql, new object[] { });

                        sql = "UPDATE tbAmbiente SET SincronizouTagsTarefa = ?";
                        conexao.Execute(sql, new object[] { false });
                    }
                    catch { }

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
