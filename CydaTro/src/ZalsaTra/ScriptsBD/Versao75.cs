/*
 * Adds columns to tbAnexoDespesa, tbAnexoTarefa, tbAmbiente, tbPergunta, tbPerguntaDoCheckList and
 * tbTipoTarefa, fills them with defaults and clears several sync flags in tbAmbiente. Each
 * statement has its own empty catch, so a statement that fails is skipped and the next still runs,
 * for instance an ALTER for a column that already exists. Only errors outside those guards, such
 * as creating or disposing AppDb, reach UtilExcessao.
 */
using CydaTro;
using System;
using System.Data.Common;
using System.Text;

using CydaTro.Servicos;
using CydaTro.Objetos;
using FenraVex.Utilidades;

using Xamarin.Essentials;


namespace ZalsaTra.ScriptsBD
{
    public class Versao75
    {

        public static void Converta()
        {

            try
            {

                using (AppDb conexao = new AppDb())
                {

                    // Reused for each one-line statement; the multi-line updates use sb2 instead.
                    string sql = "";

                    #region  AnexoDespesa

                    try { sql = "ALTER TABLE tbAnexoDespesa ADD COLUMN Url STRING"; conexao.Execute(sql, new object[] { }); } catch { }
                    try { sql = "UPDATE tbAnexoDespesa SET Url = ?"; conexao.Execute(sql, new object[] { "" }); } catch { }

                    #endregion

                    #region  Anexo Tarefa
                    try { sql = "ALTER TABLE tbAnexoTarefa ADD Column Url STRING"; conexao.Execute(sql, new object[] { }); } catch { }
                    try { sql = "ALTER TABLE tbAnexoTarefa ADD Column NomeArquivo STRING"; conexao.Execute(sql, new object[] { }); } catch { }
                    try { sql = "ALTER TABLE tbAnexoTarefa ADD Column NomeArquivoTemp STRING"; conexao.Execute(sql, new object[] { }); } catch { }
                    try { sql = "ALTER TABLE tbAnexoTarefa ADD Column CodigoDono LONG"; conexao.Execute(sql, new object[] { }); } catch { }
                    try { sql = "ALTER TABLE tbAnexoTarefa ADD Column Extensao STRING"; conexao.Execute(sql, new object[] { }); } catch { }
                    try { sql = "ALTER TABLE tbAnexoTarefa ADD Column Recebendo BOOLEAN"; conexao.Execute(sql, new object[] { }); } catch { }
                    // sb2 is declared outside its try so the later blocks can clear and reuse it.
                    StringBuilder sb2 = new StringBuilder();
                    try
                    {
                        sb2.AppendLine("UPDATE tbAnexoTarefa");
                        sb2.AppendLine("SET Url = ?,");
                        sb2.AppendLine("NomeArquivo = ?,");
                        sb2.AppendLine("NomeArquivoTemp = ?,");
                        sb2.AppendLine("CodigoDono = ?,");
                        sb2.AppendLine("Extensao = ?,");
                        sb2.AppendLine("Recebendo = ?");
                        // CodigoDono is filled with the logged-in user's code; with no user logged
                        // in, reading it throws and the empty catch skips the whole update.
                        conexao.Execute(sb2.ToString(), new object[] { "", "", "", UtilAmbiente.UserLogado.Codigo, "", false });
                    }
                    catch { }
                    #endregion

                    #region Rel de Despesa
                    // The column is added in this region and then set by the tbAmbiente update
                    // further down.
                    try { sql = "ALTER TABLE tbAmbiente ADD Column SincronizouEmailRelTarefa BOOLEAN"; conexao.Execute(sql, new object[] { }); } catch { }
                    #endregion

                    #region    Check Lists

                    try { sql = "ALTER TABLE tbPergunta ADD Column Obrigatorio BOOLEAN"; conexao.Execute(sql, new object[] { }); } catch { }
                    try { sql = "ALTER TABLE tbPerguntaDoCheckList ADD Column Obrigatorio BOOLEAN"; conexao.Execute(sql, new object[] { }); } catch { }

                    #endregion

                    #region Tipo de Visita


                    try
                    {
                        sb2.Length = 0;
                        // SincronizouTiposDeVisita is not added here, so it must already exist; if
                        // either column is missing, this single UPDATE fails and neither flag
                        // changes.
                        sb2.AppendLine("UPDATE tbAmbiente");
                        sb2.AppendLine("SET SincronizouTiposDeVisita = ?,");
                        sb2.AppendLine("    SincronizouEmailRelTarefa = ?");
                        conexao.Execute(sb2.ToString(), new object[] { false, false });
                    }
                    catch { }

                    #endregion

                    #region Check Lists

                    // These updates come after the ALTERs above because they set the new
                    // Obrigatorio columns to false in every row.
                    try { sql = "UPDATE tbPergunta SET Obrigatorio = ?"; conexao.Execute(sql, new object[] { false }); } catch { }
                    try { sql = "UPDATE tbPerguntaDoCheckList SET Obrigatorio = ?"; conexao.Execute(sql, new object[] { false }); } catch { }
                    try { sql = "UPDATE tbAmbiente SET SincronizouCheckLists = ?"; conexao.Execute(sql, new object[] { false }); } catch { }

                    #endregion

                    #region Tipo de Tarefa

                    try { sql = "ALTER TABLE tbTipoTarefa ADD Column TempoEstimado DATETIME"; conexao.Execute(sql, new object[] { }); } catch { }
                    try { sql = "ALTER TABLE tbTipoTarefa ADD Column CodigoChecklistPadrao LONG"; conexao.Execute(sql, new object[] { }); } catch { }

                    try
                    {
                        sb2.Length = 0;
                        sb2.AppendLine("UPDATE tbTipoTarefa");
                        sb2.AppendLine("SET TempoEstimado = ?,");
                        sb2.AppendLine("CodigoChecklistPadrao = ?");
                        // TempoEstimado gets DateTime.MinValue and CodigoChecklistPadrao gets 0 in
                        // every tbTipoTarefa row.
                        conexao.Execute(sb2.ToString(), new object[] { DateTime.MinValue, 0 });
                    }
                    catch {  }

                    #endregion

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
