/*
 * Stores pending-change records in the local table tbAlteracaoPendente, opening a new AppDb
 * connection for each call and reaching callers through one shared instance. Saving deletes any
 * row with the same CodigoAlteracao and then inserts the new row, so saving the same code twice
 * replaces the row rather than adding a second. Reading returns every row, oldest DataRecebimento
 * first. Each method passes any exception to UtilExcessao.TrateExcessao and then rethrows it.
 */
using System;
using System.Collections.Generic;
using CydaTro.Objetos;
using Xamarin.Forms;

namespace CydaTro.Mapeadores
{
    public class MapeadorDeAlteracaoPendente
    {
        private static MapeadorDeAlteracaoPendente _Instancia;
        /// <summary>
        /// Created on first access and reused by every later caller.
        /// </summary>
        public static MapeadorDeAlteracaoPendente Instancia
        {
            get
            {
                if (_Instancia == null)
                {
                    _Instancia = new MapeadorDeAlteracaoPendente();
                }
                return _Instancia;
            }
        }
        public void SalveAlteracaoPendente(AlteracaoPendente A)
        {
            try
            {
                // The delete and the insert use separate connections with no transaction around
                // them, so a failed insert leaves the earlier row already removed.
                RemovaAlteracaoPendente(A.CodigoAlteracao);
                using (var _db = new AppDb())
                {
                    _db.Insert(A);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                // A bare throw hands the same exception, with its stack trace intact, back to the
                // caller after it has been handled.
                throw;
            }
        }
        public List<AlteracaoPendente> ObtenhaAlteracoesPendentes()
        {
            try
            {
                using (var _db = new AppDb())
                {
                    string sql = "SELECT * FROM tbAlteracaoPendente ORDER BY DataRecebimento ASC";

                    // Query runs inside the using block, so the list is built before the
                    // connection is disposed.
                    return _db.Query<AlteracaoPendente>(sql);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }
        public void RemovaAlteracaoPendente(long CodigoAlteracao)
        {
            try
            {
                using (var _db = new AppDb())
                {
                    // The ? placeholder binds CodigoAlteracao as a parameter instead of writing it
                    // into the SQL text.
                    string sql = "DELETE FROM tbAlteracaoPendente WHERE CodigoAlteracao = ?";

                    _db.Execute(sql, CodigoAlteracao);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }
    }
}
