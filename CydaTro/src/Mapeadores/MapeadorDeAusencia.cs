/*
 * Reads and writes absence reasons, task absences and their attachments in a local database,
 * opening a fresh AppDb connection inside a using block for each call. Nearly every method reports
 * failures through UtilExcessao.TrateExcessao and then rethrows, so callers still see the
 * exception; UltimoIDAusencia instead swallows errors and returns 0. Absences with Sync false are
 * listed by GetAusenciasNaoSync, and AtualizeAusenciaSalvaNoServidor later writes the server Guid
 * and Sync true onto the absence and onto every attachment linked by its local code. Attachments
 * can be flagged through Excluido, which listing filters out, or removed outright.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CydaTro.Objetos;

namespace CydaTro.Mapeadores
{
    public class MapeadorDeAusencia
    {

        public List<MotivoAusencia> ObtenhaTiposDeAusencia(String FiltroDesc)
        {
            try
            {
                StringBuilder sql = new StringBuilder();

                sql.AppendLine("SELECT * FROM tbMotivoAusencia");
                // The always-true condition lets the optional filter below be appended as a plain
                // AND clause without tracking whether a WHERE already exists.
                sql.AppendLine("WHERE 1=1");

                // A null or empty filter returns every reason; otherwise the clause text built by
                // UtilString.FiltroLike for the Descricao column is written directly into the SQL
                // string.
                if (!String.IsNullOrEmpty(FiltroDesc))
                    sql.AppendLine(String.Format("AND {0}", UtilString.FiltroLike("Descricao", FiltroDesc)));

                sql.AppendLine("ORDER BY Descricao");

                using (var conn = new AppDb())
                {
                    // Query returns a List, so the rows are fully read before the using block
                    // disposes the connection.
                    return conn.Query<MotivoAusencia>(sql.ToString());
                }

            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        public MotivoAusencia ObtenhaTipoAusencia(Guid idMotivo)
        {
            try
            {
                String sql = @"SELECT * FROM tbMotivoAusencia WHERE Id = ?";

                using (var db = new AppDb())
                {
                    // Returns the first matching row; when no row has this Id the loop body never
                    // runs and the method falls through to return null.
                    foreach (MotivoAusencia motivo in db.Query<MotivoAusencia>(sql, idMotivo))
                        return motivo;
                }

                return null;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Unlike the other methods, the try sits inside the using block, so the connection is
        /// disposed after the error has been reported and rethrown.
        /// </summary>
        public void SalveTiposDeAusencia(List<MotivoAusencia> lista)
        {

            using (var db = new AppDb())
            {
                try
                {
                    string sqlExcluir = "DELETE FROM tbMotivoAusencia WHERE Id = ?";

                    // Each reason is written by deleting any row with the same Id and then
                    // inserting it. If the list holds two items with one Id, the second delete
                    // removes the first insert, so only the last item is kept.
                    foreach (MotivoAusencia motivo in lista)
                    {
                        db.Execute(sqlExcluir, motivo.Id);
                        db.Insert(motivo);
                    }
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex, false);
                    throw;
                }
            }

        }

        public List<AusenciaTarefa> ObtenhaAusenciasTarefa(int codigoInternoTarefa)
        {
            try
            {
                String sql = @"SELECT * FROM tbAusenciaTarefa WHERE CodigoInternoTarefa = ?";

                using (var db = new AppDb())
                {
                    return db.Query<AusenciaTarefa>(sql.ToString(), codigoInternoTarefa);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// The returned code is looked up afterwards on a separate connection: CodigoInterno of the
        /// row with the highest _Codigo, or 0 if that lookup fails.
        /// </summary>
        public int? SalveAusencia(AusenciaTarefa ausencia)
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Insert(ausencia);
                }

                return UltimoIDAusencia();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        public void SalveAnexoAusencia(AnexoAusenciaTarefa Anexo)
        {
            try
            {

                using (var db = new AppDb())
                {
                    db.Insert(Anexo);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        public List<AnexoAusenciaTarefa> ObtenhaAnexosAusencia(int codigoInternoAusencia)
        {
            try
            {
                // Rows flagged Excluido are left out, and results come newest first by
                // DataCadastro.
                String sql = "SELECT * FROM tbAnexoAusenciaTarefa WHERE CodigoInternoAusencia = ? AND Excluido = ? ORDER BY DataCadastro DESC";

                using (var db = new AppDb())
                    return db.Query<AnexoAusenciaTarefa>(sql, codigoInternoAusencia, false);

            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        public AnexoAusenciaTarefa ObtenhaAnexo(int codigoInterno)
        {
            try
            {
                String sql = @"SELECT * FROM tbAnexoAusenciaTarefa WHERE _Codigo = ?";

                using (var db = new AppDb())
                {
                    // First row with this _Codigo, or null if none; rows flagged Excluido are
                    // still returned here.
                    foreach (AnexoAusenciaTarefa Anexo in db.Query<AnexoAusenciaTarefa>(sql, codigoInterno))
                        return Anexo;
                }
                return null;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Only sets the Excluido flag, so the row stays in the table but disappears from
        /// ObtenhaAnexosAusencia.
        /// </summary>
        public void AtualizeAnexoExcluido(int codigoInternoAnexo)
        {
            try
            {
                String sql = "UPDATE tbAnexoAusenciaTarefa SET Excluido = ? WHERE _Codigo = ?";

                using (var db = new AppDb())
                {
                    db.Execute(sql, true, codigoInternoAnexo);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Removes the row itself, unlike AtualizeAnexoExcluido.
        /// </summary>
        public void ExcluaAnexo(int codigoInternoAnexo)
        {
            try
            {
                String sql = "DELETE FROM tbAnexoAusenciaTarefa WHERE _Codigo = ?";

                using (var db = new AppDb())
                {
                    db.Execute(sql, codigoInternoAnexo);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        public int UltimoIDAusencia()
        {
            try
            {
                // Loads every absence sorted by _Codigo descending so the newest one is at index
                // 0.
                string sql = @"SELECT * FROM tbAusenciaTarefa ORDER BY _Codigo DESC";

                using (var db = new AppDb())
                {
                    // On an empty table, indexing [0] throws; the empty catch turns that and any
                    // other error into a return value of 0.
                    return db.Query<AusenciaTarefa>(sql)[0].CodigoInterno;
                }
            }
            catch
            {

            }

            return 0;
        }

        public List<AusenciaTarefa> GetAusenciasNaoSync()
        {
            try
            {
                // Ascending _Codigo returns unsynced absences in the order they were stored.
                var sql = $@"SELECT * FROM tbAusenciaTarefa
                            WHERE Sync = ?
                            ORDER BY _Codigo ASC";

                using (var db = new AppDb())
                    return db.Query<AusenciaTarefa>(sql, false);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        public void AtualizeUrlAnexo(int CodigoInterno, String Url)
        {
            try
            {
                String sql = "UPDATE tbAnexoAusenciaTarefa SET UrlAnexo = ? WHERE _Codigo = ?";

                using (var db = new AppDb())
                {
                    // Url and the attachment code are bound as parameters in the same order as the
                    // placeholders.
                    db.Execute(sql, Url, CodigoInterno);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        public void AtualizeAusenciaSalvaNoServidor(int codigoInternoAusencia, Guid idAusencia)
        {
            using (var db = new AppDb())
            {
                String sql = "";
                try
                {
                    // The absence and its attachments are updated by two separate statements on
                    // the same connection, so if the second one throws, the absence keeps its new
                    // Id and Sync true.
                    sql = "UPDATE tbAusenciaTarefa SET Id = ?, Sync = ? WHERE _Codigo = ?";
                    db.Execute(sql, idAusencia, true, codigoInternoAusencia);

                    // Attachments are matched by the local absence code, so each attachment of
                    // that absence receives the server AusenciaId and Sync true.
                    sql = "UPDATE tbAnexoAusenciaTarefa SET AusenciaId = ?, Sync = ? WHERE CodigoInternoAusencia = ?";
                    db.Execute(sql, idAusencia, true, codigoInternoAusencia);
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex, false);
                    throw;
                }
            }
        }
    }
}
