/*
 * Adds the UltimoIDTarefaFromServer column to tbAmbiente and sets it to 0 on every existing row;
 * any failure, such as the ALTER throwing, is passed to UtilExcessao.TrateExcessao and not
 * rethrown.
 */
using System;
using CydaTro.WebServiceSoap;
using CydaTro.Servicos;

namespace CydaTro.ScriptsBD.Android
{
    public  class Versao85
    {
        public static void Converta()
        {
            try
            {
                string sql = "ALTER TABLE tbAmbiente ADD COLUMN UltimoIDTarefaFromServer LONG";

                using (AppDb conexao = new AppDb())
                {
                    conexao.Execute(sql);
                    sql = "UPDATE tbAmbiente SET UltimoIDTarefaFromServer = ?";
                    conexao.Execute(sql, 0);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
