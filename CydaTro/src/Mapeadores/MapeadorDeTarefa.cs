/*
 * Stores and reads task rows (tbTarefa) and the rows that hang off them: attachments, tags,
 * checklist answers, pauses, equipment links, budget lines, product, service and extra-cost links,
 * email records, history and a few lookup tables. Most public methods open a short-lived AppDb,
 * run one or a few parameterized statements, and on error report through
 * UtilExcessao.TrateExcessao and rethrow. A task has two keys: the local _Codigo (CodigoInterno)
 * and the server CodigoTarefa. CodigoTarefa is 0 until AtualizeTarefaAbertaNoLocalSalvaNoServer
 * writes a server code and copies it into the child tables. Sync runs on flag pairs: Sync* columns
 * record whether a change reached the server and Sincronizando* columns record a send in progress.
 * The pending-row queries select on those flags, and the matching update methods set them once a
 * send succeeds. SalveTarefaFromServerAsync imports a server task with its children: it inserts
 * the task when it is new and merges into the local row when it is not.
 */
using System;
using System.Text;
using System.Collections.Generic;
using CydaTro.Objetos;
using CydaTro.Servicos;
using System.Threading.Tasks;
using System.Data;
using System.Linq;
using CydaTro.ObjetosJSON;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Objetos.Fatura;
using CydaTro.Objetos.Produtos;

