/*
 * Adds a VelneviaServiceAtivo flag to tbUsuario, set false. It also adds to tbAmbiente three
 * last-server-ID counters, set to 0, and four Sincronizou flags, set false. Everything runs in
 * order on one connection, so a throw at any step skips the rest and is only passed to
 * UtilExcessao.TrateExcessao.
 */
using System;
using CydaTro.WebServiceSoap;
using CydaTro.Servicos;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao87
    {
        public static void Converta()
        {
            try
            {
                using (AppDb conn = new AppDb())
                {
                    string sql = "";
                    sql = "ALTER TABLE tbUsuario ADD COLUMN VelneviaServiceAtivo BOOLEAN";
                    conn.Execute(sql);
                    sql = "UPDATE tbUsuario SET VelneviaServiceAtivo = ?";
                    conn.Execute(sql, false);

                    sql = "ALTER TABLE tbAmbiente ADD COLUMN UltimoIDProdutoFromServer LONG";
                    conn.Execute(sql);
                    sql = "ALTER TABLE tbAmbiente ADD COLUMN UltimoIDEquipamentoFromServer LONG";
                    conn.Execute(sql);
                    sql = "ALTER TABLE tbAmbiente ADD COLUMN UltimoIDOrcamentoFromServer LONG";
                    conn.Execute(sql);
                    // The three counters start at 0 on every tbAmbiente row.
                    sql = "UPDATE tbAmbiente SET UltimoIDProdutoFromServer = ?,UltimoIDEquipamentoFromServer = ?,UltimoIDOrcamentoFromServer = ?";
                    conn.Execute(sql, 0, 0, 0);

                    sql = "ALTER TABLE tbAmbiente ADD COLUMN SincronizouProdutos BOOLEAN";
                    conn.Execute(sql);
                    sql = "ALTER TABLE tbAmbiente ADD COLUMN SincronizouEquipamentos BOOLEAN";
                    conn.Execute(sql);
                    sql = "ALTER TABLE tbAmbiente ADD COLUMN SincronizouOrcamentos BOOLEAN";
                    conn.Execute(sql);
                    sql = "ALTER TABLE tbAmbiente ADD COLUMN SincronizouCustosAdicionaisProdutos BOOLEAN";
                    conn.Execute(sql);
                    // The SET list names SincronizouCustosAdicionaisProdutos before
                    // SincronizouOrcamentos, unlike the ALTER order. All four values are false, so
                    // the argument order only matters if one of them is ever changed.
                    sql = "UPDATE tbAmbiente SET SincronizouProdutos = ?,SincronizouEquipamentos = ?,SincronizouCustosAdicionaisProdutos = ?,SincronizouOrcamentos = ?";
                    conn.Execute(sql, false, false, false, false);


        }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
