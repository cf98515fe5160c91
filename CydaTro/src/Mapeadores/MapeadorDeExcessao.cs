/*
 * Stores exception records in tbExcessao, reads back the ones not yet synced so they can be
 * reported, and marks each record synced once sent. Only records dated on or after a cutoff about
 * seven days back are read. Each method opens its own AppDb inside a using block, so the
 * connection is disposed when the call ends. Read failures are passed to
 * UtilExcessao.TrateExcessao and produce an empty list instead of an exception.
 */
using System;
using System.Collections.Generic;
using CydaTro.Objetos;

namespace CydaTro.Mapeadores
{
    public class MapeadorDeExcessao
    {
        public void SalveExcessao(Excessao Ex)
        {
            using (AppDb AppDb = new AppDb())
            {
                // Insert errors are discarded without reaching TrateExcessao, so saving never
                // throws to the caller.
                try
                {
                    AppDb.Insert(Ex);
                }
                catch
                {

                }
            }
        }

        public List<Excessao> ObtenhaExcessoesReportDeErro()
        {
            try
            {
                // The cutoff is now minus seven days, run through ObtenhaDataFim; only rows whose
                // Data is on or after it qualify.
                DateTime DataLimite = UtilData.ObtenhaDataFim(UtilData.Now().AddDays(-7));

                string Filtro = "SELECT * " +
                                "FROM tbExcessao " +
                                "WHERE Sync = ? " +
                                "AND Data >= ? " +
                                "ORDER BY _Codigo DESC";

                using (AppDb AppDb = new AppDb())
                {
                    // Parameters bind by position: false goes to Sync and DataLimite goes to Data.
                    // Results come newest first by _Codigo.
                    return AppDb.Query<Excessao>(Filtro, new object[] { false, DataLimite });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            // Reached only when the query threw, so callers always get a list, never null.
            return new List<Excessao>();
        }

        public List<Excessao> ObtenhaExcessoesNewRelic()
        {
            try
            {
                DateTime DataLimite = UtilData.ObtenhaDataFim(UtilData.Now().AddDays(-7));

                // Same as the report query, plus a LIKE filter that keeps only rows whose ex
                // column contains NewRelic.
                string Filtro = "SELECT * " +
                                "FROM tbExcessao " +
                                "WHERE Sync = ? " +
                                "AND Data >= ? " +
                                " AND ex LIKE '%NewRelic%' " +
                                "ORDER BY _Codigo DESC";

                using (AppDb AppDb = new AppDb())
                {
                    return AppDb.Query<Excessao>(Filtro, new object[] { false, DataLimite });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
            return new List<Excessao>();
        }

        public void AtualizeExcessaoSync(int CodigoInterno)
        {
            try
            {
                using (AppDb AppDb = new AppDb())
                {
                    string SQL = "UPDATE tbExcessao " +
                                 "SET Sync = ? " +
                                 "WHERE _Codigo = ?";

                    // Flags one row as sent. A code that matches no row updates nothing and raises
                    // no error.
                    AppDb.Execute(SQL, new object[] { true, CodigoInterno });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }
    }
}
