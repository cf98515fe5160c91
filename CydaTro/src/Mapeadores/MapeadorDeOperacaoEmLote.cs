/*
 * Stores and reads batch operations in the tbOperacaoEmLote table through one shared mapper
 * instance. Each public method opens its own AppDb, runs one statement and disposes the connection
 * before returning. Rows are addressed by _Codigo, except that saving first checks CodigoAlteracao
 * so an operation is not inserted twice. Every public method passes any exception to
 * UtilExcessao.TrateExcessao and then rethrows it to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CydaTro.Objetos;

namespace CydaTro.Mapeadores
{
    public class MapeadorDeOperacaoEmLote
    {
        private static MapeadorDeOperacaoEmLote _Instancia;
        public static MapeadorDeOperacaoEmLote Instancia
        {
            get
            {
                // The instance is created on the first read of Instancia and returned on every
                // later read.
                if (_Instancia == null)
                {
                    _Instancia = new MapeadorDeOperacaoEmLote();
                }
                return _Instancia;
            }
        }

        /// <summary>
        /// Counts all rows with this CodigoAlteracao, so any match at all, not only exactly one,
        /// makes it return true.
        /// </summary>
        private Boolean OperacaoExiste(long CodigoAlteracao)
        {
            var sql = "SELECT * FROM tbOperacaoEmLote WHERE CodigoAlteracao = ?";
            using (var Base = new AppDb())
                return Base.Query<OperacaoEmLote>(sql, CodigoAlteracao).Count > 0;
        }
        public OperacaoEmLote ObtenhaOperacao(int Codigo)
        {
            try
            {
                using (var Base = new AppDb())
                {
                    var sql = "SELECT * FROM tbOperacaoEmLote WHERE _Codigo = ?";
                    List<OperacaoEmLote> Operacoes = Base.Query<OperacaoEmLote>(sql, Codigo);
                    // Returns the first matching row, or null when no row has this _Codigo.
                    return Operacoes.Count > 0 ? Operacoes[0] : null;
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }
        /// <summary>
        /// Ends an operation by deleting its row; a code with no row deletes nothing and raises no
        /// error.
        /// </summary>
        public void FinalizEOperacao(int CodigoOp)
        {
            try 
            {
                var script = "DELETE FROM tbOperacaoEmLote WHERE _Codigo = ?";
                using (var Base = new AppDb())
                    Base.Execute(script, CodigoOp);
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }
        public void AtualizeUltimoIDOpLote(int CodigoOp, long UltimoID)
        {
            try
            {
                using (var Base = new AppDb())
                {
                    // Parameters bind in placeholder order, so UltimoID must come before CodigoOp
                    // in the Execute call.
                    string script = "UPDATE tbOperacaoEmLote SET UltimoID = ? WHERE _Codigo = ?";
                    Base.Execute(script, UltimoID, CodigoOp);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }
        public void Salve(OperacaoEmLote O)
        {
            try
            {
                // Saving twice with the same CodigoAlteracao returns early the second time and
                // keeps the first row unchanged.
                if (OperacaoExiste(O.CodigoAlteracao))
                {
                    return;
                }
                using (var Base = new AppDb())
                {
                    Base.Insert(O);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }
        public List<OperacaoEmLote> ObtenhaTodasOperacoes()
        {
            try
            {
                using (var Base = new AppDb())
                {
                    // Rows come back in ascending _Codigo order.
                    return Base.Query<OperacaoEmLote>("select * from tbOperacaoEmLote ORDER BY _Codigo ASC");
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
