using CydaTro.Objetos;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CydaTro.Mapeadores
{
    /// <summary>
    /// All methods open their own short-lived AppDb connection. Almost all log through
    /// UtilExcessao.TrateExcessao and then rethrow with "throw;", which keeps the original stack
    /// trace. The exceptions are ObtenhaUltimoIDAbs, ObtenhaDataUltimaMsg, ObtenhaUltimoID and
    /// AtualizeSyncStatusMsg, which swallow errors and return a fallback.
    /// </summary>
    public class MapeadorDeMensagemGrupo
    {
        /// <summary>
        /// Retorna lista de StatusMsgGrp que ainda não foi enviado ao servidor
        /// Fica armazenado na tabela tbStatusMsgGrp da database local
        /// </summary>
        public List<StatusMsgGrp> ObtenhaStatusMsgGrupoNaoSync()
        {
            try
            {
                using (var conn = new AppDb())
                {
                    string sql = "SELECT * FROM tbStatusMsgGrp WHERE Sync = ? ORDER BY Codigo ASC";
                    // Rows come back oldest first by Codigo, so statuses reach the server in the
                    // order they were recorded.
                    return conn.Query<StatusMsgGrp>(sql, false);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Retorna uma lista de mensagens que ainda falta serem enviadas ao servidor, que indicará que 
        /// o usuario visualizou a(s) mesma(s).
        /// A lista é composta por mensagens que não foram enviadas pelo proprio usuario, e que já foram
        /// visualizadas.
        /// NOTAS!! As mensagens visualizadas não são excluídas, ficam agurdando Sync
        /// </summary>
        public List<MensagemGrupo> ObtenhaMensagensVisualizadasNaoSync()
        {
            try
            {
                using (var conn = new AppDb())
                {
                    //mensagens que já foram visualizadas, e não foram reportadas ao servidor
                    //Ordenadas por indice crescente
                    StringBuilder Sql = new StringBuilder();
                    Sql.AppendLine("SELECT * FROM tbMensagemGrupo");
                    Sql.AppendLine("WHERE ehMsgEnviada = ?");
                    Sql.AppendLine("AND Visualizada = ?");
                    Sql.AppendLine("AND SyncVisualizada = ?");
                    Sql.AppendLine("ORDER BY _CodigoInterno ASC");
                    // The three arguments bind positionally to the placeholders: ehMsgEnviada
                    // false, Visualizada true, SyncVisualizada false. Reordering the WHERE clauses
                    // without reordering these values changes the result.
                    return conn.Query<MensagemGrupo>(Sql.ToString(), false, true, false);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Retornas mensagens de grupo que ainda falta serem atualizadas para o servidor com status de recebida
        /// </summary>
        public List<MensagemGrupo> ObtenhaMensagensGrupoRecebidasNaoSync()
        {
            try
            {
                using (var conn = new AppDb())
                {
                    //Mensagens Recebidas do outro grupo de pessoa, e que não foram sincronizadas 
                    string sql = "SELECT * FROM tbMensagemGrupo WHERE ehMsgEnviada = ? AND SyncRecebida = ? ORDER BY _CodigoInterno ASC";
                    using (var connx = new AppDb())
                    {
                        // The arguments bind as ehMsgEnviada false and SyncRecebida false, so only
                        // messages from other members that have not had receipt synced are
                        // returned.
                        return conn.Query<MensagemGrupo>(sql, false, false);
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Retorna o último id do banco de dados. 
        /// </summary>
        public long ObtenhaUltimoIDAbs(long CodigoGrupo)
        {
            try
            {
                // Rows are sorted by CodigoAbs descending, so the first row holds the highest
                // CodigoAbs for the group.
                string sql = "SELECT * FROM tbMensagemGrupo WHERE CodigoGrupo = ? ORDER BY CodigoAbs DESC";
                using (var conn = new AppDb())
                {
                    List<MensagemGrupo> Lista = conn.Query<MensagemGrupo>(sql, CodigoGrupo);
                    // A group with no messages yields 0.
                    return Lista.Count > 0 ? Lista[0].CodigoAbs : 0;
                }            
            }
            catch(Exception ex)
            {
                // Any failure also yields 0, so callers cannot tell an error from an empty group.
                return 0;
            }            
        }

        /// <summary>
        /// Obtenha data da ultima mensagem de um determinado grupo
        /// </summary>       
        private DateTime ObtenhaDataUltimaMsg(long CodigoGrupo)
        {
            try
            {
                // The sort is descending by _CodigoInterno, so Lista[0] is the message with the
                // highest internal code in the group.
                string Sql = "SELECT * FROM tbMensagemGrupo WHERE CodigoGrupo = ? ORDER BY _CodigoInterno DESC";
                using (var conn = new AppDb())
                {
                    List<MensagemGrupo> Lista = conn.Query<MensagemGrupo>(Sql, CodigoGrupo);
                    // For an empty group, Lista[0] throws. The empty catch below absorbs that, and
                    // the method falls through to the current time.
                    return Lista[0].DataLocal;
                }
            }
            catch { }
            // This is the fallback for an empty group or any query error. With it, the history
            // window below becomes the last 90 days counted from now.
            return UtilData.Now();
        }

        /// <summary>
        /// Divide a lista de mensagens por data
        /// </summary>
        public List<MensagemGrupo> AgrupeMensagemDivisoriaData(List<MensagemGrupo> Lista)
        {
            // The result holds the original messages plus one divider entry, built with the (true,
            // date) constructor, before each new calendar day. Input order is kept as given;
            // nothing is sorted here. An empty input returns an empty list.
            List<MensagemGrupo> Retorno = new List<MensagemGrupo>();
            DateTime? DataAnterior = null;
            foreach (MensagemGrupo Msg in Lista)
            {
                // The first message always gets a divider, even when it continues a day shown on
                // an earlier page.
                if (!DataAnterior.HasValue)
                {
                    //A PRIMEIRA Data da lista, cria o primeiro divexp.
                    Retorno.Add(new MensagemGrupo(true, Msg.DataLocal));
                }
                else
                {
                    //Senao, verifica se tem algum divider antes dela.
                    DateTime valor = (DateTime)DataAnterior;
                    // Only the Date part is compared, so times within the same day never split.
                    // For example, messages at 10:00 and 23:59 on one day followed by one at 00:01
                    // the next day produce two dividers in total: one at the start and one before
                    // the 00:01 message.
                    if (!valor.Date.Equals(Msg.DataLocal.Date))
                    {
                        Retorno.Add(new MensagemGrupo(true, Msg.DataLocal));
                    }
                }
                //adiciona o elemento na lista
                Retorno.Add(Msg);
                // The comparison is always against the message just added, not against the last
                // divider.
                DataAnterior = Msg.DataLocal;
            }
            return Retorno;
        }


        /// <summary>
        /// Retorna lista de mensagens do banco de dados, exclui expiradas
        /// </summary>
        /// <param name="CodigoGrupo">Codigo do Grupo que terá as mensagens filtradas </param>
        /// <param name="indexInicio">index Inicial de obtencao - paginacao</param>
        /// <param name="count">total de slots que serão preenchidos - paginaçã</param>
        public List<MensagemGrupo> ObtenhaHistoricoDeMensagem(long CodigoGrupo, int indexInicio, int count)
        {
            try
            {
                //hitórico de até 3 meses guardado na bd, nada alem disso.
                //OT-4521
                DateTime DataInicial = (ObtenhaDataUltimaMsg(CodigoGrupo)).AddDays(-90);

                // count and indexInicio are ints, so the interpolation can only insert numbers
                // into the SQL. With indexInicio = 40 and count = 20, rows 41 to 60 of the
                // filtered, ordered set are returned.
                string Sql = $@"SELECT * FROM tbMensagemGrupo WHERE CodigoGrupo = ? 
                             AND DataLocal >= ? ORDER BY _CodigoInterno ASC
                             LIMIT {count} OFFSET {indexInicio}";
                //Offset é a partir de onde vai começar, e Limit quantas vai retornar!

                using (var conn = new AppDb())
                {
                    // Dividers are computed per page. Every page therefore starts with a divider,
                    // even when its first message shares a date with the previous page's last
                    // message.
                    List<MensagemGrupo> Lista = conn.Query<MensagemGrupo>(Sql, CodigoGrupo, DataInicial);
                    //organize Msgs por Data
                    return AgrupeMensagemDivisoriaData(Lista);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Marca como enviada ao servidor, a flag de sincronização de mensagem visualziada
        /// </summary>
        public void AtualizeSyncMensagemVisualizada(long CodigoMsgAbs)
        {
            try
            {
                using (var conn = new AppDb())
                {
                    //Foi feito sincronismo por CodigoAbs e não interno, pois no mooveArq da mensagem virá o code abs da mensagem
                    //Sim, pois se a mensagem abs estiver nula, o primeiro passo é o mover arquivo enviar o CodigoAbs real, e então esta funcao será executada, esse é o pulo do gato!
                    string sql = "UPDATE tbMensagemGrupo SET SyncVisualizada = ? WHERE CodigoAbs = ?";
                    // The row is matched by CodigoAbs. If the row still has no CodigoAbs because
                    // AtualizeMensagemEntregueServidor has not run yet, no row is updated.
                    conn.Execute(sql, true, CodigoMsgAbs);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Marca mensagem como visualizada - lado esquerdo e direito da tela de mensagem
        /// </summary>
        public void AtualizeMensagemVisualizada(long CodigoMsgAbs, DateTime DataVisualizacao)
        {
            try
            {
                using (var conn = new AppDb())
                {
                    // Matched by CodigoAbs, so every row holding that code is marked viewed,
                    // together with its viewing date.
                    string sql = "UPDATE tbMensagemGrupo SET Visualizada = ?, DataVisualizacao = ? WHERE CodigoAbs = ?";
                    using (var Connx = new AppDb())
                    {
                        //update imediato para nao esperar o Reload do grupo para isso acontecer!
                        conn.Execute(sql, true, DataVisualizacao, CodigoMsgAbs);
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Obtem mensagens não visualziadas, filtra por data Local, Importante ser Data Local pois caso o celular esteja em Timezone diferente, 
        /// ao marcar mensagens como visualziadas, as menos recentes entrariam aqui, pois sua visualziacao
        /// é -3 horas de um celular em hora -6, por exemplo
        /// </summary>
        public List<MensagemGrupo> ObtenhaMsgGrupoNaoVisualizadas(long CodigoGrupo)
        {
            try
            {
                using (var conn = new AppDb())
                {
                    //Mensagens NÃO Enviadas por mim, e não-visualizadas
                    string strSql = "SELECT * FROM tbMensagemGrupo WHERE ehMsgEnviada = ? AND Visualizada = ? AND CodigoGrupo = ?";
                    // Only messages from other members (ehMsgEnviada false) that are still
                    // unviewed, within one group.
                    return conn.Query<MensagemGrupo>(strSql, false, false, CodigoGrupo);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Obtem a quantidade de mensagens não visualizadas pelo usuário atual
        /// </summary>
        public int ObtenhaQtdeMsgGrupoNaoVisualizadas()
        {
            try
            {
                using (var conn = new AppDb())
                {
                    //Mensagens NÃO Enviadas por mim, e não-visualizadas
                    string SQL = "SELECT * FROM tbMensagemGrupo WHERE ehMsgEnviada = ? AND Visualizada = ?";
                    // All rows are loaded and counted in memory rather than with COUNT, so cost
                    // grows with the number of unviewed messages.
                    List<MensagemGrupo> Lista = conn.Query<MensagemGrupo>(SQL, false, false);
                    return Lista.Count;
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Marca com erro de envio todas as mensagens que estão com status enviando, na lista do App fica bolinhazinha vermelha.
        /// </summary>
        public void AtualizeTodasMensagensEnviandoErro()
        {
            try
            {
                // Only ErroNoEnvio is set here. Enviando is left as it was, so these rows still
                // match "Enviando = true" afterwards.
                string Sql = "UPDATE tbMensagemGrupo SET ErroNoEnvio = ? WHERE Enviando = ?";
                using (var conn = new AppDb())
                {
                    conn.Execute(Sql, true, true);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Salva o status de que a mensagem foi visualizada na tabela tbStatusMsgGrp
        /// Se a msg for visualizada por todos usuarios, deve atualizar a mensagem como visualizadas!
        /// </summary>
        public bool SalveSTatusMsgVisualizadaGrupo(StatusMsgGrp St)
        {
            try
            {
                using (var conn = new AppDb())
                {
                    // The insert happens before the check, so the status just saved counts toward
                    // "viewed by all".
                    conn.Insert(St);
                }
                //retorna se a mensagem foi visualizada então true
                return MensagemFoiVisualizadaPorTodos(St.CodigoMensagem);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Obtem uma mensagem da bd de acordo com o codigo absoluto
        /// </summary>
        public MensagemGrupo ObtenhaMensagem(long CodigoMensagem)
        {
            try
            {
                using (var conn = new AppDb())
                {
                    string sql = "SELECT * FROM tbMensagemGrupo WHERE CodigoAbs = ?";
                    List<MensagemGrupo> Lista = conn.Query<MensagemGrupo>(sql, CodigoMensagem);
                    // If several rows share the CodigoAbs, the first one returned wins. No match
                    // falls through to null.
                    foreach (MensagemGrupo M in Lista)
                    {
                        return M;
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
            return null;
        }


        /// <summary>
        /// Obtem os status de mensagem visualizada ou entregue, dependendo do que passar, de acordo com um determinado código
        /// </summary>
        private List<StatusMsgGrp> ObtenhaStatusMsgEnvida(long CodigoMsgAbs, Enumeradores.StatusMsg Status)
        {
            try
            {
                using (var conn = new AppDb())
                {
                    string Sql = "SELECT * FROM tbStatusMsgGrp WHERE CodigoMensagem = ? AND Status = ?";
                    // The enum is passed as int because the Status column is compared as a number.
                    return conn.Query<StatusMsgGrp>(Sql, CodigoMsgAbs, (int)Status);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Verifica se a mensagem foi visualizada por todos
        /// </summary>
        private bool MensagemFoiVisualizadaPorTodos(long CodigoAbs)
        {
            try
            {
                // This starts as true and only ever turns false. A missing message skips the whole
                // block and returns false.
                bool Visualizada = true;
                MensagemGrupo Msg = ObtenhaMensagem(CodigoAbs);
                if (Msg != null)
                {
                    //users do grupo que já confirmaram o status de visualziacao.
                    List<StatusMsgGrp> StatusMsgGrp = ObtenhaStatusMsgEnvida(CodigoAbs, Enumeradores.StatusMsg.Visualizada);
                    // UsersEnvio is a ';'-separated list of user codes. Each piece goes through
                    // Convert.ToInt32, so a non-numeric piece throws, gets logged and is rethrown.
                    string[] UsuariosGrupo = Msg.UsersEnvio.Split(';');
                    foreach (string CodigoUser in UsuariosGrupo)
                    {
                        // Extra or duplicate status rows do not matter. Each listed user only
                        // needs at least one "Visualizada" status row.
                        StatusMsgGrp StatusDoUser = StatusMsgGrp.FirstOrDefault(x => x.CodigoUsuario == Convert.ToInt32(CodigoUser));
                        if (StatusDoUser == null)
                        {
                            // The loop keeps going after a miss, but the result cannot turn back
                            // to true.
                            Visualizada = false;
                        }
                    }
                    if (Visualizada)
                    {
                        //Atualiza mensagem como visualizada
                        using (var conn = new AppDb())
                        {
                            string Sql = "UPDATE tbMensagemGrupo SET Visualizada = ? WHERE CodigoAbs = ?";
                            // Visualizada is set for every row with this CodigoAbs once all listed
                            // users have confirmed.
                            conn.Execute(Sql, true, CodigoAbs);
                        }
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
            return false;
        }

        /// <summary>
        /// Atualiza a tabela para falar que o statusMsg foi enviado para o servidor!
        /// </summary>
        public void AtualizeSyncStatusMsg(long CodigoStatus)
        {
            try
            {
                using (var conn = new AppDb())
                {
                    string Sql = "UPDATE tbStatusMsgGrp SET Sync = ? WHERE Codigo = ?";
                    // Errors here are logged but not rethrown. On failure, Sync stays false, and
                    // the status is returned again by ObtenhaStatusMsgGrupoNaoSync.
                    conn.Execute(Sql, true, CodigoStatus);
                }
            }
            catch (Exception ex) { UtilExcessao.TrateExcessao(ex, false); }
        }

        /// <summary>
        /// Verifica se a mensagem foi entregue para todos que estão no grupo, e retorna true ou false
        /// </summary>
        private bool MensagemFoiEntregueParaTodos(long CodigoMsgAbs)
        {
            try
            {
                bool Entregue = true;
                //Obtem msg de acordo com o codigo abs dela
                MensagemGrupo Msg = ObtenhaMensagem(CodigoMsgAbs);
                if (Msg != null)
                {
                    // This mirrors MensagemFoiVisualizadaPorTodos, but checks the
                    // EntregueNoDestino status and sets EntregueDestino instead.
                    List<StatusMsgGrp> StatusMsgTaxaEnviada = ObtenhaStatusMsgEnvida(CodigoMsgAbs, Enumeradores.StatusMsg.EntregueNoDestino);
                    // The same ';'-separated user list applies. A non-numeric code throws inside
                    // the lambda below.
                    string[] UsuariosGrupo = Msg.UsersEnvio.Split(';');
                    foreach (string CodigoUser in UsuariosGrupo)
                    {
                        StatusMsgGrp StatusDoUser = StatusMsgTaxaEnviada.FirstOrDefault(x => x.CodigoUsuario == Convert.ToInt32(CodigoUser));
                        if (StatusDoUser == null)
                        {
                            Entregue = false;
                        }
                    }
                    if (Entregue)
                    {
                        //Finalmente atualiza mensagem como enviada para todos no grupo!
                        using (var conn = new AppDb())
                        {
                            string Sql = "UPDATE tbMensagemGrupo SET EntregueDestino = ? WHERE CodigoAbs = ?";
                            // This runs only when every listed user has at least one delivery
                            // status row.
                            conn.Execute(Sql, true, CodigoMsgAbs);
                        }
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
            return false;
        }

        /// <summary>
        /// Salva o status de que a mensagem foi entregue na tbStatusMsgGrp,
        /// Se a mensagem ao ser salva foi enviada para todos, deve atualizar a mensagem na tabela de mensagens, como entregues!
        /// </summary>
        public bool SalveStatusMsgEntregueGrupo(StatusMsgGrp St)
        {
            try
            {
                using (var conn = new AppDb())
                {
                    // The insert comes first, so the status just saved is included in the
                    // "delivered to all" check.
                    conn.Insert(St);
                }
                return MensagemFoiEntregueParaTodos(St.CodigoMensagem);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Verifica se a mensagem já existe na base de dados
        /// </summary>       
        public bool MensagemJaFoiRecebida(long CodigoAbs)
        {
            try
            {
                using (var conn = new AppDb())
                {
                    string sql = "SELECT * FROM tbMensagemGrupo WHERE CodigoAbs = ?";
                    List<MensagemGrupo> Lista = conn.Query<MensagemGrupo>(sql, CodigoAbs);
                    // A message counts as received if any row has this CodigoAbs, no matter which
                    // group it belongs to.
                    return Lista.Count > 0;

                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Obtem o último id
        /// </summary>
        public int ObtenhaUltimoID()
        {
            try
            {
                // The highest _CodigoInterno is taken across all groups, not per group.
                string strSql = "SELECT * FROM tbMensagemGrupo ORDER BY _CodigoInterno DESC";
                using (var conn = new AppDb())
                {
                    List<MensagemGrupo> Lista = conn.Query<MensagemGrupo>(strSql);
                    // On an empty table, Lista[0] throws, and the empty catch turns that into the
                    // return of 1 below. Any other error also yields 1.
                    return (Lista[0].CodigoInterno);
                }
            }
            catch { }
            return 1; // esse return só acontece se a tabela ainda tiver vazia, portanto deve ser atribuido como inciio Msg = 1
        }

        /// <summary>
        /// Salva a mensagem na bd local
        /// </summary>
        public int SalveMensagem(MensagemGrupo M)
        {
            try
            {
                using (var conn = new AppDb())
                {
                    conn.Insert(M);
                }
                // The new row's internal code is read back as the highest _CodigoInterno in the
                // table. This holds only if the insert just made produced the largest key.
                return ObtenhaUltimoID();
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Marca como sincronizado o recebimento da mensagem, com a data de entrega
        /// </summary>
        public void AtualizeSyncMensagemEntregue(long CodigoAbs, DateTime DataEntrega)
        {
            try
            {
                using (var conn = new AppDb())
                {
                    string sql = "UPDATE tbMensagemGrupo SET SyncRecebida = ?, DataEntrega = ? WHERE CodigoAbs = ?";
                    // The receipt sync flag and the delivery date are set together in one
                    // statement, keyed by CodigoAbs.
                    conn.Execute(sql, true, DataEntrega, CodigoAbs);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Obtem a quantidade de mensagens não visualizadas pelo usuário atual em um grupo
        /// </summary>
        public int ObtenhaQtdeMsgGrupoNaoVisualizadas(long CodigoGrupo)
        {
            try
            {
                using (var conn = new AppDb())
                {
                    //Mensagens NÃO Enviadas por mim, e não-visualizadas
                    string strSql = "SELECT * FROM tbMensagemGrupo WHERE ehMsgEnviada = ? AND Visualizada = ? AND CodigoGrupo = ?";
                    // Same filter as the group overload of ObtenhaMsgGrupoNaoVisualizadas, but
                    // only the count is returned.
                    List<MensagemGrupo> Lista = conn.Query<MensagemGrupo>(strSql, false, false, CodigoGrupo);
                    return Lista.Count;
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Atualiza a mensagem como enviando ou não.
        /// </summary>        
        public void AtualizeStatusEnvioMensagem(int CodigoInterno, bool Enviando)
        {
            try
            {
                using (var conn = new AppDb())
                {
                    string Sql = "UPDATE tbMensagemGrupo SET Enviando = ? WHERE _CodigoInterno = ?";
                    // The row is keyed by _CodigoInterno, since a message being sent may not have
                    // a CodigoAbs yet.
                    conn.Execute(Sql, Enviando, CodigoInterno);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }

        }

        /// <summary>
        /// Atualizar Grupo com a data da ultima mensagem
        /// </summary>       
        public void AtualizeDataUltimaMensagem(long CodigoGrupo, DateTime Data)
        {
            try
            {
                string Sql = "UPDATE tbGrupo SET DataUltimaMsg = ? WHERE Codigo = ?";
                using (var conn = new AppDb())
                {
                    // This writes to tbGrupo, not to the message table. Codigo there is the group
                    // code.
                    conn.Execute(Sql, Data, CodigoGrupo);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Atualiza a mensagem como enviada ao servidor, o codigo Abs está nulo na base aqui, quando ler o json esta lógica modificara o CodigoAbs e não o CodigoInterno.
        /// </summary>        
        public void AtualizeMensagemEntregueServidor(int CodigoInterno, long CodigoAbs)
        {
            try
            {
                StringBuilder Sql = new StringBuilder();
                Sql.AppendLine("UPDATE tbMensagemGrupo");
                // CodigoAbs is set here, keyed by the internal code. The updates keyed by
                // CodigoAbs, such as the viewed sync and delivery sync, can only match this row
                // after this step.
                Sql.AppendLine("SET CodigoAbs = ?,");
                Sql.AppendLine("    EntregueServidor = ?");
                Sql.AppendLine("WHERE _CodigoInterno = ?");

                using (var conn = new AppDb())
                {
                    // The argument order matches the placeholders: CodigoAbs, then
                    // EntregueServidor true, then _CodigoInterno.
                    conn.Execute(Sql.ToString(), CodigoAbs, true, CodigoInterno);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Atualiza a mensagem para informar na mensagem que a mensagem ocorreu com erro, nenhum usuario recebeu.
        /// </summary>      
        public void AtualizeErroEnvioMensagem(int CodigoInterno)
        {
            try
            {
                string Sql = "UPDATE tbMensagemGrupo SET ErroNoEnvio = ? WHERE _CodigoInterno = ?";
                using (var conn = new AppDb())
                {
                    // Only ErroNoEnvio is set. Enviando is not changed here.
                    conn.Execute(Sql, true, CodigoInterno);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }

        }

        /// <summary>
        /// Busca lista de usuarios que pertencem a um determinado grupo
        /// </summary>       
        public List<Usuario> ObtenhaUsersDoGrupo(long CodigoGrupo)
        {
            try
            {
                StringBuilder Sql = new StringBuilder();
                Sql.AppendLine("SELECT * FROM tbUsuario");
                Sql.AppendLine("WHERE Codigo in (");
                Sql.AppendLine("                 SELECT CodigoUsuario");
                Sql.AppendLine("                 FROM  tbUsuarioGrupo");
                Sql.AppendLine("                 WHERE CodigoGrupo = ?");
                // Only memberships with Inativo false count, so users who have left the group are
                // excluded. The IN subquery also removes duplicate memberships.
                Sql.AppendLine("                 AND Inativo = ?)");

                using (var conn = new AppDb())
                {
                    return conn.Query<Usuario>(Sql.ToString(), CodigoGrupo, false);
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
