/*
 * Marks tbResposta rows for resending by setting Sync to 0 and FoiEditada to 1. Only rows whose
 * Data falls inside a fixed window and whose DescricaoResposta contains a given storage address
 * are changed. Errors are discarded.
 */
using System;
using ZalsaTra.ScriptsBD;
using FenraVex.Utilidades;

namespace FenraVex.BancoDeDados.ScriptsBD
{
  public class Versao_11_00_36
  {
    public static void Converta()
    {
      try
      {
        using (var db = new AppDb())
        {
          var comandoReenvio = "UPDATE tbResposta SET Sync = 0, FoiEditada = 1 WHERE Data BETWEEN '2025-01-09T12:00:00' AND '2025-01-09T23:59:00' AND DescricaoResposta LIKE '%https://storage-prod.example%';";
          db.Execute(comandoReenvio);
        }
      }
      catch (Exception ex)
      {
      }
    }
  }
}
