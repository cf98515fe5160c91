/*
 * Adds an Ordem column to tbPergunta and resets sync flags, all inside one try, so a failing
 * statement skips the ones after it.
 */
using System;
using System.Data.Common;
using System.Text;

using CydaTro.Servicos;
using CydaTro.Objetos;
using FenraVex.Utilidades;


namespace ZalsaTra.ScriptsBD
{
    public class Versao73
    {

        public static void Converta()
        {

            try
            {
                StringBuilder sb = new StringBuilder();

                using (AppDb conexao = new AppDb())
                {

                    sb.Length = 0;
                    sb.AppendLine("ALTER TABLE tbPergunta ADD COLUMN Ordem INT");
                    conexao.Execute(sb.ToString(), new object[] { });

                    sb.Length = 0;
                    // Fills the new column with 0 in every row.
                    sb.AppendLine("UPDATE tbPergunta SET Ordem = ?");
                    conexao.Execute(sb.ToString(), new object[] { 0 });

                    sb.Length = 0;
                    sb.AppendLine("UPDATE tbAmbiente SET SincronizouCheckLists = ?");
                    // Clears SincronizouCheckLists in every tbAmbiente row.
                    conexao.Execute(sb.ToString(), new object[] { false });

                    sb.Length = 0;
                    // Only tasks with both CheckIn and AbertaNoLocal true get SyncCheckin set to
                    // false.
                    sb.AppendLine("UPDATE tbTarefa SET SyncCheckin = ? WHERE CheckIn = ? AND AbertaNoLocal = ?");
                    conexao.Execute(sb.ToString(), new object[] { false, true, true });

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
