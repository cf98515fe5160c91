/*
 * Reads and writes the local SQLite tables behind checklists: checklists (tbChecklist), their
 * question links (tbPerguntaDoCheckList), questions (tbPergunta), answer items (tbItemResposta)
 * and the answers given in tasks (tbResposta). Most saves replace rows by deleting on the key and
 * inserting again. The list saves SalvePerguntas and SalveCheckList wrap this in one transaction,
 * and the checklist save also flags linked tasks as pending through the task service. Answer rows
 * are found by task, question and item Id, often with the checklist, and photo answers are told
 * apart further by SequencialFoto or DescricaoResposta. Sending to the server is tracked in the
 * Sync, Enviando and DataExpiracaoEnviando columns, which the flag updates set and
 * ObtenhaRespostasNaoEnviadasServer reads. Most methods pass errors to UtilExcessao.TrateExcessao
 * and rethrow them.
 */
using System;
using System.Collections.Generic;
using CydaTro.Objetos;
using CydaTro.Servicos;
using SQLite;
using System.Text;
using System.Linq;
using static Enumeradores;

namespace CydaTro.Mapeadores
{
    /// <summary>
    /// Holds no fields. Each public method opens and disposes its own AppDb, so separate calls
    /// never share a connection or transaction, and a caller combining several calls gets no
    /// rollback across them.
    /// </summary>
    public class MapeadorDeChecklist
    {
        #region Perguntas

