/*
 * Deletes duplicate tasks dated on or after tomorrow: a row is removed when its _Codigo is not the
 * smallest _Codigo among all tasks with the same CodigoTarefa; errors are only logged.
 */
using System;
using CydaTro.Servicos;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao902
    {
        public static void Converta()
        {
            try
            {
                using (AppDb conn = new AppDb())
                {
                    // For example, with CodigoTarefa 50 on rows with _Codigo 7, 9 and 12, all
                    // dated after today, rows 9 and 12 are deleted and row 7 is kept.
                    string sql = $"DELETE FROM tbTarefa " +
                        "WHERE _Codigo in (" +
                        "SELECT _Codigo FROM tbtarefa TB " +
                        "WHERE DataDaTarefa >= ? " +
                        "AND _Codigo != (SELECT min(_Codigo) from tbtarefa WHERE CodigoTarefa = TB.CodigoTarefa));";
                    conn.Execute(sql,UtilData.Now().Date.AddDays(1));
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
