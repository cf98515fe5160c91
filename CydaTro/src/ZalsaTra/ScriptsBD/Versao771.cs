/*
 * Sets SincronizouCheckLists to false in every tbAmbiente row; any error is discarded by the empty
 * catch and not passed to UtilExcessao.
 */
using System.Data.Common;

using CydaTro.Servicos;
using CydaTro.Objetos;
using FenraVex.Utilidades;

using Xamarin.Essentials;


namespace ZalsaTra.ScriptsBD
{
    public class Versao771
    {

        public static void Converta()
        {

            try
            {
                string sql = "UPDATE tbAmbiente SET SincronizouCheckLists = ?";

                using (AppDb conexao = new AppDb())
                {

                    conexao.Execute(sql, new object[] { false });

                }

            }
            catch {}
        }
    }
}
