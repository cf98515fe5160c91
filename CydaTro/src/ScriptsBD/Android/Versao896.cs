/*
 * Selects expenses whose Data falls between a lower and an upper bound derived from two fixed
 * dates. For each one it resets Codigo to 0 and Sync to false on the expense, and clears
 * CodigoAbsDespesa, Url and Sync on its attachments.
 */
using System;
using CydaTro.Servicos;

namespace CydaTro.ScriptsBD.Android
{
    public class Versao896
    {
        public static void Converta()
        {
            try
            {
                string sql = "SELECT * FROM tbDespesa WHERE Data >= ? and Data <= ?";
                DateTime dataMinima = UtilData.ObtenhaDataInicio(new DateTime(2019, 4, 17));
                DateTime dataMaxima = UtilData.ObtenhaDataFim(new DateTime(2019, 6, 17));

                using (var conn = new AppDb())
                {
                    var despesas = conn.Query<Objetos.Despesa>(sql,
                        new object[] { dataMinima, dataMaxima });

                    foreach (var despesa in despesas)
                    {
                        conn.Execute("update tbDespesa SET Codigo = ?, Sync = ? where _Codigo = ?", new object[] { 0, false, despesa.Codigointerno });
                        conn.Execute("Update tbAnexoDespesa SET CodigoAbsDespesa = ?, Url = ?, Sync = ? WHERE CodigoInternoDespesa = ?",new object[] { 0, "",false,despesa.Codigointerno });
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                // Unlike the other conversions here, the error is rethrown after logging, so the
                // caller sees the failure.
                throw;
            }
        }
    }
}
