/*
 * Stores scheduled mobile notifications in tbNotificacaoMobile and answers the queries that
 * schedule, show and clean them up, mostly through the lazily created Instancia. SalveNotificacao
 * first purges rows created seven or more days ago. It then returns null without inserting when an
 * unprocessed notification with the same Chave, TabelaAlteracao and Tipo is still scheduled for
 * the future; otherwise it inserts the row and returns the highest _Codigo.
 * ObtenhaNotificacoesPendentes returns future, unprocessed rows and deletes task notifications
 * whose task ServicoDeTarefa can no longer find. ObtenhaNotificacoesNaoConfiguradas builds,
 * without saving, next-hour alerts for today's remaining tasks that have none yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CydaTro.Servicos;

namespace CydaTro.Mapeadores
{
    public class MapeadorDeNotificacaoMobile
    {
        #region Instancia

        /// <summary>
        /// Created on the first read of Instancia. The public constructor still lets other code
        /// create separate instances with new.
        /// </summary>
        private static MapeadorDeNotificacaoMobile _Instancia;
        public static MapeadorDeNotificacaoMobile Instancia
        {
            get
            {
                if (_Instancia == null)
                    _Instancia = new MapeadorDeNotificacaoMobile();

                return _Instancia;
            }
        }

        #endregion

        #region Salvar

        /// <summary>
        /// Obtenha Ultimo ID
        /// </summary>
        public int ObtenhaUltimoID()
        {
            // Only _Codigo is selected, so the other fields of the returned objects stay at their
            // defaults. Unlike most methods here, exceptions propagate without passing through
            // TrateExcessao.
            string sql = "SELECT _Codigo FROM tbNotificacaoMobile ORDER BY _Codigo DESC";
            using (var db = new AppDb())
            {
                List<Objetos.NotificacaoMobile> Lista = db.Query<Objetos.NotificacaoMobile>(sql);
                if (Lista.Count > 0)
                    return Lista.First().Codigo;

                return 0;
            }
        }

        /// <summary>
        /// Clear notificacoes antigas
        /// </summary>
        private void Clear()
        {
            try
            {
                // Removes rows whether processed or not. For example, at 20 May 10:00 it deletes
                // every row created on or before 13 May 10:00.
                string sql = "DELETE FROM tbNotificacaoMobile WHERE DataCriacao <= ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, new object[] { UtilData.Now().AddDays(-7) });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Retorne se existe notificacao equivalente
        /// </summary>
        private bool JaExisteNotificacaoEquivalente(Objetos.NotificacaoMobile N)
        {
            try
            {
                StringBuilder sql = new StringBuilder();
                sql.AppendLine("SELECT _Codigo FROM tbNotificacaoMobile");
                sql.AppendLine("WHERE Chave = ?");
                sql.AppendLine("AND TabelaAlteracao = ?");
                sql.AppendLine("AND Tipo = ?");
                sql.AppendLine("AND Processada = ?");
                // Only unprocessed rows scheduled after now count as equivalent, so a past or
                // already processed notification does not block a new insert.
                sql.AppendLine("AND AgendadoPara > ?");
                using (var db = new AppDb())
                {
                    return db.Query<Objetos.NotificacaoMobile>(sql.ToString(), new object[] { N.Chave, N.TabelaAlteracao, N.Tipo, false, UtilData.Now() }).Count > 0;
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Salve a notificacao mobile
        /// </summary>
        public int? SalveNotificacao(Objetos.NotificacaoMobile N)
        {
            // Clear runs on every save, before the duplicate check, so expired rows are gone
            // before the comparison is made.
            Clear();

            if (JaExisteNotificacaoEquivalente(N))
                return null;

            using (var db = new AppDb())
            {
                db.Insert(N);

                // The insert has no try here, so an insert failure propagates directly. The
                // returned ID is the highest _Codigo read after the insert.
                return ObtenhaUltimoID();
            }
        }

        #endregion

        #region Servico

        /// <summary>
        /// Obtenha notificacao
        /// </summary>
        public Objetos.NotificacaoMobile ObtenhaNotificacao(int Codigo)
        {
            try
            {
                string sql = "SELECT * FROM tbNotificacaoMobile WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    List<Objetos.NotificacaoMobile> Lista = db.Query<Objetos.NotificacaoMobile>(sql, new object[] { Codigo });
                    if (Lista.Count > 0)
                        return Lista.First();
                    return null;
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Obtenha notificacoes pendentes
        /// </summary>
        public List<Objetos.NotificacaoMobile> ObtenhaNotificacoesPendentes()
        {
            try
            {
                List<Objetos.NotificacaoMobile> Pendentes = ObtenhaTodasNotificacoesPendentes();
                List<Objetos.NotificacaoMobile> DeveExcluir = new List<Objetos.NotificacaoMobile>();
                List<Objetos.NotificacaoMobile> Validas = new List<Objetos.NotificacaoMobile>();

                foreach (Objetos.NotificacaoMobile N in Pendentes)
                {
                    switch (N.TabelaAlteracao)
                    {
                        // Only task notifications are validated. If ObtenhaTarefa returns null for
                        // the notification's Chave, the notification is marked for deletion; every
                        // other table passes through unchecked.
                        case Enumeradores.Alteracao.Tarefas:
                            {
                                if (ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(N.Chave, "") == null)
                                {
                                    DeveExcluir.Add(N);
                                }
                                else
                                {
                                    Validas.Add(N);
                                }
                            }
                            break;
                        default:
                            Validas.Add(N);
                            break;
                    }
                }

                // Deletion runs after every row has been sorted into a list, and the returned list
                // never contains the deleted rows.
                foreach (Objetos.NotificacaoMobile N in DeveExcluir)
                {
                    DeleteNotificacao(N);
                }

                return Validas;

            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Exclua notificacao
        /// </summary>
        private void DeleteNotificacao(Objetos.NotificacaoMobile N)
        {

            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("DELETE FROM tbNotificacaoMobile WHERE _Codigo = ?", new object[] { N.Codigo });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }



        /// <summary>
        /// Exclua notificacao
        /// </summary>
        public void DeleteNotificacao(long Chave, Enumeradores.Alteracao Tabela, Enumeradores.TipoNotificacao TipoIgnorar)
        {
            try
            {
                // Deletes every notification for this key and table except those whose Tipo equals
                // TipoIgnorar.
                string sql = "DELETE FROM tbNotificacaoMobile WHERE Chave = ? AND TabelaAlteracao  = ? AND Tipo <> ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, new object[] { Chave, Tabela, TipoIgnorar });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Obtenha todas as notificacoes pendentes
        /// </summary>
        private List<Objetos.NotificacaoMobile> ObtenhaTodasNotificacoesPendentes()
        {
            try
            {
                string sql = "SELECT * FROM tbNotificacaoMobile WHERE AgendadoPara > ? and Processada = ?";
                using (var db = new AppDb())
                {
                    return db.Query<Objetos.NotificacaoMobile>(sql, UtilData.Now(), false);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Obtenha notificacoes para prencher a tela de notificacoes
        /// </summary>
        public Dictionary<DateTime, List<Objetos.NotificacaoMobile>> ObtenhaNotificacoesToShow(int Paginacao)
        {
            try
            {
                Dictionary<DateTime, List<Objetos.NotificacaoMobile>> Lista = new Dictionary<DateTime, List<Objetos.NotificacaoMobile>>();
                StringBuilder sql = new StringBuilder();
                sql.AppendLine("SELECT * FROM tbNotificacaoMobile");
                sql.AppendLine("WHERE ShowNoMenuNotificacoes = ?");
                sql.AppendLine("ORDER BY DataCriacao DESC");
                // Uses the "LIMIT offset,count" form with 15 rows per page: page 0 covers rows
                // 0–14, and page 2 starts at offset 30. The Notifica and Titulo filters below run
                // after paging, so a page can yield fewer than 15 entries.
                sql.AppendLine(string.Format("LIMIT {0},15", Paginacao * 15));
                using (var db = new AppDb())
                {
                    foreach (Objetos.NotificacaoMobile N in db.Query<Objetos.NotificacaoMobile>(sql.ToString(), new object[] { true }))
                    {
                        if (N.Notifica)
                        {
                            if (!string.IsNullOrEmpty(N.Titulo))
                            {
                                // Entries are grouped by the calendar day of DataCriacao, and each
                                // day's list keeps the descending creation order of the query.
                                if (!Lista.ContainsKey(N.DataCriacao.Date))
                                    Lista.Add(N.DataCriacao.Date, new List<Objetos.NotificacaoMobile>());

                                Lista[N.DataCriacao.Date].Add(N);
                            }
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

        /// <summary>
        /// Marque a notificacao como limpo do display, ahora nao vai mais no fresh display
        /// </summary>
        public void AtualizeLimpouDoDisplay(int Codigo)
        {
            try
            {
                // Once LimpouDoDisplay is set, the row drops out of
                // ObtenhaNotificacoesProcessadasParaLimpar.
                string sql = "UPDATE tbNotificacaoMobile SET LimpouDoDisplay = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, new object[] { true, Codigo });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Obtenha notificacoes processadas que ainda nao foram limpas do display
        /// </summary>
        public List<Objetos.NotificacaoMobile> ObtenhaNotificacoesProcessadasParaLimpar()
        {
            try
            {
                // Processed rows not yet cleared from the display. Each is meant to be followed by
                // AtualizeLimpouDoDisplay.
                string sql = "SELECT * FROM tbNotificacaoMobile WHERE Processada = ? AND LimpouDoDisplay = ?";
                using (var db = new AppDb())
                {
                    return db.Query<Objetos.NotificacaoMobile>(sql, new object[] { true, false });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Atualize notificacao como processada
        /// </summary>
        public void AtualizeNotificacaoProcessada(int Codigo)
        {
            try
            {
                // Processed rows stop being returned by ObtenhaTodasNotificacoesPendentes and no
                // longer block a new equivalent notification.
                string sql = "Update tbNotificacaoMobile SET Processada = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, new object[] { true, Codigo });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Counts notifications shown in the menu that are not yet viewed, selecting only _Codigo
        /// and counting in memory. AtualizeNotificacoesVisualizadas brings this count to zero.
        /// </summary>
        public int ObtenhaQuantidadeDeNotificacoesNaoVisualizadas()
        {
            try
            {
                StringBuilder sql = new StringBuilder();
                sql.AppendLine("SELECT _Codigo");
                sql.AppendLine("FROM tbNotificacaoMobile");
                sql.AppendLine("WHERE ShowNoMenuNotificacoes = ?");
                sql.AppendLine("AND Visualizada = ?");

                using (var db = new AppDb())
                {

                    List<object> parametros = new List<object>() { true, false };
                    return db.Query<Objetos.NotificacaoMobile>(sql.ToString(), parametros.ToArray()).Count;
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Atualize todas as notificacoes como visualizadas
        /// </summary>
        public void AtualizeNotificacoesVisualizadas()
        {
            try
            {
                // There is no WHERE clause, so every row is marked, including rows not shown in
                // the menu.
                string sql = "UPDATE tbNotificacaoMobile SET Visualizada = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, new object[] { true });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Obtenha notificacoes pendentes que nao foram geradas
        /// </summary>
        public List<Objetos.NotificacaoMobile> ObtenhaNotificacoesNaoConfiguradas()
        {
            try
            {
                using (var db = new AppDb())
                {
                    List<Objetos.NotificacaoMobile> Retorno = new List<Objetos.NotificacaoMobile>();
                    List<object> Parametros = new List<object>();
                    StringBuilder sql = new StringBuilder();
                    sql.AppendLine("SELECT *");
                    sql.AppendLine("FROM tbTarefa");
                    // "> now" keeps tasks still ahead, and the next two bounds limit them to
                    // today. For example, at 14:00 a task at 16:00 today qualifies, while one at
                    // 09:00 or one tomorrow does not.
                    sql.AppendLine("WHERE DataDaTarefa > ?");
                    sql.AppendLine("AND DataDaTarefa >= ?");
                    sql.AppendLine("AND DataDaTarefa <= ?");
                    // Excludes tasks that already have a TarefaAvisoHoraProxima notification under
                    // TabelaAlteracao Tarefas, matched by Chave = CodigoTarefa.
                    sql.AppendLine("AND NOT EXISTS (");
                    sql.AppendLine("                SELECT 1");
                    sql.AppendLine("                FROM tbNotificacaoMobile");
                    sql.AppendLine("                WHERE Chave = CodigoTarefa");
                    sql.AppendLine("                AND  TabelaAlteracao = ?");
                    sql.AppendLine("                AND  Tipo = ?)");
                    // The five values bind in order to the three date placeholders and then the
                    // two placeholders inside NOT EXISTS.
                    List<object> PLista = new List<object>() { UtilData.Now(), UtilData.HojeInicio, UtilData.HojeFim, Enumeradores.Alteracao.Tarefas, Enumeradores.NotificacaoMobile.TarefaAvisoHoraProxima };
                    Parametros.AddRange(PLista);

                    foreach (Objetos.Tarefa T in db.Query<Objetos.Tarefa>(sql.ToString(), Parametros.ToArray()))
                    {
                        // Tasks without DataAgendamentoHoraProxima are skipped, so the ??
                        // UtilData.Now() fallback below is never used.
                        if (T.DataAgendamentoHoraProxima != null)
                        {
                            Objetos.NotificacaoMobile N = new Objetos.NotificacaoMobile()
                            {
                                Chave = T.CodigoTarefa,
                                TabelaAlteracao = Enumeradores.Alteracao.Tarefas,
                                DataCriacao = UtilData.Now(),
                                AgendadoPara = T.DataAgendamentoHoraProxima ?? UtilData.Now(),
                                ShowNoMenuNotificacoes = true,
                                Tipo = Enumeradores.NotificacaoMobile.TarefaAvisoHoraProxima,
                                ObjetoJson = (T?.ToJson() ?? "")
                            };

                            // The notifications are only built here; this method writes nothing to
                            // the database.
                            Retorno.Add(N);
                        }
                    }

                    return Retorno;
                }


            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }

        }


        /// <summary>
        /// Exclua notificacao
        /// </summary>
        public void DeleteNotificacao(long Chave, Enumeradores.NotificacaoMobile N)
        {

            try
            {
                using (var db = new AppDb())
                {
                    // The parameter order (type first, then key) matches the order of the
                    // placeholders in the SQL.
                    db.Execute("DELETE FROM tbNotificacaoMobile WHERE Tipo = ? AND Chave = ?", new object[] { N, Chave });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Exclua notificacao
        /// </summary>
        public void DeleteNotificacao(Enumeradores.NotificacaoMobile N)
        {
            try
            {
                using (var db = new AppDb())
                {
                    // Deletes every notification of this type, whatever its key or table.
                    db.Execute("DELETE FROM tbNotificacaoMobile WHERE Tipo = ?", new object[] { N });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }

        }

        /// <summary>
        /// Exclua notificacao
        /// </summary>
        public void DeleteNotificacaoCustomEquivalente(string JsonKey)
        {
            try
            {
                // Matches on the whole ObjetoJson string, so only notifications whose stored JSON
                // is exactly equal to JsonKey are deleted.
                string sql = "DELETE FROM tbNotificacaoMobile WHERE ObjetoJson = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, new object[] { JsonKey });
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        #endregion
    }
}
