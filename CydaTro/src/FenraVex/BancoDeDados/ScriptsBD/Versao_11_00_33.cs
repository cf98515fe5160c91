/*
 * Adds two boolean columns that default to false: Removida on tbTarefa and PossuiIntegracaoSigma
 * on tbUsuario. If the first ALTER throws, the second never runs and the error is discarded.
 */
using System;

namespace FenraVex.BancoDeDados.ScriptsBD
{
  public class Versao_11_00_33
  {
    public static void Converta()
    {
      try
      {
        using (var db = new AppDb())
        {
          var comandoAddColumnTarefa = "ALTER TABLE tbTarefa ADD COLUMN Removida BOOLEAN DEFAULT FALSE;"; 
          db.Execute(comandoAddColumnTarefa);
          var comandoAddColumnUsuario = "ALTER TABLE tbUsuario ADD COLUMN PossuiIntegracaoSigma BOOLEAN DEFAULT FALSE;";
          db.Execute(comandoAddColumnUsuario);
        }
      }
      catch (Exception ex)
      {
      }
    }
  }
}
