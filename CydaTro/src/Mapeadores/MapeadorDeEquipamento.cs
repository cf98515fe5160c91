/*
 * Reads and writes equipment rows and their related tables in a local database: categories,
 * specifications, attachments, task links, movements, rollback entries and answers. Every public
 * method opens an AppDb in a using block, runs parameterized or string-built SQL, and on failure
 * hands the exception to UtilExcessao.TrateExcessao before rethrowing it with its original stack.
 * Equipment carries two keys: the local _Codigo column, matched by the int "App" parameters, and
 * the Codigo column, matched by the long "Abs" or server parameters. Records created on the device
 * get their Codigo only later, when AtualizeEquipamentoSalvoServer writes it into the equipment
 * row and every table that refers to it.
 */
using CydaTro.Objetos;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CydaTro.Mapeadores
{
    /// <summary>
    /// Holds no per-call state, so the single shared instance can serve every caller; each method
    /// opens its own AppDb, apart from the SalveNovoEquipamento overload that takes one.
    /// </summary>
    class MapeadorDeEquipamento
    {
        /// <summary>
        /// Backing field for the lazily created singleton; stays null until Instancia is first
        /// read.
        /// </summary>
        private static MapeadorDeEquipamento _Instancia;
        /// <summary>
        /// Creates the mapper on the first read and returns that same object on every later read;
        /// there is no lock around the null check.
        /// </summary>
        public static MapeadorDeEquipamento Instancia
        {
            get
            {
                if (_Instancia == null)
                {
                    _Instancia = new MapeadorDeEquipamento();
                }

                return _Instancia;
            }
        }

        #region Getters

        /// <summary>
        /// Selects only the _Codigo and Codigo columns, so every other property of the returned
        /// objects keeps its default value and must not be relied on by callers.
        /// </summary>
        public List<Equipamento> GetEquipamentosParaResponderQuestionario()
        {
            try
            {
                var query = "select _Codigo, Codigo from tbEquipamento";

                using (var db = new AppDb())
                {
                    return db.Query<Equipamento>(query);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Looks up by the server Codigo. The overload is chosen from the argument's static type: a
        /// long comes here, an int goes to the _Codigo lookup below, so passing an int literal
        /// silently switches to the local key.
        /// </summary>
        public Equipamento GetEquipamento(long codigoAbs)
        {
            try
            {
                var sql = "SELECT * FROM tbEquipamento WHERE Codigo = ?";

                using (var db = new AppDb())
                {
                    // The caller receives whatever QuerySingle returns for no match; the callers
                    // in this class treat null as "not stored locally".
                    return db.QuerySingle<Equipamento>(sql, codigoAbs);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Looks up by the local _Codigo key, the one SalveEquipamentoFromApp uses to decide
        /// between insert and update.
        /// </summary>
        public Equipamento GetEquipamento(int codigoApp)
        {
            try
            {
                var sql = "SELECT * FROM tbEquipamento WHERE _Codigo = ?";

                using (var db = new AppDb())
                {
                    return db.QuerySingle<Equipamento>(sql, codigoApp);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Nome narrows the match only when it is non-empty; null and "" both fall back to matching
        /// by Identificador alone.
        /// </summary>
        public Equipamento GetEquipamentoByIdentificador(string Identificador, string Nome = null)
        {
            try
            {
                var sql = "SELECT * FROM tbEquipamento WHERE Identificador = ?";

                if (!string.IsNullOrEmpty(Nome))
                {
                    // The extra placeholder is appended only here, so the argument list below must
                    // grow in step with it.
                    sql = sql + " AND Nome = ?";
                }

                using (var db = new AppDb())
                {
                    if (string.IsNullOrEmpty(Nome))
                    {
                        // One placeholder, one argument: for Identificador "ABC" and no Nome this
                        // runs WHERE Identificador = 'ABC'.
                        return db.QuerySingle<Equipamento>(sql, Identificador);
                    }

                    // Order matches the placeholders: Identificador fills the first ?, Nome the
                    // second.
                    var valores = new List<object>() { Identificador, Nome };

                    return db.QuerySingle<Equipamento>(sql, valores.ToArray());
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        public Equipamento GetEquipamentoByNome(string Nome)
        {
            try
            {
                var sql = "SELECT * FROM tbEquipamento WHERE Nome = ?";

                using (var db = new AppDb())
                {
                    return db.QuerySingle<Equipamento>(sql, Nome);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Runs one query per entry of Vinculos and concatenates the results in that order, so the
        /// list can hold up to Limit rows per entry; Index and Limit apply to each entry on its
        /// own, not to the combined list.
        /// </summary>
        public List<Equipamento> GetEquipamentosPorVinculo(List<FiltroVinculoEquipamento> Vinculos, int Index, string Filtro, long codigoTarefa, int Limit)
        {
            try
            {
                var sql = "";
                var listaDeRetorno = new List<Equipamento>();
                // Fetched once before the loop and used only in the OutroColaborador branch below;
                // the call runs even when no entry needs it.
                var Usuarios = ServicoDeUsuario.ObtenhaServico().ObtenhaListaDeContatosAgendaGestor("");

                using (var db = new AppDb())
                {
                    foreach (var vinculo in Vinculos)
                    {
                        // The SQL text differs per entry because each FiltroVinculoEquipamento
                        // brings its own kind of link, key and exclusion list.
                        sql = GetSqlEquipamentoPorVinculo(vinculo, Index, Filtro, vinculo.EquipamentosIgnorar, codigoTarefa, Limit);

                        var equipamentos = db.Query<Equipamento>(sql);

                        //Caso o vinculo seja com outros colaboradores e o usuario logado seja do tipo Terceiro a regra é diferente
                        if (vinculo.Vinculo == Enumeradores.VinculoEquipamento.OutroColaborador && UtilAmbiente.UserLogado.TipoUsuario == 2)
                        {
                            // The rows just queried are discarded. In this branch the result is
                            // rebuilt from every equipment row, so Index, Limit, Filtro and the
                            // exclusion list have no effect on it.
                            equipamentos = new List<Equipamento>();

                            if (Usuarios.Count() > 0)
                            {
                                // Loads the whole tbEquipamento table once and filters it in
                                // memory for each contact.
                                var Todoscustodios = GetEquipamentos();

                                foreach (var usuario in Usuarios)
                                {
                                    // Keeps equipment whose linked entity code equals the
                                    // contact's Codigo and whose link is anything but Cliente; a
                                    // contact listed twice adds its equipment twice.
                                    foreach (var custodio in Todoscustodios.Where(x => x.CodigoEntidadeVinculado == usuario.Codigo && x.Vinculo != Enumeradores.VinculoEquipamento.Cliente).ToList())
                                    {
                                        equipamentos.Add(custodio);
                                    }
                                }
                            }
                        }

                        listaDeRetorno.AddRange(equipamentos);
                    }
                }

                return listaDeRetorno;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Builds the SELECT text for one link filter by inserting values straight into the string
        /// rather than through placeholders, which is why GetEquipamentosPorVinculo runs it with no
        /// arguments.
        /// </summary>
        private string GetSqlEquipamentoPorVinculo(FiltroVinculoEquipamento vinculo,
                                                   int Index,
                                                   string filtro,
                                                   List<EquipamentosIgnorar> EquipamentosIgnorar,
                                                   long codigoTarefa,
                                                   int limit)
        {
            var sb = new StringBuilder();
            // WHERE 1=1 lets every later condition start with AND, whichever of them end up
            // appended.
            sb.AppendLine("SELECT * FROM tbEquipamento WHERE 1=1 ");

            if (vinculo.Vinculo == Enumeradores.VinculoEquipamento.Tarefa)
            {
                // A task code of 0 means the lookup goes through the local task key: ChaveVinculo
                // is then compared with CodigoTarefaApp; otherwise the server CodigoTarefa is used
                // and ChaveVinculo is ignored.
                if (codigoTarefa == 0)
                {
                    sb.AppendLine($@" AND _Codigo in (SELECT CodigoEquipamentoApp
                                                    FROM tbEquipamentoTarefa
                                                   WHERE CodigoTarefaApp = {vinculo.ChaveVinculo})");
                }
                else
                {
                    sb.AppendLine($@" AND _Codigo in (SELECT CodigoEquipamentoApp
                                                    FROM tbEquipamentoTarefa
                                                   WHERE CodigoTarefa = {codigoTarefa})");
                }
            }
            else
            {
                if (vinculo.Vinculo != Enumeradores.VinculoEquipamento.Todos)
                {
                    sb.AppendLine($" AND Vinculo = {(int)vinculo.Vinculo}");
                }

                // A key of 0 or below means "any entity", so only the link kind filters the rows.
                if (vinculo.ChaveVinculo > 0)
                {
                    sb.AppendLine($" AND CodigoEntidadeVinculado = {vinculo.ChaveVinculo}");
                }
            }

            if (!string.IsNullOrWhiteSpace(filtro))
            {
                // The parentheses opened here and closed on the next line keep the OR between Nome
                // and Identificador from escaping the preceding AND conditions.
                sb.AppendLine($"AND ({UtilString.FiltroLike("Nome", filtro)}");
                sb.AppendLine($"OR {UtilString.FiltroLike("Identificador", filtro)})");
            }

            if (EquipamentosIgnorar?.Count > 0)
            {
                // The first element alone decides which key the whole list is excluded by:
                // [{CodigoAbs 15}, {CodigoAbs 22}] gives AND Codigo NOT IN (15,22); a first
                // CodigoAbs of 0 switches every element to its CodigoApp and the _Codigo column.
                if (EquipamentosIgnorar[0].CodigoAbs != 0)
                {
                    sb.AppendLine(" AND Codigo NOT IN (" + string.Join(",", EquipamentosIgnorar.Select(x => x.CodigoAbs)) + ")");
                }
                else
                {
                    sb.AppendLine(" AND _Codigo NOT IN (" + string.Join(",", EquipamentosIgnorar.Select(x => x.CodigoApp)) + ")");
                }
            }

            // Index is a row offset, not a page number: limit 20 with Index 40 returns rows 41 to
            // 60 of the match.
            sb.AppendLine($" LIMIT {limit} OFFSET {Index}");

            return sb.ToString();
        }

        /// <summary>
        /// Category lookup by its server Codigo.
        /// </summary>
        public EquipamentoCategoria GetCategoria(long codigoCategoria)
        {
            try
            {
                var sql = "SELECT * FROM tbEquipamentoCategoria WHERE Codigo = ?";

                using (var db = new AppDb())
                {
                    return db.QuerySingle<EquipamentoCategoria>(sql, codigoCategoria);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        public EquipamentoAnexo GetAnexo(int codigoAnexo)
        {
            try
            {
                // Attachment lookup by its own local _Codigo, not by the equipment it belongs to.
                var sql = "SELECT * FROM tbEquipamentoAnexo WHERE _Codigo = ?";

                using (var db = new AppDb())
                {
                    return db.QuerySingle<EquipamentoAnexo>(sql, codigoAnexo);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        public List<EquipamentoAnexo> GetAnexos(int codigoEquipamento)
        {
            try
            {
                // Matches the equipment's local key, so it works for equipment not yet assigned a
                // server Codigo.
                var sql = "SELECT * FROM tbEquipamentoAnexo WHERE CodigoAppEquipamento = ?";

                using (var db = new AppDb())
                {
                    return db.Query<EquipamentoAnexo>(sql, codigoEquipamento);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets the Recebendo column of one attachment, identified by its local _Codigo, to the
        /// given flag.
        /// </summary>
        public void SetFazendoDownloadAnexo(int codigoApp, bool fazendoDownload)
        {
            try
            {
                var update = "UPDATE tbEquipamentoAnexo SET Recebendo = ? WHERE _Codigo = ?";

                using (var db = new AppDb())
                {
                    db.Execute(update, fazendoDownload, codigoApp);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Changes the path of a single attachment; UpdatePathDoAnexo below changes every
        /// attachment of one equipment instead.
        /// </summary>
        public void UpdatePathAnexo(int codigoApp, string path)
        {
            try
            {
                var update = "UPDATE tbEquipamentoAnexo SET PathAnexo = ? WHERE _Codigo = ?";

                using (var db = new AppDb())
                {
                    db.Execute(update, path, codigoApp);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Specifications are looked up by the equipment's local key, like the attachments.
        /// </summary>
        public List<EquipamentoEspecificacao> GetEspecificacoes(int codigoEquipamento)
        {
            try
            {
                var sql = "SELECT * FROM tbEquipamentoEspecificacao WHERE CodigoAppEquipamento = ?";

                using (var db = new AppDb())
                {
                    return db.Query<EquipamentoEspecificacao>(sql, codigoEquipamento);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        #endregion
        #region Delete

        public void DeleteEquipamento(long CodigoEquipamento)
        {
        }


        #endregion
        #region Insert / Update

        /// <summary>
        /// Takes server codes as one comma-separated string and removes the equipment rows plus its
        /// specifications, attachments, task links and movements.
        /// </summary>
        public void ExcluaEquipamento(string Codigos)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(Codigos)) return;

                if (Codigos.Split(',').Length == 0) return;

                // Each piece is trimmed and parsed as a long; unparsable pieces are dropped. "12,
                // abc, 30" becomes the list 12 and 30.
                var codigosValidos = Codigos.Split(',')
                                            .Select(c => long.TryParse(c.Trim(), out var codigo) ? (long?)codigo : null)
                                            .Where(c => c.HasValue)
                                            .Select(c => c.Value.ToString())
                                            .ToList();

                // With no valid code left the database is not opened, so input such as "abc"
                // deletes nothing.
                if (codigosValidos.Count == 0) return;

                // Rebuilt only from parsed numbers, so the IN list below holds nothing but digits,
                // minus signs and commas, e.g. "12,30".
                Codigos = string.Join(",", codigosValidos);

                using (var db = new AppDb())
                {
                    // Every delete uses the server Codigo, so child rows linked only by their
                    // local equipment key are not reached.
                    db.Execute("DELETE FROM tbEquipamento WHERE Codigo in (" + Codigos + ")");
                    db.Execute("DELETE FROM tbEquipamentoEspecificacao WHERE CodigoEquipamento in (" + Codigos + ")");
                    db.Execute("DELETE FROM tbEquipamentoAnexo WHERE CodigoEquipamento in (" + Codigos + ")");
                    db.Execute("DELETE FROM tbEquipamentoTarefa WHERE CodigoEquipamento in (" + Codigos + ")");
                    db.Execute("DELETE FROM tbEquipamentoMovimentacao WHERE CodigoEquipamento in (" + Codigos + ")");
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Uses the caller's open connection, letting SalveEquipamentos insert a whole batch
        /// through a single AppDb.
        /// </summary>
        private Equipamento SalveNovoEquipamento(EquipamentoFull E, AppDb db)
        {
            DbSalveNovoEquipamento(E, db);

            return E.Equipamento;
        }

        /// <summary>
        /// Same insertion as above, but opens and disposes a connection of its own.
        /// </summary>
        private Equipamento SalveNovoEquipamento(EquipamentoFull E)
        {
            using (var db = new AppDb())
            {
                DbSalveNovoEquipamento(E, db);
            }

            return E.Equipamento;
        }

        /// <summary>
        /// Inserts the equipment and then replaces its specifications and attachments with those in
        /// E. The children are stamped after db.Insert returns, so they receive whatever CodigoApp
        /// the equipment holds at that point. Especificacoes and Anexos must be non-null, since
        /// foreach over null throws.
        /// </summary>
        private static void DbSalveNovoEquipamento(EquipamentoFull E, AppDb db)
        {
            db.Insert(E.Equipamento);
            E.Equipamento.CodigoApp = E.Equipamento.CodigoApp;

            // Clearing by server Codigo before re-inserting keeps a repeated save of the same
            // equipment from piling up duplicate specifications.
            db.Execute("DELETE FROM tbEquipamentoEspecificacao WHERE CodigoEquipamento = ?", E.Equipamento.Codigo);

            foreach (var Especificacao in E.Especificacoes)
            {
                Especificacao.CodigoAppEquipamento = E.Equipamento.CodigoApp;
                Especificacao.CodigoEquipamento = E.Equipamento.Codigo;

                db.Insert(Especificacao);
            }

            // Same replace step for attachments: old rows for this server Codigo go, the incoming
            // list is inserted.
            db.Execute("DELETE FROM tbEquipamentoAnexo WHERE CodigoEquipamento = ?", E.Equipamento.Codigo);

            foreach (var Anexo in E.Anexos)
            {
                Anexo.CodigoAppEquipamento = E.Equipamento.CodigoApp;
                Anexo.CodigoEquipamento = E.Equipamento.Codigo;

                db.Insert(Anexo);
            }
        }

        /// <summary>
        /// Writes the incoming version only when the stored row is marked synchronized; an
        /// unsynchronized local row is left as it is, yet the incoming object is still returned to
        /// the caller.
        /// </summary>
        private Equipamento UpdateEquipamento(EquipamentoFull EquipamentoToUpdate, Equipamento EquipamentoNoApp)
        {
            using (var db = new AppDb())
            {
                if (EquipamentoNoApp.Sync == true)
                {
                    // Copies the local key onto the incoming object so db.Update targets the
                    // existing row instead of a row keyed by the incoming, unset value.
                    EquipamentoToUpdate.Equipamento.CodigoApp = EquipamentoNoApp.CodigoApp;
                    db.Update(EquipamentoToUpdate.Equipamento);
                }
            }

            return EquipamentoToUpdate.Equipamento;
        }

        /// <summary>
        /// Saves a batch coming from the server: new equipment is inserted through the shared
        /// connection, known equipment goes to UpdateEquipamento, which opens its own.
        /// </summary>
        public List<Equipamento> SalveEquipamentos(List<EquipamentoFull> equipamentos)
        {
            try
            {
                var Retorno = new List<Equipamento>();

                using var db = new AppDb();

                // Grouping by server Codigo keeps only the first item per code: inputs with codes
                // 5, 5 and 9 give two groups, and the second 5 is ignored.
                foreach (var Equipamento in equipamentos.GroupBy(x => x.Equipamento.Codigo))
                {
                    var EquipamentoRecebido = Equipamento.FirstOrDefault();
                    // One lookup per group through ServicoDeEquipamento; a missing code falls back
                    // to 0.
                    var EquipamentoNoApp = ServicoDeEquipamento.Instancia.GetEquipamento(Equipamento.FirstOrDefault()?.Equipamento.Codigo ?? 0);

                    if (EquipamentoNoApp == null)
                    {
                        Retorno.Add(SalveNovoEquipamento(EquipamentoRecebido, db));
                    }
                    else
                    {
                        // Every group adds one element to Retorno, including those whose update
                        // was skipped for not being synchronized.
                        Retorno.Add(UpdateEquipamento(EquipamentoRecebido, EquipamentoNoApp));
                    }
                }

                return Retorno;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Like SalveEquipamentos, but loads all stored equipment once and searches it in memory,
        /// and leaves unsynchronized items out of the result list.
        /// </summary>
        public List<Equipamento> AtualizeEquipamentos(List<EquipamentoFull> equipamentos)
        {
            try
            {
                var Retorno = new List<Equipamento>();

                using var db = new AppDb();

                var TodosEquipamentos = ServicoDeEquipamento.Instancia.GetEquipamentos();

                foreach (var Equipamento in equipamentos.GroupBy(x => x.Equipamento.Codigo))
                {
                    // Matches on the server Codigo; an incoming code of 0 matches any stored row
                    // whose Codigo is still 0.
                    var EquipamentoNoApp = TodosEquipamentos?.FirstOrDefault(e => e.Codigo == (Equipamento.FirstOrDefault()?.Equipamento.Codigo ?? 0));
                    if (EquipamentoNoApp == null)
                    {
                        Retorno.Add(SalveNovoEquipamento(Equipamento.FirstOrDefault(), db));
                    }
                    //SO PODE ATUALIZAR SE O EQUIPAMENTO ESTIVER SINCRONIZADO NO APP
                    else if (EquipamentoNoApp.Sync == true)
                    {
                        Retorno.Add(UpdateEquipamento(Equipamento.FirstOrDefault(), EquipamentoNoApp));
                    }
                }

                return Retorno;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Single-item save using this class's own lookup; the overload taken depends on the
        /// declared type of Equipamento.Codigo.
        /// </summary>
        public Equipamento SalveEquipamento(EquipamentoFull E)
        {
            try
            {
                var EquipamentoNoApp = GetEquipamento(E.Equipamento.Codigo);

                if (EquipamentoNoApp == null)
                {
                    return SalveNovoEquipamento(E);
                }
                else
                {
                    return UpdateEquipamento(E, EquipamentoNoApp);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Chooses the write from the local key: CodigoApp above 0 updates that row, 0 or below
        /// inserts a new one. The same instance is returned.
        /// </summary>
        public Equipamento SalveEquipamentoFromApp(Equipamento equipamento)
        {
            try
            {
                using var db = new AppDb();

                if (equipamento.CodigoApp > 0)
                {
                    db.Update(equipamento);
                }
                else
                {
                    db.Insert(equipamento);
                }

                return equipamento;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Deleting by Codigo before inserting makes the save replace any category stored under the
        /// same server code.
        /// </summary>
        public void SalveCategoria(EquipamentoCategoria categoria)
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("DELETE FROM tbEquipamentoCategoria WHERE Codigo = ?", categoria.Codigo);
                    db.Insert(categoria);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Removes the category by server Codigo; equipment referring to it is not touched here.
        /// </summary>
        public void RemovaCategoria(long codigoCategoria)
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("DELETE FROM tbEquipamentoCategoria WHERE Codigo = ?", codigoCategoria);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Replaces any specification stored under the same server Codigo with this one.
        /// </summary>
        public void SalveEspecificacao(EquipamentoEspecificacao especificacao)
        {
            try
            {
                using var db = new AppDb();

                db.Execute("DELETE FROM tbEquipamentoEspecificacao WHERE Codigo = ?", especificacao.Codigo);
                db.Insert(especificacao);

            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Replaces any attachment stored under the same server Codigo with this one.
        /// </summary>
        public void SalveAnexo(EquipamentoAnexo anexo)
        {
            try
            {
                using var db = new AppDb();

                db.Execute("DELETE FROM tbEquipamentoAnexo WHERE Codigo = ?", anexo.Codigo);
                db.Insert(anexo);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Sets the same path on every attachment of the equipment, matched by its local key; a key
        /// below 1 or a blank path returns without touching the database.
        /// </summary>
        public void UpdatePathDoAnexo(int codigoEquipamentoApp, string path)
        {
            if (codigoEquipamentoApp < 1 ||
                string.IsNullOrWhiteSpace(path))
            {
                return;
            }

            try
            {
                var update = "UPDATE tbEquipamentoAnexo SET PathAnexo = ? WHERE CodigoAppEquipamento = ?";

                using (var db = new AppDb())
                {
                    db.Execute(update, path, codigoEquipamentoApp);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Both photo columns are written together. The early return only covers both values blank;
        /// if just one is blank it is still written, so a null pathThumbLista clears the stored
        /// list thumbnail.
        /// </summary>
        public void UpdatePathEquipamentoLista(int codigoEquipamentoApp, string path, string pathThumbLista)
        {
            if (codigoEquipamentoApp < 1)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(path) &&
                string.IsNullOrWhiteSpace(pathThumbLista))
            {
                return;
            }

            var update = @"UPDATE tbEquipamento 
                                   SET PathFotoTamanhoMax = ?, PathFotoThumbLista = ?
                                   WHERE _Codigo = ?";

            try
            {
                using (var db = new AppDb())
                {
                    db.Execute(update, path, pathThumbLista, codigoEquipamentoApp);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Writes only the details thumbnail, leaving the two columns set by
        /// UpdatePathEquipamentoLista as they are.
        /// </summary>
        public void UpdatePathEquipamentoDetalhes(int codigoEquipamentoApp, string pathThumbDetalhes)
        {
            if (codigoEquipamentoApp < 1 ||
                string.IsNullOrWhiteSpace(pathThumbDetalhes))
            {
                return;
            }



            var update = @"UPDATE tbEquipamento 
                                   SET PathFotoThumbDetalhes = ?
                                   WHERE _Codigo = ?";

            try
            {
                using (var db = new AppDb())
                {
                    db.Execute(update, pathThumbDetalhes, codigoEquipamentoApp);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// db.Update writes the whole object, so every column of the row takes the values E holds,
        /// not only the thumbnail paths.
        /// </summary>
        public void UpdateAllThumbs(Equipamento E)
        {
            try
            {
                using var db = new AppDb();

                db.Update(E);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Moves the equipment to a new link kind and entity in one statement, matched by its local
        /// key.
        /// </summary>
        public void AltereVinculoEquipamento(int CodigoEquipamentoApp, Enumeradores.VinculoEquipamento NovoVinculo, long ChaveEntidade)
        {
            try
            {
                using (var db = new AppDb())
                {
                    var Update = @"UPDATE tbEquipamento
                                 SET Vinculo = ?,  
                                 CodigoEntidadeVinculado = ?
                                 WHERE _Codigo = ?";

                    // Argument order follows the placeholders: link kind, entity key, then the
                    // equipment's local key.
                    db.Execute(Update, NovoVinculo, ChaveEntidade, CodigoEquipamentoApp);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// The movement is inserted as given and the same instance returned.
        /// </summary>
        public EquipamentoMovimentacao SalveMovimentacao(EquipamentoMovimentacao M)
        {
            try
            {
                using var db = new AppDb();

                db.Insert(M);

                return M;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Lists the equipment linked to one task. A server task code of 0 means the task is
        /// matched by its local key CodigoTarefaApp instead; unlike GetSqlEquipamentoPorVinculo,
        /// the task key goes in as a parameter and no LIMIT is applied.
        /// </summary>
        public List<Equipamento> GetEquipamentosDaTarefa(int CodigoTarefaApp, long codigoTarefa, string Filtro)
        {
            try
            {
                var sql = new StringBuilder();

                if (codigoTarefa == 0)
                {
                    sql.AppendLine(@"SELECT * FROM tbEquipamento
                                      WHERE _Codigo in (SELECT CodigoEquipamentoApp
                                                        FROM tbEquipamentoTarefa
                                                        WHERE CodigoTarefaApp = ?)");
                }
                else
                {
                    sql.AppendLine(@"SELECT * FROM tbEquipamento
                                      WHERE _Codigo in (SELECT CodigoEquipamentoApp
                                                        FROM tbEquipamentoTarefa
                                                        WHERE CodigoTarefa = ?)");
                }

                // The filter is added after the subquery, so it narrows the task's equipment
                // rather than replacing the task condition.
                if (!string.IsNullOrEmpty(Filtro))
                {
                    sql.AppendLine($"AND ({UtilString.FiltroLike("Nome", Filtro)}");
                    sql.AppendLine($"OR {UtilString.FiltroLike("Identificador", Filtro)})");
                }

                using (var db = new AppDb())
                {
                    // The same test as above picks the argument, so the single placeholder always
                    // receives the key its subquery compares.
                    if (codigoTarefa == 0)
                    {
                        return db.Query<Equipamento>(sql.ToString(), CodigoTarefaApp);
                    }
                    else
                    {
                        return db.Query<Equipamento>(sql.ToString(), codigoTarefa);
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
        /// Returns the whole table with no paging; GetEquipamentosPorVinculo and
        /// AtualizeEquipamentos rely on it for in-memory searches.
        /// </summary>
        public List<Equipamento> GetEquipamentos()
        {
            try
            {
                var sql = "SELECT * FROM tbEquipamento";

                using (var db = new AppDb())
                {
                    return db.Query<Equipamento>(sql);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Equipment whose Sync flag is false, i.e. not yet confirmed by the server.
        /// </summary>
        public List<Equipamento> GetEquipamentosNaoEnviados()
        {
            try
            {
                var sql = "SELECT * FROM tbEquipamento WHERE Sync = ?";

                using (var db = new AppDb())
                {
                    return db.Query<Equipamento>(sql, false);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        public List<EquipamentoMovimentacao> GetMovimentacoesNaoEnviadas()
        {
            try
            {
                using var db = new AppDb();

                // Only movements whose task and equipment both already have server codes are
                // returned, oldest Data first, so they can be sent in the order they happened.
                return db.Query<EquipamentoMovimentacao>
                    ("SELECT * FROM tbEquipamentoMovimentacao WHERE Sync = ? AND CodigoTarefa > ? AND CodigoEquipamento > ? ORDER BY Data asc", false, 0, 0);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Marks one movement as sent, matched by its local _Codigo.
        /// </summary>
        public void AtualizeMovimentacaoSync(int CodigoInterno)
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("UPDATE tbEquipamentoMovimentacao SET Sync = ? WHERE _Codigo = ?", true, CodigoInterno);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }


        /// <summary>
        /// Without a filter returns the 50 categories with the highest Codigo; with a filter
        /// returns every match, newest first, with no limit.
        /// </summary>
        public List<EquipamentoCategoria> ObtenhaCategorias(string Filtro = "")
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("Select * from tbEquipamentoCategoria");

                if (!string.IsNullOrEmpty(Filtro))
                {
                    // WHERE is written only here, because the unfiltered query has no condition at
                    // all.
                    sql.AppendLine($"WHERE {UtilString.FiltroLike("Descricao", Filtro)}");
                }

                sql.AppendLine("ORDER BY Codigo DESC");

                if (string.IsNullOrEmpty(Filtro))
                {
                    sql.AppendLine("LIMIT 50");
                }

                using var db = new AppDb();

                return db.Query<EquipamentoCategoria>(sql.ToString());
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Stores the image URL on one equipment row, matched by its local key.
        /// </summary>
        public void AtualizeUrlEquipamento(int CodigoEquipamentoApp, string Url)
        {
            try
            {
                var query = "UPDATE tbEquipamento SET UrlImagem = ? WHERE _Codigo = ?";

                using (var db = new AppDb())
                {
                    db.Execute(query, Url, CodigoEquipamentoApp);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Called once the server has stored an equipment created on the device: writes the server
        /// code into the equipment row, then into movements, task links, rollback entries and
        /// answers, all found by the local key. Each step opens its own AppDb.
        /// </summary>
        public void AtualizeEquipamentoSalvoServer(int CodigoEquipamentoApp, long CodigoAbs, string Identificador)
        {
            try
            {
                AtualizeEquipamentoSyncServer(CodigoEquipamentoApp, CodigoAbs, Identificador);
                AtualizeMovimentacaoPosSyncEquipamentoServer(CodigoEquipamentoApp, CodigoAbs);
                AtualizeEquipamentoTarefa(CodigoEquipamentoApp, CodigoAbs);
                AtualizaRollBackMovimentacao(CodigoEquipamentoApp, CodigoAbs);
                AtualizeEquipamentoResposta(CodigoEquipamentoApp, CodigoAbs);
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Copies the server equipment code into answers that so far refer to the equipment only by
        /// its local key.
        /// </summary>
        private void AtualizeEquipamentoResposta(int CodigoEquipamentoApp, long CodigoAbs)
        {
            var query = "UPDATE tbResposta SET CodigoEquipamento = ? WHERE CodigoEquipamentoApp = ?";

            using (var db = new AppDb())
            {
                db.Execute(query, CodigoAbs, CodigoEquipamentoApp);
            }
        }

        /// <summary>
        /// Fills the server equipment code in task links made while the equipment existed only
        /// locally.
        /// </summary>
        private void AtualizeEquipamentoTarefa(int CodigoEquipamentoApp, long codigoAbs)
        {
            var query = "UPDATE tbEquipamentoTarefa SET CodigoEquipamento = ? WHERE CodigoEquipamentoApp = ?";

            using (var db = new AppDb())
            {
                db.Execute(query, codigoAbs, CodigoEquipamentoApp);
            }
        }

        /// <summary>
        /// Same propagation for stored rollback entries of movements.
        /// </summary>
        private void AtualizaRollBackMovimentacao(int CodigoEquipamentoApp, long codigoAbs)
        {
            var query = "UPDATE tbEquipamentoRollBackMov SET CodigoEquipamento = ? WHERE CodigoEquipamentoApp = ?";

            using (var db = new AppDb())
            {
                db.Execute(query, codigoAbs, CodigoEquipamentoApp);
            }
        }

        /// <summary>
        /// Same propagation for movements; GetMovimentacoesNaoEnviadas skips movements until this
        /// code is above 0.
        /// </summary>
        private void AtualizeMovimentacaoPosSyncEquipamentoServer(int CodigoEquipamentoApp, long CodigoAbs)
        {
            var query = "UPDATE tbEquipamentoMovimentacao SET CodigoEquipamento = ? WHERE CodigoEquipamentoApp = ?";

            using (var db = new AppDb())
            {
                db.Execute(query, CodigoAbs, CodigoEquipamentoApp);
            }
        }

        /// <summary>
        /// Builds the SET clause step by step, keeping the values list in the same order as the
        /// placeholders. With Identificador "X" it runs SET Codigo = ?, Sync = ? ,Identificador = ?
        /// WHERE _Codigo = ? with values CodigoAbs, true, "X", local key.
        /// </summary>
        private void AtualizeEquipamentoSyncServer(int CodigoEquipamentoApp, long CodigoAbs, string Identificador)
        {
            var valores = new List<object>();

            var sql = new StringBuilder();
            sql.AppendLine("UPDATE tbEquipamento");
            sql.AppendLine("SET Codigo = ?,");
            sql.AppendLine("Sync = ?");

            valores.Add(CodigoAbs);
            valores.Add(true);

            // An empty or null Identificador leaves the stored one unchanged.
            if (!string.IsNullOrEmpty(Identificador))
            {
                sql.AppendLine(",Identificador = ?");
                valores.Add(Identificador);
            }

            sql.AppendLine("WHERE _Codigo = ?");
            valores.Add(CodigoEquipamentoApp);

            using (var db = new AppDb())
            {
                db.Execute(sql.ToString(), valores.ToArray());
            }
        }

        /// <summary>
        /// Returns rollback entries whose task and equipment both have server codes. Any exception
        /// yields an empty list instead of being rethrown, so callers see the same result as when
        /// nothing is pending.
        /// </summary>
        public List<EquipamentoRollBackMov> GetRollBacksEquipamentosNaoEnviados()
        {
            try
            {
                var Sql = @"SELECT *
                            FROM tbEquipamentoRollBackMov 
                            WHERE CodigoTarefa > ?
                            AND CodigoEquipamento > ?";

                using (var db = new AppDb())
                {
                    return db.Query<EquipamentoRollBackMov>(Sql, 0, 0);
                }
            }
            catch (Exception)
            {
                return new List<EquipamentoRollBackMov>();
            }
        }

        /// <summary>
        /// True when a movement exists for this equipment and task going from Colaborador to
        /// Cliente whose ChaveDe is the logged user's code; UtilAmbiente.UserLogado must be set.
        /// </summary>
        public bool EquipamentoFoiAtribuidoAoClienteNestaTarefaPorMim(Equipamento equipamento, Tarefa tarefa)
        {
            try
            {
                var sql = @"SELECT *
                            FROM tbEquipamentoMovimentacao
                            WHERE CodigoEquipamentoApp = ?
                            AND CodigoTarefaApp = ?
                            AND De = ?
                            AND Para = ?
                            AND ChaveDe = ?";

                // Order matches the five placeholders: equipment local key, task local key, origin
                // link, destination link, user code.
                var valores = new List<object>()
                {
                    equipamento.CodigoApp,
                    tarefa.CodigoInterno,
                    Enumeradores.VinculoEquipamento.Colaborador,
                    Enumeradores.VinculoEquipamento.Cliente,
                    UtilAmbiente.UserLogado.Codigo,
                };

                using (var db = new AppDb())
                {
                    return db.QuerySingle<EquipamentoMovimentacao>(sql, valores.ToArray()) != null;
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Stores the rollback entry and returns the same instance.
        /// </summary>
        public EquipamentoRollBackMov GereRollBackDeMovimentacaoDeEquipamento(EquipamentoRollBackMov rollback)
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Insert(rollback);
                }

                return rollback;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Removes one rollback entry by its local _Codigo.
        /// </summary>
        public void DelRollBackMovEquipamento(int CodigoInterno)
        {
            try
            {
                using (var db = new AppDb())
                {
                    db.Execute("delete from tbEquipamentoRollBackMov WHERE _Codigo = ?", CodigoInterno);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Reads one rollback entry by its local _Codigo.
        /// </summary>
        public EquipamentoRollBackMov GetRollBackMovEquipamento(int CodigoInterno)
        {
            try
            {
                using (var db = new AppDb())
                {
                    return db.QuerySingle<EquipamentoRollBackMov>("select * from tbEquipamentoRollBackMov WHERE _Codigo = ?", CodigoInterno);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Deletes only the link rows between this task and equipment, matched by their local keys;
        /// the equipment row itself stays.
        /// </summary>
        public void TireEquipamentoDaTarefa(Tarefa tarefa, Equipamento equipamento)
        {
            try
            {
                using (var db = new AppDb())
                {
                    var sql = @"DELETE FROM tbEquipamentoTarefa
                                WHERE CodigoTarefaApp = ?
                                AND  CodigoEquipamentoApp = ?";

                    db.Execute(sql, tarefa.CodigoInterno, equipamento.CodigoApp);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Counts only links flagged AddPorMim; a link made any other way returns false.
        /// </summary>
        public bool EquipamentoEstaAssociadoTarefa(Tarefa tarefa, Equipamento equipamento)
        {
            try
            {
                var sql = @"SELECT * FROM tbEquipamentoTarefa
                            WHERE CodigoTarefaApp = ?
                            AND CodigoEquipamentoApp = ?
                            AND AddPorMim = ?";

                using (var db = new AppDb())
                {
                    return db.QuerySingle<EquipamentoTarefa>(sql, tarefa.CodigoInterno, equipamento.CodigoApp, true) != null;
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }

        /// <summary>
        /// Takes a server equipment code and returns the distinct server task codes linked to it.
        /// </summary>
        public List<long> GetEquipamentoDaTarefa(long codigoEquipamento)
        {
            try
            {
                var sql = @"select DISTINCT codigotarefa from tbEquipamentoTarefa where codigoequipamento = ?";

                using (var db = new AppDb())
                {
                    return db.Query<long>(sql, codigoEquipamento);
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
                throw;
            }
        }
        #endregion
    }
}
