/*
 * Adds Sync (default true) and Descricao to tbServicos, then Removido (default false),
 * CustoUnitario and CodigoCategoria to tbProduto. The five ALTERs run in order in one try block,
 * so one failure skips the rest and the exception is discarded.
 */
using System;

namespace FenraVex.BancoDeDados.ScriptsBD
{
  public class Versao_11_00_37
  {
    public static void Converta()
    {
      try
      {
        using (var db = new AppDb())
        {
          var comandoServicos = "ALTER TABLE tbServicos ADD COLUMN Sync BOOLEAN DEFAULT TRUE;";
          db.Execute(comandoServicos);
          comandoServicos = "ALTER TABLE tbServicos ADD COLUMN Descricao STRING;";
          db.Execute(comandoServicos);

          var comandoProduto = "ALTER TABLE tbProduto ADD COLUMN Removido BOOLEAN DEFAULT FALSE;";
          db.Execute(comandoProduto);
          comandoProduto = "ALTER TABLE tbProduto ADD COLUMN CustoUnitario STRING;";
          db.Execute(comandoProduto);
          comandoProduto = "ALTER TABLE tbProduto ADD COLUMN CodigoCategoria LONG;";
          db.Execute(comandoProduto);
        }
      }
      catch (Exception ex)
      {
      }
    }
  }
}
