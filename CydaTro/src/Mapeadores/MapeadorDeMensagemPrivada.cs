/*
 * Reads and updates rows of tbMensagemPrivada, the local store of private messages, opening and
 * disposing a new AppDb in every call. Each message has two keys: _CodigoInterno, which
 * SalveMsgPrivada reads back after the insert, and CodigoAbs, which
 * AtualizeMensagemEntregueServidor writes later together with EntregueServidor. After that,
 * updates can target whichever key the caller holds. Boolean columns record each message's
 * progress: Enviando and ErroNoEnvio for sending, and SyncRecebida, Visualizada and
 * SyncVisualizada for received rows (ehMsgEnviada false). The "NaoSync" queries list rows whose
 * sync flag is still false, and the matching Atualize methods set that flag afterwards.
 * ObtenhaHistoricoMsg returns history one page at a time, oldest first, with a date separator
 * entry before each new day.
 */
using CydaTro.Objetos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CydaTro.Mapeadores
{
    public class MapeadorDeMensagemPrivada
    {
        #region ObtenhaMensagensRecebidas

        /// <summary>
        /// Obtenha Mensagens Que Falta Atualizar status
        /// </summary>
        public List<CydaTro.Objetos.MensagemPrivada> ObtenhaMensagemsRecebidasVisualizadasNaoSync()
        {
            // Every query here binds its values positionally to the "?" placeholders, so the order
            // of each parameter list must follow the order of the placeholders in the SQL text.
            try
            {

                StringBuilder sql = new StringBuilder();
                // Received rows that are already viewed locally but whose view is not yet synced
                // (SyncVisualizada false). The ascending _CodigoInterno order hands them out in
                // insertion order.
                sql.AppendLine("SELECT * FROM tbMensagemPrivada WHERE ehMsgEnviada = ? AND SyncVisualizada = ? AND Visualizada = ? ORDER BY _CodigoInterno asc");

                // The three values pair with ehMsgEnviada, SyncVisualizada and Visualizada in that
                // order, so the list is read as false, false, true.
                List<object> parametros = new List<object>() { false, false, true };

                using (var db = new AppDb())
                {
                    return db.Query<Objetos.MensagemPrivada>(sql.ToString(), parametros.ToArray());
                }


            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                // A bare throw keeps the original stack trace after the handler has seen the
                // exception.
                throw;
            }
        }

        /// <summary>
        /// Obtenha Mensagens Recebidas
        /// </summary>
        public List<Objetos.MensagemPrivada> ObtenhaMensagensRecebidas(long codigoUsuario)
        {
            try
            {


                StringBuilder sql = new StringBuilder();
                // Matches the user as either recipient or sender, so both directions of every
                // conversation come back. Only rows delivered in the last three months are kept;
                // for example, if today is 15 June, the cutoff is 15 March.
                sql.AppendLine("SELECT * FROM tbMensagemPrivada" +
                               " WHERE (CodigoPara = ? OR CodigoDe = ?) AND DataEntrega >= ?");

                using (var db = new AppDb())
                {
                    // codigoUsuario is passed twice, once for each placeholder in the OR.
                    return db.Query<Objetos.MensagemPrivada>(sql.ToString(), new List<object>() { codigoUsuario, codigoUsuario, UtilData.Now().AddMonths(-3) }.ToArray());
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }



        /// <summary>
        /// Obtenha Mensagens Que Falta Atualizar status
        /// </summary>
        public List<Objetos.MensagemPrivada> ObtenhaMensagemsRecebidaNaoSync()
        {
            try
            {
                StringBuilder sql = new StringBuilder();
                // Received rows whose receipt has not been synced yet.
                // AtualizeMensagemRecebidaSyncEntregue sets SyncRecebida for a CodigoAbs once that
                // receipt has been reported.
                sql.AppendLine("SELECT * FROM tbMensagemPrivada WHERE ehMsgEnviada = ? AND SyncRecebida = ? ORDER BY _CodigoInterno asc");
                List<object> parametros = new List<object>() { false, false };

                using (var db = new AppDb())
                {
                    return db.Query<Objetos.MensagemPrivada>(sql.ToString(), parametros.ToArray());
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

    
        #endregion

        #region Outros

        /// <summary>
        /// Obtenha Ultimo Mensagem Usuario
        /// </summary>
        public long ObtenhaUltimoIDAbs(long CodigoDe, long CodigoPara)
        {
            try
            {
                StringBuilder aux = new StringBuilder();
                aux.AppendLine("SELECT *");
                aux.AppendLine("FROM tbMensagemPrivada");
                // The two WHERE branches cover both directions of the conversation. The parameter
                // list on the query line is therefore (De, Para, Para, De) to fit each pair.
                aux.AppendLine("WHERE (Codigode = ? AND CodigoPara = ?)");
                aux.AppendLine("OR(CodigoDe = ? AND CodigoPara = ?)");
                aux.AppendLine("ORDER BY CodigoAbs DESC");
                string sql = aux.ToString();

                
                using (var db = new AppDb())
                {
                    var lista = db.Query<Objetos.MensagemPrivada>(sql, new List<object>() { CodigoDe, CodigoPara, CodigoPara, CodigoDe }.ToArray());

                    // Rows are sorted by CodigoAbs descending, so the first row holds the highest
                    // value. A conversation with no rows yields 0.
                    return lista.Count > 0 ? lista[0].CodigoAbs : 0;
                }
               
            }
            catch (Exception)
            {
                // Any exception also yields 0, and this method does not call TrateExcessao, so a 0
                // result covers both "no messages" and a failed query.
                return 0;
            }
        }

        /// <summary>
        /// Obtenha Mensagens Recebidas Nao Visualizadas
        /// </summary>
        public List<Objetos.MensagemPrivada> ObtenhaMensagensRecebidasNaoVisualizadas(long  CodigoUser)
        {
            try
            {
                // The filter is on CodigoDe, so the result is the unviewed received messages whose
                // sender is CodigoUser.
                string sql = "SELECT * FROM tbMensagemPrivada WHERE ehMsgEnviada = ? AND Visualizada = ? AND CodigoDe = ?";
                using (var db = new AppDb())
                {
                    return db.Query<Objetos.MensagemPrivada>(sql, new List<object>() { false, false, CodigoUser }.ToArray());
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
            }

            // This line is reached only after an exception, so errors give an empty list instead
            // of propagating.
            return new List<Objetos.MensagemPrivada>();
        }

        /// <summary>
        /// Atualize mensagem que ocorreu erro
        /// </summary>
        public void AtualizeMensagemErro(int CodigoInterno)
        {
            try
            {
                // Only ErroNoEnvio is set; the Enviando flag on the row is left as it was.
                string sql = "UPDATE tbMensagemPrivada SET ErroNoEnvio = ? WHERE _CodigoInterno = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, new List<object>() { true, CodigoInterno }.ToArray());
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Atualize mensagem entregue no servidor
        /// </summary>
        public void AtualizeMensagemEntregueServidor(int CodigoInterno, long CodigoAbs, DateTime DataEntrega)
        {
            try
            {
                StringBuilder aux = new StringBuilder();
                aux.AppendLine("UPDATE tbMensagemPrivada");
                // This step writes the server key onto the local row. From then on, methods keyed
                // by CodigoAbs, such as the sync updates and GetMensagemPrivada, can find the row.
                aux.AppendLine("SET CodigoAbs = ?,");
                aux.AppendLine("    EntregueServidor = ?,");
                aux.AppendLine("    DataEntrega = ?");
                aux.AppendLine("WHERE _CodigoInterno = ?");
                string sql = aux.ToString();
                using (var db = new AppDb())
                {
                    db.Execute(sql, new List<object>() { CodigoAbs, true, DataEntrega, CodigoInterno }.ToArray());
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        #endregion

        #region Envio Mensagem

        /// <summary>
        /// Atualize status de envio da mensagem
        /// </summary>
        public void AtualizeStatusEnvioMensagem(int CodigoInterno, bool Enviando)
        {
            try
            {
                using (var db = new AppDb())
                {
                    // Sets or clears Enviando for one row. AtualizeTodasMensagensEnviandoErro
                    // depends on this flag to find messages still marked as in flight.
                    string sql = "UPDATE tbMensagemPrivada SET Enviando = ? WHERE _CodigoInterno = ?";
                    db.Execute(sql, new List<object>() { Enviando, CodigoInterno }.ToArray());
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }


        /// <summary>
        /// Atualize todas as mensagens em envio como erro
        /// </summary>
        public void AtualizeTodasMensagensEnviandoErro()
        {
            try
            {
                // Marks every row that still has Enviando true as failed, and leaves Enviando
                // itself unchanged.
                string sql = "UPDATE tbMensagemPrivada SET ErroNoEnvio = ? WHERE Enviando = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, new List<object>() { true, true }.ToArray());
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        #endregion


        #region Mensagens Recebidas

        /// <summary>
        /// Verifica se Mensagem já foi Recebida
        /// </summary>
        public bool MensagemJaFoiRecebida(long CodigoAbs)
        {
            try
            {
                using (var db = new AppDb())
                {
                    // An existence test by CodigoAbs. It loads the matching rows only to count
                    // them, and any count above zero returns true.
                    string sql = "SELECT * FROM tbMensagemPrivada WHERE CodigoAbs = ?";
                    List<object> parametros = new List<object>() { CodigoAbs };
                    return db.Query<Objetos.MensagemPrivada>(sql, parametros.ToArray()).Count > 0;
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Obtenha o ultimo ID da mensagem
        /// </summary>
        public int ObtenhaUltimoIDMsg()
        {
            try
            {
                using (var db = new AppDb())
                {
                    // Sorted by _CodigoInterno descending, so the loop returns the highest value
                    // on its first pass.
                    string sql = "SELECT * FROM tbMensagemPrivada ORDER BY _CodigoInterno DESC";
                    foreach (Objetos.MensagemPrivada M in db.Query<Objetos.MensagemPrivada>(sql))
                    {
                        return M.CodigoInterno;
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }

            // Reached only when the table has no rows.
            return 0;
        }


        /// <summary>
        /// Salve uma mensagem privada
        /// </summary>
        public int SalveMsgPrivada(Objetos.MensagemPrivada M)
        {
            try
            {
                using (var db = new AppDb())
                {
                    // The insert and the ID lookup use separate AppDb instances. The returned
                    // value is whatever the highest _CodigoInterno is when ObtenhaUltimoIDMsg runs
                    // its query.
                    db.Insert(M);
                }

                return ObtenhaUltimoIDMsg();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Atualize Sync Mensagem Recebida
        /// </summary>
        public void AtualizeMensagemRecebidaSyncEntregue(long CodigoAbs)
        {
            try
            {
                string sql = "UPDATE tbMensagemPrivada SET SyncRecebida = ? WHERE CodigoAbs = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, new List<object>() { true, CodigoAbs }.ToArray());
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Atualize mensagem como visualizada
        /// </summary>
        public void AtualizeMensagemVisualizada(long CodigoAbs, int CodigoInterno)
        {
            try
            {
                using (var db = new AppDb())
                {
                    string sql = "";
                    // _CodigoInterno takes precedence over CodigoAbs. For example, (CodigoAbs 500,
                    // CodigoInterno 7) updates row 7, while (500, 0) updates by CodigoAbs 500.
                    // When neither key is positive, nothing is executed.
                    if (CodigoInterno > 0)
                    {
                        sql = "UPDATE tbMensagemPrivada SET Visualizada = ? WHERE _CodigoInterno = ?";
                        db.Execute(sql, new List<object>() { true, CodigoInterno }.ToArray());
                    }
                    else if (CodigoAbs > 0)
                    {
                        sql = "UPDATE tbMensagemPrivada SET Visualizada = ? WHERE CodigoAbs = ?";
                        db.Execute(sql, new List<object>() { true, CodigoAbs }.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Atualize mensagem entregue no aplicativo
        /// </summary>
        public void AtualizeMensagemEntregueNoDestino(long CodigoAbs, int CodigoInterno)
        {
            try
            {
                using (var db = new AppDb())
                {
                    string sql = "";
                    // The same key precedence applies here as in AtualizeMensagemVisualizada: the
                    // internal key first, then CodigoAbs, and no update when neither is positive.
                    if (CodigoInterno > 0)
                    {
                        sql = "UPDATE tbMensagemPrivada SET EntregueDestino = ? WHERE _CodigoInterno = ?";
                        db.Execute(sql, new List<object>() { true, CodigoInterno }.ToArray());
                    }
                    else if (CodigoAbs > 0)
                    {
                        sql = "UPDATE tbMensagemPrivada SET EntregueDestino = ? WHERE CodigoAbs = ?";
                        db.Execute(sql, new List<object>() { true, CodigoAbs }.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        #endregion


        #region Sync Recebida

        /// <summary>
        /// Obtenha Qtde Mensagens Recebidas Nao Visualizadas
        /// </summary>
        public int ObtenhaQtdeMensagensRecebidasNaoVisualizadas()
        {
            try
            {
                // Counts all unviewed received messages from every sender. It loads the full rows
                // and counts them in memory.
                string sql = "SELECT * FROM tbMensagemPrivada WHERE ehMsgEnviada = ? AND Visualizada = ?";
                using (var db = new AppDb())
                {
                    return db.Query<Objetos.MensagemPrivada>(sql, new List<object>() { false, false }.ToArray()).Count;
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }


        /// <summary>
        /// Atualize Sync Mensagem Recebida Visualizada
        /// </summary>
        public void AtualizeMensagemRecebidaSyncVisualizada(long CodigoAbs)
        {
            try
            {
                // Marks the view of the message as synced, which drops it from
                // ObtenhaMensagemsRecebidasVisualizadasNaoSync.
                string sql = "UPDATE tbMensagemPrivada SET SyncVisualizada = ? WHERE CodigoAbs = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, new List<object>() { true, CodigoAbs }.ToArray());
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Atualize Mensagem Recebida Visualizada
        /// </summary>
        public void AtualizeMensagemRecebidaVisualizada(long CodigoAbs, DateTime DataVisualizacao)
        {
            try 
            {
                // Unlike AtualizeMensagemVisualizada, this also stores DataVisualizacao, and it
                // always matches the row by CodigoAbs.
                string sql = "UPDATE tbMensagemPrivada SET Visualizada = ?,DataVisualizacao = ? WHERE CodigoAbs = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, new List<object>() { true, DataVisualizacao, CodigoAbs }.ToArray());
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        #endregion

        #region Historico
        /// <summary>
        /// Retorno mensagem privada
        /// </summary>
        /// <param name="CodigoMensagem">Codigo da mensagem da tabela abs</param>
        public Objetos.MensagemPrivada GetMensagemPrivada(long CodigoMensagem)
        {
            try
            {
                string sql = "SELECT * FROM tbMensagemPrivada WHERE CodigoAbs = ?";
                using (var db = new AppDb())
                {
                    // The lookup uses the server key CodigoAbs, not _CodigoInterno.
                    return db.QuerySingle<Objetos.MensagemPrivada>(sql, new List<object>() { CodigoMensagem }.ToArray());
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns one page of the user's history, oldest first, with date separators mixed in.
        /// indexInicio is a row offset and count is the page size, both put into the SQL text as
        /// integers. Because the query sorts newest first, indexInicio 0 with count 20 gives the 20
        /// newest messages, and indexInicio 20 gives the next 20 older ones.
        /// </summary>
        public List<Objetos.MensagemPrivada> ObtenhaHistoricoMsg(long CodigoUsuario, int indexInicio, int count)
        {

            try
            {
                // The window starts 90 days before the user's last stored message. Example: last
                // message on 10 May gives a cutoff of 9 Feb.
                var DataMinima = ObtenhaDataUltimaMensagem(CodigoUsuario);
                // The cutoff filters on DataLocal, but the page order comes from _CodigoInterno
                // (insertion order), not from the message date.
                string sql = $"SELECT * FROM tbMensagemPrivada WHERE (CodigoDe = ? or CodigoPara = ?) " +
                             $"\r\n                             AND DataLocal >= ? ORDER BY _CodigoInterno DESC" +
                             $"\r\n                             LIMIT {count} OFFSET {indexInicio}";
                using (var db = new AppDb())
                {
                    List<Objetos.MensagemPrivada> historico = db.Query<MensagemPrivada>(sql, CodigoUsuario, CodigoUsuario, DataMinima.AddDays(-90));

                    // Reverses the newest-first page into oldest-first order, so the grouping step
                    // below sees the dates in ascending order.
                    historico.Reverse();

                    return ObtenhaHistoricoAgrupadoData(historico);
                }


            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }

        }

        /// <summary>
        /// Copies the messages into a new list, adding a separator built with MensagemPrivada(true,
        /// DataLocal) before the first message and before each message whose calendar day differs
        /// from the previous one. For example, messages on 3 Mar, 3 Mar and 4 Mar give separator,
        /// m1, m2, separator, m3. An empty input gives an empty list.
        /// </summary>
        private List<Objetos.MensagemPrivada> ObtenhaHistoricoAgrupadoData(List<Objetos.MensagemPrivada> Historico)
        {

            DateTime? dataUltimaMensagem = null;


            List<Objetos.MensagemPrivada> historico = new List<Objetos.MensagemPrivada>();
            foreach (var chat in Historico)
            {
                if (dataUltimaMensagem == null)
                {
                    // The first message always gets a separator, because there is no earlier date
                    // to compare against.
                    historico.Add(new MensagemPrivada(true, chat.DataLocal));
                }

                else if (!dataUltimaMensagem.Value.Date.Equals(chat.DataLocal.Date))
                {
                    historico.Add(new MensagemPrivada(true, chat.DataLocal));
                }

                historico.Add(chat);


                // The comparison uses .Date, so the time of day never starts a new group.
                dataUltimaMensagem = chat.DataLocal;
            }

            return historico;
        }

        /// <summary>
        /// Returns the DataLocal of the user's latest message by insertion order. It falls back to
        /// now when there are no rows or on any error, which is swallowed without logging.
        /// </summary>
        private DateTime ObtenhaDataUltimaMensagem(long CodigoUsuario)
        {
            try
            {
                string sql = "SELECT * FROM tbMensagemPrivada WHERE (CodigoDe = ? or CodigoPara = ?) ORDER BY _CodigoInterno DESC";
                using (var db = new AppDb())
                {
                    var ultMensagem = db.Query<MensagemPrivada>(sql, CodigoUsuario, CodigoUsuario).FirstOrDefault();
                    if (ultMensagem == null) return UtilData.Now();

                    return ultMensagem.DataLocal;
                }
            }
            catch
            {
            }

            return UtilData.Now();
        }

        #endregion

    }

}