namespace CydaTro.Mapeadores
{
    /// <summary>
    /// Declares no fields, so all state lives in the database and calls affect one another only
    /// through the rows they write. Several private helpers take the caller's AppdDb so they can
    /// share a connection or transaction.
    /// </summary>
    public class MapeadorDeTarefa
    {
        /// <summary>
        /// Moves the task's stored position and sets SyncEdicao to false. The row then appears in
        /// ObtenhaTarefasEditadasNaoSync until AtualizeEdicaoTarefaSync sets the flag back to true.
        /// </summary>
        public void EditeTarefa(int CodigoInterno, double Latitude, double Longitude)
        {
            try
            {
                var sql1 = "UPDATE tbTarefa SET Latitude = ?, Longitude = ?, SyncEdicao = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    // Arguments bind to the ? placeholders strictly by position: Latitude,
                    // Longitude, SyncEdicao (false), then the local key in the WHERE clause.
                    db.Execute(sql1, Latitude, Longitude, false, CodigoInterno);
                }

            }
            catch (Exception Ex)
            {
                // Reports the error with a second argument of false, then uses a bare throw so the
                // caller gets the original exception and stack trace. Most methods below end with
                // this same pair.
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Writes false to SyncEdicao. The row is matched by server code when the caller has one,
        /// and otherwise by local key.
        /// </summary>
        public void EditeSyncEdicaoTarefa(int codigoInterno, long codigoExterno, bool syncEdicao)
        {
            try
            {
                // A codigoExterno of 0 means the task has no server code yet, so the local key is
                // used instead. For example, (5, 0) updates the row whose _Codigo is 5, while (5,
                // 900) updates every row whose CodigoTarefa is 900.
                if (codigoExterno != 0)
                {
                    var sql1 = "UPDATE tbTarefa SET SyncEdicao = ? WHERE CodigoTarefa = ?";
                    using (var db = new AppDb())
                    {
                        db.Execute(sql1, false, codigoExterno);
                    }
                }
                else
                {
                    var sql1 = "UPDATE tbTarefa SET SyncEdicao = ? WHERE _Codigo = ?";
                    using (var db = new AppDb())
                    {
                        db.Execute(sql1, false, codigoInterno);
                    }
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Called after an edit has reached the server. Setting SyncEdicao to true drops the row
        /// from ObtenhaTarefasEditadasNaoSync.
        /// </summary>
        public void AtualizeEdicaoTarefaSync(int CodigoInternoTarefa)
        {
            try
            {
                var sql1 = "UPDATE tbTarefa SET SyncEdicao = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql1, true, CodigoInternoTarefa);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Returns every task whose SyncEdicao is false, in whatever order the database returns
        /// them. EditeTarefa and EditeSyncEdicaoTarefa are the methods here that put a row into
        /// this state.
        /// </summary>
        public List<Tarefa> ObtenhaTarefasEditadasNaoSync()
        {
            try
            {
                var sql1 = "SELECT * FROM tbTarefa WHERE SyncEdicao = ?";
                using (var db = new AppDb())
                {
                    return db.Query<Tarefa>(sql1, false, 0);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets SyncDataSaida to true so ObtenhaSyncDataSaidaNaoEnviado stops returning this row.
        /// </summary>
        public void AtualizeSyncDataSaida(int CodigoInterno)
        {
            try
            {
                var sql1 = "UPDATE tbTarefa SET SyncDataSaida = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql1, true, CodigoInterno);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Lists tasks whose departure time is recorded but not yet sent. DataSaida must differ
        /// from DateTime.MinValue, the "no date" value, and no send may be in progress
        /// (SincronizandoSaida false). Rows come lowest local key first, which is the order they
        /// were created.
        /// </summary>
        public List<Tarefa> ObtenhaSyncDataSaidaNaoEnviado()
        {
            try
            {
                var sql1 = "SELECT * FROM tbTarefa WHERE SyncDataSaida = ? and DataSaida <> ? AND SincronizandoSaida = ? ORDER BY _Codigo ASC";
                using (var db = new AppDb())
                {
                    // Values bind in order: SyncDataSaida false, DataSaida not MinValue,
                    // SincronizandoSaida false. RevertaDadosTarefaReagendada resets DataSaida to
                    // MinValue, which takes a rescheduled task back out of this list.
                    return db.Query<Tarefa>(sql1, false, DateTime.MinValue, false);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets SyncDataChegada to true after the arrival time was sent, which takes the row out of
        /// ObtenhaSyncDataChegadaNaoEnviado.
        /// </summary>
        public void AtualizeSyncDataChegada(int CodigoInterno)
        {
            try
            {
                var sql1 = "UPDATE tbTarefa SET SyncDataChegada = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql1, true, CodigoInterno);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Arrival counterpart of ObtenhaSyncDataSaidaNaoEnviado. It selects rows with an unsent,
        /// recorded DataChegada and no arrival send in progress, oldest local key first.
        /// </summary>
        public List<Tarefa> ObtenhaSyncDataChegadaNaoEnviado()
        {
            try
            {
                var sql1 = "SELECT * FROM tbTarefa WHERE SyncDataChegada = ? and DataChegada <> ? AND SincronizandoChegada = ? ORDER BY _Codigo ASC";
                using (var db = new AppDb())
                {
                    return db.Query<Tarefa>(sql1, false, DateTime.MinValue, false);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Returns the first stored filter row. If the table is empty, indexing [0] on the empty
        /// list throws and the bare catch swallows it, so the method falls back to a new filter.
        /// Any other failure is also swallowed without being reported.
        /// </summary>
        public FiltroTarefas ObtenhaFiltroTarefas()
        {
            try
            {
                var sql1 = "SELECT * FROM tbFiltroTarefas";
                using (var db = new AppDb())
                {
                    return db.Query<FiltroTarefas>(sql1)[0];
                }

            }
            catch
            {

            }
            // Default filter built from the current time and 1, used when no row could be read.
            return new FiltroTarefas(UtilData.Now(), 1);
        }

        /// <summary>
        /// Keeps tbFiltroTarefas down to the single row written here. The two statements do not
        /// share a transaction. If the insert fails after the delete, the table stays empty and
        /// ObtenhaFiltroTarefas returns its default.
        /// </summary>
        public void AtualizeFiltroTarefa(FiltroTarefas F)
        {
            using (var db = new AppDb())
            {
                try
                {
                    // The delete must run first. ObtenhaFiltroTarefas reads only element [0], so
                    // leftover rows could hide the new filter.
                    db.Execute("DELETE FROM tbFiltroTarefas");
                    db.Insert(F);
                }
                catch (Exception Ex)
                {
                    UtilExcessao.TrateExcessao(Ex, false);
                    throw;
                }
            }
        }

        /// <summary>
        /// Sets ThumbPath for one attachment found by its local key. No sync flag changes.
        /// </summary>
        public void AtualizeThumbAnexo(int CodigoInternoAnexo, string Path)
        {
            try
            {
                var sql1 = "Update tbAnexoTarefa SET ThumbPath = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql1, Path, CodigoInternoAnexo);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }

        }

        /// <summary>
        /// Returns the highest local task key, or 0 when tbTarefa is empty. It loads every row in
        /// descending _Codigo order and takes the first.
        /// </summary>
        public int ObtenhaUltimoIDInterno()
        {
            try
            {
                using (var db = new AppDb())
                {
                    var sql1 = "SELECT * FROM tbTarefa ORDER BY _Codigo DESC";
                    {
                        try
                        {
                            // On an empty table [0] throws. The inner bare catch swallows that,
                            // and any query error, so the method falls through to return 0 and the
                            // outer catch only sees failures outside this block.
                            return db.Query<Tarefa>(sql1)[0].CodigoInterno;
                        }
                        catch
                        {

                        }

                        return 0;
                    }
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Builds the list of tasks to process for a day: the day's open tasks, older open tasks
        /// that were already checked in, and today's tasks that are checked out but have no
        /// departure time yet. Dia defaults to today.
        /// </summary>
        public List<Tarefa> ObtenhaTarefasProcessamento(DateTime? Dia = null)
        {
            try
            {

                // With Dia given, the window runs from the start to the end of that day through
                // UtilData. With Dia null, it uses the HojeInicio and HojeFim bounds.
                var DataIni = Dia != null ? UtilData.ObtenhaDataInicio(Dia.Value) : UtilData.HojeInicio;
                var DataFim = Dia != null ? UtilData.ObtenhaDataFim(Dia.Value) : UtilData.HojeFim;

                var sql = new StringBuilder();
                // First block: tasks dated inside the window with Finalizacao 0 (not finalized)
                // and not paused.
                sql.AppendLine(string.Format("SELECT * FROM tbTarefa"));
                sql.AppendLine(string.Format("WHERE DataDaTarefa >= ?"));
                sql.AppendLine(string.Format("AND DataDaTarefa <= ?"));
                sql.AppendLine(string.Format("AND Finalizacao = ?"));
                sql.AppendLine(string.Format("AND emPausa = ?"));
                // UNION merges the three result sets and drops identical rows, so a task that
                // matches two blocks is returned once.
                sql.AppendLine(string.Format("UNION"));
                // Second block: tasks dated before the window start that are checked in, still not
                // finalized and not paused, so work left open on earlier days is carried forward.
                sql.AppendLine(string.Format("SELECT * FROM tbTarefa"));
                sql.AppendLine(string.Format("WHERE DataDaTarefa < ?"));
                sql.AppendLine(string.Format("AND Checkin = ?"));
                sql.AppendLine(string.Format("AND Finalizacao = ?"));
                sql.AppendLine(string.Format("AND emPausa = ?"));
                sql.AppendLine(string.Format("UNION"));
                // Third block: tasks with a manual checkout that is done but whose DataSaida is
                // still MinValue and that are not paused. Its date bounds come from the next two
                // lines, not from Dia.
                sql.AppendLine(string.Format("SELECT * FROM tbTarefa"));
                sql.AppendLine(string.Format("WHERE DataDaTarefa >= ?"));
                sql.AppendLine(string.Format("AND DataDaTarefa <= ?"));
                sql.AppendLine(string.Format("AND CheckOutManual = ?"));
                sql.AppendLine(string.Format("AND CheckOut = ?"));
                sql.AppendLine(string.Format("AND DataSaida = ?"));
                sql.AppendLine(string.Format("AND emPausa = ?"));

                var DataInicio = UtilData.HojeInicio;
                var DataFinal = UtilData.HojeFim;

                using (var db = new AppDb())
                {
                    // Must list the 14 values in placeholder order: 4 for the first block, 4 for
                    // the second, 6 for the third. Adding or reordering a condition above means
                    // changing this list the same way.
                    var clausulas = new List<object>()
                    {
                        DataIni, DataFim, 0, false,
                        DataIni, true, 0, false,
                        DataInicio, DataFinal, true, true, DateTime.MinValue, false
                    };

                    return db.Query<Tarefa>(sql.ToString(), clausulas.ToArray());
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }

        }

        /// <summary>
        /// Imports a batch of server tasks one after another over a single shared connection,
        /// passing each entry's Faturas as well. An exception stops the loop: tasks already handled
        /// stay written, and the error is reported and rethrown.
        /// </summary>
        public async Task SalveTarefaFromServerAsync(List<ParametrosSalveTarefaFromServer> parametrosTarefas)
        {
            using (var bd = new AppDb())
            {
                try
                {
                    foreach (var parametro in parametrosTarefas)
                    {
                        // Each call is awaited before the next starts, so this loop never has two
                        // imports using bd at the same time. caminhoSalveTarefa is fixed to
                        // "soap", which enables the merge path for tasks that already exist.
                        await SalvaTarefaFromServerAsync(
                            parametro.T,
                            parametro.Relato,
                            parametro.Assinatura64,
                            parametro.NomeAssinatura,
                            parametro.DocAssinatura,
                            parametro.RespostasDoChecklist,
                            parametro.Anexos,
                            parametro.Tags,
                            parametro.Orcamentos,
                            parametro.Equipamentos,
                            parametro.Pausas,
                            parametro.TarefaProdutos,
                            parametro.TarefaServicos,
                            parametro.TarefaCustosAdicionais,
                            parametro.Faturas,
                            bd,
                            caminhoSalveTarefa: "soap");
                    }
                }
                catch (Exception Ex)
                {
                    UtilExcessao.TrateExcessao(Ex, false);
                    throw;
                }
            }
        }

        /// <summary>
        /// Single-task entry point. It opens its own connection, passes no invoices (faturas null),
        /// and returns the private method's result: true only when the task was new and fully
        /// inserted with its children.
        /// </summary>
        public async Task<bool> SalveTarefaFromServerAsync(Tarefa T, string Relato, string Assinatura64, string NomeAssinatura,
            string DocAssinatura, List<Resposta> RespostasDoChecklist, List<AnexoTarefa> Anexos,
            List<AssociacaoTagTarefa> Tags, List<OrcamentoFull> Orcamentos, List<EquipamentoFull> Equipamentos,
            List<PauseTarefa> Pausas, List<ProdutoAssociadoTarefa> tarefaProdutos,
            List<ServicoAssociadoTarefa> tarefaServicos, List<CustoAdicionalAssociadoTarefa> tarefaCustosAdicionais,
            string urlAssinatura = "", string caminhoSalveTarefa = "soap")
        {
            try
            {
                using (var appDb = new AppDb())
                {
                    return await this.SalvaTarefaFromServerAsync(
                        tarefa: T,
                        relato: Relato,
                        assinatura64: Assinatura64,
                        nomeAssinatura: NomeAssinatura,
                        docAssinatura: DocAssinatura,
                        respostasDoChecklist: RespostasDoChecklist,
                        anexos: Anexos,
                        tags: Tags,
                        orcamentos: Orcamentos,
                        equipamentos: Equipamentos,
                        pausas: Pausas,
                        tarefaProdutos: tarefaProdutos,
                        tarefaServicos: tarefaServicos,
                        tarefaCustosAdicionais: tarefaCustosAdicionais,
                        faturas: null,
                        appDb: appDb,
                        urlAssinatura: urlAssinatura,
                        caminhoSalveTarefa: caminhoSalveTarefa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Imports one server task. If no local row has its server code, it inserts the task in a
        /// transaction and then writes attachments, signature, checklist answers, tags, budgets,
        /// invoices, costs, equipment and pauses. If the task exists and caminhoSalveTarefa is
        /// "soap", it merges server check-in, check-out, equipment, attachments, signature and
        /// costs into the local row. Returns true only on a fresh insert.
        /// </summary>
        private async Task<bool> SalvaTarefaFromServerAsync(Tarefa tarefa, string relato,
            string assinatura64, string nomeAssinatura, string docAssinatura,
            List<Resposta> respostasDoChecklist, List<AnexoTarefa> anexos,
            List<AssociacaoTagTarefa> tags, List<OrcamentoFull> orcamentos, List<EquipamentoFull> equipamentos,
            List<PauseTarefa> pausas, List<ProdutoAssociadoTarefa> tarefaProdutos,
            List<ServicoAssociadoTarefa> tarefaServicos, List<CustoAdicionalAssociadoTarefa> tarefaCustosAdicionais,
            List<FaturaFull> faturas, AppDb appDb, string urlAssinatura = "", string caminhoSalveTarefa = "soap")
        {
            // TarefaExiste returns false for codes of 0 or less, so a task without a server code
            // always takes the insert path.
            if (!TarefaExiste(tarefa.CodigoTarefa))
            {
                // When pauses are supplied, the end of the last one in the list becomes the task
                // date. For example, a task dated 08:00 whose last pause ended at 14:30 is stored
                // as dated 14:30. A null or MinValue end leaves the date unchanged.
                if (pausas != null && pausas.Any())
                {
                    var ultimaPausa = pausas.Last();
                    if (ultimaPausa != null && ultimaPausa.FimPausa != null && ultimaPausa.FimPausa != DateTime.MinValue)
                        tarefa.DataDaTarefa = (DateTime)ultimaPausa.FimPausa;
                }

                try
                {
                    // The transaction covers only the duplicate check and the insert of the task
                    // row. The child rows written later are outside it.
                    appDb.BeginTransaction();
                    // Checks again inside the transaction because TarefaExiste used a separate
                    // connection, so a row with this code may have appeared since.
                    var tarefas = appDb.Query<Tarefa>(@"SELECT * FROM tbTarefa WHERE CodigoTarefa = ?", tarefa.CodigoTarefa);
                    // True when no local row carries this server code. Otherwise the insert is
                    // abandoned and the existing row is refreshed instead.
                    if (tarefas == null || tarefas != null && tarefas.Count == 0 || tarefas != null && tarefas.Where(x => x.CodigoTarefa == tarefa.CodigoTarefa).Count() == 0)
                    {
                        appDb.Insert(tarefa);
                    }
                    else
                    {
                        // Duplicate found: undo the transaction, adopt the existing row's local
                        // key, then replace its equipment links (DeletaTudoAntes true), costs and
                        // invoices before returning false.
                        appDb.RollbackTransaction();
                        tarefa.CodigoInterno = ObtenhaTarefa(tarefa.CodigoTarefa).CodigoInterno;
                        var salveEquipamentos = await Task.Run(() => ServicoDeEquipamento.Instancia.SalveEquipamentos(equipamentos));
                        // Task.Run moves the synchronous association work to the thread pool. The
                        // await still keeps these steps in order.
                        await Task.Run(() => this.AssocieEquipamentosToTarefa(tarefa, salveEquipamentos, true, false, appDb));
                        await Task.Run(() => this.AtualizaValoresDaTarefa(tarefa, tarefaProdutos, tarefaServicos, tarefaCustosAdicionais));
                        await Task.Run(() => ServicoDeFatura.Instancia.SalveFaturaFromServer(faturas));
                        return false;
                    }
                    appDb.CommitTransaction();
                }
                catch (Exception e)
                {
                    // Any failure during the check or insert is rolled back and reported. The
                    // method then refreshes equipment, costs and invoices on the existing row the
                    // same way as the duplicate path, and returns false.
                    appDb.RollbackTransaction();
                    UtilExcessao.TrateExcessao(e, false);
                    tarefa.CodigoInterno = ObtenhaTarefa(tarefa.CodigoTarefa).CodigoInterno;
                    var salveEquipamentos = await Task.Run(() => ServicoDeEquipamento.Instancia.SalveEquipamentos(equipamentos));
                    await Task.Run(() => this.AssocieEquipamentosToTarefa(tarefa, salveEquipamentos, true, false, appDb));
                    await Task.Run(() => this.AtualizaValoresDaTarefa(tarefa, tarefaProdutos, tarefaServicos, tarefaCustosAdicionais));
                    ServicoDeFatura.Instancia.SalveFaturaFromServer(faturas);
                    return false;
                }

                // Runs after the commit. The signature is written first with local key 0, and
                // AtualizeCodigoInternoTarefaFromServer fills that key in at the end.
                await this.SalveAssinaturaTarefaFromServerAsync(appDb, tarefa.CodigoTarefa, relato, assinatura64, nomeAssinatura, docAssinatura, urlAssinatura);
                this.SalveAnexosTarefaFromServer(appDb, anexos);
                await Task.Run(() => this.SalveRespostasCheckListFromServer(appDb, respostasDoChecklist));
                this.SalveTagsTarefaFromServer(appDb, tags);

                // Saves the budgets through the product service on this connection. The next
                // statement then ties their rows to the new local key by server code.
                ServicoDeProduto.Instancia.SalveOrcamentoFromServer(orcamentos, appDb);

                appDb.Execute("UPDATE tbProdutoOrcamento SET CodigoTarefaApp = ?  WHERE CodigoTarefa = ?", tarefa.CodigoInterno, tarefa.CodigoTarefa);
                var produtosOrcamento = orcamentos.Select(c => c.Orcamento).ToList();
                // BdAssocieOrcamentosToTarefa deletes every tbProdutoOrcamento row with this local
                // key, including those just tagged above, and reinserts the given ProdutoOrcamento
                // objects.
                this.AssocieOrcamentosToTarefa(tarefa, produtosOrcamento, false, false);
                ServicoDeFatura.Instancia.SalveFaturaFromServer(faturas);
                // Replaces product, service and extra-cost links. The stock adjustments happen
                // inside AssociaProdutoTarefa.
                this.AtualizaValoresDaTarefa(tarefa, tarefaProdutos, tarefaServicos, tarefaCustosAdicionais);

                var EquipAssociadoTask = await Task.Run(() => ServicoDeEquipamento.Instancia.SalveEquipamentos(equipamentos));
                // DeletaTudoAntes false: each equipment link is deleted for this local key and
                // equipment pair, then reinserted, so links not in the list are kept.
                await Task.Run(() => this.AssocieEquipamentosToTarefa(tarefa, EquipAssociadoTask, false, false, appDb));

                // Pauses are replaced wholesale. Every pause of this server code is deleted, then
                // each given pause is inserted carrying the new local key.
                appDb.Execute("DELETE FROM tbPauseTarefa WHERE CodigoTarefa = ?", tarefa.CodigoTarefa);
                foreach (var pausa in pausas)
                {
                    pausa.CodigoTarefaApp = tarefa.CodigoInterno;
                    appDb.Insert(pausa);
                }

                // Attachments, answers and tags arrived with only the server code, so their local
                // task key is filled from the tbTarefa row inserted above.
                AtualizeCodigoInternoTarefaFromServer(appDb, tarefa.CodigoTarefa);

                return true;
            }
            else
            {
                // Existing task: only the "soap" path merges. Any other value of
                // caminhoSalveTarefa leaves the local row untouched and returns false.
                if (caminhoSalveTarefa == "soap")
                {
                    var tarefaLocal = this.ObtenhaTarefa(tarefa.CodigoTarefa);
                    tarefa.CodigoInterno = tarefaLocal != null ? tarefaLocal.CodigoInterno : 0;

                    // A local manual check-in without a manual checkout gets its checkout marked
                    // manual as well, matched by server code.
                    if (tarefaLocal.CheckinManual && !tarefaLocal.CheckOutManual)
                    {
                        this.AtualizeTipoCheckoutTarefa(tarefa.CodigoTarefa, true);
                    }

                    // The server sent this task again, so a local removal flag is cleared.
                    if (tarefaLocal.Removida)
                    {
                        this.AtualizeRemovida(tarefaLocal.CodigoInterno, false);
                    }

                    // The server reports a synced check-in that the local row lacks. The server's
                    // check-in date is copied in, while distance, GPS operation and the manual
                    // flag stay as stored locally.
                    if (tarefaLocal.DataCheckin == DateTime.MinValue && tarefa.SyncCheckin)
                    {
                        this.AtualizeCheckIn(tarefaLocal.CodigoInterno, tarefa.DataCheckin, tarefaLocal.DistanciaLocalCheckIn, tarefaLocal.OperacaoGpsCheckIn, tarefaLocal.CheckinManual);
                    }

                    // Same rule for checkout. AtualizeCheckOut also sets Finalizacao to manual or
                    // automatic from the local CheckOutManual flag.
                    if (tarefaLocal.DataCheckOut == DateTime.MinValue && tarefa.SyncCheckout)
                    {
                        this.AtualizeCheckOut(tarefaLocal.CodigoInterno, tarefa.DataCheckOut, tarefaLocal.DistanciaLocalCheckOut,
                            tarefaLocal.OperacaoGpsCheckout, tarefaLocal.CheckOutManual);
                    }

                    // Saves the server equipment, then replaces every equipment link of this task
                    // with the saved list (DeletaTudoAntes true).
                    var salveEquipamentos = await Task.Run(() => ServicoDeEquipamento.Instancia.SalveEquipamentos(equipamentos));
                    await Task.Run(() => this.AssocieEquipamentosToTarefa(tarefa, salveEquipamentos, true, false, appDb));
                    
                    // Only local copies already marked sync = true are deleted before reinsertion.
                    // An unsent local row with the same CodigoAbs stays alongside the inserted
                    // one.
                    this.SalveAnexosTarefa(appDb, anexos, tarefaLocal.CodigoInterno);
                    appDb.CommitTransaction();
                    // Looks up the signature by local key. An existing signature's text is
                    // overwritten only when it is already synced, so an unsent local signature
                    // keeps its own text. With no signature, one is created from the server data
                    // with the local key.
                    var anexoExistente = ServicoDeTarefa.ObtenhaServico().ObtenhaAssinatura(tarefa.CodigoInterno);
                    if (anexoExistente != null)
                    {
                        if (anexoExistente.Sync)
                            await this.EditeRelatoFromServer(appDb, anexoExistente, relato);
                    }
                    else
                        await this.SalveAssinaturaTarefaFromServerAsync(appDb, tarefa.CodigoTarefa, relato, assinatura64, nomeAssinatura, docAssinatura, urlAssinatura, tarefa.CodigoInterno);

                    this.AtualizaValoresDaTarefa(tarefa, tarefaProdutos, tarefaServicos, tarefaCustosAdicionais);
                    ServicoDeFatura.Instancia.SalveFaturaFromServer(faturas);
                }
            }

            return false;
        }

        /// <summary>
        /// Wraps the server product, service and cost lists with the task's own Desconto and
        /// TipoDesconto into one CustosTemporariosNovaTarefa for SalveCustosTarefa. That call opens
        /// its own connection rather than the import's.
        /// </summary>
        private void AtualizaValoresDaTarefa(Tarefa tarefa, List<ProdutoAssociadoTarefa> tarefaProdutos, List<ServicoAssociadoTarefa> tarefaServicos, List<CustoAdicionalAssociadoTarefa> tarefaCustosAdicionais)
        {
            var custosTemporariosNovaTarefaObj = new CustosTemporariosNovaTarefa
            {
                ProdutosAssociados = tarefaProdutos,
                ServicosAssociados = tarefaServicos,
                CustosAdicionaisAssociados = tarefaCustosAdicionais,
                Desconto = tarefa.Desconto,
                TipoDesconto = tarefa.TipoDesconto
            };

            this.SalveCustosTarefa(tarefa, custosTemporariosNovaTarefaObj);
        }

        /// <summary>
        /// Connection-owning variant. It has no try/catch, so errors propagate without being
        /// reported through UtilExcessao.
        /// </summary>
        public void AssocieEquipamentosToTarefa(Tarefa T, List<Equipamento> Equipamentos, bool DeletaTudoAntes, bool AssociadoPorMim)
        {
            using (var bd = new AppDb())
            {
                BdAssocieEquipamentosToTarefa(T, Equipamentos, DeletaTudoAntes, AssociadoPorMim, bd);
            }
        }

        /// <summary>
        /// Returns the server code for a local key. The result is 0 when the row is missing,
        /// because FirstOrDefault on a long gives 0, and also when the task has no server code yet.
        /// </summary>
        public long ObtenhaCodigoCodigoTarefaPeloInterno(int codigoInterno)
        {
            try
            {
                var query = @"SELECT CodigoTarefa FROM tbTarefa WHERE _Codigo = ?";

                using (var db = new AppDb())
                {
                    return db.Query<Tarefa>(query, codigoInterno).Select(x => x.CodigoTarefa).FirstOrDefault();
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Opens a connection and replaces the task's budget rows. As with the equipment variant,
        /// errors are not reported here.
        /// </summary>
        public void AssocieOrcamentosToTarefa(Tarefa T, List<ProdutoOrcamento> Orcamentos, bool DeletaTudoAntes, bool AssociadoPorMim)
        {
            using (var bd = new AppDb())
            {
                BdAssocieOrcamentosToTarefa(T, Orcamentos, DeletaTudoAntes, AssociadoPorMim, bd);

            }
        }

        /// <summary>
        /// Variant that runs on the caller's connection, so it can take part in the caller's work,
        /// and reports failures before rethrowing.
        /// </summary>
        public void AssocieEquipamentosToTarefa(Tarefa T, List<Equipamento> Equipamentos, bool DeletaTudoAntes, bool AssociadoPorMim, AppDb bd)
        {
            try
            {
                BdAssocieEquipamentosToTarefa(T, Equipamentos, DeletaTudoAntes, AssociadoPorMim, bd);

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Links equipment to a task. With DeletaTudoAntes it first clears all of the task's links,
        /// then inserts one tbEquipamentoTarefa row per equipment, carrying both task keys and both
        /// equipment codes.
        /// </summary>
        private static void BdAssocieEquipamentosToTarefa(Tarefa T, List<Equipamento> Equipamentos, bool DeletaTudoAntes, bool AssociadoPorMim, AppDb db)
        {
            if (DeletaTudoAntes)
            {
                // Clearing uses the server code when there is one, otherwise the local key. A task
                // with both keys 0 has nothing cleared. For example, CodigoTarefa 900 with
                // CodigoInterno 12 deletes by 900 only.
                if (T.CodigoTarefa != 0)
                {
                    db.Execute(@"DELETE FROM tbEquipamentoTarefa WHERE CodigoTarefa = ?", T.CodigoTarefa);
                }
                else if (T.CodigoInterno != 0)
                {
                    db.Execute(@"DELETE FROM tbEquipamentoTarefa WHERE CodigoTarefaApp = ?", T.CodigoInterno);
                }
            }

            foreach (Equipamento E in Equipamentos)
            {
                // Without a full clear, the existing link for this local task key and equipment
                // app code is removed first, so repeated calls leave one link per pair.
                if (!DeletaTudoAntes)
                {
                    db.Execute("DELETE FROM tbEquipamentoTarefa  WHERE CodigoTarefaApp = ?  AND CodigoEquipamentoApp = ? ", T.CodigoInterno, E.CodigoApp);
                }

                db.Insert(new EquipamentoTarefa()
                {
                    CodigoApp = 0,
                    CodigoEquipamento = E.Codigo,
                    CodigoEquipamentoApp = E.CodigoApp,
                    CodigoTarefa = T.CodigoTarefa,
                    CodigoTarefaApp = T.CodigoInterno,
                    AddPorMim = AssociadoPorMim 
                });
            }
        }

        /// <summary>
        /// The first statement removes every budget row of the task's local key whatever
        /// DeletaTudoAntes says. The per-item delete then also removes any row with the same
        /// Codigo, including one linked to another task.
        /// </summary>
        private static void BdAssocieOrcamentosToTarefa(Tarefa T, List<ProdutoOrcamento> orcamentos, bool DeletaTudoAntes, bool AssociadoPorMim, AppDb db)
        {
            db.Execute(@"DELETE FROM tbProdutoOrcamento WHERE CodigoTarefaApp = ?", T.CodigoInterno);

            foreach (var Orcamento in orcamentos)
            {
                if (!DeletaTudoAntes)
                {
                    db.Execute(@"DELETE FROM tbProdutoOrcamento WHERE Codigo = ? ", Orcamento.Codigo);
                }

                // Writes both task keys onto the caller's ProdutoOrcamento objects before
                // inserting them, so the caller sees these values afterwards.
                Orcamento.CodigoTarefa = T.CodigoTarefa;
                Orcamento.CodigoTarefaApp = T.CodigoInterno;
                db.Insert(Orcamento);
            }
        }

        /// <summary>
        /// Fills the local task key into attachment, answer and tag rows that carry only the server
        /// code. Each statement reads _Codigo from tbTarefa in a subquery, so the server code is
        /// bound twice. If no task row has the code, the subquery yields NULL.
        /// </summary>
        private void AtualizeCodigoInternoTarefaFromServer(AppDb Conexao, long CodigoAbsTarefa)
        {
            var sql = new StringBuilder();

            sql.AppendLine("UPDATE tbAnexoTarefa");
            sql.AppendLine("SET CodigoInternoTarefa = (");
            sql.AppendLine("                           SELECT  _Codigo");
            sql.AppendLine("                           FROM tbTarefa");
            sql.AppendLine("                           WHERE CodigoTarefa = ?)");
            sql.AppendLine("WHERE CodigoTarefa = ?");

            Conexao.Execute(sql.ToString(), CodigoAbsTarefa, CodigoAbsTarefa);

            // Setting Length to 0 empties the builder so it can be reused for the next statement.
            sql.Length = 0;
            sql.AppendLine("UPDATE tbResposta");
            sql.AppendLine("SET CodigoTarefaInterno = (");
            sql.AppendLine("                           SELECT  _Codigo");
            sql.AppendLine("                           FROM tbTarefa");
            sql.AppendLine("                           WHERE CodigoTarefa = ?)");
            sql.AppendLine("WHERE CodigoTarefaAbs = ?");

            Conexao.Execute(sql.ToString(), CodigoAbsTarefa, CodigoAbsTarefa);

            sql.Length = 0;
            sql.AppendLine("UPDATE tbAssociacaoTagTarefa");
            sql.AppendLine("SET CodigoInternoTarefa = (");
            sql.AppendLine("                           SELECT  _Codigo");
            sql.AppendLine("                           FROM tbTarefa");
            sql.AppendLine("                           WHERE CodigoTarefa = ?)");
            sql.AppendLine("WHERE CodigoTarefa = ?");

            Conexao.Execute(sql.ToString(), CodigoAbsTarefa, CodigoAbsTarefa);
        }

        /// <summary>
        /// Upserts each server tag link: delete by tag and server task code, then insert. Replaying
        /// the same list leaves one row per pair, and tags missing from the list stay in place. It
        /// runs on its own new connection.
        /// </summary>
        private void SalveTagsTarefaFromServer(AppDb Conexao, List<AssociacaoTagTarefa> Tags)
        {
            using (var db = new AppDb())
            {
                var sqlDeleteTag = "DELETE FROM tbAssociacaoTagTarefa WHERE CodigoTag = ? AND CodigoTarefa = ?";

                foreach (var tag in Tags)
                {
                    db.Execute(sqlDeleteTag, tag.CodigoTag, tag.CodigoTarefa);
                    db.Insert(tag);
                }
            }
        }

        /// <summary>
        /// Replaces a task's checklist answers with the server list. Task and checklist come from
        /// the first answer, which assumes the whole list belongs to one task and one checklist. An
        /// empty list does nothing.
        /// </summary>
        private void SalveRespostasCheckListFromServer(AppDb conexao, List<Resposta> respostasDoChecklist)
        {
            var sql = new StringBuilder();

            var resposta = respostasDoChecklist.FirstOrDefault();

            if (resposta != null)
            {
                // Values go into the SQL text through string.Format, not placeholders. For
                // example, answer task 900 and checklist 7 delete answers of task 900 and
                // checklist 7 whose question belongs to checklist 7 and is not of the Foto answer
                // type, so photo answers are kept.
                sql.AppendLine(string.Format(@"DELETE FROM tbResposta
                             WHERE CodigoTarefaAbs = {0}
                             AND   CodigoCheckList = {1}
                             AND   CodigoPergunta in (select CodigoPergunta from tbPerguntaDoCheckList
                                                      inner join tbpergunta on Codigo = CodigoPergunta and TipoResposta <> {2}
                                                      where CodigoChecklist = {3})", resposta.CodigoTarefaAbs, resposta.CodigoCheckList, (int)Enumeradores.TipoResposta.Foto, resposta.CodigoCheckList));

                conexao.Execute(sql.ToString());
                // Inserts all received answers after the delete, on the caller's connection.
                conexao.InsertAll(respostasDoChecklist, false);
            }
        }

        /// <summary>
        /// Upserts server attachments by CodigoAbs and server task code. The rows keep whatever
        /// local task key they arrived with until AtualizeCodigoInternoTarefaFromServer fills it.
        /// </summary>
        private void SalveAnexosTarefaFromServer(AppDb Conexao, List<AnexoTarefa> Anexos)
        {
                foreach (var A in Anexos)
                {
                    Conexao.Execute("delete from tbAnexoTarefa where CodigoAbs = ? and CodigoTarefa = ?", A.CodigoAbs, A.CodigoTarefa);
                    Conexao.Insert(A);
                }
        }

        /// <summary>
        /// Merge-path variant. It stamps the local task key on each object, then deletes only an
        /// already synced copy (sync = true) before inserting.
        /// </summary>
        private void SalveAnexosTarefa(AppDb Conexao, List<AnexoTarefa> Anexos, int codigoInterno)
        {
            foreach (var A in Anexos)
            {
                A.CodigoInternoTarefa = codigoInterno;
                Conexao.Execute("delete from tbAnexoTarefa where CodigoAbs = ? and CodigoTarefa = ? and sync = ?", A.CodigoAbs, A.CodigoTarefa, true);
                Conexao.Insert(A);
            }
        }

        /// <summary>
        /// Replaces the task's signature attachment. It runs only when at least one of relato, the
        /// base64 image or the URL is non-empty. codigoInternoTarefa defaults to 0, which is what
        /// the insert path passes before its local key is filled in.
        /// </summary>
        private async Task SalveAssinaturaTarefaFromServerAsync(AppDb conexao, long codigoTarefa, string relato, string assinaturaBase64, string nomeAssinatura, string docAssinatura, string urlAssinatura, int codigoInternoTarefa = 0)
        {
            if (!string.IsNullOrEmpty(relato) || !string.IsNullOrEmpty(assinaturaBase64) || !string.IsNullOrEmpty(urlAssinatura))
            {
                StringBuilder sqlDelete = new StringBuilder();
                sqlDelete.AppendLine("DELETE FROM tbAnexoTarefa");
                sqlDelete.AppendLine("WHERE CodigoTarefa = ?");
                sqlDelete.AppendLine("AND TipoAnexo = ?");

                // Saves the image first. If saving the file throws, the delete below has not run
                // and the old signature survives. With no base64, the path stays empty.
                var caminhoAssinatura = string.IsNullOrEmpty(assinaturaBase64) ? string.Empty : await UtilAnexo.SalveFotoDiretorioTempVelneviaAsync(assinaturaBase64);
                // Deletes every signature-type attachment with this server code, so only the one
                // inserted below remains.
                conexao.Execute(sqlDelete.ToString(), codigoTarefa, (int)Enumeradores.TipoAnexo.Assinatura);

                // The new row carries the report text, the URL, the logged-in user's Codigo, a
                // ".png" extension and the saved file path.
                var anexo = new AnexoTarefa(0, codigoInternoTarefa, codigoTarefa, Enumeradores.TipoAnexo.Assinatura,
                    relato, 0, (urlAssinatura == string.Empty ? string.Empty : urlAssinatura), UtilAmbiente.UserLogado.Codigo, ".png", string.Empty, true, caminhoAssinatura);

                anexo.NomeAssinatura = nomeAssinatura;
                anexo.DocumentoAssinatura = docAssinatura;

                conexao.Insert(anexo);
            }
        }

        /// <summary>
        /// Writes the report text into the existing signature row's Observacao and updates the
        /// whole row. Nothing inside is awaited, so it finishes before returning.
        /// </summary>
        private async Task EditeRelatoFromServer(AppDb conexao, AnexoTarefa anexoExistente, string relato)
        {
            anexoExistente.Observacao = relato;
            conexao.Update(anexoExistente);
        }

        /// <summary>
        /// Reports whether a local row has this server code. Codes of 0 or less return false
        /// without a query, so tasks not yet sent never count as existing.
        /// </summary>
        private bool TarefaExiste(long Codigo)
        {
            try
            {
                if (Codigo > 0)
                {
                    using (var db = new AppDb())
                    {
                        var sql1 = "SELECT CodigoTarefa FROM tbTarefa WHERE CodigoTarefa = ?";
                        return db.Query<Tarefa>(sql1, Codigo).Count > 0;
                    }
                }

                return false;
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Inserts one checklist answer. A null answer is a no-op, though a connection is still
        /// opened.
        /// </summary>
        public void SalveRespostaToTarefaServer(Resposta resposta)
        {
            try
            {
                using (var db = new AppDb())
                {
                    if (resposta != null)
                        db.Insert(resposta);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Replaces a task type and its obligations. The type row and all obligations keyed by its
        /// Codigo are deleted, then the type and the given obligations are inserted as they are,
        /// with their TipoTarefa not set here.
        /// </summary>
        public void SalveTipoTarefa(TipoTarefa T, List<ObgTipoTarefa> Obrigacoes)
        {
            using (var db = new AppDb())
            {
                try
                {
                    var sql1 = "DELETE FROM tbTipoTarefa WHERE Codigo = ?";
                    db.Execute(sql1, T.Codigo);

                    sql1 = "DELETE FROM tbObgTipoTarefa WHERE TipoTarefa = ?";
                    db.Execute(sql1, T.Codigo);

                    db.Insert(T);

                    foreach (var obg in Obrigacoes)
                    {
                        db.Insert(obg);
                    }
                }
                catch (Exception Ex)
                {
                    UtilExcessao.TrateExcessao(Ex, false);
                    throw;
                }
            }
        }

        /// <summary>
        /// Inserts server email records one by one with no duplicate check, so replaying a list
        /// duplicates rows. A failure midway leaves the earlier inserts in place.
        /// </summary>
        public void SalveRegistroEnvioEmailTarefabyServer(List<RegistroEmailTarefa> L)
        {
            using (var db = new AppDb())
            {
                try
                {
                    foreach (var registro in L)
                    {
                        db.Insert(registro);
                    }
                }
                catch (Exception Ex)
                {
                    UtilExcessao.TrateExcessao(Ex, false);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns DataDaTarefa of the row with the smallest positive server code. Ordering is by
        /// code, not by date. When no row qualifies, [0] throws, the bare catch swallows it, and
        /// the current time is returned.
        /// </summary>
        public DateTime ObtenhaDataMaisAntigaTarefa()
        {
            using (var db = new AppDb())
            {
                try
                {
                    var sql1 = "SELECT * FROM tbTarefa WHERE CodigoTarefa > ? ORDER by CodigoTarefa ASC";
                    return db.Query<Tarefa>(sql1, 0)[0].DataDaTarefa;
                }
                catch
                {

                }

                return UtilData.Now();
            }
        }

        /// <summary>
        /// Clears every in-progress sync flag on all tasks and attachments (no WHERE clause). Sends
        /// left marked as running can then be picked up again.
        /// </summary>
        public void ResetFlagsControleTarefa()
        {
            using (var db = new AppDb())
            {
                try
                {
                    var sql = new StringBuilder();
                    // Expiry stamp three minutes ahead, the same offset AtualizeStatusEnvioAnexo
                    // uses. ObtenhaAnexosNaoEnviados compares against it.
                    var DataErroSync = UtilData.Now().AddMinutes(3);

                    var clausulas = new List<object>();

                    // Column spellings such as SinconizandoVisualizacao and
                    // SinronizandoRecebimento are the table's names and must match those used in
                    // AtualizeSyncTarefa. The eight placeholders pair with the eight false values
                    // added below.
                    sql.AppendLine("UPDATE tbTarefa SET");
                    sql.AppendLine("SincronizandoTarefa = ?,");
                    clausulas.Add(false);
                    sql.AppendLine("SincronizandoCheckIn = ?,");
                    clausulas.Add(false);
                    sql.AppendLine("SincronizandoCheckout = ?,");
                    clausulas.Add(false);
                    sql.AppendLine("SinconizandoVisualizacao = ?,");
                    clausulas.Add(false);
                    sql.AppendLine("SinronizandoRecebimento = ?,");
                    clausulas.Add(false);
                    sql.AppendLine("SincronizandoChegada = ?,");
                    clausulas.Add(false);
                    sql.AppendLine("SincronizandoSaida = ?,");
                    clausulas.Add(false);
                    sql.AppendLine("SincronizandoSaida = ?");
                    clausulas.Add(false);

                    db.Execute(sql.ToString(), clausulas.ToArray());

                    // Attachment counterpart: Enviando and Recebendo become false, and every row
                    // gets the new expiry stamp.
                    db.Execute("UPDATE tbAnexoTarefa SET enviando =?, DataExpiracaoEnviando = ?, recebendo = ?", false, DataErroSync, false);
                }
                catch (Exception Ex)
                {
                    UtilExcessao.TrateExcessao(Ex, false);
                    throw;
                }
            }
        }

        /// <summary>
        /// Records the arrival time on the local row. SyncDataChegada is left as it is, and
        /// ObtenhaSyncDataChegadaNaoEnviado picks the row up while that flag is false.
        /// </summary>
        public void AtualizeChegadaNoLocal(int CodigoTarefaInterno, DateTime DataChegada)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("UPDATE tbTarefa");
                sql.AppendLine("SET DataChegada = ?");
                sql.AppendLine("WHERE _Codigo = ?");

                using (var db = new AppDb())
                {
                    db.Execute(sql.ToString(), DataChegada, CodigoTarefaInterno);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Records the departure time. As with arrival, the sync flag is untouched and
        /// ObtenhaSyncDataSaidaNaoEnviado decides whether it is sent.
        /// </summary>
        public void AtualizeSaidaLocal(int CodigoTarefaInterno, DateTime DataSaida)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("UPDATE tbTarefa");
                sql.AppendLine("SET DataSaida = ?");
                sql.AppendLine("WHERE _Codigo = ?");

                using (var db = new AppDb())
                {
                    db.Execute(sql.ToString(), DataSaida, CodigoTarefaInterno);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Returns all paused tasks, newest task date first, with no date or removal filter.
        /// </summary>
        public List<Tarefa> ObtenhaTarefasEmPausa()
        {
            try
            {

                using (var db = new AppDb())
                {
                    return db.Query<Tarefa>("SELECT * FROM tbTarefa WHERE EmPausa = ? ORDER BY DataDaTarefa DESC", true);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Builds the task list shown for a date range: tasks in execution, then waiting tasks,
        /// then finalized ones. All three queries share one connection.
        /// </summary>
        public List<Tarefa> ObtenhaTarefasApresentacao(DateTime Data, DateTime DataFutura = new DateTime())
        {
            try
            {
                var sql = new StringBuilder();
                // default(DateTime) equals DateTime.MinValue, so an omitted DataFutura gives a
                // single day. For example, Data 10 March alone covers 10 March from its start to
                // its end.
                if (DataFutura == DateTime.MinValue)
                    DataFutura = Data;

                var DataIni = UtilData.ObtenhaDataInicio(Data);
                var DataFim = UtilData.ObtenhaDataFim(DataFutura);

                using (var db = new AppDb())
                {
                    var tarefasFilas = this.ObatenhaTarefasFilaApresentacao(DataIni, DataFim, db);
                    var tarefasFinalizadas = this.ObtenhaTarefasFinalizadasApresentacao(DataIni, DataFim, db);

                    // Finalized tasks are appended after the queue, which keeps the order running,
                    // waiting, finished.
                    tarefasFilas.AddRange(tarefasFinalizadas);
                    return tarefasFilas;
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Finalized means Finalizacao other than 0. Removed tasks are excluded. Results are newest
        /// date first, then newest check-in.
        /// </summary>
        private List<Tarefa> ObtenhaTarefasFinalizadasApresentacao(DateTime DataIni, DateTime DataFim, AppDb Conexao)
        {
            var sql = new StringBuilder();

            sql.AppendLine("SELECT * FROM tbTarefa");
            sql.AppendLine("WHERE DataDaTarefa >= ? AND DataDaTarefa <= ?");
            sql.AppendLine("AND Finalizacao <> ?");
            sql.AppendLine("AND Removida = ?");
            sql.AppendLine("ORDER BY DataDaTarefa DESC, DataCheckin DESC");

            return Conexao.Query<Tarefa>(sql.ToString(), DataIni, DataFim, 0, false); 
        }

        /// <summary>
        /// Concatenates tasks in execution and then waiting tasks, each keeping its own order.
        /// </summary>
        private List<Tarefa> ObatenhaTarefasFilaApresentacao(DateTime DataIni, DateTime DataFim, AppDb Conexao)
        {
            var L = this.ObtenhaTarefasEmExecucao(DataIni, DataFim, Conexao);
            var E = this.ObtenhaTarefasEmEspera(DataIni, DataFim, Conexao);
            L.AddRange(E);
            return L;
        }

        /// <summary>
        /// Checked in, not finalized and not removed. The most recent check-in comes first.
        /// </summary>
        private List<Tarefa> ObtenhaTarefasEmExecucao(DateTime DataIni, DateTime DataFim, AppDb Conexao)
        {
            var sql = new StringBuilder();

            sql.AppendLine("SELECT * FROM tbTarefa");
            sql.AppendLine("WHERE DataDaTarefa >= ? AND DataDaTarefa <= ?");
            sql.AppendLine("AND CheckIn = ?");
            sql.AppendLine("AND Finalizacao = ?");
            sql.AppendLine("AND Removida = ?");
            sql.AppendLine("ORDER BY DataCheckin DESC");

            return Conexao.Query<Tarefa>(sql.ToString(), DataIni, DataFim, true, 0, false);
        }

        /// <summary>
        /// Waiting tasks have no check-in or checkout, are not finalized and not removed. The
        /// result puts those due now or later first (earliest first), then the overdue ones (latest
        /// first).
        /// </summary>
        private List<Tarefa> ObtenhaTarefasEmEspera(DateTime DataIni, DateTime DataFim, AppDb Conexao)
        {
            var sql = new StringBuilder();
            // Read once so both queries split at the same instant. A task dated exactly now lands
            // in the second query because it uses >=.
            var Hoje = UtilData.Now();

            sql.AppendLine("SELECT * FROM tbTarefa");
            sql.AppendLine("WHERE DataDaTarefa >= ? AND DataDaTarefa <= ?");
            sql.AppendLine("AND Checkin = ?");
            sql.AppendLine("AND Checkout = ?");
            sql.AppendLine("AND Finalizacao = ?");
            sql.AppendLine("AND DataDaTarefa < ?");
            sql.AppendLine("AND Removida = ?");
            sql.AppendLine("ORDER BY DataDaTarefa DESC");

            var L = Conexao.Query<Tarefa>(sql.ToString(), DataIni, DataFim, false, false, 0, Hoje, false);

            sql.Length = 0;

            sql.AppendLine("SELECT * FROM tbTarefa");
            sql.AppendLine("WHERE DataDaTarefa >= ? AND DataDaTarefa <= ?");
            sql.AppendLine("AND Checkin = ?");
            sql.AppendLine("AND Checkout = ?");
            sql.AppendLine("AND Finalizacao = ?");
            sql.AppendLine("AND DataDaTarefa >= ?");
            sql.AppendLine("AND Removida = ?");
            sql.AppendLine("ORDER BY DataDaTarefa ASC");

            // Example at 10:00 with tasks at 08:00, 09:00, 11:00 and 14:00: this query returns
            // 11:00 and 14:00, the first returned 09:00 and 08:00, and the combined list is 11:00,
            // 14:00, 09:00, 08:00.
            var L2 = Conexao.Query<Tarefa>(sql.ToString(), DataIni, DataFim, false, false, 0, Hoje, false);
            L2.AddRange(L);

            return L2;
        }

        /// <summary>
        /// Reads the PrimeiroCalculo flag of the task with this server code.
        /// </summary>
        public bool PrimeiraPendenciaTarefa(long CodigoTarefa)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("SELECT PrimeiroCalculo");
                sql.AppendLine("FROM tbtarefa");
                sql.AppendLine("WHERE CodigoTarefa = ?");

                using (var db = new AppDb())
                {
                    return db.QuerySingle<bool>(sql.ToString(), CodigoTarefa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets PrimeiroCalculo for every row with this server code. For a code of 0 that means
        /// every task not yet sent.
        /// </summary>
        public void AtualizePendenciaTarefa(bool primeiroCalculo, long CodigoTarefa)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("update tbtarefa ");
                sql.AppendLine("set PrimeiroCalculo = ?");
                sql.AppendLine("where CodigoTarefa = ?");

                using (var db = new AppDb())
                {
                    db.Execute(sql.ToString(), primeiroCalculo, CodigoTarefa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Stores the pending-items count for rows with this server code.
        /// </summary>
        public void AtualizeQntdPendenciaTarefa(long CodigoTarefa, int qtde)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("update tbtarefa ");
                sql.AppendLine("set  QntdPendenciaTarefa = ?");
                sql.AppendLine("where CodigoTarefa = ?");

                using (var db = new AppDb())
                {
                    db.Execute(sql.ToString(), qtde, CodigoTarefa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Despite the getter-like name, it writes QntdPendenciaQuestionarioTarefa for rows with
        /// this server code.
        /// </summary>
        public void QntdPendenciaQuestionarioTarefa(long CodigoTarefa, int qtde)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("update tbtarefa ");
                sql.AppendLine("set QntdPendenciaQuestionarioTarefa = ?");
                sql.AppendLine("where CodigoTarefa = ?");

                using (var db = new AppDb())
                {
                    db.Execute(sql.ToString(), qtde, CodigoTarefa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Reads QntdPendenciaTarefa for the task with this server code.
        /// </summary>
        public int ObtenhaQntdPendenciaTarefa(long CodigoTarefa)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("SELECT QntdPendenciaTarefa");
                sql.AppendLine("FROM tbtarefa");
                sql.AppendLine("WHERE CodigoTarefa = ?");

                using (var db = new AppDb())
                {
                    return db.QuerySingle<int>(sql.ToString(), CodigoTarefa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Lists the obligations of a task type in ascending Valor order.
        /// </summary>
        public List<ObgTipoTarefa> ObtenhaObrigacoesTarefa(long TipoTarefa)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("SELECT *");
                sql.AppendLine("FROM tbObgTipoTarefa");
                sql.AppendLine("WHERE TipoTarefa = ?");
                sql.AppendLine("ORDER BY Valor asc");

                using (var db = new AppDb())
                {
                    return db.Query<ObgTipoTarefa>(sql.ToString(), TipoTarefa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Returns synced, not deleted attachments of one type for a local task key. The enum is
        /// cast to int because the column stores its numeric value.
        /// </summary>
        public List<AnexoTarefa> ObtenhaApenasAnexosSync(int CodigoTarefaInterno, Enumeradores.TipoAnexo Tipo)
        {
            try
            {
                var sql = new StringBuilder();

                var lista = new List<AnexoTarefa>();

                sql.AppendLine("SELECT * FROM tbAnexoTarefa");
                sql.AppendLine("WHERE CodigoInternoTarefa = ?");
                sql.AppendLine("AND TipoAnexo = ?");
                sql.AppendLine("AND Excluido = ?");
                sql.AppendLine("AND Sync = ?");

                using (var db = new AppDb())
                {
                    var variaveis = new List<object>()
                    {
                        CodigoTarefaInterno,(int)Tipo, false, true
                    };
                    return db.Query<AnexoTarefa>(sql.ToString(), variaveis.ToArray());
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Lists non-deleted attachments of one type for a local task key, newest first. Only
        /// FiltroArquivoTarefa.EnviadoPorMim narrows the result, and it does so in memory after the
        /// query. Any other filter value returns the full list.
        /// </summary>
        public List<AnexoTarefa> ObtenhaAnexos(int CodigoTarefaInterno, Enumeradores.TipoAnexo Tipo, Enumeradores.FiltroArquivoTarefa FiltroArquivo = Enumeradores.FiltroArquivoTarefa.Nenhum)
        {
            try
            {
                var lista = new List<AnexoTarefa>();
                var sql = "SELECT * FROM tbAnexoTarefa WHERE TipoAnexo = ? AND CodigoInternoTarefa = ? AND Excluido = ? ORDER BY DataAnexo DESC";
                using (var db = new AppDb())
                {
                    var L = db.Query<AnexoTarefa>(sql, (int)Tipo, CodigoTarefaInterno, false);

                    if (FiltroArquivo == Enumeradores.FiltroArquivoTarefa.EnviadoPorMim)
                    {
                        foreach (var Anexo in L)
                        {
                            if (Anexo.EnviadoPorMim)
                                lista.Add(Anexo);
                        }

                        return lista;
                    }

                    return L;
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Returns every non-deleted attachment of a local task key, of any type, in database
        /// order.
        /// </summary>
        public List<AnexoTarefa> ObtenhaAnexos(int CodigoTarefaInterno)
        {
            try
            {
                var lista = new List<AnexoTarefa>();
                var sql = "SELECT * FROM tbAnexoTarefa WHERE CodigoInternoTarefa = ? AND Excluido = ?";
                using (var db = new AppDb())
                {
                    return db.Query<AnexoTarefa>(sql, CodigoTarefaInterno, false);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Returns attachments whose Enviando flag is true, across all tasks.
        /// </summary>
        public List<AnexoTarefa> ObtenhaAnexosEnviandoTrue()
        {
            try
            {
                var lista = new List<AnexoTarefa>();
                var sql = "SELECT * FROM tbAnexoTarefa WHERE Enviando = ?";
                using (var db = new AppDb())
                {
                    return db.Query<AnexoTarefa>(sql, true);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Returns the email records for a server task code, newest first.
        /// </summary>
        public List<RegistroEmailTarefa> ObtenhaRegistrosEnvioTarefaPorEmail(long CodigoTarefa)
        {
            try
            {
                var sql = "SELECT * FROM tbRegistroEmailTarefa WHERE CodigoTarefa = ? ORDER BY Data DESC";
                using (var db = new AppDb())
                {
                    return db.Query<RegistroEmailTarefa>(sql, CodigoTarefa);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Returns the obligations of a task type whose Valor is 1.
        /// </summary>
        public List<ObgTipoTarefa> ObtenhaObrigacoesChecklistTarefa(long TipoTarefa)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("SELECT *");
                sql.AppendLine("FROM tbObgTipoTarefa");
                sql.AppendLine("WHERE TipoTarefa = ?");
                sql.AppendLine("AND Valor = ?");
                sql.AppendLine("ORDER BY Valor asc");

                using (var db = new AppDb())
                {
                    return db.Query<ObgTipoTarefa>(sql.ToString(), TipoTarefa, 1);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Returns the first task type with this Codigo, or null when none exists.
        /// </summary>
        public TipoTarefa ObtenhaTipoTarefa(long Codigo)
        {
            try
            {
                var sql = "SELECT * FROM tbTipoTarefa WHERE Codigo = ?";
                using (var db = new AppDb())
                {
                    foreach (var T in db.Query<TipoTarefa>(sql, Codigo))
                    {
                        return T;
                    }
                }

                return null;
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Returns the non-excluded tag links of a local task key, newest first.
        /// </summary>
        public List<AssociacaoTagTarefa> ObtenhaTagsAssociadaTarefa(int CodigoInternoTarefa)
        {
            try
            {
                var sql = "SELECT * FROM tbAssociacaoTagTarefa WHERE CodigoInternoTarefa = ? AND  Excluida = ? ORDER BY Data DESC";
                using (var db = new AppDb())
                {
                    return db.Query<AssociacaoTagTarefa>(sql, CodigoInternoTarefa, false);

                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Looks up by local key. The overload with a long parameter looks up by server code
        /// instead, so the argument's type decides which key is used.
        /// </summary>
        public Tarefa ObtenhaTarefa(int CodigoInterno)
        {
            try
            {
                var sql = "SELECT * FROM tbTarefa WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    foreach (var T in db.Query<Tarefa>(sql, CodigoInterno))
                    {
                        return T;
                    }
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }

            return null;
        }

        /// <summary>
        /// Upsert by local task key and tag: a prior link for the pair is deleted before the
        /// insert.
        /// </summary>
        public void AddTagTarefa(AssociacaoTagTarefa A)
        {
            using (var db = new AppDb())
            {
                try
                {
                    var sql1 = "DELETE FROM tbAssociacaoTagTarefa WHERE CodigoInternoTarefa = ? AND CodigoTag = ?";
                    db.Execute(sql1, A.CodigoInternoTarefa, A.CodigoTag);
                    db.Insert(A);

                }
                catch (Exception Ex)
                {
                    UtilExcessao.TrateExcessao(Ex, false);
                    throw;
                }
            }
        }

        /// <summary>
        /// Marks a tag link as synced, matched by server task code and tag code.
        /// </summary>
        public void AtualizeTagTarefaSyncServer(long CodigoTarefa, long CodigoTag)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("UPDATE tbAssociacaoTagTarefa");
                sql.AppendLine("SET Sync = ?");
                sql.AppendLine("WHERE CodigoTarefa = ?");
                sql.AppendLine("AND CodigoTag = ?");

                using (var db = new AppDb())
                {
                    db.Execute(sql.ToString(), true, CodigoTarefa, CodigoTag);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Copies the server task code onto a tag link found by local task key and tag. Values bind
        /// in SET, then WHERE order.
        /// </summary>
        public void AtualizeCodigoTarefaTag(long CodigoTarefa, long CodigoTag, int codigoInternoTarefa)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("UPDATE tbAssociacaoTagTarefa");
                sql.AppendLine("SET CodigoTarefa = ?");
                sql.AppendLine("WHERE CodigoInternoTarefa = ?");
                sql.AppendLine("AND CodigoTag = ?");

                using (var db = new AppDb())
                {
                    db.Execute(sql.ToString(), CodigoTarefa, codigoInternoTarefa, CodigoTag);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Pending tag links: only tasks with a server code, not excluded and not synced, oldest
        /// first.
        /// </summary>
        public List<AssociacaoTagTarefa> ObtenhaTagsTarefaNaoSync()
        {
            try
            {
                var sql = "SELECT * FROM tbAssociacaoTagTarefa WHERE CodigoTarefa > ? AND Excluida = ? AND Sync = ? ORDER BY Data";
                using (var db = new AppDb())
                {
                    return db.Query<AssociacaoTagTarefa>(sql, 0, false, false);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// With ApenasAtualiza, the link is only flagged Excluida, so ObtenhaTagsDelNaoSync can
        /// still report it. Otherwise the row is deleted outright.
        /// </summary>
        public void DeleteTagTarefa(int CodigoInternoTarefa, long CodigoTag, bool ApenasAtualiza)
        {
            try
            {
                using (var db = new AppDb())
                {

                    var sql = "";
                    if (ApenasAtualiza)
                    {
                        sql = "UPDATE tbAssociacaoTagTarefa SET Excluida = ? WHERE CodigoInternoTarefa = ? AND CodigoTag = ?";
                        db.Execute(sql, true, CodigoInternoTarefa, CodigoTag);
                    }
                    else
                    {
                        sql = "DELETE FROM tbAssociacaoTagTarefa WHERE CodigoInternoTarefa = ? AND CodigoTag = ?";
                        db.Execute(sql, CodigoInternoTarefa, CodigoTag);
                    }


                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Returns soft-deleted tag links of tasks that have a server code.
        /// </summary>
        public List<AssociacaoTagTarefa> ObtenhaTagsDelNaoSync()
        {
            try
            {
                var sql = "SELECT * FROM tbAssociacaoTagTarefa WHERE CodigoTarefa > ? AND Excluida = ?";
                using (var db = new AppDb())
                {
                    return db.Query<AssociacaoTagTarefa>(sql, 0, true);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Applies a check-in edited on the web. ehInsercao goes into both Checkin and SyncCheckin.
        /// With false, both flags end up false, while the date, distance, GPS operation and manual
        /// flag are still written.
        /// </summary>
        public void AtualizeNovoCheckInViaWeb(int CodigoTarefaInterno, DateTime DataCheckIn, int DistanciaLocalCheckin, int OperacaoCheckin, bool CheckInManual, bool ehInsercao)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("UPDATE tbTarefa");
                sql.AppendLine("SET Checkin = ?,");
                sql.AppendLine("     DataCheckin = ?,");
                sql.AppendLine("     DistanciaLocalCheckIn = ?,");
                sql.AppendLine("     OperacaoGpsCheckIn = ?,");
                sql.AppendLine("     FezCheckInManual = ?,");
                sql.AppendLine("     SyncCheckin = ?");
                sql.AppendLine("WHERE _Codigo = ?");

                using (var db = new AppDb())
                {
                    db.Execute(sql.ToString(), ehInsercao, DataCheckIn, DistanciaLocalCheckin, OperacaoCheckin,
                        CheckInManual, ehInsercao, CodigoTarefaInterno);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Checkout counterpart. The date argument goes into DataCheckout, ehInsercao fills both
        /// CheckOut and SyncCheckOut, and Finalizacao takes the caller's value.
        /// </summary>
        public void AtualizeNovoCheckOutViaWeb(int CodigoTarefaInterno, DateTime DataCheckIn, int DistanciaLocalCheckin, int OperacaoCheckin, bool CheckInManual, int finalizacao, bool ehInsercao)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("UPDATE tbTarefa");
                sql.AppendLine("SET CheckOut = ?,");
                sql.AppendLine("     DataCheckout = ?,");
                sql.AppendLine("     DistanciaLocalCheckOut = ?,");
                sql.AppendLine("     OperacaoGpsCheckOut = ?,");
                sql.AppendLine("     FezCheckOutManual = ?,");
                sql.AppendLine("     Finalizacao = ?,");
                sql.AppendLine("     SyncCheckOut = ?");
                sql.AppendLine("WHERE _Codigo = ?");
                using (var db = new AppDb())
                {
                    db.Execute(sql.ToString(), ehInsercao, DataCheckIn, DistanciaLocalCheckin, OperacaoCheckin, CheckInManual,
                       finalizacao, ehInsercao, CodigoTarefaInterno);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets the task's EmPausa to ehInsercao, then rewrites the pause row found by its server
        /// Codigo.
        /// </summary>
        public void AtualizeNovoPausaViaWeb(int codigoTarefaInterno, DateTime inicioPausa, DateTime fimPausa, int motivo, string justificativa, long codigoPausa, bool ehInsercao)
        {
            try
            {
                var sqlPause = "UPDATE tbPauseTarefa SET InicioPausa = ?, FimPausa = ?, Motivo = ?, Justificativa = ? WHERE Codigo = ?";

                using (var db = new AppDb())
                {
                    db.Execute("UPDATE tbTarefa SET EmPausa = ? WHERE _Codigo = ?", ehInsercao, codigoTarefaInterno);
                    db.Execute(sqlPause, inicioPausa, fimPausa, motivo, justificativa, codigoPausa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Rewrites only the pause row found by server Codigo. The task's EmPausa flag is left as
        /// it is.
        /// </summary>
        public void AtualizaPausaViaWeb(int codigoTarefaInterno, DateTime inicioPausa, DateTime fimPausa, int motivo, string justificativa, long codigoPausa)
        {
            try
            {
                var sqlPause = "UPDATE tbPauseTarefa SET InicioPausa = ?, FimPausa = ?, Motivo = ?, Justificativa = ? WHERE Codigo = ?";

                using (var db = new AppDb())
                {
                    db.Execute(sqlPause, inicioPausa, fimPausa, motivo, justificativa, codigoPausa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Marks a task as travelling, with its coordinates and date, and clears its cancellation
        /// date to MinValue. When a previous travelling task is given, that task is marked
        /// cancelled with the same date.
        /// </summary>
        public void AtualizeNovoTarefaEmDeslocamentoViaWeb(Tarefa UltimaTarefaEmDeslocamento, double latitude, double longitude, int codigoInternoTarefa, DateTime DataDeslocamento, bool ehInsercao)
        {
            using (var db = new AppDb())
            {
                try
                {
                    var sql = new StringBuilder();

                    sql.AppendLine("UPDATE tbTarefa SET");
                    sql.AppendLine("NotificouDeslocamento = ?,");
                    sql.AppendLine("DataNotificacaoDeslocamento = ?,");
                    sql.AppendLine("SyncNotificacaoDeslocamento = ?,");
                    sql.AppendLine("DataCancelamentoNotificacaoDeslocamento = ?,");
                    sql.AppendLine("SyncCancelamentoNotificacaoDeslocamento = ?,");
                    sql.AppendLine("LatitudeDeslocamento = ?,");
                    sql.AppendLine("LongitudeDeslocamento = ?");
                    sql.AppendLine("WHERE _Codigo = ?");

                    // ehInsercao fills NotificouDeslocamento, SyncNotificacaoDeslocamento and
                    // SyncCancelamentoNotificacaoDeslocamento alike.
                    db.Execute(
                        sql.ToString(),
                        ehInsercao, DataDeslocamento, ehInsercao, DateTime.MinValue, ehInsercao, latitude, longitude,
                        codigoInternoTarefa);

                    if (UltimaTarefaEmDeslocamento != null)
                    {
                        sql.Length = 0;

                        sql.AppendLine("UPDATE tbTarefa");
                        sql.AppendLine("SET CancelouNotificacaoDeslocamento = ?,");
                        sql.AppendLine("DataCancelamentoNotificacaoDeslocamento = ?,");
                        sql.AppendLine("SyncCancelamentoNotificacaoDeslocamento = ?");
                        sql.AppendLine("WHERE _Codigo = ?");


                        // SyncCancelamento false puts the previous task into
                        // ObtenhaCancelamentosDeslocamentosNaoEnviados.
                        db.Execute(sql.ToString(), true, DataDeslocamento, false, UltimaTarefaEmDeslocamento.CodigoInterno);
                    }
                }

                catch (Exception Ex)
                {
                    UtilExcessao.TrateExcessao(Ex, false);
                    throw;
                }
            }
        }

        /// <summary>
        /// Records a local check-in. SyncCheckin is not touched, so ObtenhaCheckInsNaoEnviados
        /// returns the task while that flag is false and it has a server code.
        /// </summary>
        public void AtualizeCheckIn(int CodigoTarefaInterno, DateTime DataCheckIn, int DistanciaLocalCheckin, int OperacaoCheckin, bool CheckInManual)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("UPDATE tbTarefa");
                sql.AppendLine("SET Checkin = ?,");
                sql.AppendLine("     DataCheckin = ?,");
                sql.AppendLine("     DistanciaLocalCheckIn = ?,");
                sql.AppendLine("     OperacaoGpsCheckIn = ?,");
                sql.AppendLine("     FezCheckInManual = ?");
                sql.AppendLine("WHERE _Codigo = ?");

                using (var db = new AppDb())
                {
                    db.Execute(sql.ToString(), true, DataCheckIn, DistanciaLocalCheckin, OperacaoCheckin,
                        CheckInManual, CodigoTarefaInterno);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets SyncCheckin to true after the server stored the check-in.
        /// </summary>
        public void AtualizeCheckInSalvoServidor(int CodigoTarefaInterno)
        {
            try
            {
                var sql = "UPDATE tbTarefa SET SyncCheckin = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, true, CodigoTarefaInterno);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets or clears the soft-removal flag by local key.
        /// </summary>
        public void AtualizeRemovida(int CodigoTarefaInterno, bool removida)
        {
            try
            {
                var sql = "UPDATE tbTarefa SET Removida = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, removida, CodigoTarefaInterno);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets the in-progress flag for one sync kind, chosen by enum value. An enum value with no
        /// case leaves sql empty and nothing runs.
        /// </summary>
        public void AtualizeSyncTarefa(int CodigoTarefaInterno, Enumeradores.SyncTarefa Sync, bool Enviando)
        {
            try
            {
                var sql = "";

                switch (Sync)
                {
                    case Enumeradores.SyncTarefa.CadastroTarefa:
                        sql = "UPDATE tbTarefa SET SincronizandoTarefa = ? WHERE _Codigo = ?";
                        break;
                    case Enumeradores.SyncTarefa.CheckIn:
                        sql = "UPDATE tbTarefa SET SincronizandoCheckIn = ? WHERE _Codigo = ?";
                        break;
                    case Enumeradores.SyncTarefa.CheckOut:
                        sql = "UPDATE tbTarefa SET SincronizandoCheckout = ? WHERE _Codigo = ?";
                        break;
                    case Enumeradores.SyncTarefa.Visualizacao:
                        sql = "UPDATE tbTarefa SET SinconizandoVisualizacao = ? WHERE _Codigo = ?";
                        break;
                    case Enumeradores.SyncTarefa.Recebimento:
                        sql = "UPDATE tbTarefa SET SinronizandoRecebimento = ? WHERE _Codigo = ?";
                        break;
                    case Enumeradores.SyncTarefa.Chegada:
                        sql = "UPDATE tbTarefa SET SincronizandoChegada = ? WHERE _Codigo = ?";
                        break;
                    case Enumeradores.SyncTarefa.Saida:
                        sql = "UPDATE tbTarefa SET SincronizandoSaida = ? WHERE _Codigo = ?";
                        break;

                }

                using (var db = new AppDb())
                {
                    // Skips execution when the switch matched nothing.
                    if (!string.IsNullOrEmpty(sql))
                    {
                        db.Execute(sql, Enviando, CodigoTarefaInterno);
                    }
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Records a local checkout and derives Finalizacao from it: a manual checkout gives
        /// FinalizadaManual, otherwise FinalizadaAuto. SyncCheckout is left for
        /// ObtenhaCheckOutsNaoEnviados to act on.
        /// </summary>
        public void AtualizeCheckOut(int CodigoTarefaInterno, DateTime DataCheckOut, int DistanciaLocalCheckOut, int OperacaoCheckOut, bool CheckOutManual)
        {
            try
            {
                var sql = new StringBuilder();
                var Fina = CheckOutManual ? Enumeradores.FinalizacaoTarefa.FinalizadaManual : Enumeradores.FinalizacaoTarefa.FinalizadaAuto;
                sql.AppendLine("UPDATE tbTarefa");
                sql.AppendLine("SET CheckOut = ?,");
                sql.AppendLine("     DataCheckOut = ?,");
                sql.AppendLine("     DistanciaLocalCheckOut = ?,");
                sql.AppendLine("     OperacaoGpsCheckout = ?,");
                sql.AppendLine("     Finalizacao = ?,");
                sql.AppendLine("     FezCheckOutManual = ?");
                sql.AppendLine("WHERE _Codigo = ?");

                using (var db = new AppDb())
                {
                    db.Execute(sql.ToString(), true, DataCheckOut, DistanciaLocalCheckOut, OperacaoCheckOut,
                        Fina, CheckOutManual, CodigoTarefaInterno);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets SyncCheckout to true after the server stored the checkout.
        /// </summary>
        public void AtualizeCheckOutSalvoServidor(int CodigoTarefaInterno)
        {
            try
            {
                using (var db = new AppDb())
                {
                    var sql = "UPDATE tbTarefa SET SyncCheckout = ? WHERE _Codigo = ?";
                    db.Execute(sql, true, CodigoTarefaInterno);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Pending check-ins, limited to tasks with a server code.
        /// AtualizeTarefaAbertaNoLocalSalvaNoServer sets SyncCheckin true on a checked-in local
        /// task when it assigns the code, which keeps that check-in out of this list.
        /// </summary>
        public List<Tarefa> ObtenhaCheckInsNaoEnviados()
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("SELECT * FROM tbTarefa");
                sql.AppendLine("WHERE CodigoTarefa > ?");
                sql.AppendLine("AND CheckIn = ?");
                sql.AppendLine("AND SyncCheckin = ?");

                using (var db = new AppDb())
                {
                    return db.Query<Tarefa>(sql.ToString(), 0, true, false);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Pending checkouts, under the same server-code rule as check-ins.
        /// </summary>
        public List<Tarefa> ObtenhaCheckOutsNaoEnviados()
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("SELECT * FROM tbTarefa");
                sql.AppendLine("WHERE CodigoTarefa > ?");
                sql.AppendLine("AND CheckOut = ?");
                sql.AppendLine("AND SyncCheckout = ?");

                using (var db = new AppDb())
                {
                    return db.Query<Tarefa>(sql.ToString(), 0, true, false);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Collects the distinct recipient strings used in emails for the client's tasks, newest
        /// record first, and splits them with UtilString.SplitDestinatariosEmail into individual
        /// suggestions.
        /// </summary>
        public List<String> ObtenhaEmailSugestao(long CodigoCliente)
        {
            try
            {
                var lista = new List<string>();
                var sql = new StringBuilder();

                sql.AppendLine("SELECT DISTINCT Destinatarios");
                sql.AppendLine("FROM tbRegistroEmailTarefa");
                sql.AppendLine("WHERE CodigoTarefa IN (SELECT CodigoTarefa");
                sql.AppendLine("                       FROM tbTarefa");
                sql.AppendLine("                       WHERE CodigoCliente = ?)");
                sql.AppendLine("ORDER BY _Codigo DESC");

                using (var db = new AppDb())
                {
                    var L = db.Query<RegistroEmailTarefa>(sql.ToString(), CodigoCliente);
                    foreach (var R in L)
                    {
                        lista.Add(R.Destinatarios);
                    }
                }

                return UtilString.SplitDestinatariosEmail(lista);
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        public void RegistreTarefaEnviadaPorEmail(RegistroEmailTarefa R)
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Insert(R);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Lists active task types, newest Codigo first. UtilString.FiltroLike writes the
        /// description filter into the SQL text, so only Ativo is bound as a parameter. Both
        /// branches add the same value, so the placeholder count matches.
        /// </summary>
        public List<TipoTarefa> ObtenhaTiposDeTarefaEscolha(string Descricao)
        {
            try
            {
                var clausula = new List<object>();
                var sql = new StringBuilder();

                sql.AppendLine("SELECT * FROM tbTipoTarefa");
                if (!string.IsNullOrEmpty(Descricao))
                {
                    sql.AppendLine(string.Format("WHERE {0}", UtilString.FiltroLike("Descricao", Descricao)));
                    sql.AppendLine("and Ativo = ?");
                    clausula.Add(true);
                }
                else
                {
                    sql.AppendLine("where Ativo = ?");
                    clausula.Add(true);
                }

                sql.AppendLine("ORDER BY Codigo DESC");

                using (var db = new AppDb())
                {
                    return db.Query<TipoTarefa>(sql.ToString(), clausula.ToArray());
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Loads one pause reason by Codigo through QuerySingle.
        /// </summary>
        public MotivoPausaTarefa ObtenhaMotivoPausaTarefa(long Codigo)
        {
            try
            {
                using (var db = new AppDb())
                {
                    return db.QuerySingle<MotivoPausaTarefa>(@"SELECT * FROM tbMotivoPausaTarefa WHERE Codigo = ?", Codigo);

                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Same filtering scheme as ObtenhaTiposDeTarefaEscolha for active pause reasons, capped at
        /// 100 rows.
        /// </summary>
        public List<MotivoPausaTarefa> ObtenhaMotivosPausaTarefaEscolha(string Descricao)
        {
            try
            {
                var clausula = new List<object>();
                var sql = new StringBuilder();

                sql.AppendLine("SELECT * FROM tbMotivoPausaTarefa");
                if (!string.IsNullOrEmpty(Descricao))
                {
                    sql.AppendLine(string.Format("WHERE {0}", UtilString.FiltroLike("Descricao", Descricao)));
                    sql.AppendLine("and Ativo = ?");
                    clausula.Add(true);
                }
                else
                {
                    sql.AppendLine("where Ativo = ?");
                    clausula.Add(true);
                }

                sql.AppendLine("ORDER BY Codigo DESC");
                sql.AppendLine("LIMIT 100");

                using (var db = new AppDb())
                {
                    return db.Query<MotivoPausaTarefa>(sql.ToString(), clausula.ToArray());
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Loads one financial category by its Guid Id.
        /// </summary>
        public CategoriaFinanceiraTarefa ObtenhaCategoriaFinanceiraTarefa(Guid id)
        {
            try
            {
                using (var db = new AppDb())
                {
                    return db.QuerySingle<CategoriaFinanceiraTarefa>(@"SELECT * FROM tbCategoriaFinanceiraTarefa WHERE Id = ?", id);

                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Lists financial categories that are not removed, with an optional description filter,
        /// ordered by description descending and capped at 100 rows.
        /// </summary>
        public List<CategoriaFinanceiraTarefa> ObtenhaCategoriasFinanceirasTarefaEscolha(string Descricao)
        {
            try
            {
                var clausula = new List<object>();
                var sql = new StringBuilder();

                sql.AppendLine("SELECT * FROM tbCategoriaFinanceiraTarefa");
                if (!string.IsNullOrEmpty(Descricao))
                {
                    sql.AppendLine(string.Format("WHERE {0}", UtilString.FiltroLike("Descricao", Descricao)));
                    sql.AppendLine("and Removido = ?");
                    clausula.Add(false);
                }
                else
                {
                    sql.AppendLine("where Removido = ?");
                    clausula.Add(false);
                }

                sql.AppendLine("ORDER BY Descricao DESC");
                sql.AppendLine("LIMIT 100");

                using (var db = new AppDb())
                {
                    return db.Query<CategoriaFinanceiraTarefa>(sql.ToString(), clausula.ToArray());
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Inserts a task only when no row has its server code, and returns CodigoInterno as read
        /// from the object after the insert. A server code of 0 or less always inserts. An existing
        /// code returns null.
        /// </summary>
        public int? SalveTarefa(Tarefa T)
        {
            try
            {
                if (!this.TarefaExiste(T.CodigoTarefa))
                {
                    using (var db = new AppDb())
                    {
                        db.Insert(T);
                        return T.CodigoInterno;
                    }
                }

                return null;
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Copies the server task code onto one attachment, matched by its local key and its local
        /// task key. There is no try/catch.
        /// </summary>
        public void AtualizeCodigoTarefaNoAnexo(int codigoInternoAnexo, int codigoTarefaInterno, long codigoTarefa)
        {
            String sqlUpdate = "";

            using (var db = new AppDb())
            {
                sqlUpdate = "UPDATE tbAnexoTarefa SET CodigoTarefa = ? WHERE _Codigo = ? AND CodigoInternoTarefa = ?";
                db.Execute(sqlUpdate, codigoTarefa, codigoInternoAnexo, codigoTarefaInterno);
            }
        }

        /// <summary>
        /// Runs after the server accepted a locally created task. It writes the server code, guid
        /// and access key, marks viewing and any done check-in or checkout as synced, and copies
        /// the new code into every child table keyed by the local task key. The client section is
        /// independent. Nothing runs in a transaction, so a failure leaves the earlier statements
        /// applied.
        /// </summary>
        public void AtualizeTarefaAbertaNoLocalSalvaNoServer(int CodigoTarefaInterno, int CodigoClienteInterno, long NovoCodigoTarefa, long NovoCodigoCliente, string Endereco, string guid, string chaveAcesso)
        {
            using (var db = new AppDb())
            {
                try
                {
                    var sql = "";

                    // Skips the task part when the server code is 0 or already used by another
                    // row, so two local rows never get the same server code through this path.
                    if (NovoCodigoTarefa > 0 && !this.TarefaExiste(NovoCodigoTarefa))
                    {
                        sql = "UPDATE tbTarefa SET CodigoTarefa = ? WHERE _Codigo = ?";
                        db.Execute(sql, NovoCodigoTarefa, CodigoTarefaInterno);

                        sql = "UPDATE tbTarefa SET Guid = ? WHERE _Codigo = ?";
                        db.Execute(sql, guid, CodigoTarefaInterno);

                        sql = "UPDATE tbTarefa SET ChaveAcesso = ? WHERE _Codigo = ?";
                        db.Execute(sql, chaveAcesso, CodigoTarefaInterno);

                        sql = "UPDATE tbTarefa SET SyncVisualizada = ? WHERE _Codigo = ?";
                        db.Execute(sql, true, CodigoTarefaInterno);

                        // Only a task already checked in has SyncCheckin set, which keeps it out
                        // of ObtenhaCheckInsNaoEnviados. The checkout line follows the same rule.
                        sql = "UPDATE tbTarefa SET SyncCheckin = ? WHERE CheckIn = ? AND _Codigo = ?";
                        db.Execute(sql, true, true, CodigoTarefaInterno);

                        sql = "UPDATE tbTarefa SET SyncCheckout = ? WHERE CheckOut = ? AND _Codigo = ?";
                        db.Execute(sql, true, true, CodigoTarefaInterno);

                        sql = "UPDATE tbAnexoTarefa SET CodigoTarefa = ? WHERE CodigoInternoTarefa = ?";
                        db.Execute(sql, NovoCodigoTarefa, CodigoTarefaInterno);

                        sql = "UPDATE tbResposta SET CodigoTarefaAbs = ? WHERE CodigoTarefaInterno = ?";
                        db.Execute(sql, NovoCodigoTarefa, CodigoTarefaInterno);

                        sql = "UPDATE tbAssociacaoTagTarefa SET CodigoTarefa = ? WHERE CodigoInternoTarefa = ?";
                        db.Execute(sql, NovoCodigoTarefa, CodigoTarefaInterno);

                        sql = "UPDATE tbProdutoOrcamento SET CodigoTarefa = ? WHERE CodigoTarefaApp = ?";
                        db.Execute(sql, NovoCodigoTarefa, CodigoTarefaInterno);

                        // Matched by the local client key, so every budget row of that client gets
                        // the server client code, not only this task's rows.
                        sql = "UPDATE tbProdutoOrcamento SET CodigoCliente = ? WHERE CodigoClienteApp = ?";
                        db.Execute(sql, NovoCodigoCliente, CodigoClienteInterno);

                        sql = "UPDATE tbEquipamentoTarefa SET CodigoTarefa = ?  WHERE CodigoTarefaApp = ?";
                        db.Execute(sql, NovoCodigoTarefa, CodigoTarefaInterno);

                        sql = "UPDATE tbEquipamentoMovimentacao SET CodigoTarefa = ?  WHERE CodigoTarefaApp = ?";
                        db.Execute(sql, NovoCodigoTarefa, CodigoTarefaInterno);

                        sql = "UPDATE tbEquipamentoRollBackMov SET CodigoTarefa = ? WHERE CodigoTarefaApp = ?";
                        db.Execute(sql, NovoCodigoTarefa, CodigoTarefaInterno);

                        sql = "UPDATE tbRegistroEmailTarefa SET CodigoTarefa = ? WHERE CodigoTarefaApp = ?";
                        db.Execute(sql, NovoCodigoTarefa, CodigoTarefaInterno);

                        sql = "UPDATE tbPauseTarefa SET CodigoTarefa = ? WHERE CodigoTarefaApp = ?";
                        db.Execute(sql, NovoCodigoTarefa, CodigoTarefaInterno);

                        sql = "UPDATE tbProdutoAssociadoTarefa SET CodigoTarefa = ? WHERE CodigoTarefaApp = ?";
                        db.Execute(sql, NovoCodigoTarefa, CodigoTarefaInterno);

                        sql = "UPDATE tbServicoAssociadoTarefa SET CodigoTarefa = ? WHERE CodigoTarefaApp = ?";
                        db.Execute(sql, NovoCodigoTarefa, CodigoTarefaInterno);

                        // This table names its local task column CodigoAppTarefa, unlike the
                        // CodigoTarefaApp used above.
                        sql = "UPDATE tbCustoAdicionalAssociadoTarefa SET CodigoTarefa = ?  WHERE CodigoAppTarefa = ?";
                        db.Execute(sql, NovoCodigoTarefa, CodigoTarefaInterno);

                        //Atualizando ausência
                        sql = "UPDATE tbAusenciaTarefa SET CodigoTarefa = ? WHERE CodigoInternoTarefa = ?";
                        db.Execute(sql, NovoCodigoTarefa, CodigoTarefaInterno);
                    }

                    // Client codes are updated only when both the new and the local client code
                    // are positive. The address is saved with the server code.
                    if (NovoCodigoCliente > 0 && CodigoClienteInterno > 0)
                    {
                        sql = "UPDATE tbCliente SET CodigoAbsoluto = ?, Endereco = ? WHERE _Codigo = ?";
                        db.Execute(sql, NovoCodigoCliente, Endereco, CodigoClienteInterno);

                        sql = "UPDATE tbTarefa SET CodigoCliente = ? WHERE _Codigo = ?";
                        db.Execute(sql, NovoCodigoCliente, CodigoTarefaInterno);

                        sql = "UPDATE tbContatoCliente SET CodigoCliente = ? WHERE CodigoInternoCliente = ?";
                        db.Execute(sql, NovoCodigoCliente, CodigoClienteInterno);

                        // Marks the client as synced through the client service.
                        ServicoDeCliente.ObtenhaServico().AtualizeSyncCliente(CodigoClienteInterno);
                    }
                }
                catch (Exception Ex)
                {
                    UtilExcessao.TrateExcessao(Ex, false);
                    throw;
                }
            }

        }

        /// <summary>
        /// Local tasks not yet sent: no server code (0) and no send in progress.
        /// </summary>
        public List<Tarefa> ObtenhaTarefasAbertaNoLocalNaoEnvidas()
        {
            try
            {
                var sql = "SELECT * FROM tbTarefa WHERE CodigoTarefa = ? AND SincronizandoTarefa = ?";
                using (var db = new AppDb())
                {
                    return db.Query<Tarefa>(sql, 0, false);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Returns the distinct server task codes of synced attachments dated within the given
        /// number of hours either side of now. For example, 2 at 10:00 covers 08:00 to 12:00.
        /// </summary>
        public List<int> ObtenhaCodigosDeTarefasPorHoras(int faixaDeHorasLimiteDeHorasParaListagemDeTarefas)
        {
            try
            {
                var sql = "SELECT DISTINCT CodigoTarefa FROM tbAnexoTarefa WHERE Sync = ? AND DataAnexo >= ? AND DataAnexo <= ?";
                var inicioLimiteHoras = DateTime.Now.AddHours(-1 * faixaDeHorasLimiteDeHorasParaListagemDeTarefas);
                var finalLimiteHoras = DateTime.Now.AddHours(faixaDeHorasLimiteDeHorasParaListagemDeTarefas);

                using (var db = new AppDb())
                {
                    // Rows are read into Tarefa objects only for CodigoTarefa. The (int) cast of
                    // that long keeps just the low 32 bits in C#'s default unchecked context.
                    return db.Query<Tarefa>(sql, true, inicioLimiteHoras, finalLimiteHoras).Select(x => (int)x.CodigoTarefa).ToList();
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Signatures replace any earlier signature of the task. Other attachment types are
        /// appended. Either way the new attachment's Codigo is returned.
        /// </summary>
        public int SalveAnexo(AnexoTarefa A)
        {
            try
            {
                if (A.TipoAnexo == Enumeradores.TipoAnexo.Assinatura)
                {
                    return this.SalveAssinatura(A);
                }
                else
                {
                    return this.SalveAnexoFotoOuArquivo(A);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Plain insert that returns A.Codigo as read from the object after the insert.
        /// </summary>
        private int SalveAnexoFotoOuArquivo(AnexoTarefa A)
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Insert(A);
                    return A.Codigo;
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Deletes the task's existing signatures by local task key, then inserts the new one. The
        /// catch only rethrows, so errors here are not reported through UtilExcessao.
        /// </summary>
        private int SalveAssinatura(AnexoTarefa A)
        {
            using (var db = new AppDb())
            {
                try
                {
                    var sql = "DELETE FROM tbAnexoTarefa WHERE TipoAnexo = ? AND CodigoInternoTarefa = ?";
                    db.Execute(sql, (int)Enumeradores.TipoAnexo.Assinatura, A.CodigoInternoTarefa);
                    db.Insert(A);
                    return A.Codigo;
                }
                catch
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Writes a new temporary file name into every signature attachment of the local task.
        /// </summary>
        public void UpdatePathAssinatura(int CodigoTarefaInterno, string Path)
        {
            try
            {
                var sql = @"Update tbAnexoTarefa
                            set NomeArquivoTemp = ? 
                            where CodigoInternoTarefa = ?
                            and TipoAnexo = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, Path, CodigoTarefaInterno, (int)Enumeradores.TipoAnexo.Assinatura);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }

        }

        /// <summary>
        /// Returns the first signature attachment of a local task, or null when there is none.
        /// </summary>
        public AnexoTarefa ObtenhaAssinatura(int CodigoTarefaInterno)
        {
            try
            {
                var sql = "SELECT * FROM tbAnexoTarefa WHERE TipoAnexo = ? AND CodigoInternoTarefa = ?";
                using (var db = new AppDb())
                {
                    foreach (var A in db.Query<AnexoTarefa>(sql, (int)Enumeradores.TipoAnexo.Assinatura, CodigoTarefaInterno))
                    {
                        return A;
                    }
                }

                return null;
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Flags an attachment as sending or not and stamps an expiry three minutes ahead.
        /// ObtenhaAnexosNaoEnviados offers the attachment again once that moment passes, even if
        /// Enviando is still true. For example, a send marked at 10:00 can be retried after 10:03.
        /// </summary>
        public void AtualizeStatusEnvioAnexo(int CodigoInternoAnexo, bool Enviando)
        {
            try
            {
                var DataErroSync = UtilData.Now().AddMinutes(3);
                var sql1 = "UPDATE tbAnexoTarefa SET Enviando = ?, DataExpiracaoEnviando = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql1, Enviando, DataErroSync, CodigoInternoAnexo);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Updates the URL. The hash is written only when non-empty, so an empty hash never
        /// overwrites a stored one.
        /// </summary>
        public void AtualizeUrlAnexo(int CodigoInterno, string Url, string hash)
        {
            try
            {
                var sql1 = "UPDATE tbAnexoTarefa SET Url = ? WHERE _Codigo = ?";
                if (!string.IsNullOrEmpty(hash))
                    sql1 = "UPDATE tbAnexoTarefa SET Url = ?, Hash = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    // The SQL text and the argument count change together, because both depend on
                    // the same test.
                    if (!string.IsNullOrEmpty(hash))
                        db.Execute(sql1, Url, hash, CodigoInterno);
                    else
                        db.Execute(sql1, Url, CodigoInterno);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets Sync and SyncLegenda together to the given value.
        /// </summary>
        public void AtualizeAnexoSincronizado(int codigoAnexoInterno, bool sincronizado)
        {
            try
            {
                var sql = "UPDATE tbAnexoTarefa SET Sync = ?, SyncLegenda = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, sincronizado, sincronizado, codigoAnexoInterno);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Stores the server attachment code and marks both the file and its caption as synced.
        /// </summary>
        public void AtualizeAnexoSalvoNoServidor(long CodigoAbsAnexo, int CodigoAnexoInterno)
        {
            try
            {
                var sql1 = "UPDATE tbAnexoTarefa SET CodigoAbs = ?,Sync = ?, SyncLegenda = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql1, CodigoAbsAnexo, true, true, CodigoAnexoInterno);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Attachments to upload are those not deleted, not synced, and either not sending or past
        /// their DataExpiracaoEnviando stamp.
        /// </summary>
        public List<AnexoTarefa> ObtenhaAnexosNaoEnviados()
        {
            try
            {
                var DataAtual = System.DateTime.Now;
                var sql = new StringBuilder();

                sql.AppendLine("SELECT * FROM tbAnexoTarefa");
                sql.AppendLine("WHERE (Enviando = ? OR ? > DataExpiracaoEnviando)");
                sql.AppendLine("AND Excluido = ?");
                sql.AppendLine("AND Sync = ?");

                using (var db = new AppDb())
                {
                    return db.Query<AnexoTarefa>(sql.ToString(), false, DataAtual, false, false);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Lookup by local attachment key. The long overload below looks up by server code.
        /// </summary>
        public AnexoTarefa ObtenhaAnexo(int CodigoInterno)
        {
            try
            {
                var sql = "SELECT * FROM tbAnexoTarefa WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    foreach (var A in db.Query<AnexoTarefa>(sql, CodigoInterno))
                    {
                        return A;
                    }
                }

                return null;
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Lookup by server attachment code (CodigoAbs). Returns the first match or null.
        /// </summary>
        public AnexoTarefa ObtenhaAnexo(long CodigoABs)
        {
            try
            {
                var sql = "SELECT * FROM tbAnexoTarefa WHERE CodigoAbs = ?";
                using (var db = new AppDb())
                {
                    foreach (var A in db.Query<AnexoTarefa>(sql, CodigoABs))
                    {
                        return A;
                    }
                }

                return null;
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Records the temporary file name kept for an attachment.
        /// </summary>
        public void AtualizeNomeArquivoTemporarioAnexo(int CodigoInternoAnexo, string NomeArquivoTemp)
        {
            try
            {
                var sql1 = "UPDATE tbAnexoTarefa SET NomeArquivoTemp = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql1, NomeArquivoTemp, CodigoInternoAnexo);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// True when any attachment row already uses this temporary file name.
        /// </summary>
        public bool VerificaAnexoComMesmoNomeExistente(string nomeAnexo)
        {
            try
            {
                var sql1 = "SELECT * FROM tbAnexoTarefa WHERE NomeArquivoTemp = ?";
                using (var db = new AppDb())
                {

                    if (db.Query<AnexoTarefa>(sql1, nomeAnexo).Any())
                    {
                        return true;
                    }

                }

                return false;
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Soft delete: the row stays with Excluido true until ObtenhaAnexosExcluidosNaoEnviados
        /// reports it.
        /// </summary>
        public void AtualizeAnexoExcluido(int CodigoInterno)
        {
            try
            {
                var sql1 = "UPDATE tbAnexoTarefa SET Excluido = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                    db.Execute(sql1, true, CodigoInterno);
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Removes the attachment row by local key without any sync step.
        /// </summary>
        public void ExcluaAnexo(int CodigoInterno)
        {
            try
            {
                var sql1 = "DELETE FROM tbAnexoTarefa WHERE _Codigo = ?";
                using (var db = new AppDb())
                    db.Execute(sql1, CodigoInterno);
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Removes the attachment row by its server code once the server has handled the deletion.
        /// </summary>
        public void AtualizeAnexoExcluidoServidor(long CodigoAnexo)
        {
            try
            {
                using (var db = new AppDb())
                {
                    var sql = "DELETE FROM tbAnexoTarefa WHERE CodigoAbs = ?";
                    db.Execute(sql, CodigoAnexo);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Soft-deleted attachments that exist on the server: both the task and the attachment have
        /// a server code.
        /// </summary>
        public List<AnexoTarefa> ObtenhaAnexosExcluidosNaoEnviados()
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("SELECT * FROM tbAnexoTarefa");
                sql.AppendLine("WHERE CodigoTarefa > ?");
                sql.AppendLine("AND CodigoAbs > ?");
                sql.AppendLine("AND Excluido = ?");

                using (var db = new AppDb())
                {
                    return db.Query<AnexoTarefa>(sql.ToString(), 0, 0, true);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Stores a new caption and sets SyncLegenda to false, which puts the row into
        /// ObtenhaLegendasNaoEnviadas if it has a server code.
        /// </summary>
        public void AtualizeLegendaAnexo(int CodigoInternoAnexo, string Legenda)
        {
            try
            {
                var sql1 = "UPDATE tbAnexoTarefa SET Observacao = ?, SyncLegenda = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql1, Legenda, false, CodigoInternoAnexo);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets SyncLegenda to true for the attachment with this server code.
        /// </summary>
        public void AtualizeLegendaAtualizada(long CodigoAbsAnexo)
        {
            try
            {
                var sql1 = "UPDATE tbAnexoTarefa SET SyncLegenda = ? WHERE CodigoAbs = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql1, true, CodigoAbsAnexo);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Unsent captions of attachments that already have a server code, oldest local key first.
        /// </summary>
        public List<AnexoTarefa> ObtenhaLegendasNaoEnviadas()
        {
            try
            {
                var sql1 = "SELECT * FROM tbAnexoTarefa WHERE SyncLegenda = ? AND CodigoAbs > ? ORDER BY _Codigo ASC";
                using (var db = new AppDb())
                {
                    return db.Query<AnexoTarefa>(sql1, false, 0);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Stores the distance and marks it unsent (SyncKm false) and approved
        /// (QuilometragemAprovada true), matched by local key.
        /// </summary>
        public void AtualizeKmTarefa(int CodigoInterno, double Km)
        {
            try
            {
                var sql1 = "UPDATE tbTarefa SET Quilometragem = ?, SyncKm = ?, QuilometragemAprovada = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql1, Km, false, true, CodigoInterno);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets SyncKm to true for the task with this server code.
        /// </summary>
        public void AtualizeKmSyncServidor(long CodigoTarefaAbs)
        {
            try
            {
                var sql1 = "UPDATE tbTarefa SET SyncKm = ? WHERE CodigoTarefa = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql1, true, CodigoTarefaAbs);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Tasks with unsent distance that already have a server code.
        /// </summary>
        public List<Tarefa> ObtenhaKmNaoSync()
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("SELECT * FROM tbTarefa");
                sql.AppendLine("WHERE SyncKm = ?");
                sql.AppendLine("AND CodigoTarefa > ?");

                using (var db = new AppDb())
                {
                    return db.Query<Tarefa>(sql.ToString(), false, 0);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Returns the first task that is travelling, not cancelled, not finalized and not checked
        /// in, or null. With no ORDER BY, which row comes first among several is up to the
        /// database.
        /// </summary>
        public Tarefa ObtenhaUltimaTarefaEmDeslocamento()
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("SELECT * FROM tbTarefa");
                sql.AppendLine("WHERE NotificouDeslocamento = ?");
                sql.AppendLine("AND CancelouNotificacaoDeslocamento = ?");
                sql.AppendLine("AND Finalizacao = ?");
                sql.AppendLine("AND Checkin = ?");

                using (var db = new AppDb())
                {
                    foreach (var T in db.Query<Tarefa>(sql.ToString(), true, false, 0, false))
                    {
                        return T;
                    }
                }

                return null;
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Local counterpart of AtualizeNovoTarefaEmDeslocamentoViaWeb. It reads the coordinates
        /// from the current task object, clears its cancellation, and sets
        /// SyncNotificacaoDeslocamento to false so ObtenhaDeslocamentosNaoEnviados sends it. A
        /// previous travelling task is marked cancelled.
        /// </summary>
        public void AtualizeTarefaEmDeslocamento(Tarefa UltimaTarefaEmDeslocamento, Tarefa TarefaAtualEmDeslocamento, DateTime DataDeslocamento)
        {
            using (var db = new AppDb())
            {
                try
                {
                    var sql = new StringBuilder();

                    sql.AppendLine("UPDATE tbTarefa SET");
                    sql.AppendLine("NotificouDeslocamento = ?,");
                    sql.AppendLine("DataNotificacaoDeslocamento = ?,");
                    sql.AppendLine("SyncNotificacaoDeslocamento = ?,");
                    sql.AppendLine("CancelouNotificacaoDeslocamento = ?,");
                    sql.AppendLine("DataCancelamentoNotificacaoDeslocamento = ?,");
                    sql.AppendLine("SyncCancelamentoNotificacaoDeslocamento = ?,");
                    sql.AppendLine("LatitudeDeslocamento = ?,");
                    sql.AppendLine("LongitudeDeslocamento = ?");
                    sql.AppendLine("WHERE _Codigo = ?");

                    db.Execute(
                        sql.ToString(), true, DataDeslocamento, false, false, DateTime.MinValue, true,
                        TarefaAtualEmDeslocamento.LatitudeDeslocamento, TarefaAtualEmDeslocamento.LongitudeDeslocamento,
                        TarefaAtualEmDeslocamento.CodigoInterno);

                    if (UltimaTarefaEmDeslocamento != null)
                    {
                        sql.Length = 0;

                        sql.AppendLine("UPDATE tbTarefa");
                        sql.AppendLine("SET CancelouNotificacaoDeslocamento = ?,");
                        sql.AppendLine("DataCancelamentoNotificacaoDeslocamento = ?,");
                        sql.AppendLine("SyncCancelamentoNotificacaoDeslocamento = ?");
                        sql.AppendLine("WHERE _Codigo = ?");


                        db.Execute(sql.ToString(), true, DataDeslocamento, false, UltimaTarefaEmDeslocamento.CodigoInterno);
                    }
                }

                catch (Exception Ex)
                {
                    UtilExcessao.TrateExcessao(Ex, false);
                    throw;
                }
            }
        }

        /// <summary>
        /// Reconciles attachments with the server's list. For each returned task, attachments whose
        /// TipoAnexo is not 1 and whose Url is missing from the server's URLs get Sync false and
        /// become eligible for upload again.
        /// </summary>
        internal void AtualizeAnexosNaoSalvosNoServidor(Velnevia_WebService.RetornoDeConsultaDeResilienciaDeAnexo[] retorno)
        {
            try
            {
                using (var db = new AppDb())
                {
                    var agrupamentos = retorno.GroupBy(x => x.CodigoDaTarefa).ToList();
                    foreach (var item in retorno)
                    {
                        var codigoDaTarefa = item.CodigoDaTarefa;
                        var urls = item.Urls;
                        // Builds one ? per URL. For example, URLs [a, b] give "Url not in (?,?)"
                        // with parameters [task code, a, b].
                        var marcadoresUrls = string.Join(",", urls.Select(x => "?").ToArray());

                        var parametros = new List<object> { codigoDaTarefa };
                        parametros.AddRange(urls);

                        // With no URLs, the marker string is empty and every attachment of that
                        // task with TipoAnexo not 1 is marked unsynced.
                        string sqlUpdateAnexosExcluidos = string.IsNullOrEmpty(marcadoresUrls)
                            ? "UPDATE tbAnexoTarefa SET Sync = false WHERE TipoAnexo != 1 AND CodigoTarefa = ?"
                            : $"UPDATE tbAnexoTarefa SET Sync = false WHERE TipoAnexo != 1 AND CodigoTarefa = ? AND Url not in ({marcadoresUrls})";

                        db.Execute(sqlUpdateAnexosExcluidos, parametros.ToArray());
                    }
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Cancelled travel notices not yet sent, for tasks that have a server code.
        /// </summary>
        public List<Tarefa> ObtenhaCancelamentosDeslocamentosNaoEnviados()
        {
            try
            {
                var sql = "SELECT * FROM tbTarefa WHERE CancelouNotificacaoDeslocamento = ? AND SyncCancelamentoNotificacaoDeslocamento = ? AND CodigoTarefa > ?";
                using (var db = new AppDb())
                {
                    return db.Query<Tarefa>(sql, true, false, 0);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Travel notices not yet sent, for tasks that have a server code.
        /// </summary>
        public List<Tarefa> ObtenhaDeslocamentosNaoEnviados()
        {
            try
            {
                var sql = "SELECT * FROM tbTarefa WHERE NotificouDeslocamento = ? AND SyncNotificacaoDeslocamento = ? AND CodigoTarefa > ?";
                using (var db = new AppDb())
                {
                    return db.Query<Tarefa>(sql, true, false, 0);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets SyncNotificacaoDeslocamento to true once the server stored the notice.
        /// </summary>
        public void AtualizeDeslocamentoSalvoServer(int CodigoTarefaInterno)
        {
            try
            {
                using (var db = new AppDb())
                {
                    var sql = "UPDATE tbTarefa SET SyncNotificacaoDeslocamento = ? WHERE _Codigo = ?";
                    db.Execute(sql, true, CodigoTarefaInterno);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets SyncCancelamentoNotificacaoDeslocamento to true once the server stored the
        /// cancellation.
        /// </summary>
        public void AtualizeCancelamentoDeslocamentoSalvoServer(int CodigoTarefaInterno)
        {
            try
            {
                using (var db = new AppDb())
                {
                    var sql = "UPDATE tbTarefa SET SyncCancelamentoNotificacaoDeslocamento = ? WHERE _Codigo = ?";
                    db.Execute(sql, true, CodigoTarefaInterno);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Cancels a task's travel notice and leaves the cancellation unsent (Sync flag false).
        /// </summary>
        public void CanceleDeslocamento(int CodigoInternoTarefa, DateTime DataCancelamento)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("UPDATE tbTarefa");
                sql.AppendLine("SET CancelouNotificacaoDeslocamento = ?,");
                sql.AppendLine("DataCancelamentoNotificacaoDeslocamento = ?,");
                sql.AppendLine("SyncCancelamentoNotificacaoDeslocamento = ?");
                sql.AppendLine("WHERE _Codigo = ?");

                using (var db = new AppDb())
                {
                    db.Execute(sql.ToString(), true, DataCancelamento, false, CodigoInternoTarefa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Finds a task by server code when it is positive, otherwise by Guid when id is non-empty.
        /// With neither, it returns null without a query.
        /// </summary>
        public Tarefa ObtenhaTarefa(long CodigoAbs, string id = "")
        {
            try
            {
                var sql = "";
                if (CodigoAbs > 0)
                {
                    sql = "SELECT * FROM tbTarefa WHERE CodigoTarefa = ?";
                }
                else if (!string.IsNullOrEmpty(id))
                {
                    sql = "SELECT * FROM tbTarefa WHERE Guid = ?";
                }
                else
                {
                    return null;
                }

                using (var db = new AppDb())
                {
                    // Passes whichever key was chosen. The cast to object lets the two branches of
                    // the conditional share a type.
                    foreach (var T in db.Query<Tarefa>(sql, CodigoAbs > 0 ? (object)CodigoAbs : id))
                    {
                        return T;
                    }
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }

            return null;
        }

        /// <summary>
        /// Returns the local key for a server code, or 0 when no row matches.
        /// </summary>
        public int ObtenhaCodigoInternoTarefa(long CodigoAbs)
        {
            try
            {
                var sql = "SELECT * FROM tbTarefa WHERE CodigoTarefa = ?";
                using (var db = new AppDb())
                {
                    foreach (var T in db.Query<Tarefa>(sql, CodigoAbs))
                    {
                        return T.CodigoInterno;
                    }
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }

            return 0;
        }

        /// <summary>
        /// Replaces all tag links of a server task code with the given list. If an insert fails,
        /// the earlier delete stays applied.
        /// </summary>
        public void SalveTagsByAlteracaoTarefa(long CodigoTarefaAbs, List<AssociacaoTagTarefa> Tags)
        {
            using (var db = new AppDb())
            {
                try
                {
                    var sql1 = "DELETE FROM tbAssociacaoTagTarefa WHERE CodigoTarefa = ?";
                    db.Execute(sql1, CodigoTarefaAbs);

                    foreach (var tag in Tags)
                    {
                        db.Insert(tag);
                    }

                }
                catch (Exception Ex)
                {
                    UtilExcessao.TrateExcessao(Ex, false);
                    throw;
                }
            }
        }

        /// <summary>
        /// Inserts server attachments whose CodigoAbs is not stored yet, and deletes removed ones
        /// by CodigoAbs and task code. The existence check runs through ObtenhaAnexo on its own
        /// connection.
        /// </summary>
        public void TrateAlteracaoAnexo(List<AnexoTarefa> AnexoAdd, List<AnexoTarefa> AnexoDel)
        {
            using (var db = new AppDb())
            {
                try
                {
                    foreach (var anexo in AnexoAdd)
                    {
                        if (this.ObtenhaAnexo(anexo.CodigoAbs) == null)
                        {
                            db.Insert(anexo);
                        }

                    }

                    foreach (var anexo in AnexoDel)
                    {
                        db.Execute("delete from tbAnexoTarefa where CodigoAbs = ? and CodigoTarefa = ?", anexo.CodigoAbs, anexo.CodigoTarefa);
                    }


                }
                catch (Exception Ex)
                {
                    UtilExcessao.TrateExcessao(Ex, false);
                    throw;
                }
            }
        }

        /// <summary>
        /// Updates a caption by server attachment code without touching SyncLegenda.
        /// </summary>
        public void AtualizeLegendaFotoTarefa(AnexoTarefa anexo)
        {
            try
            {
                using (var db = new AppDb())
                {
                    var sql = "UPDATE tbAnexoTarefa SET Observacao = ? WHERE CodigoAbs = ?";
                    db.Execute(sql, anexo.Observacao, anexo.CodigoAbs);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets the distance approval flag by server code.
        /// </summary>
        public void AtualizeAprovacaoKmTarefa(long CodigoTarefa, bool Aprovado)
        {
            try
            {
                var sql1 = "UPDATE tbTarefa SET QuilometragemAprovada = ? WHERE CodigoTarefa = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql1, Aprovado, CodigoTarefa);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Server-code variant of AtualizeKmTarefa, with the same unsent and approved flags.
        /// </summary>
        public void AtualizeKmTarefa(long CodigoAbs, double Km)
        {
            try
            {
                var sql1 = "UPDATE tbTarefa SET Quilometragem = ?, SyncKm = ?, QuilometragemAprovada = ? WHERE CodigoTarefa = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql1, Km, false, true, CodigoAbs);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets both manual flags by server code.
        /// </summary>
        public void AtualizeTipoCheckInTarefa(long CodigoTarefa, bool CheckInManual, bool CheckoutManual)
        {
            try
            {
                var sql = "UPDATE tbTarefa SET CheckInManual = ?, CheckOutManual = ? WHERE CodigoTarefa = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, CheckInManual, CheckoutManual, CodigoTarefa);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets only CheckOutManual by server code. The import path calls it when a manual check-in
        /// has no manual checkout.
        /// </summary>
        public void AtualizeTipoCheckoutTarefa(long CodigoTarefa, bool CheckoutManual)
        {
            try
            {
                var sql = "UPDATE tbTarefa SET CheckOutManual = ? WHERE CodigoTarefa = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, CheckoutManual, CodigoTarefa);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Points the task's TipoDaVisita at another type, by server code.
        /// </summary>
        public void AltereTipoTarefa(long CodigoTarefaAbs, long CodigoTipoTarefa)
        {
            try
            {
                var sql = "UPDATE tbTarefa SET TipoDaVisita = ? WHERE CodigoTarefa = ?";
                using (var db = new AppDb())
                    db.Execute(sql, CodigoTipoTarefa, CodigoTarefaAbs);
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Deletes a task type, sets TipoDaVisita to 0 on tasks that used it, and deletes the
        /// type's obligations. These run as three statements on one connection with no transaction.
        /// </summary>
        public void ExcluaTipoTarefa(long CodigoTipo)
        {
            using (var db = new AppDb())
            {
                try
                {
                    //Excluir tipo tarefa
                    var sql = "DELETE FROM tbTipoTarefa WHERE Codigo = ?";
                    db.Execute(sql, CodigoTipo);

                    //Excluir o tipo de tarefa das tarefas que o usam
                    sql = "UPDATE tbTarefa SET TipoDaVisita = ? WHERE TipoDaVisita = ?";
                    db.Execute(sql, 0, CodigoTipo);

                    //Excluir todas as obrigações de um tipo de tarefa 
                    sql = "DELETE FROM tbObgTipoTarefa WHERE TipoTarefa = ?";
                    db.Execute(sql, CodigoTipo);

                }
                catch (Exception Ex)
                {
                    UtilExcessao.TrateExcessao(Ex, false);
                    throw;
                }
            }

        }

        /// <summary>
        /// Sets the task's checklist code to 0, by server code.
        /// </summary>
        public void ExcluaCheckListDaTarefa(long CodigoTarefaAbs)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("UPDATE tbTarefa SET CodigoCheckList = ? WHERE CodigoTarefa = ?");

                using (var db = new AppDb())
                {
                    db.Execute(sql.ToString(), 0, CodigoTarefaAbs);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Assigns the given checklist code to the task, by server code.
        /// </summary>
        public void AtualizeCheckListTarefa(long CodigoTarefaAbs, long CodigoChecklist, long CodigoChecklistAtual)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("UPDATE tbTarefa SET CodigoCheckList = ? WHERE CodigoTarefa = ?");

                using (var db = new AppDb())
                {
                    db.Execute(sql.ToString(), CodigoChecklist, CodigoTarefaAbs);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Stores a new priority by server code.
        /// </summary>
        public void AtualizePrioridadeTarefa(long CodigoAbsTarefa, int Prioridade)
        {
            try
            {
                var sql = "UPDATE tbTarefa SET Prioridade = ? WHERE CodigoTarefa = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, Prioridade, CodigoAbsTarefa);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets Finalizacao to FinalizadaManual and clears EmPausa. Open pause rows are left as
        /// they are.
        /// </summary>
        public void FinalizeTarefaManualmente(long CodigoAbsTarefa)
        {
            try
            {
                var sql = "UPDATE tbTarefa SET Finalizacao = ?, emPausa = ? WHERE CodigoTarefa = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, Enumeradores.FinalizacaoTarefa.FinalizadaManual, false, CodigoAbsTarefa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Counts child tasks of a parent by loading them and taking the list's Count.
        /// </summary>
        public int ObtenhaQtdeTarefasFilhas(long CodigoTarefaPai)
        {
            try
            {
                var sql = "SELECT * FROM tbTarefa WHERE CodigoTarefaPai = ?";
                using (var db = new AppDb())
                {
                    return db.Query<Tarefa>(sql, CodigoTarefaPai).Count;
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// For a recurring task (CodigoTarefaPai above 0), deletes every sibling dated from the
        /// start of this task's day onward, together with their attachments, answers, equipment
        /// links and budget rows. Non-recurring tasks are left untouched.
        /// </summary>
        public void RemovaTarefaRecorrente(Tarefa T)
        {
            using (var db = new AppDb())
            {
                var sql = new StringBuilder();

                try
                {
                    if (T.CodigoTarefaPai > 0)
                    {
                        // The cutoff is midnight of the task's own day. For example, a task at 12
                        // March 15:00 with parent 50 removes parent-50 tasks from 12 March 00:00
                        // on, keeping 10 March.
                        var Data = UtilData.ObtenhaDataInicio(T.DataDaTarefa);

                        sql.Length = 0;
                        // Child tables are cleared first because their subqueries need the
                        // tbTarefa rows that the last statement deletes.
                        sql.AppendLine("DELETE FROM tbAnexoTarefa");
                        sql.AppendLine("WHERE CodigoInternoTarefa in (");
                        sql.AppendLine("                              SELECT _Codigo");
                        sql.AppendLine("                              FROM tbTarefa");
                        sql.AppendLine("                              WHERE CodigoTarefaPai = ?");
                        sql.AppendLine("                              AND DataDaTarefa >= ?)");
                        db.Execute(sql.ToString(), T.CodigoTarefaPai, Data);


                        sql.Length = 0;
                        sql.AppendLine("DELETE FROM tbResposta");
                        sql.AppendLine("WHERE CodigoTarefaInterno IN (");
                        sql.AppendLine("                              SELECT _Codigo");
                        sql.AppendLine("                              FROM tbTarefa");
                        sql.AppendLine("                              WHERE CodigoTarefaPai = ?");
                        sql.AppendLine("                              AND DataDaTarefa >= ?)");
                        db.Execute(sql.ToString(), T.CodigoTarefaPai, Data);


                        sql.Length = 0;
                        sql.AppendLine("DELETE FROM tbEquipamentoTarefa");
                        sql.AppendLine("WHERE CodigoTarefaApp IN (");
                        sql.AppendLine("                              SELECT _Codigo");
                        sql.AppendLine("                              FROM tbTarefa");
                        sql.AppendLine("                              WHERE CodigoTarefaPai = ?");
                        sql.AppendLine("                              AND DataDaTarefa >= ?)");
                        db.Execute(sql.ToString(), T.CodigoTarefaPai, Data);

                        sql.Length = 0;
                        sql.AppendLine("DELETE FROM tbProdutoOrcamento");
                        sql.AppendLine("WHERE CodigoTarefaApp IN (");
                        sql.AppendLine("                              SELECT _Codigo");
                        sql.AppendLine("                              FROM tbTarefa");
                        sql.AppendLine("                              WHERE CodigoTarefaPai = ?");
                        sql.AppendLine("                              AND DataDaTarefa >= ?)");
                        db.Execute(sql.ToString(), T.CodigoTarefaPai, Data);


                        sql.Length = 0;
                        sql.AppendLine("DELETE FROM tbEquipamentoTarefa");
                        sql.AppendLine("WHERE CodigoTarefaApp IN (");
                        sql.AppendLine("                              SELECT _Codigo");
                        sql.AppendLine("                              FROM tbTarefa");
                        sql.AppendLine("                              WHERE CodigoTarefaPai = ?");
                        sql.AppendLine("                              AND DataDaTarefa >= ?)");
                        db.Execute(sql.ToString(), T.CodigoTarefaPai, Data);

                        sql.Length = 0;
                        sql.AppendLine("DELETE FROM tbTarefa WHERE CodigoTarefaPai = ? AND DataDaTarefa >= ?");

                        db.Execute(sql.ToString(), T.CodigoTarefaPai, Data);

                    }
                }
                catch (Exception Ex)
                {
                    UtilExcessao.TrateExcessao(Ex, false);
                    throw;
                }
            }
        }

        /// <summary>
        /// Writes a new task date by server code.
        /// </summary>
        public void AltereDataDaTarefa(long CodigoTarefa, DateTime NovaData)
        {
            try
            {
                var sql = "UPDATE tbTarefa SET DataDaTarefa = ? WHERE CodigoTarefa = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, NovaData, CodigoTarefa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Writes new instructions (Orientacao) by server code.
        /// </summary>
        public void AltereOrientacaoDaTarefa(long CodigoTarefa, string NovaOrientacao)
        {
            try
            {
                var sql = "UPDATE tbTarefa SET Orientacao = ? WHERE CodigoTarefa = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, NovaOrientacao, CodigoTarefa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Soft removal by server code. With CodigoTarefa 0, the WHERE clause matches every task
        /// still without a server code.
        /// </summary>
        public void ExcluaTarefa(Tarefa T)
        {
            using (var db = new AppDb())
            {
                var sql = "";
                try
                {
                    sql = "UPDATE tbTarefa SET Removida = ? WHERE CodigoTarefa = ?";
                    db.Execute(sql, true, T.CodigoTarefa);
                }
                catch (Exception Ex)
                {
                    UtilExcessao.TrateExcessao(Ex, false);
                    throw;
                }
            }

        }

        /// <summary>
        /// Inserts attachments of a new task, skipping any whose CodigoAbs is already stored.
        /// </summary>
        public void SalveAnexosTarefaByNovaTarefa(List<AnexoTarefa> Lista)
        {
            using (var db = new AppDb())
            {
                try
                {
                    foreach (var anexo in Lista)
                    {
                        if (this.ObtenhaAnexo(anexo.CodigoAbs) == null)
                            db.Insert(anexo);
                    }
                }
                catch (Exception Ex)
                {
                    UtilExcessao.TrateExcessao(Ex, false);
                    throw;
                }
            }
        }

        /// <summary>
        /// Tasks with unsent receipt, no receipt send in progress, and a server code.
        /// </summary>
        public List<Tarefa> ObtenhaTarefasEntreguesNaoSync()
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("SELECT * FROM tbTarefa");
                sql.AppendLine("WHERE SyncRecebida = ?");
                sql.AppendLine("AND SinronizandoRecebimento = ?");
                sql.AppendLine("AND CodigoTarefa > ?");

                using (var db = new AppDb())
                {
                    return db.Query<Tarefa>(sql.ToString(), false, false, 0);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets SyncRecebida to true after the receipt was sent.
        /// </summary>
        public void AtualizeSyncEntregue(int CodigoInternoTarefa)
        {
            try
            {
                var sql = "UPDATE tbTarefa SET SyncRecebida = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, true, CodigoInternoTarefa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Tasks dated on the given day that have not been viewed.
        /// </summary>
        public List<Tarefa> ObtenhaTarefasNaoVisualizadas(DateTime Data)
        {
            try
            {
                var DataIni = UtilData.ObtenhaDataInicio(Data);
                var DataFim = UtilData.ObtenhaDataFim(Data);

                var sql = "SELECT * FROM tbTarefa WHERE DataDaTarefa >= ? AND DataDaTarefa <= ? AND Visualizada = ?";
                using (var db = new AppDb())
                {
                    return db.Query<Tarefa>(sql, DataIni, DataFim, false);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Marks the task as viewed at the given time. SyncVisualizada is left as it is.
        /// </summary>
        public void AtualizeTarefaVisualizada(int CodigoInternoTarefa, DateTime DataVisualizacao)
        {
            try
            {
                var sql = "UPDATE tbTarefa SET Visualizada = ?, DataVisualizacao = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                    db.Execute(sql, true, DataVisualizacao, CodigoInternoTarefa);
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets SyncVisualizada to true after the view was reported.
        /// </summary>
        public void AtualizeSyncVisualizacao(int CodigoInternoTarefa)
        {
            try
            {
                var sql = "UPDATE tbTarefa SET SyncVisualizada = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                    db.Execute(sql, true, CodigoInternoTarefa);
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Viewed tasks whose view has not been sent and is not being sent.
        /// </summary>
        public List<Tarefa> ObtenhaTarefasVisualizadasNaoSync()
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("SELECT * FROM tbTarefa");
                sql.AppendLine("WHERE Visualizada = ?");
                sql.AppendLine("AND SyncVisualizada = ?");
                sql.AppendLine("AND SinconizandoVisualizacao = ?");

                using (var db = new AppDb())
                {
                    return db.Query<Tarefa>(sql.ToString(), true, false, false);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets the receiving flag of one attachment by local key.
        /// </summary>
        public void AtualizeStatusRecebimento(int CodigoInternoAnexo, bool Recebendo)
        {
            try
            {
                var sql = "UPDATE tbAnexoTarefa SET Recebendo = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, Recebendo, CodigoInternoAnexo);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Tasks of a client dated up to the end of today, oldest first.
        /// </summary>
        public List<Tarefa> ObtenhaTarefasByCliente(long CodigoCliente)
        {
            try
            {
                var sql = "SELECT * FROM tbTarefa WHERE CodigoCliente = ? AND DataDaTarefa <= ? ORDER BY DataDaTarefa ASC";
                using (var db = new AppDb())
                {
                    return db.Query<Tarefa>(sql, CodigoCliente, UtilData.HojeFim);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets four sync flags back to false. The check-in, checkout, viewed and received queries
        /// then return the task again, each only when its own other conditions hold.
        /// </summary>
        public void AtualizeFlagsTarefaSincronia(int CodigoInterno)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("UPDATE tbTarefa");
                sql.AppendLine("SET SyncCheckin = ?,");
                sql.AppendLine("    SyncCheckout = ?,");
                sql.AppendLine("    SyncVisualizada = ?,");
                sql.AppendLine("    SyncRecebida = ?");
                sql.AppendLine("WHERE _Codigo = ?");

                using (var db = new AppDb())
                {
                    db.Execute(sql.ToString(), false, false, false, false, CodigoInterno);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Cleanup candidates: synced attachments with a server code, dated up to the end of the
        /// day 15 days ago, not signatures, and still holding a temporary file. For example, on 20
        /// March the cutoff is the end of 5 March.
        /// </summary>
        public List<AnexoTarefa> ObtenhaAnexosTarefaParaDeleteUltimosQuinzeDias()
        {
            try
            {
                var QuinzeDiasAtras = UtilData.ObtenhaDataFim(UtilData.Now().AddDays(-15));

                var sql = new StringBuilder();

                sql.AppendLine("SELECT * FROM tbAnexoTarefa");
                sql.AppendLine("WHERE CodigoAbs > ?");
                sql.AppendLine("AND Sync = ?");
                sql.AppendLine("AND DataAnexo <= ?");
                sql.AppendLine("AND TipoAnexo <> ?");
                sql.AppendLine("AND NomeArquivoTemp <> ?");

                using (var db = new AppDb())
                {
                    // The "" value excludes rows whose temp name was already cleared by
                    // AtualizeNomeArquivoTempAnexoTarefaPosLimpeza.
                    return db.Query<AnexoTarefa>(sql.ToString(), 0, true, QuinzeDiasAtras, (int)Enumeradores.TipoAnexo.Assinatura, "");
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        public void AtualizeNomeArquivoTempAnexoTarefaPosLimpeza(int CodigoInternoAnexo)
        {
            try
            {
                // Empties NomeArquivoTemp so the cleanup query does not return this attachment
                // again.
                var sql = "UPDATE tbAnexoTarefa SET NomeArquivoTemp = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, "", CodigoInternoAnexo);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Searches non-removed tasks by server code, instructions or client name, newest first, up
        /// to 1000. FiltroLike writes the search text into the SQL, so no parameters are bound and
        /// Clausula stays empty.
        /// </summary>
        public List<Tarefa> ObtenhaTarefasByBusca(string FiltroPalavra)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("SELECT *");
                sql.AppendLine("FROM tbTarefa");
                sql.AppendLine("WHERE 1=1 AND Removida = false");//Nao Apagada

                var Clausula = new List<object>();

                if (!string.IsNullOrEmpty(FiltroPalavra))
                {
                    sql.AppendLine(string.Format("AND ({0}", UtilString.FiltroLike("CodigoTarefa", FiltroPalavra)));
                    sql.AppendLine(string.Format("OR {0}", UtilString.FiltroLike("Orientacao", FiltroPalavra)));
                    sql.AppendLine("OR CodigoCliente in (");
                    sql.AppendLine("                     SELECT CodigoAbsoluto");
                    sql.AppendLine("                     FROM tbCliente");
                    sql.AppendLine(string.Format("WHERE {0}", UtilString.FiltroLike("Nome", FiltroPalavra)));
                    sql.AppendLine("                     ))");
                }

                sql.AppendLine("ORDER BY DataDaTarefa DESC");
                sql.AppendLine("LIMIT 1000");

                using (var db = new AppDb())
                {
                    return db.Query<Tarefa>(sql.ToString(), Clausula.ToArray());
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Undoes execution data on a rescheduled task: check-in and checkout, arrival and
        /// departure, travel notices, distances and Finalizacao all return to false, MinValue or 0,
        /// with their sync flags false. The task then again matches ObtenhaTarefasEmEspera.
        /// </summary>
        public void RevertaDadosTarefaReagendada(int CodigoInternoTarefa)
        {
            try
            {
                var sql = new StringBuilder();
                var Clausulas = new List<object>();

                sql.AppendLine("UPDATE tbTarefa SET");

                sql.AppendLine("CheckIn = ?, ");
                sql.AppendLine("CheckOut = ?, ");
                sql.AppendLine("DataCheckin = ?, ");
                sql.AppendLine("DataCheckOut = ?, ");
                sql.AppendLine("SyncCheckin = ?, ");
                sql.AppendLine("SyncCheckout = ?, ");

                // Values are added in exactly the order of the placeholders above. There are 20 in
                // all, counting the _Codigo at the end.
                Clausulas.Add(false);
                Clausulas.Add(false);
                Clausulas.Add(DateTime.MinValue);
                Clausulas.Add(DateTime.MinValue);
                Clausulas.Add(false);
                Clausulas.Add(false);

                sql.AppendLine("DataChegada = ?, ");
                sql.AppendLine("DataSaida = ?, ");
                sql.AppendLine("SyncDataChegada = ?, ");
                sql.AppendLine("SyncDataSaida = ?, ");

                Clausulas.Add(DateTime.MinValue);
                Clausulas.Add(DateTime.MinValue);
                Clausulas.Add(false);
                Clausulas.Add(false);

                sql.AppendLine("NotificouDeslocamento = ?, ");
                sql.AppendLine("DataNotificacaoDeslocamento = ?, ");
                sql.AppendLine("SyncNotificacaoDeslocamento = ?, ");
                sql.AppendLine("CancelouNotificacaoDeslocamento = ?, ");
                sql.AppendLine("DataCancelamentoNotificacaoDeslocamento = ?, ");
                sql.AppendLine("SyncCancelamentoNotificacaoDeslocamento = ? ,");

                Clausulas.Add(false);
                Clausulas.Add(DateTime.MinValue);
                Clausulas.Add(false);
                Clausulas.Add(false);
                Clausulas.Add(DateTime.MinValue);
                Clausulas.Add(false);

                sql.AppendLine("DistanciaLocalCheckIn = ?,");
                sql.AppendLine("DistanciaLocalCheckOut = ?,");
                sql.AppendLine("Finalizacao = ?");

                Clausulas.Add(0);
                Clausulas.Add(0);
                Clausulas.Add(0);

                sql.AppendLine("WHERE _Codigo = ?");
                Clausulas.Add(CodigoInternoTarefa);

                using (var db = new AppDb())
                {
                    db.Execute(sql.ToString(), Clausulas.ToArray());
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Returns the server code of the row with the highest local key, or 0 when the table is
        /// empty. That newest row may itself hold 0. Errors are rethrown without being reported.
        /// </summary>
        public long ObtenhaUltimoIDAbsTarefa()
        {
            try
            {
                var sql = "SELECT CodigoTarefa FROM tbTarefa order by _Codigo DESC";
                using (var db = new AppDb())
                {
                    foreach (var obj in db.Query<Tarefa>(sql))
                    {
                        return obj.CodigoTarefa;
                    }
                }

                return 0;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Highest server task code in the history table. The client and equipment filters are
        /// added only when positive, so both at 0 search the whole table.
        /// </summary>
        public long ObtenhaUltimoIDHistoricoTarefa(long CodigoCliente, long CodigoEquipamento)
        {
            try
            {
                var sql = new StringBuilder();
                var Clausula = new List<object>();

                sql.AppendLine("SELECT CodigoTarefa");
                sql.AppendLine("FROM tbHistoricoTarefa");
                sql.AppendLine("WHERE 1=1");

                if (CodigoCliente > 0)
                {
                    sql.AppendLine("AND CodigoCliente = ?");
                    Clausula.Add(CodigoCliente);
                }

                if (CodigoEquipamento > 0)
                {
                    sql.AppendLine("AND CodigoEquipamento = ?");
                    Clausula.Add(CodigoEquipamento);
                }

                sql.AppendLine("ORDER BY CodigoTarefa DESC");
                sql.AppendLine("LIMIT 1");

                using (var db = new AppDb())
                {
                    var L = db.Query<HistoricoTarefa>(sql.ToString(), Clausula.ToArray());
                    return L.Count > 0 ? L[0].CodigoTarefa : 0;
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Returns one page of 15 history rows, newest first. Page 0 gives LIMIT 0,15 and page 2
        /// gives LIMIT 30,15. The status filter and the text filter are written into the SQL text.
        /// Only the client and equipment codes are bound.
        /// </summary>
        public List<HistoricoTarefa> ObtenhaHistoricoTarefa(long CodigoCliente, long CodigoEquipamento, int Paginacao, string Filtro, List<Enumeradores.FiltroTarefasApp> FiltroFinalizacao)
        {
            try
            {
                var sql = new StringBuilder();
                var Clausula = new List<object>();

                sql.AppendLine("SELECT * FROM tbHistoricoTarefa");
                sql.AppendLine("WHERE 1=1");

                if (CodigoCliente > 0)
                {
                    sql.AppendLine("AND CodigoCliente = ?");
                    Clausula.Add(CodigoCliente);
                }

                if (CodigoEquipamento > 0)
                {
                    sql.AppendLine("AND CodigoEquipamento = ?");
                    Clausula.Add(CodigoEquipamento);
                }

                if (FiltroFinalizacao != null && FiltroFinalizacao.Count > 0)
                {
                    // Cast<int> unboxes each enum value as its int value, which then goes into the
                    // IN list.
                    var retorno = FiltroFinalizacao.Cast<int>().ToList();
                    var filtroFin = string.Join(",", retorno);
                    sql.AppendLine("AND FiltroStatus in(" + filtroFin + ")");
                }

                if (!string.IsNullOrEmpty(Filtro))
                {
                    sql.AppendLine(string.Format("AND ({0}", UtilString.FiltroLike("CodigoTarefa", Filtro)));
                    sql.AppendLine(string.Format("OR  {0})", UtilString.FiltroLike("NomeUser", Filtro)));
                }

                sql.AppendLine("ORDER BY DataTarefa DESC");
                sql.AppendLine(string.Format("LIMIT {0},15", Paginacao * 15));

                using (var db = new AppDb())
                {
                    return db.Query<HistoricoTarefa>(sql.ToString(), Clausula.ToArray());
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Deletes every history row of a client.
        /// </summary>
        public void ClearHistoricoToSync(long CodigoCliente)
        {
            try
            {
                var sql = "DELETE FROM tbHistoricoTarefa WHERE CodigoCliente = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, CodigoCliente);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Upsert by server task code: delete, then insert.
        /// </summary>
        public void SalveHistoricoTarefa(HistoricoTarefa H)
        {
            using (var db = new AppDb())
            {
                try
                {
                    db.Execute("DELETE FROM tbHistoricoTarefa WHERE CodigoTarefa = ?", H.CodigoTarefa);
                    db.Insert(H);
                }
                catch (Exception Ex)
                {
                    UtilExcessao.TrateExcessao(Ex, false);
                    throw;
                }
            }
        }

        /// <summary>
        /// Deletes the history row of one server task code.
        /// </summary>
        public void DeleteHistoricoTarefa(long CodigoTarefa)
        {
            try
            {

                using (var db = new AppDb())
                {
                    db.Execute("DELETE FROM tbHistoricoTarefa WHERE CodigoTarefa = ?", CodigoTarefa);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Returns the first history row for a server task code, or null.
        /// </summary>
        public HistoricoTarefa ObtenhaHistoricoClienteByTarefa(long CodigoTarefa)
        {
            try
            {
                using (var db = new AppDb())
                {
                    var sql = "SELECT * FROM  tbHistoricoTarefa WHERE CodigoTarefa = ?";

                    var L = db.Query<HistoricoTarefa>(sql, CodigoTarefa);
                    if (L.Count > 0)
                        return L.First();

                    return null;
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Moves the task to a new date and replaces Orientacao with the given description. The
        /// reschedule sync flag is set to the caller's value.
        /// </summary>
        public void ReagendeTarefa(int CodigoTarefaInterno, DateTime NovaData, string Descricao, bool SyncReagendamento)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("UPDATE tbTarefa");
                sql.AppendLine("SET DataDaTarefa = ?,");
                sql.AppendLine("    Orientacao = ?,");
                sql.AppendLine("    SyncReagendamento = ?");
                sql.AppendLine("WHERE _Codigo = ?");

                using (var db = new AppDb())
                {
                    db.Execute(sql.ToString(), NovaData, Descricao, SyncReagendamento, CodigoTarefaInterno);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Reschedules not yet sent to the server.
        /// </summary>
        public List<Tarefa> ObtenhaTarefasReagendadasNoSync()
        {
            try
            {
                var sql = "SELECT * FROM tbTarefa WHERE SyncReagendamento = ?";
                using (var db = new AppDb())
                {
                    return db.Query<Tarefa>(sql, false);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Open tasks with a manual checkout pending: checked in, not checked out, CheckOutManual
        /// true, not paused, not finalized and not removed, up to 100. The first three list values
        /// bind the first line's three placeholders, and each later Add follows its own condition.
        /// </summary>
        public List<Tarefa> ObtenhaTarefasEmExecucaoCheckoutPendente(int? CodigoInternoTarefaParaIgnorar)
        {
            try
            {
                var sql = new StringBuilder();
                var clausula = new List<object>() { true, false, true };

                sql.AppendLine("SELECT * FROM tbTarefa");
                sql.AppendLine("WHERE (CheckIn = ? AND CheckOut = ?) AND CheckOutManual = ?");
                sql.AppendLine("AND EmPausa = ?");
                clausula.Add(false);
                sql.AppendLine("AND Finalizacao = ?");
                clausula.Add(0);
                sql.AppendLine("AND Removida = ?");
                clausula.Add(false);

                // Excludes one local key when the caller passes it.
                if (CodigoInternoTarefaParaIgnorar != null)
                {
                    sql.AppendLine("AND _Codigo <> ?");
                    clausula.Add(CodigoInternoTarefaParaIgnorar.Value);
                }

                sql.AppendLine("LIMIT 100");

                using (var db = new AppDb())
                {
                    return db.Query<Tarefa>(sql.ToString(), clausula.ToArray()).ToList();
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets SyncReagendamento to true after the reschedule was sent.
        /// </summary>
        public void SetReagendamentoSync(int CodigoInternoTarefa)
        {
            try
            {
                var sql = "UPDATE tbTarefa SET SyncReagendamento = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, true, CodigoInternoTarefa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Tasks checked in and dated between 15 days ago (counted from this moment, not midnight)
        /// and the end of today, not removed, newest first, kept only when their TemPendencias
        /// property is true. That filter runs in memory.
        /// </summary>
        public List<Tarefa> GetTarefasComPendenciaLembrete()
        {
            try
            {
                var sql = "SELECT * FROM tbTarefa WHERE CheckIn = ? AND DataDaTarefa >= ? AND DataDaTarefa <= ? AND Removida = ? ORDER BY DataDaTarefa DESC";
                using (var db = new AppDb())
                {
                    List<Tarefa> tarefas = db.Query<Tarefa>(sql, true, UtilData.Now().AddDays(-15), UtilData.HojeFim, false);

                    List<Tarefa> tarefasRetorno = new List<Tarefa>();

                    foreach (var tarefa in tarefas)
                    {
                        if (tarefa.TemPendencias)
                            tarefasRetorno.Add(tarefa);
                    }


                    return tarefasRetorno;
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets SugereQuestionarioPadrao to false for the task, by local key.
        /// </summary>
        public void UpdateParaDeSugerirQuestionarioPadrao(int CodigoInternoTarefa)
        {
            try
            {
                var sql = new StringBuilder();
                sql.AppendLine("UPDATE tbTarefa SET SugereQuestionarioPadrao = ? WHERE _Codigo = ?");

                using (var db = new AppDb())
                {
                    db.Execute(sql.ToString(), false, CodigoInternoTarefa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Loads the unsent email record of a local task through QuerySingle.
        /// </summary>
        public RegistroEmailTarefa GetUltimoRegistroEmailEmEspera(int CodigoTarefaApp)
        {
            try
            {
                var sql1 = "SELECT * FROM tbRegistroEmailTarefa WHERE CodigoTarefaApp = ? AND Sync = ?";
                using (var db = new AppDb())
                {
                    return db.QuerySingle<RegistroEmailTarefa>(sql1, CodigoTarefaApp, false);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// A positive Codigo means the record already exists and is updated. Otherwise it is
        /// inserted. The same object is returned to the caller.
        /// </summary>
        public RegistroEmailTarefa SalveRegistroEnvioEmail(RegistroEmailTarefa registro)
        {
            try
            {
                using (var db = new AppDb())
                {
                    if (registro.Codigo > 0)
                    {
                        db.Update(registro);
                    }
                    else
                    {
                        db.Insert(registro);
                    }
                    return registro;
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Loads one email record by local key.
        /// </summary>
        public RegistroEmailTarefa GetRegistroEnvioEmail(int CodigoApp)
        {
            try
            {
                using (var db = new AppDb())
                {
                    return db.QuerySingle<RegistroEmailTarefa>("SELECT * FROM tbRegistroEmailTarefa WHERE _Codigo = ?", CodigoApp);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }
        /// <summary>
        /// Sets Sync to true on an email record after it was sent.
        /// </summary>
        public void AtualizeRegistroEmailSync(int CodigoApp)
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("UPDATE tbRegistroEmailTarefa SET Sync = ? WHERE _Codigo = ?", true, CodigoApp);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Unsent email records of tasks with a server code, oldest first.
        /// </summary>
        public List<RegistroEmailTarefa> GetEmailsTarefaNaoEnviados()
        {
            try
            {
                var sql1 = "SELECT * FROM tbRegistroEmailTarefa WHERE CodigoTarefa > ? AND Sync = ? ORDER BY Data asc";
                using (var db = new AppDb())
                {
                    return db.Query<RegistroEmailTarefa>(sql1, 0, false);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Deletes a pause reason and every pause that used it, since tbPauseTarefa.Motivo holds
        /// the reason's Codigo.
        /// </summary>
        public void DeleteMotivoPausaTarefa(long Codigo)
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute(@"DELETE FROM tbMotivoPausaTarefa WHERE Codigo = ?", Codigo);
                    db.Execute(@"DELETE FROM tbPauseTarefa WHERE Motivo = ?", Codigo);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Upsert of a pause reason by Codigo.
        /// </summary>
        public void SalveMotivoPausaTarefa(MotivoPausaTarefa motivo)
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute(@"DELETE FROM tbMotivoPausaTarefa WHERE Codigo = ?", motivo.Codigo);
                    db.Insert(motivo);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Upsert of a financial category by Id.
        /// </summary>
        public void SalveCategoriaFinanceiraTarefa(CategoriaFinanceiraTarefa categoria)
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute(@"DELETE FROM tbCategoriaFinanceiraTarefa WHERE Id = ?", categoria.Id);
                    db.Insert(categoria);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Updates a category's description and removal flag by Id.
        /// </summary>
        public void EditeCategoriaFinanceiraTarefa(CategoriaFinanceiraTarefa categoria)
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute(@"UPDATE tbCategoriaFinanceiraTarefa SET Descricao = ?, Removido = ? WHERE Id = ?",
                        categoria.Descricao,
                        categoria.Removido,
                        categoria.Id);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Hard delete of a category by Id. Tasks that still point at it are not changed here.
        /// </summary>
        public void ExcluaCategoriaFinanceiraTarefa(Guid categoriaId)
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute(@"DELETE FROM tbCategoriaFinanceiraTarefa WHERE Id = ?", categoriaId);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Flags the task as paused, then stores the pause. The two statements share no
        /// transaction.
        /// </summary>
        public PauseTarefa PauseTarefa(PauseTarefa pausa)
        {
            try
            {
                using (var db = new AppDb())
                {
                    //Setar a tarefa como em Pausa
                    db.Execute(@"UPDATE tbTarefa SET EmPausa = ? WHERE _Codigo = ?", true, pausa.CodigoTarefaApp);

                    //Salvar a pausa
                    db.Insert(pausa);

                    return pausa;
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Resumes a task. The overload below clears EmPausa on its own connection, then the pause
        /// row, with the end the caller set, is updated on this one.
        /// </summary>
        public void ContinueTarefa(PauseTarefa pausa)
        {
            try
            {
                using (var db = new AppDb())
                {
                    this.ContinueTarefa(pausa.CodigoTarefaApp);

                    //Gravar o fim da pausa
                    db.Update(pausa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Clears EmPausa by local key.
        /// </summary>
        public void ContinueTarefa(int codigoTarefaApp)
        {
            try
            {
                using (var db = new AppDb())
                {
                    //Voltar a tarefa a não estar em pausa
                    db.Execute(@"UPDATE tbTarefa SET EmPausa = ? WHERE _Codigo = ?", false, codigoTarefaApp);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Loads the current pause of a local task: the row with ehPausaVigente true.
        /// </summary>
        public PauseTarefa GetPausaVigente(int CodigoInternoTask)
        {
            try
            {
                var sql = "SELECT * FROM tbPauseTarefa WHERE CodigoTarefaApp = ? AND ehPausaVigente = ?";
                using (var db = new AppDb())
                {
                    return db.QuerySingle<PauseTarefa>(sql, CodigoInternoTask, true);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Loads a pause by its local key.
        /// </summary>
        public PauseTarefa GetPausa(int CodigoInterno)
        {
            try
            {
                using (var db = new AppDb())
                {
                    return db.QuerySingle<PauseTarefa>("SELECT * FROM tbPauseTarefa WHERE _Codigo = ?", CodigoInterno);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Loads a pause by its server Codigo.
        /// </summary>
        public PauseTarefa GetPausaCodigoExterno(long codigoPausa)
        {
            try
            {
                using (var db = new AppDb())
                {
                    return db.QuerySingle<PauseTarefa>("SELECT * FROM tbPauseTarefa WHERE Codigo = ?", codigoPausa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Stores the server code on a pause and sets Sync true, which drops it from
        /// GetPausasNaoSync.
        /// </summary>
        public void AtualizePausaSync(int CodigoInterno, long CodigoAbs)
        {
            try
            {
                var sql = "UPDATE tbPauseTarefa SET Codigo = ?, Sync = ? WHERE _Codigo = ?";
                using (var db = new AppDb())
                {
                    db.Execute(sql, CodigoAbs, true, CodigoInterno);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Unsent pauses, oldest local key first.
        /// </summary>
        public List<PauseTarefa> GetPausasNaoSync()
        {
            try
            {
                var sql = @"SELECT * FROM tbPauseTarefa
                            WHERE Sync = ?
                            ORDER BY _Codigo ASC";
                using (var db = new AppDb())
                {
                    return db.Query<PauseTarefa>(sql, false);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Copies the server task code onto one pause, matched by its local key and its local task
        /// key. There is no try/catch.
        /// </summary>
        public void AtualizeCodigoTarefaNaPausa(int codigoInternoPausa, int codigoTarefaInterno, long codigoTarefa)
        {
            string sqlUpdate = "";

            using (var db = new AppDb())
            {
                sqlUpdate = "UPDATE tbPauseTarefa SET CodigoTarefa = ? WHERE _Codigo = ? AND CodigoTarefaApp = ?";
                db.Execute(sqlUpdate, codigoTarefa, codigoInternoPausa, codigoTarefaInterno);
            }
        }

        /// <summary>
        /// Paused tasks dated before today that are neither finalized nor removed.
        /// </summary>
        public List<Tarefa> GetTarefasPassadoEmPausa()
        {
            try
            {
                var sql = "SELECT * FROM tbTarefa WHERE DataDaTarefa < ? AND EmPausa = ? and Finalizacao = ? and Removida = ?";
                using (var db = new AppDb())
                {
                    return db.Query<Tarefa>(sql, UtilData.HojeInicio, true, 0, false);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Moves a paused task to a new date and keeps the previous date in DataOriginal.
        /// </summary>
        public void AtualizeDataTarefaEmPausa(int CodigoInterno, DateTime NovaDataTarefa, DateTime DataOriginal)
        {
            try
            {
                using (var db = new AppDb())
                {
                    var sqlDataTarefa = "UPDATE tbTarefa SET DataDaTarefa = ?, DataOriginal = ? WHERE _Codigo = ?";
                    db.Execute(sqlDataTarefa, NovaDataTarefa, DataOriginal, CodigoInterno);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// All pauses of a local task, most recent start first.
        /// </summary>
        public List<PauseTarefa> GetPausasTarefa(int CodigoInternoTask)
        {
            try
            {
                var sql = "SELECT * FROM tbPauseTarefa WHERE CodigoTarefaApp = ? ORDER BY InicioPausa DESC";
                using (var db = new AppDb())
                {
                    return db.Query<PauseTarefa>(sql, CodigoInternoTask);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Empties task types and obligations and sets SincronizouTiposDeVisita to false on every
        /// tbAmbiente row, so anything that reads that flag treats the types as not synced.
        /// </summary>
        public void RecarregueTiposDeTarefa()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("DELETE FROM tbTipoTarefa");
                    db.Execute("DELETE FROM tbObgTipoTarefa");
                    db.Execute("UPDATE tbAmbiente SET SincronizouTiposDeVisita = ?", false);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Loads the stored summary for one user through QuerySingle.
        /// </summary>
        public ResumoTarefasAppGestor GetUltimoResumoAppGestor(long CodigoUser)
        {
            try
            {
                using (var db = new AppDb())
                {
                    return db.QuerySingle<ResumoTarefasAppGestor>("SELECT * FROM tbResumoTarefasAppGestor WHERE CodigoUser = ?", CodigoUser);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Returns every stored summary row.
        /// </summary>
        public List<ResumoTarefasAppGestor> GetUltimoResumoAppGestor()
        {
            try
            {
                using (var db = new AppDb())
                {
                    return db.Query<ResumoTarefasAppGestor>("SELECT * FROM tbResumoTarefasAppGestor");
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Replaces the whole summary table with the given list. It is not in a transaction, so a
        /// failed insert leaves the table partly filled.
        /// </summary>
        public void SalveResumoTarefaAppGestor(List<ResumoTarefasAppGestor> Resumo)
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("DELETE FROM tbResumoTarefasAppGestor");

                    foreach (var item in Resumo)
                    {
                        db.Insert(item);
                    }
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Empties the summary table.
        /// </summary>
        public void LimpeResumoTarefasAppGestor()
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("DELETE FROM tbResumoTarefasAppGestor");
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Writes the new values onto the caller's Tarefa object, saves the whole row, then
        /// rewrites its discount, products, services and extra costs. The enum and code are cast to
        /// the int columns.
        /// </summary>
        public void EditeTarefaAppGestor(Tarefa TarefaOriginal, DateTime Data, Enumeradores.PrioridadeTarefa Prioridade, long NovoTipoTarefa, long NovoQuestionario, string NovaDescricao, CustosTemporariosNovaTarefa CustosTemporariosTarefa, bool syncEdicao)
        {
            try
            {
                using (var db = new AppDb())
                {
                    TarefaOriginal.DataDaTarefa = Data;
                    TarefaOriginal.Prioridade = (int)Prioridade;
                    TarefaOriginal.TipoDaVisita = (int)NovoTipoTarefa;
                    TarefaOriginal.CodigoCheckList = NovoQuestionario;
                    TarefaOriginal.Orientacao = NovaDescricao;
                    TarefaOriginal.SyncEdicao = syncEdicao;

                    db.Update(TarefaOriginal);

                    this.EditeCustosTarefa(TarefaOriginal, CustosTemporariosTarefa, db);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Selects only _Codigo and CodigoTarefa. The other properties of the returned objects keep
        /// their default values.
        /// </summary>
        public List<Tarefa> GetTodasTarefaParaResponderQuestionario()
        {
            try
            {
                var sql = "select _Codigo,CodigoTarefa from tbtarefa";
                using (var db = new AppDb())
                {
                    return db.Query<Tarefa>(sql);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Entry point for rewriting a task's cost data.
        /// </summary>
        public void SalveCustosTarefa(Tarefa tarefa, CustosTemporariosNovaTarefa custosTemporarios)
        {
            try
            {
                using (var db = new AppDb())
                {
                    this.EditeCustosTarefa(tarefa, custosTemporarios, db);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Applies the discount, then products (with stock adjustment), services and extra costs.
        /// Each of the four helpers opens its own AppDb.
        /// </summary>
        private void EditeCustosTarefa(Tarefa tarefa, CustosTemporariosNovaTarefa custosTemporarios, AppDb db)
        {
            this.EditarDescontoTarefa(tarefa.CodigoInterno, tarefa.CodigoTarefa, custosTemporarios.Desconto, custosTemporarios.TipoDesconto);
            this.AssociaProdutoTarefa(tarefa.CodigoInterno, tarefa.CodigoTarefa, custosTemporarios.ProdutosAssociados);
            this.AssociaServicoTarefa(tarefa.CodigoInterno, tarefa.CodigoTarefa, custosTemporarios.ServicosAssociados);
            this.AssociaCustosAdiconaisTarefa(tarefa.CodigoInterno, tarefa.CodigoTarefa, custosTemporarios.CustosAdicionaisAssociados);
        }

        /// <summary>
        /// Matches by local key, or by server code when that code is nonzero. The &lt;&gt; 0 guard
        /// stops a 0 code from matching every task not yet sent.
        /// </summary>
        public void EditarDescontoTarefa(int codigoInternoTarefa, long codigoTarefa, decimal desconto, int tipoDesconto)
        {
            var sql = "UPDATE tbTarefa SET Desconto = ?, TipoDesconto = ? WHERE _Codigo = ? OR (CodigoTarefa = ? AND CodigoTarefa <> 0)";

            using (var db = new AppDb())
            {
                db.Execute(sql, desconto, tipoDesconto, codigoInternoTarefa, codigoTarefa);
            }
        }

        /// <summary>
        /// Replaces a task's product links and moves the collaborator's local stock by the change
        /// in quantity. Each product is identified by Codigo when positive, otherwise by
        /// CodigoProdutoApp. Stock reads and writes go through ServicoDeProduto; this connection
        /// only deletes and reinserts the links.
        /// </summary>
        public void AssociaProdutoTarefa(int codigoInternoTarefa, long codigoTarefa, List<ProdutoAssociadoTarefa> produtosTarefa)
        {
            using (var db = new AppDb())
            {
                var produtosAntigo = ServicoDeProduto.Instancia.GetProdutosDaTarefa(codigoInternoTarefa, codigoTarefa);
                if (produtosAntigo != null && produtosAntigo.Any())
                {
                    foreach (var item in produtosAntigo)
                    {
                        // New quantity of the same product, or 0 when it was removed. Old 5 and
                        // new 3 give a difference of 2, so stock 10 becomes 12. A removed product
                        // with old 5 returns all 5.
                        var produtoExiste = produtosTarefa.Where(x => x.Codigo == item.Codigo).Select(x => x.Quantidade).FirstOrDefault();
                        if (produtoExiste != item.Quantidade)
                        {

                            var quantidadeEstoqueColaborador = item.Codigo > 0
                                ? ServicoDeProduto.Instancia.GetQuantidadeEmEstoqueLocal(item.Codigo)
                                : ServicoDeProduto.Instancia.GetQuantidadeEmEstoqueLocal(item.CodigoProdutoApp);

                            var diferenca = item.Quantidade - produtoExiste;
                            var quantidadeAtualiza = quantidadeEstoqueColaborador + diferenca;

                            if (item.Codigo > 0)
                            {
                                ServicoDeProduto.Instancia.AtualizeQtdeEmEstoqueColaborador(item.Codigo, quantidadeAtualiza);
                                continue;
                            }

                            ServicoDeProduto.Instancia.AtualizeQtdeEmEstoqueColaborador(item.CodigoProdutoApp, quantidadeAtualiza);

                        }
                    }

                    // Products new to the task take their full quantity out of stock. For example,
                    // stock 10 and quantity 4 leave 6.
                    foreach (var item in produtosTarefa.Where(x => !produtosAntigo.Any(a => a.Codigo == x.Codigo)))
                    {
                        var quantidadeEstoqueColaborador = item.Codigo > 0
                            ? ServicoDeProduto.Instancia.GetQuantidadeEmEstoqueLocal(item.Codigo)
                            : ServicoDeProduto.Instancia.GetQuantidadeEmEstoqueLocal(item.CodigoProdutoApp);

                        var diferenca = (quantidadeEstoqueColaborador - item.Quantidade);

                        if (item.Codigo > 0)
                        {
                            ServicoDeProduto.Instancia.AtualizeQtdeEmEstoqueColaborador(item.Codigo, diferenca);
                            continue;
                        }

                        ServicoDeProduto.Instancia.AtualizeQtdeEmEstoqueColaborador(item.CodigoProdutoApp, diferenca);
                    }
                }
                else
                {

                    // With no previous links, every listed product is taken out of stock.
                    foreach (var item in produtosTarefa)
                    {
                        var quantidadeEstoqueColaborador = item.Codigo > 0
                            ? ServicoDeProduto.Instancia.GetQuantidadeEmEstoqueLocal(item.Codigo)
                            : ServicoDeProduto.Instancia.GetQuantidadeEmEstoqueLocal(item.CodigoProdutoApp);

                        var diferenca = (quantidadeEstoqueColaborador - item.Quantidade);

                        if (item.Codigo > 0)
                        {
                            ServicoDeProduto.Instancia.AtualizeQtdeEmEstoqueColaborador(item.Codigo, diferenca);
                            continue;
                        }

                        ServicoDeProduto.Instancia.AtualizeQtdeEmEstoqueColaborador(item.CodigoProdutoApp, diferenca);
                    }

                }

                // With a server code, links are cleared by either key. Otherwise they are cleared
                // by local key only. If both keys are 0, nothing is cleared.
                if (codigoTarefa > 0)
                {
                    db.Execute("DELETE FROM tbProdutoAssociadoTarefa WHERE CodigoTarefa = ? OR CodigoTarefaApp = ?", codigoTarefa, codigoInternoTarefa);
                }
                else if (codigoInternoTarefa > 0)
                {
                    db.Execute("DELETE FROM tbProdutoAssociadoTarefa WHERE CodigoTarefaApp = ?", codigoInternoTarefa);
                }

                if (produtosTarefa.Any())
                {
                    foreach (var item in produtosTarefa)
                    {
                        var produto = item.Codigo > 0
                        ? ServicoDeProduto.Instancia.GetProduto(item.Codigo)
                        : ServicoDeProduto.Instancia.GetProduto(item.CodigoProdutoApp);

                        item.CodigoTarefa = codigoTarefa;
                        item.CodigoTarefaApp = codigoInternoTarefa;
                        // Copies the product name onto the link row, or an empty string when the
                        // product is not found.
                        item.NomeProduto = produto == null ? string.Empty : produto.Nome;
                        db.Insert(item);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces a task's service links. Both branches clear them the same way, and only a
        /// non-empty list inserts new rows, each titled from GetServicoOrcamento.
        /// </summary>
        public void AssociaServicoTarefa(int codigoInternoTarefa, long codigoTarefa, List<ServicoAssociadoTarefa> servicosTarefa)
        {
            using (var db = new AppDb())
            {
                if (servicosTarefa.Any())
                {
                    if (codigoTarefa > 0)
                    {
                        db.Execute("DELETE FROM tbServicoAssociadoTarefa WHERE CodigoTarefa = ? OR CodigoTarefaApp = ?", codigoTarefa, codigoInternoTarefa);
                    }
                    else if (codigoInternoTarefa > 0)
                    {
                        db.Execute("DELETE FROM tbServicoAssociadoTarefa WHERE CodigoTarefaApp = ? ", codigoInternoTarefa);
                    }

                    foreach (var item in servicosTarefa)
                    {
                        var servico = ServicoDeProduto.Instancia.GetServicoOrcamento(item.ServicoId, 0);
                        item.CodigoTarefa = codigoTarefa;
                        item.CodigoTarefaApp = codigoInternoTarefa;
                        item.TituloServico = servico == null ? string.Empty : servico.Titulo;
                        db.Insert(item);
                    }
                }
                else
                {
                    if (codigoTarefa > 0)
                    {
                        db.Execute("DELETE FROM tbServicoAssociadoTarefa WHERE CodigoTarefa = ? OR CodigoTarefaApp = ?", codigoTarefa, codigoInternoTarefa);
                    }
                    else if (codigoInternoTarefa > 0)
                    {
                        db.Execute("DELETE FROM tbServicoAssociadoTarefa WHERE CodigoTarefaApp = ? ", codigoInternoTarefa);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces a task's extra-cost links. With a server code, only rows carrying that code are
        /// cleared; otherwise rows with the local key (CodigoAppTarefa) are cleared. Each new row
        /// takes its description from GetCustoAdicional.
        /// </summary>
        public void AssociaCustosAdiconaisTarefa(int codigoInternoTarefa, long codigoTarefa, List<CustoAdicionalAssociadoTarefa> custosTarefa)
        {
            using (var db = new AppDb())
            {
                if (codigoTarefa > 0)
                {
                    db.Execute("DELETE FROM tbCustoAdicionalAssociadoTarefa WHERE CodigoTarefa = ?", codigoTarefa);
                }
                else if (codigoInternoTarefa > 0)
                {
                    db.Execute("DELETE FROM tbCustoAdicionalAssociadoTarefa WHERE CodigoAppTarefa = ?", codigoInternoTarefa);
                }

                foreach (var item in custosTarefa)
                {
                    var custo = ServicoDeProduto.Instancia.GetCustoAdicional(item.Codigo);
                    item.CodigoTarefa = codigoTarefa;
                    item.CodigoAppTarefa = codigoInternoTarefa;
                    item.DescricaoCusto = custo == null ? string.Empty : custo.Descricao;
                    db.Insert(item);
                }
            }
        }

        /// <summary>
        /// Removes one product link by ProdutoId for a task matched by local key or by a nonzero
        /// server code.
        /// </summary>
        public void DeletaProdutoTarefa(int codigoInternoTarefa, long codigoTarefa, Guid produtoId)
        {
            using (var db = new AppDb())
            {
                db.Execute("DELETE FROM tbProdutoAssociadoTarefa WHERE (CodigoTarefaApp = ? OR (CodigoTarefa = ? AND CodigoTarefa <> 0)) AND ProdutoId = ?", codigoInternoTarefa, codigoTarefa, produtoId);
            }
        }

        /// <summary>
        /// Removes one service link by ServicoId, under the same task-matching rule.
        /// </summary>
        public void DeletaServicoTarefa(int codigoInternoTarefa, long codigoTarefa, Guid servicoId)
        {
            using (var db = new AppDb())
            {
                db.Execute("DELETE FROM tbServicoAssociadoTarefa WHERE (CodigoTarefaApp = ? OR (CodigoTarefa = ? AND CodigoTarefa <> 0)) AND ServicoId = ?", codigoInternoTarefa, codigoTarefa, servicoId);
            }
        }

        /// <summary>
        /// Removes one extra-cost link by CustoAdicionalId, using this table's CodigoAppTarefa
        /// column.
        /// </summary>
        public void DeletaCustosAdiconaisTarefa(int codigoInternoTarefa, long codigoTarefa, Guid custoId)
        {
            using (var db = new AppDb())
            {
                db.Execute("DELETE FROM tbCustoAdicionalAssociadoTarefa WHERE (CodigoAppTarefa = ? OR (CodigoTarefa = ? AND CodigoTarefa <> 0)) AND CustoAdicionalId = ?", codigoInternoTarefa, codigoTarefa, custoId);
            }
        }

        /// <summary>
        /// Stores the periodicity class by server code.
        /// </summary>
        public void AtualizeClassificacaoPeriodicidade(long tarefaCodigo, int classificacaoPeriodicidade)
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("UPDATE tbTarefa SET ClassificacaoPeriodicidade  = ? WHERE CodigoTarefa = ?", classificacaoPeriodicidade, tarefaCodigo);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Stores the task's external reference string by server code.
        /// </summary>
        public void AtualizeCodigoExternoTarefa(long tarefaCodigo, string codigoExterno)
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("UPDATE tbTarefa SET CodigoExterno  = ? WHERE CodigoTarefa = ?", codigoExterno, tarefaCodigo);
                }

            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Applies web-edited pauses one by one, opening a new connection for each. A failure stops
        /// the remaining updates.
        /// </summary>
        public void AtualizePausaViaWeb(List<PauseTarefaApp> pausas)
        {
            try
            {
                foreach (var pausa in pausas)
                {
                    var sqlPause = "UPDATE tbPauseTarefa SET InicioPausa = ?, FimPausa = ?, Motivo = ?, Justificativa = ? WHERE Codigo = ?";

                    using (var db = new AppDb())
                    {
                        db.Execute(sqlPause, pausa.InicioDate, pausa.FimDate, pausa.Motivo, pausa.Justificativa, pausa.Codigo);
                    }
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Overwrites the travel notice date by server code.
        /// </summary>
        public void AtualizeDeslocamentoAlteradoViaWeb(long codigoTarefa, DateTime dataUltimoDeslocamento)
        {
            try
            {
                string sqlDesloc = "UPDATE tbTarefa SET DataNotificacaoDeslocamento = ? WHERE CodigoTarefa = ?";

                using (AppDb db = new AppDb())
                {
                    db.Execute(sqlDesloc, dataUltimoDeslocamento, codigoTarefa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Overwrites the check-in date by server code. Flags are unchanged.
        /// </summary>
        public void AtualizeCheckinAlteradoViaWeb(long codigoTarefa, DateTime dataCheckin)
        {
            try
            {
                string sqlCheckin = "UPDATE tbTarefa SET DataCheckin = ? WHERE CodigoTarefa = ?";

                using (AppDb db = new AppDb())
                {
                    db.Execute(sqlCheckin, dataCheckin, codigoTarefa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Overwrites the checkout date by server code.
        /// </summary>
        public void AtualizeCheckoutAlteradoViaWeb(long codigoTarefa, DateTime dataCheckout)
        {
            try
            {
                var sqlCheckout = "UPDATE tbTarefa SET DataCheckout = ? WHERE CodigoTarefa = ?";

                using (AppDb db = new AppDb())
                {
                    db.Execute(sqlCheckout, dataCheckout, codigoTarefa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Stores the duration, passed as a DateTime, in TempoDuracao by server code.
        /// </summary>
        public void AtualizeDuracaoAlteradoViaWeb(long codigoTarefa, DateTime duracao)
        {
            try
            {
                var sqlCheckout = "UPDATE tbTarefa SET TempoDuracao = ? WHERE CodigoTarefa = ?";

                using (AppDb db = new AppDb())
                {
                    db.Execute(sqlCheckout, duracao, codigoTarefa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Points the task at a financial category, by server code.
        /// </summary>
        public void AtualizeCategoriaFinanceiraTarefa(long codigoTarefa, Guid categoriaFinanceiraId)
        {
            try
            {
                var sqlCheckout = "UPDATE tbTarefa SET CategoriaFinanceira = ? WHERE CodigoTarefa = ?";

                using (AppDb db = new AppDb())
                {
                    db.Execute(sqlCheckout, categoriaFinanceiraId, codigoTarefa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Copies each task's current server code into equipment links and movements that still
        /// have CodigoTarefa 0. Movements also get Sync 0 so they are sent again. Rows whose task
        /// is still unsent get 0 again and stay eligible for a later run.
        /// </summary>
        public void AtualizeCodigosTarefasDeEquipamentosVinculados()
        {
            try
            {
                string sqlCodTarefaEquip = "UPDATE tbEquipamentoTarefa SET CodigoTarefa = (SELECT t.CodigoTarefa FROM tbTarefa t WHERE t._Codigo = tbEquipamentoTarefa.CodigoTarefaApp) WHERE tbEquipamentoTarefa.CodigoTarefa = 0";
                string sqlCodTarefaMovEquip = "UPDATE tbEquipamentoMovimentacao SET CodigoTarefa = (SELECT t.CodigoTarefa FROM tbTarefa t WHERE t._Codigo = tbEquipamentoMovimentacao.CodigoTarefaApp), Sync = 0 WHERE tbEquipamentoMovimentacao.CodigoTarefa = 0";

                using (AppDb db = new AppDb())
                {
                    db.Execute(sqlCodTarefaEquip);
                    db.Execute(sqlCodTarefaMovEquip);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }

        /// <summary>
        /// Clears the task's pause flag and deletes the pause by its server Codigo.
        /// </summary>
        public void DeletePausa(int codigoInternoTarefa, long codigoPausa)
        {
            try
            {
                var sqlPause = "DELETE FROM tbPauseTarefa WHERE Codigo = ?";

                using (var db = new AppDb())
                {
                    db.Execute("UPDATE tbTarefa SET EmPausa = ? WHERE _Codigo = ?", false, codigoInternoTarefa);
                    db.Execute(sqlPause, codigoPausa);
                }
            }
            catch (Exception Ex)
            {
                UtilExcessao.TrateExcessao(Ex, false);
                throw;
            }
        }
    }
}
