/*
 * Keeps a local queue of AuditoriaRastreio records in tbAuditoriaRastreio. SalveAuditoria inserts
 * a record, ObtenhaAuditoriasNaoEnviadas returns all rows with the lowest _Codigo first, and
 * AtualizeAuditoriaSalvaServidor removes a row by _Codigo once it has been sent. Any row left in
 * the table therefore counts as unsent.
 */
using CydaTro.Objetos;
using System;
using System.Collections.Generic;

namespace CydaTro.Mapeadores
{
    public class MapeadorDeAuditoriaRastreio
    {

        public void SalveAuditoria(AuditoriaRastreio A)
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

        public List<AuditoriaRastreio> ObtenhaAuditoriasNaoEnviadas()
        {
            try
            {
                string SQL = "SELECT * FROM tbAuditoriaRastreio order by _Codigo asc";
                using (AppDb Db = new AppDb())
                {
                    return Db.Query<AuditoriaRastreio>(SQL);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// A Codigo that matches no row deletes nothing, and no error is raised.
        /// </summary>
        public void AtualizeAuditoriaSalvaServidor(int Codigo)
        {
            try
            {
                string SQL = "DELETE FROM tbAuditoriaRastreio WHERE _Codigo = ?";
                using (AppDb Db = new AppDb())
                {
                    Db.Execute(SQL, Codigo);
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
