/*
 * Keeps a local queue of AuditoriaApp records in tbAuditoriaApp. SalveAuditoria inserts a record,
 * ObtenhaAuditoriasNaoEnviadas returns every queued row with the lowest _Codigo first, and
 * AtualizeAuditoriaSalvaNoServidor deletes one row by _Codigo. Because sent records are deleted
 * rather than flagged, any row still present counts as unsent.
 */
using CydaTro.Objetos;
using System;
using System.Collections.Generic;

namespace CydaTro.Mapeadores
{
    public class MapeadorDeAuditoriaApp
    {

        public void SalveAuditoria(AuditoriaApp A)
        {
            try
            {
                using (AppDb Db = new AppDb())
                {
                    Db.Insert(A);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Deleting a Codigo that matches no row affects nothing and raises no error.
        /// </summary>
        public void AtualizeAuditoriaSalvaNoServidor(int Codigo)
        {
            try
            {
                using (AppDb Db = new AppDb())
                {
                    string SQL = "DELETE FROM tbAuditoriaApp WHERE _Codigo = ?";
                    Db.Execute(SQL, Codigo);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        public List<AuditoriaApp> ObtenhaAuditoriasNaoEnviadas()
        {
            try
            {
                string SQL = "SELECT * FROM tbAuditoriaApp ORDER BY _Codigo asc";
                using (AppDb Db = new AppDb())
                {
                    return Db.Query<AuditoriaApp>(SQL);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }


    }
}
