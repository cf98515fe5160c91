/*
 * Adds FoiEditada, a boolean defaulting to false, to tbResposta. Errors such as the column already
 * existing are caught and discarded.
 */
using System;
using FenraVex.Utilidades;

namespace FenraVex.BancoDeDados.ScriptsBD
{
  public class Versao_11_00_35
  {
    public static void Converta()
    {
      try
      {
        using (var db = new AppDb())
        {
          var comandoAddColumnTarefa = "ALTER TABLE tbResposta ADD COLUMN FoiEditada BOOLEAN DEFAULT FALSE;";
          db.Execute(comandoAddColumnTarefa);
        }
      }
      catch (Exception ex)
      {
      }
    }
  }
}