        /// <summary>
        /// Salva uma lista de perguntas e uma lista de item de respostas 
        /// </summary>
        /// <param name="Perguntas"></param>
        public void SalvePerguntas(List<Pergunta> Perguntas, List<ItemResposta> ItensResposta)
        {
            // One connection serves the whole save, so every delete and insert below runs inside
            // the single transaction begun next. On any exception the transaction is rolled back,
            // the error goes to UtilExcessao.TrateExcessao and is rethrown, and the tables are
            // left as they were before the call.
            using (AppDb bd = new AppDb())
            {
                try
                {
                    bd.BeginTransaction();

                    // Either list may be null; a null list is skipped, so a call can save only
                    // questions or only items.
                    if (Perguntas != null)
                    {
                        // Each question is replaced rather than updated: its row and all of its
                        // stored answer items are deleted before the new row is inserted. Because
                        // the items are deleted here, before the loop below inserts ItensResposta,
                        // the items of a listed question end up exactly as given. Items belonging
                        // to a question not in Perguntas are added next to whatever is already
                        // stored for it.
                        foreach (Pergunta P in Perguntas)
                        {
                            string SQL = "DELETE FROM tbPergunta WHERE Codigo = ?";
                            string SQL2 = "DELETE FROM tbItemResposta WHERE CodigoPergunta = ?";

                            bd.Execute(SQL, P.Codigo);
                            bd.Execute(SQL2, P.Codigo);

                            bd.Insert(P);
                        }
                    }

                    if (ItensResposta != null)
                    {
                        foreach (ItemResposta IR in ItensResposta)
                        {
                            bd.Insert(IR);
                        }
                    }

                    bd.CommitTransaction();
                }
                catch (Exception e)
                {
                    bd.RollbackTransaction();
                    UtilExcessao.TrateExcessao(e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Replaces every stored answer item of codigoPergunta with itensResposta. No transaction
        /// is begun, so each delete and insert stands on its own. Items are inserted as given, and
        /// their own CodigoPergunta is not compared with codigoPergunta. A null itensResposta
        /// throws inside the try after the delete has already run.
        /// </summary>
        public void SalveItensPergunta(long codigoPergunta, List<ItemResposta> itensResposta)
        {
            using (AppDb bd = new AppDb())
            {
                try
                {
                    string sql2 = "DELETE FROM tbItemResposta WHERE CodigoPergunta = ?";

                    bd.Execute(sql2, codigoPergunta);

                    foreach (ItemResposta IR in itensResposta)
                    {
                        bd.Insert(IR);
                    }
                }
                catch (Exception e)
                {
                    UtilExcessao.TrateExcessao(e);
                    throw;
                }
            }
        }

        #endregion

        #region CheckList

        /// <summary>
        /// Salva uma lista de CheckList e suas respectivas perguntas
        /// </summary>
        /// <param name="CheckLists"></param>
        public void SalveCheckList(List<Objetos.Checklist> CheckLists, Dictionary<long, List<PerguntaDoChecklist>> PerguntasDosCheckLists)
        {
            // All checklists are saved through the private overload on this one connection and
            // transaction, so a failure in any of them rolls back every checklist in the call.
            using (AppDb bd = new AppDb())
            {
                try
                {
                    bd.BeginTransaction();

                    foreach (Objetos.Checklist C in CheckLists)
                    {
                        List<PerguntaDoChecklist> PerguntasRelacionadas;
                        // PerguntasDosCheckLists is keyed by checklist Codigo. A checklist with no
                        // entry is skipped completely: it is neither deleted nor inserted. An
                        // entry holding an empty list still replaces the checklist row and removes
                        // all of its question links.
                        if (PerguntasDosCheckLists.TryGetValue(C.Codigo, out PerguntasRelacionadas))
                        {
                            MapeadorDeChecklist.SalveCheckList(C, PerguntasRelacionadas, bd);
                        }
                    }

                    bd.CommitTransaction();
                }
                catch (Exception e)
                {
                    bd.RollbackTransaction();
                    UtilExcessao.TrateExcessao(e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Saves one checklist together with full question and item data on a connection of its
        /// own. No transaction is begun here, so each statement in the private overload commits
        /// separately. Perguntas and ItemsResposta are passed through and may be null.
        /// </summary>
        public void SalveCheckList(Objetos.Checklist C, List<PerguntaDoChecklist> PerguntasRelacionadas, List<Pergunta> Perguntas, List<ItemResposta> ItemsResposta)
        {
            using (AppDb bd = new AppDb())
            {
                try
                {
                    MapeadorDeChecklist.SalveCheckList(C, PerguntasRelacionadas, bd, Perguntas, ItemsResposta);
                }
                catch (Exception e)
                {
                    UtilExcessao.TrateExcessao(e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Core save shared by both public overloads. It runs on the caller's AppDb and never
        /// begins, commits or rolls back a transaction itself. Order: replace the checklist row and
        /// all its question links; collect the tasks tied to answers of each linked question and
        /// flag them as pending; replace the given questions; then replace the answer items
        /// question by question.
        /// </summary>
        private static void SalveCheckList(Objetos.Checklist C, List<PerguntaDoChecklist> PerguntasRelacionadas, AppDb bd, List<Pergunta> Perguntas = null, List<ItemResposta> ItemsResposta = null)
        {
            string SQL = "DELETE FROM tbChecklist WHERE Codigo = ?";
            string SQL2 = "DELETE FROM tbPerguntaDoCheckList WHERE CodigoChecklist = ?";
            string SQL3 = "DELETE FROM tbPergunta WHERE Codigo = ?";
            string SQL4 = "DELETE FROM tbItemResposta WHERE CodigoPergunta = ?";

            // Deleting both by checklist code first makes the save a full replacement, so links of
            // questions dropped from PerguntasRelacionadas do not survive.
            bd.Execute(SQL, C.Codigo);
            bd.Execute(SQL2, C.Codigo);

            bd.Insert(C);

            // Codes of tasks whose answers belong to any linked question, kept without repeats so
            // that each task is updated once.
            var ListCodigoTarefas = new List<long>();

            foreach (PerguntaDoChecklist PRG in PerguntasRelacionadas)
            {
                bd.Insert(PRG);

                // The service returns Tarefa objects whose CodigoTarefa holds the task code taken
                // from the answers to this question. Example: questions 10 and 11 that both have
                // answers pointing at task 7 add 7 to the list only once.
                var tarefas = ServicoDeChecklist.ObtenhaServico().ObtenhaTarefaByResposta(PRG.CodigoPergunta);

                if(tarefas.Any())
                {
                    foreach (var tarefa in tarefas)
                    {
                        if (!ListCodigoTarefas.Exists(c => c == tarefa.CodigoTarefa))
                        {
                            ListCodigoTarefas.Add(tarefa.CodigoTarefa);
                        }
                    }
                }
            }

            // Runs only after every link is inserted. AtualizePendenciaTarefa is called with true
            // once for each collected task code.
            foreach (var codigoTarefa in ListCodigoTarefas)
            {
                ServicoDeTarefa.ObtenhaServico().AtualizePendenciaTarefa(true, codigoTarefa);
            }

            if (Perguntas != null)
            {
                // Each given question is deleted by Codigo and reinserted. Unlike SalvePerguntas,
                // its answer items are not deleted here; that happens below, and only for
                // questions that have items in ItemsResposta.
                foreach (Pergunta prg in Perguntas)
                {
                    bd.Execute(SQL3, prg.Codigo);
                    bd.Insert(prg);
                }
            }

            // Distinct question codes found in ItemsResposta. Example: items with CodigoPergunta
            // 5, 5 and 7 give [5, 7], so two deletes run and then all three items are inserted.
            List<long> CodigosPergunta2 = new List<long>();

            if (ItemsResposta != null)
            {
                foreach (ItemResposta eq in ItemsResposta)
                {
                    if (!CodigosPergunta2.Contains(eq.CodigoPergunta))
                    {
                        CodigosPergunta2.Add(eq.CodigoPergunta);
                    }
                }
            }

            // All deletes run before any insert. Deleting per item inside the insert loop would
            // remove items of the same question that had just been inserted.
            foreach (long CodigoPergunta in CodigosPergunta2)
            {
                bd.Execute(SQL4, CodigoPergunta);
            }

            if (ItemsResposta != null)
            {
                foreach (ItemResposta ir in ItemsResposta)
                {
                    bd.Insert(ir);
                }
            }
        }

        /// <summary>
        /// Clears Enviando on every row of tbResposta, since the update has no WHERE, and sets each
        /// DataExpiracaoEnviando to three minutes after UtilData.Now(). With Enviando false, every
        /// row that still has Sync false is returned again by ObtenhaRespostasNaoEnviadasServer.
        /// </summary>
        public void ResetFlagControles()
        {
            try
            {
                DateTime DataExpiracaoNova = UtilData.Now().AddMinutes(3);
                string SQL = "UPDATE tbResposta SET Enviando = ?, DataExpiracaoEnviando = ?";

                using (AppDb BD = new AppDb())
                {
                    BD.Execute(SQL, false, DataExpiracaoNova);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Obtém uma pergunta de acordo com o código da pergunta
        /// </summary>
        /// <param name="CodigoPergunta"></param>
        /// <returns></returns>
        public Pergunta ObtenhaPergunta(long CodigoPergunta)
        {
            // Queries tbPergunta by Codigo. The loop returns on the first row read, so with
            // duplicate codes only one question comes back, and with no rows the method returns
            // null.
            try
            {
                string SQL = "SELECT * FROM tbPergunta WHERE Codigo = ?";

                using (AppDb BD = new AppDb())
                {
                    List<Pergunta> Perguntas = BD.Query<Pergunta>(SQL, CodigoPergunta);

                    foreach (Pergunta preg in Perguntas)
                    {
                        return preg;
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Obtém um item resposta pelo seu Codigo
        /// </summary>
        /// <param name="CodigoItem"></param>
        /// <returns></returns>
        public ItemResposta ObtenhaItemResposta(int CodigoItem)
        {
            // Looks the item up by CodigoItem, not by question. The loop hands back the first row
            // read, and null comes back when no row has that code.
            try
            {
                string SQL = "SELECT * FROM tbItemResposta WHERE CodigoItem = ?";

                using (AppDb BD = new AppDb())
                {
                    List<ItemResposta> Items = BD.Query<ItemResposta>(SQL, CodigoItem);

                    foreach (ItemResposta item in Items)
                    {
                        return item;
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Obtém os códigos das tarefas das respostas de uma pergunta
        /// </summary>
        /// <param name="CodigoPergunta"></param>
        /// <returns></returns>
        public List<Tarefa> ObtenhaTarefaByResposta(long CodigoPergunta)
        {
            try
            {
                // Only CodigoTarefaAbs is selected, read into CodigoTarefa, so every other Tarefa
                // property keeps its default value.
                string SQL = "SELECT DISTINCT CodigoTarefaAbs AS CodigoTarefa from TbResposta where CodigoPergunta = ?";

                using (AppDb BD = new AppDb())
                {
                    return BD.Query<Tarefa>(SQL, CodigoPergunta);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Obtém a lista de perguntas pelo código do checklist
        /// </summary>
        /// <param name="CodigoChk"></param>
        /// <returns></returns>
        public List<Pergunta> ObtenhaPerguntasCheckList(long CodigoChk)
        {
            // Joins each question with its link row for the checklist. Ordem and Obrigatorio come
            // from tbPerguntaDoChecklist, so the same question can carry a different order and
            // required flag in each checklist. Columns left out of the SELECT keep their default
            // values on the returned objects.
            try
            {
                StringBuilder SQL = new StringBuilder();
                SQL.AppendLine("SELECT Codigo,Descricao,SubDescricao,TipoResposta,Periodicidade,QuestionarioEhPmoc,DadosGeograficosNaFoto, b.Ordem, b.Obrigatorio");
                SQL.AppendLine("FROM tbPergunta a,tbPerguntaDoChecklist b");
                SQL.AppendLine("WHERE b.CodigoPergunta = a.Codigo");
                SQL.AppendLine("AND b.CodigoChecklist = ?");
                // Sorts by the link's Ordem and then by Descricao, so questions that share an
                // Ordem value appear in alphabetical order.
                SQL.AppendLine("ORDER BY b.Ordem, Descricao ASC");

                using (AppDb BD = new AppDb())
                {
                    List<Pergunta> Perguntas = BD.Query<Pergunta>(SQL.ToString(), CodigoChk);

                    // CodigoCheckList is not a selected column, so it is filled in from the
                    // argument on every returned question.
                    Perguntas.ForEach(Pergunta => Pergunta.CodigoCheckList = CodigoChk);
                    return Perguntas;
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }


        /// <param name="resposta"></param>
        public void AtualizeRespostaExcluida(Resposta resposta)
        {

            // Writes resposta.Excluida onto the row that matches all five keys, including
            // SequencialFoto, so for a photo question only that one photo row changes.
            try
            {
                string sql = @"update tbResposta set Excluida = ?
                                where CodigoCheckList = ?
                                and CodigoPergunta = ?
                                and CodigoTarefaInterno = ?
                                and Id = ?
                                and SequencialFoto = ?";

                using (AppDb bd = new AppDb())
                {
                    bd.Execute(sql, resposta.Excluida, resposta.CodigoCheckList, resposta.CodigoPergunta, resposta.CodigoTarefaInterno,
                                    resposta.Id, resposta.SequencialFoto);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Retorna uma resposta da pergunta pelo código da tarefa, código da pergunta e id do item
        /// </summary>
        /// <param name="CodigoTarefaInterno"></param>
        /// <param name="CodigoPergunta"></param>
        /// <returns></returns>
        public Resposta ObtenhaResposta(int CodigoTarefaInterno, long CodigoPergunta, string IdItem)
        {
            // Looks up the answer for a question, task and item, leaving out rows flagged
            // Excluida. The checklist code is not part of the filter, and the result of
            // QuerySingle is returned as it is.
            try
            {
                StringBuilder SQL = new StringBuilder();
                SQL.AppendLine("SELECT * FROM tbResposta");
                SQL.AppendLine("WHERE CodigoPergunta = ?");
                SQL.AppendLine("AND CodigoTarefaInterno = ?");
                SQL.AppendLine("AND Id = ?");
                SQL.AppendLine("AND Excluida = ?");

                using (AppDb BD = new AppDb())
                {
                    return BD.QuerySingle<Resposta>(SQL.ToString(), CodigoPergunta, CodigoTarefaInterno, IdItem, false);
                }

            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        public Resposta ObtenhaRespostaUnica(int CodigoTarefaInterno, long CodigoPergunta, string url)
        {
            // Same lookup as the three-key ObtenhaResposta, except that the row is matched by
            // DescricaoResposta equal to url instead of by item Id. Rows flagged Excluida are left
            // out.
            try
            {
                StringBuilder SQL = new StringBuilder();
                SQL.AppendLine("SELECT * FROM tbResposta");
                SQL.AppendLine("WHERE CodigoPergunta = ?");
                SQL.AppendLine("AND CodigoTarefaInterno = ?");
                SQL.AppendLine("AND DescricaoResposta = ?");
                SQL.AppendLine("AND Excluida = ?");

                using (AppDb BD = new AppDb())
                {
                    return BD.QuerySingle<Resposta>(SQL.ToString(), CodigoPergunta, CodigoTarefaInterno, url, false);
                }

            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        public List<Resposta> ObtenhaFotosDaPergunta(int codigoTarefaInterno, long codigoCheckList, long codigoPergunta, string idItem)
        {
            try
            {
                // Returns the photo answers of one question, item, task and checklist. The photo
                // type is written into the SQL as the integer value of TipoResposta.Foto. AND
                // binds tighter than OR, so a row passes when either DescricaoResposta or PathFoto
                // is non-null and non-empty. Excluida is not filtered, so soft-deleted photos are
                // included. Rows come back in SequencialFoto order.
                string SQL = $@"select resp.*
                             from tbResposta resp, tbPergunta perg
                             where resp.CodigoPergunta = perg.Codigo
                                and perg.TipoResposta = {(int)TipoResposta.Foto}
                                and resp.CodigoTarefaInterno = ?
                                and resp.CodigoChecklist = ?
                                and resp.CodigoPergunta = ? 
                                and Id = ?
                                and (resp.DescricaoResposta IS NOT NULL AND resp.DescricaoResposta <> '' OR resp.PathFoto IS NOT NULL AND resp.PathFoto <> '')
                                order by resp.SequencialFoto asc";
                using (AppDb BD = new AppDb())
                {
                    return BD.Query<Resposta>(SQL, codigoTarefaInterno, codigoCheckList, codigoPergunta, idItem);
                }

            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        public Resposta ObtenhaFotoDaPergunta(int codigoTarefaInterno, long codigoCheckList, long codigoPergunta, string idItem, string descricaoResposta)
        {
            try
            {
                // A null, empty or whitespace descricaoResposta becomes an IS NULL test, so stored
                // rows whose description is an empty string do not match. Any other value is
                // compared by equality.
                string filtroDescricao = string.IsNullOrWhiteSpace(descricaoResposta) ? "and DescricaoResposta is null" : "and DescricaoResposta = ?";

                string SQL = $@"select resp.*
                             from tbResposta resp
                             inner join tbPergunta perg
                             on resp.CodigoPergunta = perg.Codigo
                             where perg.TipoResposta = {(int)TipoResposta.Foto}
                                   and resp.CodigoTarefaInterno = ?
                                   and resp.CodigoChecklist = ?
                                   and resp.CodigoPergunta = ? 
                                   and Id = ?
                                   {filtroDescricao}";
                using (AppDb BD = new AppDb())
                {
                    return BD.QuerySingle<Resposta>(SQL, codigoTarefaInterno, codigoCheckList, codigoPergunta, idItem, descricaoResposta);
                }

            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        public Resposta ObtenhaFotoDaPerguntaPath(int codigoTarefaInterno, long codigoCheckList, long codigoPergunta, string idItem, string pathFoto)
        {
            try
            {
                // Same query as ObtenhaFotoDaPergunta, but the photo row is chosen by its local
                // PathFoto instead of by its description.
                string filtroDescricao = "and PathFoto = ?";

                string SQL = $@"select resp.*
                             from tbResposta resp
                             inner join tbPergunta perg
                             on resp.CodigoPergunta = perg.Codigo
                             where perg.TipoResposta = {(int)TipoResposta.Foto}
                                   and resp.CodigoTarefaInterno = ?
                                   and resp.CodigoChecklist = ?
                                   and resp.CodigoPergunta = ? 
                                   and Id = ?
                                   {filtroDescricao}";
                using (AppDb BD = new AppDb())
                {
                    return BD.QuerySingle<Resposta>(SQL, codigoTarefaInterno, codigoCheckList, codigoPergunta, idItem, pathFoto);
                }

            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        public Resposta ObtenhaRespostaTexto(int CodigoTarefaInterno, long CodigoPergunta, string IdItem, string descricaoResposta)
        {
            try
            {
                // Matches question, task and item with Excluida false, the same filter as the
                // three-key ObtenhaResposta. The result of QuerySingle is returned unchanged.
                StringBuilder SQL = new StringBuilder();
                SQL.AppendLine("SELECT * FROM tbResposta");
                SQL.AppendLine("WHERE CodigoPergunta = ?");
                SQL.AppendLine("AND CodigoTarefaInterno = ?");
                SQL.AppendLine("AND Id = ?");
                SQL.AppendLine("AND Excluida = ?");

                using (AppDb BD = new AppDb())
                {
                    return BD.QuerySingle<Resposta>(SQL.ToString(), CodigoPergunta, CodigoTarefaInterno, IdItem, false);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        public List<Resposta> ObtenhaFotosDaPerguntaTeste(int codigoTarefaInterno, long codigoCheckList, long codigoPergunta)
        {
            try
            {
                // Like ObtenhaFotosDaPergunta, but without the item Id and without the non-empty
                // description or path test. Every photo row of the question in that task and
                // checklist is returned, soft-deleted ones included, ordered by SequencialFoto.
                string SQL = $@"select resp.*
                             from tbResposta resp, tbPergunta perg
                             where resp.CodigoPergunta = perg.Codigo
                                and perg.TipoResposta = {(int)TipoResposta.Foto}
                                and resp.CodigoTarefaInterno = ?
                                and resp.CodigoChecklist = ?
                                and resp.CodigoPergunta = ?
                                order by resp.SequencialFoto asc";
                using (AppDb BD = new AppDb())
                {
                    return BD.Query<Resposta>(SQL, codigoTarefaInterno, codigoCheckList, codigoPergunta);
                }

            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }


        public List<Resposta> ObtenhaResposta(int CodigoTarefaInterno)
        {
            try
            {
                // Returns every non-deleted answer of a task, across all checklists, questions and
                // items, ordered by the Id column descending. ResetSyncRespostasQuestionario
                // narrows this list further in memory.
                StringBuilder SQL = new StringBuilder();
                SQL.AppendLine("SELECT * FROM tbResposta");
                SQL.AppendLine("WHERE CodigoTarefaInterno = ?");
                SQL.AppendLine("AND Excluida = ?");
                SQL.AppendLine("ORDER BY ID DESC");

                using (AppDb BD = new AppDb())
                {
                    return BD.Query<Resposta>(SQL.ToString(), CodigoTarefaInterno, false);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        public List<Resposta> ObtenhaRespostasExluidasNaoExcluidas(int CodigoTarefaInterno)
        {
            try
            {
                // Binds false to Excluida, so it returns the rows of the task that are not flagged
                // as deleted, ordered by Id descending.
                StringBuilder SQL = new StringBuilder();
                SQL.AppendLine("SELECT * FROM tbResposta");
                SQL.AppendLine("WHERE CodigoTarefaInterno = ? AND Excluida = ?");
                SQL.AppendLine("ORDER BY ID DESC");

                using (AppDb BD = new AppDb())
                {
                    return BD.Query<Resposta>(SQL.ToString(), CodigoTarefaInterno, false);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        public List<Resposta> ObtenhaResposta(int CodigoTarefaInterno, long CodigoPergunta)
        {
            try
            {
                // Returns every row for the question and task with no Excluida filter, so
                // soft-deleted answers are included, as are answers from any item or checklist.
                StringBuilder SQL = new StringBuilder();
                SQL.AppendLine("SELECT * FROM tbResposta");
                SQL.AppendLine("WHERE CodigoPergunta = ?");
                SQL.AppendLine("AND CodigoTarefaInterno = ?");

                using (AppDb BD = new AppDb())
                {
                    return BD.Query<Resposta>(SQL.ToString(), CodigoPergunta, CodigoTarefaInterno);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        public List<Checklist> ObtenhaQuestionariosSugestao(string Descricao, bool ApenasEquipamentos)
        {
            try
            {
                // Parameters are collected in the same order as their placeholders are appended,
                // because positional ? markers bind by position. The Descricao value is added as a
                // single parameter, so the clause from UtilString.FiltroLike has to hold exactly
                // one placeholder for the binding to line up.
                var Parametros = new List<object>();
                StringBuilder SQL = new StringBuilder();
                SQL.AppendLine("SELECT * FROM tbChecklist");
                // WHERE 1=1 lets each optional filter start with AND, whichever filters are
                // present. With no filters, the query lists all checklists.
                SQL.AppendLine("WHERE 1=1");

                if (ApenasEquipamentos)
                {
                    SQL.AppendLine("AND VinculadoEquipamento = ?");
                    Parametros.Add(true);
                }

                if (!String.IsNullOrEmpty(Descricao))
                {
                    SQL.AppendLine(String.Format("AND {0}", UtilString.FiltroLike("Descricao", Descricao)));
                    Parametros.Add(Descricao);
                }

                // Highest Codigo first and at most 100 rows, so when there are many matches only
                // the 100 largest codes are returned.
                SQL.AppendLine("ORDER BY Codigo DESC");
                SQL.AppendLine("LIMIT 100");

                using (AppDb BD = new AppDb())
                {
                    return BD.Query<Checklist>(SQL.ToString(), Parametros.ToArray());
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        public List<Checklist> ObtenhaTodosQuestionariosCodigo()
        {
            try
            {
                // Reads every checklist row, with no filter and no ordering.
                StringBuilder SQL = new StringBuilder();
                SQL.AppendLine("SELECT * FROM tbChecklist");

                using (AppDb BD = new AppDb())
                {
                    return BD.Query<Checklist>(SQL.ToString());
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        public void AtualizeUrlFoto(Resposta resposta, string url)
        {
            // Answers to non-photo questions are left untouched. resposta.Pergunta must be set:
            // this check runs before the try, so a null Pergunta throws without passing through
            // UtilExcessao.
            if (resposta.Pergunta.TipoResposta != (int)TipoResposta.Foto)
            {
                return;
            }

            try
            {
                // Stores url as the DescricaoResposta of the single photo row identified by
                // checklist, question, task, item and SequencialFoto. From then on, methods that
                // key on DescricaoResposta, such as AtualizePathFoto, find this photo by the url.
                string SQL = @"UPDATE tbResposta SET DescricaoResposta = ?
                                WHERE CodigoCheckList = ?
                                AND CodigoPergunta = ?
                                AND CodigoTarefaInterno = ?
                                AND Id = ?
                                AND SequencialFoto = ?";

                using (AppDb BD = new AppDb())
                {
                    BD.Execute(SQL, url, resposta.CodigoCheckList, resposta.CodigoPergunta, resposta.CodigoTarefaInterno, resposta.Id, resposta.SequencialFoto);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Obtém os itens de resposta pelo código da pergunta
        /// </summary>
        /// <param name="CodigoPergunta"></param>
        /// <returns></returns>
        public List<ItemResposta> ObtenhaItensResposta(long CodigoPergunta)
        {
            try
            {
                // Returns every item of the question, unordered and unpaged. WHERE 1=1 only lets
                // the real condition start with AND.
                StringBuilder SQL = new StringBuilder();
                SQL.AppendLine("SELECT * FROM tbItemResposta");
                SQL.AppendLine("WHERE 1=1");
                SQL.AppendLine("AND CodigoPergunta = ?");

                using (AppDb BD = new AppDb())
                {
                    return BD.Query<ItemResposta>(SQL.ToString(), CodigoPergunta);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Obtém os itens de resposta pelo código da pergunta filtrando ou não pela descrição
        /// Paginação do item é recebida como parâmetros
        /// </summary>
        /// <param name="CodigoPergunta"></param>
        /// <returns></returns>
        public List<ItemResposta> ObtenhaItensResposta(long CodigoPergunta, string FiltroDescricao, int Paginacao)
        {
            try
            {
                var Parametros = new List<object>();
                StringBuilder SQL = new StringBuilder();
                SQL.AppendLine("SELECT * FROM tbItemResposta");
                SQL.AppendLine("WHERE 1=1");
                SQL.AppendLine("AND CodigoPergunta = ?");
                Parametros.Add(CodigoPergunta);

                if (!String.IsNullOrEmpty(FiltroDescricao))
                {
                    SQL.AppendLine(String.Format("AND {0}", UtilString.FiltroLike("Descricao", FiltroDescricao)));
                }

                SQL.AppendLine("ORDER BY Ordem");

                // Without a filter, results are paged 25 at a time: Paginacao is a zero-based page
                // number and the offset is Paginacao * 25. Example: Paginacao 2 gives LIMIT 50,25,
                // which is rows 51 to 75 in Ordem order. With a filter, only the first 10 matches
                // are returned and Paginacao is ignored.
                if (String.IsNullOrEmpty(FiltroDescricao))
                {
                    SQL.AppendLine(String.Format("LIMIT {0},{1}", Paginacao * 25, 25));
                }
                else
                {
                    SQL.AppendLine("LIMIT 10");
                }

                using (AppDb BD = new AppDb())
                {
                    return BD.Query<ItemResposta>(SQL.ToString(), Parametros.ToArray());
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Obtém um checklist de acordo com o código
        /// </summary>
        /// <param name="Codigo"></param>
        /// <returns></returns>
        public Objetos.Checklist ObtenhaChecklist(long Codigo)
        {
            try
            {
                string SQL = "SELECT * FROM tbChecklist WHERE Codigo = ?";

                using (AppDb BD = new AppDb())
                {
                    // Returns the first checklist row read for the code, or null when no row has
                    // it.
                    List<Objetos.Checklist> CheckLists = BD.Query<Objetos.Checklist>(SQL, Codigo);

                    foreach (Objetos.Checklist chk in CheckLists)
                    {
                        return chk;
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Returns true unless some question has a meaningful answer in R, and only the first
        /// answer found for each question is checked. For TipoResposta 3, an answer counts only
        /// when its text equals "S", ignoring case; for any other type, any non-empty text counts.
        /// Example: a type 3 answer "n" plus another question with no text leaves the result true,
        /// while a type 3 answer "s" makes it false at once. An empty P gives true.
        /// </summary>
        private bool TodasPerguntasEstaoSemResposta(List<Pergunta> P, List<Resposta> R)
        {
            bool retorno = true;
            foreach (var Prg in P)
            {
                var Resp = R.FirstOrDefault(x => x.CodigoPergunta == Prg.Codigo);

                if (Resp == null)
                {
                    continue;
                }

                if (Prg.TipoResposta == 3)
                {
                    if (!String.Equals(Resp.DescricaoResposta, "S", StringComparison.CurrentCultureIgnoreCase))
                    {
                        continue;
                    }

                    retorno = false;
                    break;
                }

                if (!String.IsNullOrEmpty(Resp.DescricaoResposta))
                {
                    retorno = false;
                    break;
                }
            }

            return retorno;
        }

        /// <summary>
        /// Loads all answers of a checklist in a task and groups them by item Id. Rows are read in
        /// ascending Id order and appended in that order, so each list keeps the query order. An
        /// item with no rows gets no key.
        /// </summary>
        private Dictionary<string, List<Resposta>> ObtenhaRespostasChecklistAgrupadas(int CodigoTarefaInterno, long CodigoChecklist)
        {
            Dictionary<string, List<Resposta>> retorno = new Dictionary<string, List<Resposta>>();

            string sql = "Select * FROM tbResposta WHERE CodigoCheckList = ? AND CodigoTarefaInterno = ? ORDER BY Id ASC";

            using (AppDb BD = new AppDb())
            {
                var resultado = BD.Query<Resposta>(sql, CodigoChecklist, CodigoTarefaInterno);

                foreach (var item in resultado)
                {
                    if (!retorno.ContainsKey(item.Id))
                    {
                        retorno.Add(item.Id, new List<Resposta>());
                    }

                    retorno[item.Id].Add(item);
                }
            }
            

            return retorno;
        }

        /// <summary>
        /// Writes resposta.PathFoto onto every row matching question, task and item. Neither the
        /// checklist nor SequencialFoto narrows the match.
        /// </summary>
        public void AtualizePathPerguntaTipoAssinatura(Resposta resposta)
        {
            try
            {
                using (AppDb BD = new AppDb())
                {
                    StringBuilder SQL = new StringBuilder();
                    SQL.AppendLine("UPDATE tbResposta SET PathFoto = ?");
                    SQL.AppendLine("WHERE CodigoPergunta = ?");
                    SQL.AppendLine("AND CodigoTarefaInterno = ?");
                    SQL.AppendLine("AND Id = ?");

                    BD.Execute(SQL.ToString(), resposta.PathFoto,
                                resposta.CodigoPergunta,
                                resposta.CodigoTarefaInterno,
                                resposta.Id);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Uses the same match as AtualizePathPerguntaTipoAssinatura, but writes
        /// resposta.DescricaoResposta instead of PathFoto.
        /// </summary>
        public void AtualizeUrlPerguntaTipoAssinatura(Resposta resposta)
        {
            try
            {
                using (AppDb BD = new AppDb())
                {
                    StringBuilder SQL = new StringBuilder();
                    SQL.AppendLine("UPDATE tbResposta SET DescricaoResposta = ?");
                    SQL.AppendLine("WHERE CodigoPergunta = ?");
                    SQL.AppendLine("AND CodigoTarefaInterno = ?");
                    SQL.AppendLine("AND Id = ?");

                    BD.Execute(SQL.ToString(), resposta.DescricaoResposta,
                                resposta.CodigoPergunta,
                                resposta.CodigoTarefaInterno,
                                resposta.Id);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        public void UpdateEquipamentoNaResposta(long CodigoEquipamento, int CodigoEquipamentoApp, long CodigoPergunta, int CodigoTarefaInterno, long CodigoChecklist, string Id)
        {
            try
            {
                // Links the answer rows of one question, task, item and checklist to an equipment
                // code pair and sets Sync to false, so ObtenhaRespostasNaoEnviadasServer picks
                // them up for sending again.
                string sql = @"update tbresposta
                           set CodigoEquipamento = ?,
                               CodigoEquipamentoApp = ?,
                               Sync = ?
                           where CodigoPergunta = ?
                             and CodigoTarefaInterno = ?
                             and id = ? 
                             and CodigoCheckList = ?";

                using (AppDb BD = new AppDb())
                {
                    // The arguments follow the placeholder order, so Id comes before
                    // CodigoChecklist here even though the method receives them the other way
                    // round.
                    BD.Execute(sql, CodigoEquipamento, CodigoEquipamentoApp, false, CodigoPergunta, CodigoTarefaInterno, Id, CodigoChecklist);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Salva uma lista de respostas
        /// </summary>
        /// <param name="Respostas"></param>
        public void SalveResposta(List<Resposta> Respostas)
        {
            try
            {
                // An empty list returns before any connection is opened. A null list throws inside
                // the try and is passed to UtilExcessao and rethrown.
                if (Respostas.Count.Equals(0))
                {
                    return;
                }

                using (AppDb BD = new AppDb())
                {
                    // First clears the stored copy of every answer, one generated DELETE per
                    // answer, and only then inserts them all. Because all deletes run first, two
                    // answers in the list with the same key are both kept, instead of the second
                    // delete removing the first answer's insert.
                    foreach (var respostaAtual in Respostas)
                    {
                        string deleteAntes = this.GetDeleteAntesResposta(new List<Resposta> { respostaAtual });

                        BD.Execute(deleteAntes);
                    }

                    BD.InsertAll(Respostas);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Builds literal DELETE statements rather than parameterized ones. Single quotes in Id,
        /// and in DescricaoResposta for photo answers, are doubled so the values stay inside their
        /// quotes; for example, an Id of a'b is written as 'a''b'. A null Pergunta counts as a
        /// non-photo answer, so every row of that question, task and item is removed.
        /// </summary>
        private string GetDeleteAntesResposta(List<Resposta> Resposta)
        {
            StringBuilder retorno = new StringBuilder();

            foreach (var resposta in Resposta)
            {
                // For photo answers the description becomes part of the key, so each photo of an
                // item is replaced on its own and the other photos of the same item stay.
                var CAMPO_COM_MULTIPLOS_VALORES = resposta.Pergunta?.TipoResposta == (int)TipoResposta.Foto ? "AND DescricaoResposta = '" + resposta.DescricaoResposta?.Replace("'", "''") + "'" : "";

                retorno.AppendLine(string.Format(@"delete from tbresposta
                               where CodigoPergunta = {0} 
                               and CodigoTarefaInterno = {1}
                               and Id = '{2}'
                               {3};", resposta.CodigoPergunta, resposta.CodigoTarefaInterno, resposta.Id?.Replace("'", "''"), CAMPO_COM_MULTIPLOS_VALORES));
            }

            // Each statement ends with a semicolon, and Trim strips the newline that AppendLine
            // adds after the last one.
            return retorno.ToString().Trim();
        }

        /// <summary>
        /// Parameterized version of the replace in the list overload. It deletes the stored row by
        /// question, task and item, adding DescricaoResposta to the key for photo answers, then
        /// inserts resposta and returns the same object.
        /// </summary>
        public Resposta SalveResposta(Resposta resposta)
        {
            using (AppDb BD = new AppDb())
            {
                try
                {
                    List<object> Params = new List<object>();
                    StringBuilder SQL = new StringBuilder();
                    SQL.AppendLine("DELETE FROM tbResposta");
                    SQL.AppendLine("WHERE CodigoPergunta = ?");
                    SQL.AppendLine("AND CodigoTarefaInterno = ?");
                    SQL.AppendLine("AND Id = ?");
                    Params.Add(resposta.CodigoPergunta);
                    Params.Add(resposta.CodigoTarefaInterno);
                    Params.Add(resposta.Id);

                    // For a photo answer whose DescricaoResposta is null, the condition
                    // DescricaoResposta = NULL is never true in SQL, so no row is deleted and the
                    // insert only adds a row.
                    if (resposta.Pergunta?.TipoResposta == (int)TipoResposta.Foto)
                    {
                        SQL.AppendLine("AND DescricaoResposta = ?");
                        Params.Add(resposta.DescricaoResposta);
                    }

                    BD.Execute(SQL.ToString(), Params.ToArray());

                    BD.Insert(resposta);

                    return resposta;
                }
                catch (Exception e)
                {
                    UtilExcessao.TrateExcessao(e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Flags the rows of a question and item as being sent, or not, and moves their expiry to
        /// three minutes from now; the task code is not part of the match.
        /// ObtenhaRespostasNaoEnviadasServer skips a row with Enviando true only until that expiry
        /// passes. Example: a row marked at minute 0 is hidden from that query until minute 3 and
        /// is returned again after that if Sync is still false.
        /// </summary>
        public void AtualizeEnviandoRespostaServer(long CodigoPergunta, bool Enviando, string idItem)
        {
            try
            {
                DateTime DataExpiracaoNova = UtilData.Now().AddMinutes(3);
                string SQL = "UPDATE tbResposta SET Enviando = ?, DataExpiracaoEnviando = ? WHERE CodigoPergunta = ? AND Id = ?";

                using (AppDb BD = new AppDb())
                {
                    BD.Execute(SQL, Enviando, DataExpiracaoNova, CodigoPergunta, idItem);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Inserts without deleting first, so each call adds another row. This lets one photo
        /// question hold several photos.
        /// </summary>
        public Resposta SalveRespostaPerguntaFoto(Resposta resposta)
        {
            using (AppDb BD = new AppDb())
            {
                try
                {
                    BD.Insert(resposta);

                    return resposta;
                }
                catch (Exception e)
                {
                    UtilExcessao.TrateExcessao(e);
                    throw;
                }
            }
        }

        public void AtualizeEnviandoRespostaServer(List<Resposta> respostas, bool enviando)
        {
            // Updates each answer's send flag on one shared connection, matching the single photo
            // row through SequencialFoto. A failure on one answer is caught and dropped, and the
            // loop goes on with the next answer. The method itself does not throw for a failed
            // update, and UtilExcessao is not called.
            using (AppDb BD = new AppDb())
            {
                foreach (var resposta in respostas)
                {
                    try
                    {
                        // The expiry is taken anew for each answer, three minutes after the time
                        // of that answer's update.
                        DateTime DataExpiracaoNova = UtilData.Now().AddMinutes(3);

                        string SQL = @"UPDATE tbResposta
                                        SET Enviando = ?, DataExpiracaoEnviando = ?
                                        WHERE CodigoTarefaInterno = ?
                                        AND CodigoPergunta = ?
                                        AND Id = ?
                                        AND SequencialFoto = ?";

                        BD.Execute(SQL, enviando, DataExpiracaoNova, resposta.CodigoTarefaInterno, resposta.CodigoPergunta, resposta.Id, resposta.SequencialFoto);
                    }
                    catch (Exception)
                    { }
                }
            }
        }



        /// <summary>
        /// Stores the local file path of a photo. The row is found through DescricaoResposta, so it
        /// must already hold its description; a null description never matches, and nothing
        /// changes.
        /// </summary>
        public void AtualizePathFoto(Resposta resposta, string path)
        {
            try
            {
                using (AppDb BD = new AppDb())
                {
                    string SQL = @"UPDATE tbResposta SET PathFoto = ? 
                                    WHERE CodigoTarefaInterno = ? 
                                    AND CodigoCheckList = ? 
                                    AND CodigoPergunta = ? 
                                    AND Id = ?
                                    AND DescricaoResposta = ?";

                    BD.Execute(SQL, path,
                        resposta.CodigoTarefaInterno, resposta.CodigoCheckList,
                        resposta.CodigoPergunta, resposta.Id, resposta.DescricaoResposta);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Uses the same match as AtualizePathFoto, but writes the thumbnail path into
        /// PathFotoThumb.
        /// </summary>
        public void AtualizeThumbPathFoto(Resposta resposta, string path)
        {
            try
            {
                using (AppDb BD = new AppDb())
                {
                    string SQL = @"UPDATE tbResposta SET PathFotoThumb = ? 
                                    WHERE CodigoTarefaInterno = ? 
                                    AND CodigoCheckList = ? 
                                    AND CodigoPergunta = ? 
                                    AND Id = ?
                                    AND DescricaoResposta = ?";

                    BD.Execute(SQL, path,
                        resposta.CodigoTarefaInterno, resposta.CodigoCheckList,
                        resposta.CodigoPergunta, resposta.Id, resposta.DescricaoResposta);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Renumbers a photo by writing resposta.SequencialFoto onto the row found by its keys and
        /// DescricaoResposta, so the description, not the old sequence number, identifies the
        /// photo.
        /// </summary>
        public void AtualizeSequencial(Resposta resposta)
        {
            try
            {
                string SQL = @"UPDATE tbResposta
                            SET SequencialFoto = ?
                            WHERE CodigoPergunta = ?
                            AND CodigoTarefaInterno = ?
                            AND CodigoCheckList = ?
                            AND Id = ?
                            AND DescricaoResposta = ?";

                using (AppDb BD = new AppDb())
                {
                    BD.Execute(SQL, resposta.SequencialFoto,
                                    resposta.CodigoPergunta,
                                    resposta.CodigoTarefaInterno,
                                    resposta.CodigoCheckList,
                                    resposta.Id,
                                    resposta.DescricaoResposta
                                    );
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Atualiza uma resposta para sincronizada. 
        /// </summary>
        /// <param name="resposta"></param>
        public void AtualizePerguntaRespondida(Resposta resposta)
        {
            // Marks the answer as synced through AtualizeRespostaSincronizada, which also clears
            // FoiEditada.
            AtualizeRespostaSincronizada(resposta, true);
        }

        /// <summary>
        /// Sets Sync to the given value and FoiEditada to false on the matching answer rows.
        /// </summary>
        public void AtualizeRespostaSincronizada(Resposta resposta, bool sincronizada)
        {
            try
            {
                StringBuilder SQL = new StringBuilder(@"UPDATE tbResposta
                       SET Sync = ?, FoiEditada = ?
                       WHERE CodigoPergunta = ?
                       AND CodigoTarefaInterno = ?
                       AND CodigoCheckList = ?
                       AND Id = ?");

                using (AppDb BD = new AppDb())
                {
                    // An answer whose text contains the file host counts as a stored photo, even
                    // when Pergunta is null or is not of photo type. The host comes from the
                    // QUAROTRO_URL_ARQUIVOS environment variable, or from a built-in host when
                    // that variable is not set.
                    var temFotoBucket = false;

                    if (!string.IsNullOrEmpty(resposta.DescricaoResposta))
                    {
                        temFotoBucket = resposta.DescricaoResposta.Contains(Environment.GetEnvironmentVariable("QUAROTRO_URL_ARQUIVOS") ?? "velnevia-producao.s3.amazonaws.com");
                    }

                    if (resposta.Pergunta?.TipoResposta == (int)TipoResposta.Foto || temFotoBucket)
                    {
                        // For photos, the update is narrowed to one SequencialFoto so only that
                        // photo row changes. The leading space keeps the clause apart from the
                        // text before it, since the constructor string has no trailing newline.
                        // Otherwise every row of the question, task, checklist and item is
                        // updated.
                        SQL.AppendLine(" AND SequencialFoto = ?");

                        BD.Execute(SQL.ToString(), sincronizada,
                               false,
                               resposta.CodigoPergunta,
                               resposta.CodigoTarefaInterno,
                               resposta.CodigoCheckList,
                               resposta.Id,
                               resposta.SequencialFoto);
                    }
                    else
                    {
                        BD.Execute(SQL.ToString(), sincronizada,
                               false,
                               resposta.CodigoPergunta,
                               resposta.CodigoTarefaInterno,
                               resposta.CodigoCheckList,
                               resposta.Id);
                    }

                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        public void AtualizePerguntaFotoRespondida(Resposta resposta)
        {
            try
            {
                string SQL = @"DELETE FROM tbResposta
                                WHERE CodigoPergunta = ?
                                AND CodigoTarefaInterno = ?
                                AND CodigoCheckList = ?
                                AND SequencialFoto = ?
                                AND Id = ?
                                AND Excluida = ?";

                using (AppDb BD = new AppDb())
                {

                    // Reads the question's rows for the task and checklist first. The delete below
                    // then matches all keys, including SequencialFoto and Excluida, so at most the
                    // rows of that one photo are removed.
                    var resp = BD.Query<Resposta>(@"Select * FROM tbResposta 
                                                    WHERE CodigoPergunta = ?
                                                    AND CodigoTarefaInterno = ?
                                                    AND CodigoCheckList = ?",
                                                resposta.CodigoPergunta,
                                                resposta.CodigoTarefaInterno,
                                                resposta.CodigoCheckList
                                                );
                    var afetadas = BD.Execute(SQL, resposta.CodigoPergunta,
                                resposta.CodigoTarefaInterno,
                                resposta.CodigoCheckList,
                                resposta.SequencialFoto,
                                resposta.Id,
                                resposta.Excluida);
                    // The copy is inserted only when exactly one row was deleted, with Sync set to
                    // false on the passed object so the photo is sent again. When no row matched,
                    // or several did, nothing is inserted.
                    if (afetadas == 1)
                    {
                        resposta.Sync = false;
                        BD.Insert(resposta);
                    }
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Writes the observation and the Sync value on the row found by its keys and
        /// DescricaoResposta. FoiEditada is left as it is, unlike in AtualizeRespostaSincronizada.
        /// </summary>
        public void AtualizeObservacaoResposta(Resposta resposta, bool sincronizada)
        {
            try
            {
                StringBuilder SQL = new StringBuilder(@"UPDATE tbResposta
                       SET Sync = ?,
                           Observacao = ?
                       WHERE CodigoPergunta = ?
                       AND CodigoTarefaInterno = ?
                       AND CodigoCheckList = ?
                       AND Id = ?
                       AND DescricaoResposta = ?");

                using (AppDb BD = new AppDb())
                {
                    BD.Execute(SQL.ToString(), sincronizada,
                               resposta.Observacao,
                               resposta.CodigoPergunta,
                               resposta.CodigoTarefaInterno,
                               resposta.CodigoCheckList,
                               resposta.Id,
                               resposta.DescricaoResposta);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Writes the same DescricaoResposta on every row of the question, task, checklist and
        /// item. SequencialFoto does not narrow the match, and Sync is left unchanged.
        /// </summary>
        public void AtualizeResposta(Resposta resposta)
        {
            try
            {
                StringBuilder SQL = new StringBuilder(@"UPDATE tbResposta
                       SET DescricaoResposta = ?
                       WHERE CodigoPergunta = ?
                       AND CodigoTarefaInterno = ?
                       AND CodigoCheckList = ?
                       AND Id = ?");

                using (AppDb BD = new AppDb())
                {
                    BD.Execute(SQL.ToString(), resposta.DescricaoResposta,
                                resposta.CodigoPergunta,
                                resposta.CodigoTarefaInterno,
                                resposta.CodigoCheckList,
                                resposta.Id);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }



        /// <summary>
        /// Obtém uma lista de respostas ainda não enviadas ao servidor
        /// </summary>
        /// <returns></returns>
        public List<Resposta> ObtenhaRespostasNaoEnviadasServer()
        {
            try
            {
                // The current time is compared with DataExpiracaoEnviando, which the Enviando
                // updates set three minutes ahead.
                DateTime DataHoje = DateTime.Now;

                StringBuilder SQL = new StringBuilder();
                SQL.AppendLine("SELECT * FROM tbResposta");
                // Selects rows with Sync false that are either not being sent or whose send flag
                // has expired, and skips rows with CodigoPergunta 0 or below. The parameters bind
                // in this order: Enviando false, the current time, Sync false, then 0.
                SQL.AppendLine("WHERE (Enviando = ? OR ? > DataExpiracaoEnviando)");
                SQL.AppendLine("AND Sync = ?");
                SQL.AppendLine("AND CodigoPergunta > ?");

                using (AppDb BD = new AppDb())
                {
                    return BD.Query<Resposta>(SQL.ToString(), false, DataHoje, false, 0);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Exclui as respostas de um item de uma tarefa
        /// </summary>
        /// <param name="CodigoTarefaApp"></param>
        public void ExcluaRespostaChecklist(int CodigoTarefaApp, string id)
        {
            try
            {
                using (AppDb BD = new AppDb())
                {
                    // Hard-deletes every answer of the item in the task, across all checklists and
                    // questions; nothing is flagged as Excluida.
                    BD.Execute(@"DELETE FROM tbResposta WHERE CodigoTarefaInterno = ? AND ID = ?", CodigoTarefaApp, id);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Exclui a resposta de um checklist
        /// </summary>
        /// <param name="resposta"></param>
        public void ExcluaRespostaChecklist(Resposta resposta, bool ApenasAtualiza)
        {
            try
            {
                using (AppDb BD = new AppDb())
                {
                    StringBuilder SQL = new StringBuilder();

                    // With ApenasAtualiza, the rows stay in the table flagged Excluida. That keeps
                    // them out of the queries that filter on Excluida = false and makes them
                    // visible to ObtenhaRespostasExcluidasNaoSync. Otherwise the rows are removed.
                    // Both branches match task, question and item only, so every photo row of the
                    // item is affected.
                    if (ApenasAtualiza)
                    {
                        SQL.AppendLine(@"UPDATE tbResposta
                                       SET Excluida = ?
                                       WHERE CodigoTarefaInterno = ?
                                       AND CodigoPergunta = ?
                                       AND ID = ?");

                        BD.Execute(SQL.ToString(), true, resposta.CodigoTarefaInterno,
                                   resposta.CodigoPergunta, resposta.Id);
                    }
                    else
                    {
                        SQL.AppendLine(@"DELETE FROM tbResposta
                                       WHERE CodigoTarefaInterno = ?
                                       AND CodigoPergunta = ?
                                       AND ID = ?");

                        BD.Execute(SQL.ToString(), resposta.CodigoTarefaInterno,
                                    resposta.CodigoPergunta, resposta.Id);
                    }
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        public void ExcluaRespostaChecklistFoto(Resposta resposta, bool ApenasAtualiza = false, bool valideDescricaoFoto = false)
        {
            try
            {
                using (AppDb BD = new AppDb())
                {
                    StringBuilder SQL = new StringBuilder();

                    // ApenasAtualiza takes precedence over valideDescricaoFoto. The flag update
                    // does not include the checklist code, while both deletes do. All three target
                    // a single photo through SequencialFoto.
                    if (ApenasAtualiza)
                    {
                        SQL.AppendLine(@"UPDATE tbResposta
                                       SET Excluida = ?
                                       WHERE CodigoTarefaInterno = ?
                                       AND CodigoPergunta = ?
                                       AND ID = ?
                                       AND SequencialFoto = ?");

                        BD.Execute(SQL.ToString(), true, resposta.CodigoTarefaInterno,
                                   resposta.CodigoPergunta, resposta.Id, resposta.SequencialFoto);
                    }
                    else if (!valideDescricaoFoto)
                    {
                        SQL.AppendLine(@"DELETE FROM tbResposta
                                        WHERE CodigoTarefaInterno = ?
                                        AND CodigoChecklist = ?
                                        AND CodigoPergunta = ?
                                        AND Id = ?
                                        AND SequencialFoto = ?");

                        BD.Execute(SQL.ToString(), resposta.CodigoTarefaInterno,
                                   resposta.CodigoCheckList, resposta.CodigoPergunta,
                                   resposta.Id, resposta.SequencialFoto);
                    }
                    else
                    {
                        // With valideDescricaoFoto, the row must also hold the same
                        // DescricaoResposta. A null description matches nothing, and no row is
                        // removed.
                        SQL.AppendLine(@"DELETE FROM tbResposta
                                        WHERE CodigoTarefaInterno = ?
                                        AND CodigoChecklist = ?
                                        AND CodigoPergunta = ?
                                        AND Id = ?
                                        AND SequencialFoto = ?
                                        AND DescricaoResposta = ?");

                        BD.Execute(SQL.ToString(), resposta.CodigoTarefaInterno,
                                   resposta.CodigoCheckList, resposta.CodigoPergunta,
                                   resposta.Id, resposta.SequencialFoto, resposta.DescricaoResposta);
                    }
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Deletes photo rows by description, regardless of SequencialFoto and of the Excluida
        /// flag.
        /// </summary>
        public void ExcluaRespostaTipoFotoDoChecklist(Resposta resposta)
        {
            try
            {
                using (AppDb BD = new AppDb())
                {
                    string SQL = @"DELETE FROM tbResposta
                                        WHERE CodigoTarefaInterno = ?
                                        AND CodigoChecklist = ?
                                        AND CodigoPergunta = ?
                                        AND Id = ?
                                        AND DescricaoResposta = ?";

                    BD.Execute(SQL, resposta.CodigoTarefaInterno,
                                resposta.CodigoCheckList, resposta.CodigoPergunta,
                                resposta.Id, resposta.DescricaoResposta);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Retorna uma lista de respostas excluídas
        /// </summary>
        /// <returns></returns>
        public List<Resposta> ObtenhaRespostasExcluidasNaoSync()
        {
            try
            {
                // Returns soft-deleted rows that have text in DescricaoResposta, from every task.
                // A NULL description makes the <> test unknown, so those rows are left out along
                // with empty ones.
                var SQL = @"SELECT * FROM tbResposta WHERE Excluida = ? and DescricaoResposta <> ''";

                using (AppDb BD = new AppDb())
                {
                    return BD.Query<Resposta>(SQL, true);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Trata a alteração da descrição de uma pergunta
        /// </summary>
        /// <param name="CodigoPergunta"></param>
        /// <param name="Descricao"></param>
        public void TrateAlteracaoPergunta(long CodigoPergunta, string Descricao)
        {
            try
            {
                // Changes only the question's Descricao; its items and checklist links stay as
                // they are.
                string SQL = "UPDATE tbPergunta SET Descricao = ? WHERE Codigo = ?";

                using (AppDb BD = new AppDb())
                {
                    BD.Execute(SQL, Descricao, CodigoPergunta);
                }
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                throw;
            }
        }

        /// <summary>
        /// Exclui um checklist
        /// </summary>
        /// <param name="CodigoChk"></param>
        public void ExcluaCheckList(long CodigoChk)
        {
            using (AppDb BD = new AppDb())
            {
                try
                {
                    // Removes the checklist, its question links and all its answers. It then
                    // detaches the checklist from tasks by setting their CodigoCheckList to 0, and
                    // deletes the tbObgTipoTarefa rows whose Valor is 1 and whose Observacao is
                    // the checklist code as text. No transaction is begun, so an exception stops
                    // the sequence with the earlier statements already applied. Rows in tbPergunta
                    // and tbItemResposta are kept.
                    string SQL = "";

                    SQL = "DELETE FROM tbChecklist WHERE Codigo = ?";
                    BD.Execute(SQL, CodigoChk);

                    SQL = "DELETE FROM tbPerguntaDoCheckList WHERE CodigoChecklist = ?";
                    BD.Execute(SQL, CodigoChk);

                    SQL = "DELETE FROM tbResposta WHERE CodigoCheckList = ?";
                    BD.Execute(SQL, CodigoChk);

                    SQL = "UPDATE tbTarefa SET CodigoCheckList = ? WHERE CodigoCheckList = ?";
                    BD.Execute(SQL, 0, CodigoChk);

                    SQL = "DELETE FROM tbObgTipoTarefa WHERE Valor = ? AND Observacao = ?";
                    BD.Execute(SQL, 1, CodigoChk.ToString());
                }
                catch (Exception e)
                {
                    UtilExcessao.TrateExcessao(e);
                    throw;
                }
            }
        }



        public void ExcluaPerguntaChecklist(long CodigoCheckList, long CodigoPergunta)
        {
            using (AppDb BD = new AppDb())
            {
                try
                {
                    string SQL = "";

                    // Removes one question from a checklist: its link row and the answers to it
                    // within that checklist. The question row and its items stay in tbPergunta and
                    // tbItemResposta.
                    SQL = "DELETE FROM tbPerguntaDoCheckList WHERE CodigoPergunta = ? AND CodigoChecklist = ?";
                    BD.Execute(SQL, CodigoPergunta, CodigoCheckList);

                    SQL = "";
                    SQL = "DELETE FROM tbResposta WHERE CodigoCheckList = ? AND CodigoPergunta = ?";
                    BD.Execute(SQL, CodigoCheckList, CodigoPergunta);
                }
                catch (Exception e)
                {
                    UtilExcessao.TrateExcessao(e);
                    throw;
                }
            }
        }

        public void AddPerguntaCheckList(PerguntaDoChecklist PrgRelacionada, Pergunta Pergunta, List<ItemResposta> Itens)
        {
            using (AppDb BD = new AppDb())
            {
                try
                {
                    // Replaces the question, its answer items and its link to the checklist, in
                    // that order, each by delete then insert. No transaction is begun. Itens must
                    // not be null; an empty list leaves the question with no items.
                    string SQL = "DELETE FROM tbPergunta WHERE Codigo = ?";
                    BD.Execute(SQL, Pergunta.Codigo);
                    BD.Insert(Pergunta);

                    SQL = "DELETE FROM tbItemResposta WHERE CodigoPergunta = ?";
                    BD.Execute(SQL, Pergunta.Codigo);

                    foreach (ItemResposta IR in Itens)
                    {
                        BD.Insert(IR);
                    }

                    SQL = "DELETE FROM tbPerguntaDoCheckList WHERE CodigoChecklist = ? AND CodigoPergunta = ?";
                    BD.Execute(SQL, PrgRelacionada.CodigoChecklist, PrgRelacionada.CodigoPergunta);
                    BD.Insert(PrgRelacionada);
                }
                catch (Exception e)
                {
                    UtilExcessao.TrateExcessao(e);
                    throw;
                }
            }
        }

        public void AtualizeCodigoTarefaNaResposta(long codigoChecklist, long codigoPergunta, int codigoTarefaInterno, string resposta, long codigoTarefa)
        {
            string sql = "";

            using (AppDb connection = new AppDb())
            {
                // Stores the task code on the answers whose text equals resposta.
                // ObtenhaTarefaByResposta reads this CodigoTarefaAbs back when a checklist save
                // flags tasks as pending. There is no try here, so errors reach the caller without
                // going through UtilExcessao.
                sql = "UPDATE tbResposta SET CodigoTarefaAbs = ? WHERE CodigoCheckList = ? AND CodigoPergunta = ? AND CodigoTarefaInterno = ? AND DescricaoResposta = ?";
                connection.Execute(sql, codigoTarefa, codigoChecklist, codigoPergunta, codigoTarefaInterno, resposta);
            }
        }

        public bool ResetSyncRespostasQuestionario(int codigoTarefaInterno, long codigoQuestionario, string idItem, List<Resposta> respostasAtuais)
        {
            // Marks the stored text answers of one checklist item as not synced, so they are sent
            // again. Returns true when it finishes and false after any exception, which is passed
            // to UtilExcessao and not rethrown.
            try
            {
                // ObtenhaResposta already drops rows flagged Excluida. This narrows them to the
                // checklist and item, and to rows whose description is not null.
                var respostas = this.ObtenhaResposta(codigoTarefaInterno)
                                    .Where(x => x.CodigoCheckList == codigoQuestionario
                                    && x.Id == idItem
                                    && x.DescricaoResposta != null)
                                    .ToList();

                if (respostas != null && respostas.Count > 0)
                {
                    // Photo and signature answers are left out. Pergunta must be set on every
                    // loaded answer; a null one throws, and the method returns false.
                    var _respostas = respostas.Where(x => (x.Pergunta.TipoResposta != (int)TipoResposta.Foto) &&
                                                          (x.Pergunta.TipoResposta != (int)TipoResposta.Assinatura))
                                                          .ToList();
                    foreach (var resposta in _respostas)
                    {
                        // Only the first entry in respostasAtuais for the question is compared. An
                        // answer is reset when there is no current entry, when the current entry
                        // has text, or when the stored answer has text. Example: a stored answer
                        // with text "A" and a current entry with no text is reset, while a stored
                        // answer and a current entry that both have no text are left alone.
                        var respostaAtual = respostasAtuais.Where(x => x.CodigoPergunta == resposta.CodigoPergunta).FirstOrDefault();
                        if (respostaAtual == null 
                            || !string.IsNullOrEmpty(respostaAtual.DescricaoResposta)
                            || !string.IsNullOrEmpty(resposta.DescricaoResposta))
                        {
                            this.AtualizeRespostaSincronizada(resposta, false);
                        }
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e);
                return false;
            }
        }

        public void AtualizeUrlResposta(Resposta resposta)
        {
            using (AppDb connection = new AppDb())
            {
                // Writes UrlThumb into the urlthumb column of the answers whose text equals
                // resposta.DescricaoResposta, across every item of the question in that task and
                // checklist. There is no try here, so errors go straight to the caller.
                var sql = "UPDATE tbResposta SET urlthumb = ? WHERE CodigoCheckList = ? AND CodigoPergunta = ? AND CodigoTarefaInterno = ? AND DescricaoResposta = ? ";

                connection.Execute(sql, resposta.UrlThumb, resposta.CodigoCheckList, resposta.CodigoPergunta, resposta.CodigoTarefaInterno, resposta.DescricaoResposta);
            }
        }

        #endregion
    }
}
