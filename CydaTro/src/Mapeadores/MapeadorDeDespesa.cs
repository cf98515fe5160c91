/*
 * Reads and writes expenses (tbDespesa), their receipt attachments (tbAnexoDespesa) and expense
 * types (tbTipoDespesa) through AppDb. Rows carry two keys: the local _Codigo and the server
 * Codigo (for attachments, CodigoAbsDespesa holds the expense's server key). The Sync, Enviando
 * and Excluida/Excluido flags decide which rows the pending-send queries return, and other methods
 * here set or clear those flags. Each public method opens and disposes its own AppDb. Apart from
 * UltimoIDDespesa, every failure is passed to UtilExcessao.TrateExcessao and then rethrown.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Text;

using CydaTro.Objetos;

namespace CydaTro.Mapeadores
{
    /// <summary>
    /// Holds no fields, so one instance can serve any number of calls; nothing is cached between
    /// them.
    /// </summary>
    public class MapeadorDeDespesa
    {
        /// <summary>
        /// Marks one attachment, chosen by its local _Codigo, as synced by setting Sync to true.
        /// </summary>
        public void AtualizeAnexoSyncServidor(int CodigoInterno)
        {
            try
            {
                string Sql = @"UPDATE tbAnexoDespesa SET Sync = ? WHERE _Codigo = ?";

                using (var app = new AppDb())
                { 
                    app.Execute(Sql, true, CodigoInterno);
                } 
            }
            catch (Exception ex)
            {
                // The bare throw rethrows the same exception with its stack trace intact after it
                // is reported, so callers still see the failure.
                UtilExcessao.TrateExcessao(ex);
                throw;
            }            
        }


        /// <summary>
        /// An attachment is returned only once its expense has a server key (CodigoAbsDespesa &gt;
        /// 0) and while it is not deleted, not being sent and not synced; until
        /// AtualizeDespesaSalvaNoServidor writes that key, the attachment stays out of this list.
        /// </summary>
        public List<AnexoDespesa> ObtenhaAnexosDespesaNaoEnviados()
        {
            try
            {
                string Sql = @"SELECT * FROM tbAnexoDespesa WHERE CodigoAbsDespesa > ? AND Excluido = ? AND Enviando = ? AND Sync = ?";

                using (var app = new AppDb())
                {
                    return app.Query<AnexoDespesa>(Sql, 0, false, false, false);
                } 
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }


        /// <summary>
        /// Each type is stored by deleting any row with the same Codigo and then inserting it, so a
        /// repeated code replaces the old row instead of duplicating it; an empty list changes
        /// nothing.
        /// </summary>
        public void SalveTipoDeDespesa(List<TipoDespesa> Lista)
        {
            using (var app = new AppDb())
            {
                try
                {
                    string Sql = @"DELETE FROM tbTipoDespesa WHERE Codigo = ?";

                    foreach (var TD in Lista)
                    {
                        app.Execute(Sql, TD.Codigo);
                        app.Insert(TD);
                    }
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                    throw;
                }
            }
        }


        /// <summary>
        /// Stores an expense received from the server. It returns early when ObtenhaDespesa finds a
        /// row for D.Codigo, so a repeated download adds nothing.
        /// </summary>
        public void SalveDespesaFromServer(Despesa D, string Url, int Rotacao)
        {
            using (var app = new AppDb())
            {   
                try
                { 
                    if (ObtenhaDespesa(D.Codigo) != null)
                        return;
                    
                    app.Insert(D);
                    // An attachment row is created only when the server sent a non-empty URL.
                    if (! String.IsNullOrEmpty(Url))
                    {
                        InsiraAnexoDespesaFromServer(app, D.Codigo, Url, Rotacao);
                    }

                    // This must run after the expense insert: the subquery looks up the new row's
                    // local _Codigo and copies it onto the attachments stored with this server
                    // key.
                    AtualizeCodigoInternoFromServer(app, D.Codigo);
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                    throw;
                }
            }
        }


        /// <summary>
        /// The same server key fills both placeholders: the first finds the expense's local _Codigo
        /// in tbDespesa, the second picks the attachments by CodigoAbsDespesa. If no expense has
        /// that Codigo, the subquery yields NULL and CodigoInternoDespesa is set to NULL.
        /// </summary>
        private void AtualizeCodigoInternoFromServer(AppDb Conexao, long CodigoDespesa)
        {
            var Sql = new StringBuilder();
            Sql.AppendLine("UPDATE tbAnexoDespesa");
            Sql.AppendLine("SET CodigoInternoDespesa = (");
            Sql.AppendLine("                            SELECT _Codigo");
            Sql.AppendLine("                            FROM tbDespesa");
            Sql.AppendLine("                            WHERE Codigo = ?)");
            Sql.AppendLine("WHERE CodigoAbsDespesa = ?");

            Conexao.Execute(Sql.ToString(), CodigoDespesa, CodigoDespesa);
        }


        /// <summary>
        /// Inserts on the connection passed in, so the row goes through the same AppDb that
        /// SalveDespesaFromServer opened for the expense.
        /// </summary>
        private void InsiraAnexoDespesaFromServer(AppDb Conexao, long CodigoDespesa, string Url, int Rotacao)
        {
            AnexoDespesa AD = new AnexoDespesa(0, 
                                               CodigoDespesa, 
                                               Url, 
                                               Rotacao,
                                               true,
                                               "");

            Conexao.Insert(AD);
        }


        /// <summary>
        /// Neither UPDATE has a WHERE clause, so every expense and attachment gets Enviando false.
        /// Rows left marked as in flight by an interrupted send then qualify again for
        /// ObtenhaDespesasNaoEnviadas and ObtenhaAnexosDespesaNaoEnviados.
        /// </summary>
        public void ResetFlagsDeControle()
        {
            using (var app = new AppDb())
            {
                try
                {
                    var Comandos = new List<string>();
                    Comandos.Add("UPDATE tbDespesa SET Enviando = ?");
                    Comandos.Add("UPDATE tbAnexoDespesa SET Enviando = ?");

                    foreach (string Sql in Comandos)
                    {
                        app.Execute(Sql, false);
                    }
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                    throw;
                }
            }
        }



        public TipoDespesa ObtenhaTipoDespesa(long Codigo)
        {
            try
            {
                string Sql = @"SELECT * FROM tbTipoDespesa WHERE Codigo = ?";

                using (var app = new AppDb())
                {
                    // The loop returns on the first row, so only one type comes back even if
                    // several share the code.
                    foreach (var TD in app.Query<TipoDespesa>(Sql, Codigo))
                    {
                        return TD;
                    }
                } 
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }

            // Reached only when the query yields no row.
            return null;
        }



        /// <summary>
        /// Removes every expense of this type before the type itself, on the same AppDb.
        /// </summary>
        public void ExcluaTipoDeDespesa(long CodigoTipo)
        {
            using (var app = new AppDb())
            {
                try
                {
                    string Sql = @"DELETE FROM tbDespesa WHERE Tipo = ?";
                    app.Execute(Sql, CodigoTipo);

                    Sql = @"DELETE FROM tbTipoDespesa WHERE Codigo = ?";
                    app.Execute(Sql, CodigoTipo);
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                    throw;
                }
            }
        }


        /// <summary>
        /// Renames a type by Codigo; if no row has that code, nothing changes.
        /// </summary>
        public void TrateAlteracaoTipoDeDespesa(int CodigoTipo, string Descricao)
        {
            try
            {
                using (var app = new AppDb())
                {
                    string Sql = @"UPDATE tbTipoDespesa SET Descricao = ? WHERE Codigo = ?";
                    app.Execute(Sql, Descricao, CodigoTipo);
                } 
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }


        /// <summary>
        /// Delete-then-insert makes this an upsert by Codigo, the single-item form of
        /// SalveTipoDeDespesa.
        /// </summary>
        public void SalveNovoTipoDeDespesa(int Codigo, string Descricao)
        {
            using (var app = new AppDb())
            {
                try
                {
                    string Sql = @"DELETE FROM tbTipoDespesa WHERE Codigo = ?";
                    app.Execute(Sql, Codigo);

                    app.Insert(new TipoDespesa((long)Codigo, Descricao));
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                    throw;
                }
            }
        }


        /// <summary>
        /// Returns non-deleted expenses from UtilData.ObtenhaDataInicio(Data) to
        /// UtilData.ObtenhaDataFim(Data), bounds inclusive, newest local key first.
        /// </summary>
        public List<Despesa> ObtenhaDespesas(DateTime Data)
        {
            try
            {
                var DataInicio = UtilData.ObtenhaDataInicio(Data);
                var DataFim = UtilData.ObtenhaDataFim(Data);

                string Sql = @"SELECT * FROM tbDespesa WHERE Data >= ? And Data <= ? And Excluida = ? order by _Codigo desc";

                var Lista = new List<Despesa>();
                using (var app = new AppDb())
                {
                    foreach (var item in app.Query<Despesa>(Sql, DataInicio, DataFim, false))
                    {
                        // Rows that already have a server key are deduplicated by Codigo. Thanks
                        // to the descending order, the copy with the highest _Codigo is kept. Rows
                        // with Codigo 0 or less are all kept. Example: (_Codigo 9, Codigo 50), (7,
                        // 50), (5, 0), (3, 0) gives 9, 5, 3. Because Any scans the list each time,
                        // the cost grows with the square of the row count.
                        if (item.Codigo > 0)
                        {
                            if (! Lista.Any(x => x.Codigo == item.Codigo))
                                  Lista.Add(item);
                        }
                        else
                        {
                            Lista.Add(item);
                        }
                    }
                }

                return Lista;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }


        public List<TipoDespesa> ObtenhaTiposDeDespesa(IEnumerable<long> codigos)
        {
            try
            {
                // The codes go into the SQL text, not placeholders. Since they are longs, the text
                // holds only numbers and commas: codes 3 and 7 give IN (3,7).
                var Sql = $@"SELECT * FROM tbTipoDespesa
                              WHERE Codigo IN ({string.Join(",", codigos)})";

                using (var app = new AppDb())
                {
                    return app.Query<TipoDespesa>(Sql);
                };
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }


        public List<TipoDespesa> ObtenhaTiposDeDespesa(string FiltroDesc)
        {
            try
            {
                var Sql = new StringBuilder();
                var Parametros = new List<object>();
                Sql.AppendLine("SELECT * FROM tbTipoDespesa");
                // WHERE 1=1 lets the optional filter be added with AND without checking whether it
                // is the first condition.
                Sql.AppendLine("WHERE 1=1");
                if (!string.IsNullOrEmpty(FiltroDesc))
                {
                    Sql.AppendLine("AND Descricao LIKE ?");
                    // The % on both sides makes a substring match, and the text goes in as a
                    // parameter. A null or empty filter returns every type, highest Codigo first.
                    Parametros.Add("%" + FiltroDesc + "%");
                }
                Sql.AppendLine("ORDER BY Codigo DESC");

                using (var app = new AppDb())
                {
                    return app.Query<TipoDespesa>(Sql.ToString(), Parametros.ToArray());
                };
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }


        /// <summary>
        /// Returns the local key of the newest expense, found by loading all expenses ordered by
        /// _Codigo descending and reading the first. On an empty table Despesas[0] throws, and the
        /// empty catch turns that, like any other failure, into 0 without reporting it.
        /// </summary>
        public int UltimoIDDespesa()
        {
            try
            {
                string Sql = @"SELECT * FROM tbDespesa ORDER BY _Codigo DESC";

                using (var app = new AppDb())
                {
                    var Despesas = app.Query<Despesa>(Sql);
                    return Despesas[0].Codigointerno;
                }
            }
            catch { }

            return 0;
        }


        /// <summary>
        /// After the insert, returns UltimoIDDespesa, the highest _Codigo, read through a second
        /// AppDb, as the new expense's local key. Failures of that lookup come back as 0, not null.
        /// </summary>
        public int? SalveDespesa(Despesa D)
        {
            try
            {
                using (var app = new AppDb())
                {
                    app.Insert(D);
                }

                return UltimoIDDespesa();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }

        }


        public void SalveAnexoDespesa(AnexoDespesa Anexo)
        {
            try
            {
                using (var app = new AppDb())
                {
                    app.Insert(Anexo);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }


        /// <summary>
        /// While Enviando is true, ObtenhaAnexosDespesaNaoEnviados leaves these attachments out.
        /// ResetFlagsDeControle clears the flag on every row.
        /// </summary>
        public void AtualizeStatusEnvio(int CodigoInternoAnexo, bool Enviando)
        {
            try
            {
                // Callers pass the expense's local key, so the expense's receipts are marked.
                string Sql = @"UPDATE tbAnexoDespesa SET Enviando = ? WHERE CodigoInternoDespesa = ?";

                using (var app = new AppDb())
                {
                    app.Execute(Sql, Enviando, CodigoInternoAnexo);
                } 
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }


        /// <summary>
        /// Replaces the URL of one attachment, chosen by its local _Codigo.
        /// </summary>
        public void AtualizeUrlAnexoDespesa(int CodigoInternoAnexo, string Url)
        {
            try
            {
                string Sql = @"UPDATE tbAnexoDespesa SET Url = ? WHERE _Codigo = ?";

                using (var app = new AppDb())
                {
                    app.Execute(Sql, Url, CodigoInternoAnexo);
                } 
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }


        /// <summary>
        /// Once the server has stored an expense, this writes the server key and Sync true onto it
        /// by local key. It then copies that key onto the expense's attachments, with Sync taken
        /// from EnviouAnexoDespesa. Passing false leaves them with CodigoAbsDespesa &gt; 0 and Sync
        /// false, so ObtenhaAnexosDespesaNaoEnviados will return them unless they are deleted or
        /// being sent.
        /// </summary>
        public void AtualizeDespesaSalvaNoServidor(int CodigoInternoDespesa, long CodigoAbsDespesa, bool EnviouAnexoDespesa)
        {
            using (var app = new AppDb())
            {
                string Sql = "";
                try
                {
                    Sql = @"UPDATE tbDespesa SET Codigo = ?, Sync = ? WHERE _Codigo = ?";
                    app.Execute(Sql, CodigoAbsDespesa, true, CodigoInternoDespesa);

                    Sql = @"UPDATE tbAnexoDespesa SET CodigoAbsDespesa = ?, Sync = ? WHERE CodigoInternoDespesa = ?";
                    app.Execute(Sql, CodigoAbsDespesa, EnviouAnexoDespesa, CodigoInternoDespesa);
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                    throw;
                }
            }
        }


        /// <summary>
        /// Returns only the first non-deleted attachment of the expense, chosen by the expense's
        /// local key, or null when there is none.
        /// </summary>
        public AnexoDespesa ObtenhaAnexoDespesa(int CodigoInternoDespesa)
        {
            try
            {
                string Sql = @"SELECT * FROM tbAnexoDespesa WHERE CodigoInternoDespesa = ? AND Excluido = ?";

                using (var app = new AppDb())
                {
                    foreach (var Anexo in app.Query<AnexoDespesa>(Sql, CodigoInternoDespesa, false))
                    {
                        return Anexo;
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }

            return null;
        }


        /// <summary>
        /// Looks up by the attachment's own local key and, with no Excluido filter, returns deleted
        /// attachments too.
        /// </summary>
        public AnexoDespesa ObtenhaAnexo(int CodigoInternoAnexo)
        {
            try
            {
                string Sql = @"SELECT * FROM tbAnexoDespesa WHERE _Codigo = ?";

                using (var app = new AppDb())
                {
                    foreach (var Anexo in app.Query<AnexoDespesa>(Sql, CodigoInternoAnexo))
                    {
                        return Anexo;
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }

            return null;
        }


        /// <summary>
        /// Deleted expenses are left out even when unsynced; ObtenhaDespesasExcluidasNaoEnviadas
        /// lists those.
        /// </summary>
        public List<Despesa> ObtenhaDespesasNaoEnviadas()
        {
            try
            {
                var Sql = @"SELECT * FROM tbDespesa WHERE Sync = ? AND Enviando = ? AND Excluida = ?";

                using (var app = new AppDb())
                {
                    return app.Query<Despesa>(Sql, false, false, false);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }


        /// <summary>
        /// Matches on the expense's server key, so every attachment of that expense gets the same
        /// local file and thumbnail paths.
        /// </summary>
        public void AtualizeDownloadAnexoDespesa(long CodigoDespesa, string FullPath, string ThumbPath)
        {
            try
            {
                using (var app = new AppDb())
                {
                    string Sql = @"UPDATE tbAnexoDespesa SET NomeArquivoTemp = ?, ThumbPath = ? WHERE CodigoAbsDespesa = ?";
                    app.Execute(Sql, FullPath, ThumbPath, CodigoDespesa);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }


        /// <summary>
        /// This int overload searches the local _Codigo, while the long overload below searches the
        /// server Codigo. The argument's type decides the column: ObtenhaDespesa(5) reads _Codigo,
        /// ObtenhaDespesa(5L) reads Codigo.
        /// </summary>
        public Despesa ObtenhaDespesa(int CodigoInterno)
        {
            try
            {
                string Sql = @"SELECT * FROM tbDespesa WHERE _Codigo = ?";

                using (var app = new AppDb())
                {
                    foreach (Despesa D in app.Query<Despesa>(Sql, CodigoInterno))
                    {
                        return D;
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }

            return null;
        }


        public Despesa ObtenhaDespesa(long Codigo)
        {
            try
            {
                string Sql = @"SELECT * FROM tbDespesa WHERE Codigo = ?";

                using (var app = new AppDb())
                {
                    foreach (Despesa D in app.Query<Despesa>(Sql, Codigo))
                    {
                        return D;
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }

            return null;
        }


        /// <summary>
        /// With ApenasAtualizaExcluido true, the expense and its attachments stay in the tables
        /// flagged as deleted, so ObtenhaDespesasExcluidasNaoEnviadas still finds the expense. With
        /// false, the rows are removed.
        /// </summary>
        public void ExcluaDespesa(int CodigoInterno, bool ApenasAtualizaExcluido)
        {
            using (var app = new AppDb())
            {
                try
                {
                    if (ApenasAtualizaExcluido)
                    {
                        string Sql = @"UPDATE tbDespesa SET Excluida = ? WHERE _Codigo = ?";
                        string SqlA = @"UPDATE tbAnexoDespesa SET Excluido = ? WHERE CodigoInternoDespesa = ?";
                        app.Execute(Sql, true, CodigoInterno);
                        app.Execute(SqlA, true, CodigoInterno);
                    }
                    else
                    {
                        string Sql = @"DELETE FROM tbDespesa WHERE _Codigo = ?";
                        string SqlA = @"DELETE FROM tbAnexoDespesa WHERE CodigoInternoDespesa = ?";
                        app.Execute(Sql, CodigoInterno);
                        app.Execute(SqlA, CodigoInterno);
                    }
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                    throw;
                }
            }
        }


        public List<Despesa> ObtenhaDespesasExcluidasNaoEnviadas()
        {
            try
            {
                // Filters only on Excluida, so deleted expenses come back whatever their Sync
                // value.
                string Sql = @"SELECT * FROM tbDespesa WHERE Excluida = ?";

                using (var app = new AppDb())
                {
                    return app.Query<Despesa>(Sql, true);
                } 
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }



        /// <summary>
        /// Overwrites the expense's editable columns by its local key, leaving Codigo and Enviando
        /// as they are.
        /// </summary>
        public void EditeDespesa(Despesa D, AnexoDespesa A, bool AlterouAnexo)
        {
            using (var app = new AppDb())
            {
                try
                {
                    string Sql = @"UPDATE tbDespesa SET" +
                                 " Tipo = ?," +
                                 " Data = ?," +
                                 " DataCriacao = ?," +
                                 " Descricao = ?," +
                                 " Valor = ?," +
                                 " Excluida = ?," +
                                 " Sync = ?" +
                                 " WHERE _Codigo = ?";

                    app.Execute(Sql, D.Tipo, 
                                     D.Data, 
                                     D.DataCriacao, 
                                     D.Descricao, 
                                     D.Valor,
                                     D.Excluida,
                                     D.Sync,
                                     D.Codigointerno);

                    if (A != null)
                    {
                        // A positive CodigoInternoAnexo means the attachment row already exists
                        // and is updated; 0 or less inserts a new one.
                        if (A.CodigoInternoAnexo > 0)
                        {
                            app.Update(A);
                        }
                        else
                        {
                            app.Insert(A);
                        }
                    } 
                    else
                    {
                        // A null attachment removes every attachment row of this expense.
                        string SqlA = @"Delete FROM tbAnexoDespesa WHERE CodigoInternoDespesa = ?";
                        app.Execute(SqlA, D.Codigointerno);
                    }
                    
                }
                catch (Exception ex)
                {
                    UtilExcessao.TrateExcessao(ex);
                    throw;
                }
            }
        }


        /// <summary>
        /// Removes one attachment row for good, chosen by its local _Codigo.
        /// </summary>
        public void DeleteAnexoDespesaInexistente(int CodigoInterno)
        {
            try
            {
                string Sql = @"Delete FROM tbAnexoDespesa WHERE _Codigo = ?";

                using (var app = new AppDb())
                {
                    app.Execute(Sql, CodigoInterno);
                } 
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }
    }
}
