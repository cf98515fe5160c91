/*
 * Stores and reads the app's local customer data: customers, their notes, contacts and
 * attachments, plus segments and customer groups. It works through AppDb connections using
 * parameterised SQL and Insert/Update calls. Server sync methods merge incoming lists into
 * existing rows. They match rows by the server code (CodigoAbsoluto or CodigoAbs), while _Codigo,
 * read back as CodigoInterno, is the local key given to rows created on the device. The Sync,
 * SyncEdicao, Excluida/Excluido, Enviando and Recebendo flags mark what still has to reach the
 * server: the "NaoEnviados" queries read them, and the "SalvaServidor" methods set them after an
 * upload. Most methods open their own AppDb for each call, and most catch blocks pass the
 * exception to UtilExcessao.TrateExcessao and then rethrow it.
 */
namespace CydaTro.Mapeadores
{
    // BIBLIOTECAS
    using CydaTro.Objetos;
    using CydaTro.Servicos;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using Xamarin.Essentials;
using static Enumeradores;

    // caminho: CydaTro/Mapeadores/MapeadorCliente.cs | classe MapeadorDeClientes |

    public class MapeadorDeClientes
    {
        #region ZERANDO LISTA DE CLIENTES PÓS CARGA INICIAL

        /// <summary>
        /// Clears the downloaded customer list. Only rows that already carry a server code
        /// (CodigoAbsoluto &gt; 0) are deleted, so customers created on the device and not yet sent
        /// survive. It then resets the tbAmbiente markers SincronizouClientes and
        /// UltimoIDClienteFromServer so they no longer record a finished customer download.
        /// </summary>
        public void ResetListaDeClientes()
        {
            using (var Conexao = new AppDb())
            {
                try
                {
                    var sql = "DELETE FROM tbCliente WHERE CodigoAbsoluto > 0";
                    Conexao.Execute(sql);

                    sql = @"UPDATE tbAmbiente SET SincronizouClientes = ?, UltimoIDClienteFromServer = ?";
                    // This UPDATE has no WHERE clause, so every tbAmbiente row gets both values.
                    Conexao.Execute(sql, false, 0);
                }
                catch (Exception E)
                {
                    // The error is handed to TrateExcessao, then the bare throw rethrows the same
                    // exception with its stack, so callers still see the failure. The other catch
                    // blocks in this class follow the same pattern.
                    UtilExcessao.TrateExcessao(E, false);
                    throw;
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the highest server code stored. The query sorts descending and the loop returns
        /// on its first row. An empty table never enters the loop and falls through to 0.
        /// </summary>
        public long ObtenhaUltimoIDAbsCliente()
        {
            try
            {
                string sql = "SELECT * FROM tbCliente ORDER BY CodigoAbsoluto DESC";

                using (var Conexao = new AppDb())
                {
                    foreach (var C in Conexao.Query<Cliente>(sql))
                        return C.CodigoAbsoluto;
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }

            return 0;
        }
        /// <summary>
        /// Saves a batch of customers from the server. For each customer, it picks out that
        /// customer's children by server code: attachments by CodigoAbsCliente, notes and contacts
        /// by CodigoCliente, and budgets by Orcamento.CodigoCliente. Each customer and its children
        /// then go through one shared connection. Children whose customer code matches no customer
        /// in Clientes are not saved. For example, customer 10 with attachments coded for customers
        /// 10 and 11 receives only the first.
        /// </summary>
        public void SalveClienteFromServer(List<Cliente> Clientes, List<AnexoCliente> Anexos, List<AnotacaoCliente> Anotacoes, List<Objetos.Produtos.OrcamentoFull> Orcamentos, List<ContatoCliente> Contatos)
        {
            try
            {
                using (var Conexao = new AppDb())
                {
                    foreach (var Cliente in Clientes)
                    {
                        // Each Where scans the whole child list once per customer, so the work
                        // grows with customers times children.
                        var ListaAnexos = Anexos.Where(a => a.CodigoAbsCliente == Cliente.CodigoAbsoluto).ToList();
                        var ListaAnotacoes = Anotacoes.Where(a => a.CodigoCliente == Cliente.CodigoAbsoluto).ToList();
                        var ListaOrcamentos = Orcamentos.Where(o => o.Orcamento.CodigoCliente == Cliente.CodigoAbsoluto).ToList();
                        var ListaContatos = Contatos.Where(c => c.CodigoCliente == Cliente.CodigoAbsoluto).ToList();

                        InsiraOuAtualizeCliente(Cliente, ListaAnexos, ListaAnotacoes, ListaOrcamentos, ListaContatos, Conexao);
                    }
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// The single-customer overload passes the lists on as given, without filtering them by
        /// customer code, so the caller must supply only this customer's children.
        /// </summary>
        public void SalveClienteFromServer(Cliente C, List<AnexoCliente> Anexos, List<AnotacaoCliente> Anotacoes, List<Objetos.Produtos.OrcamentoFull> Orcamentos, List<ContatoCliente> Contatos)
        {
            try
            {
                using (var Conexao = new AppDb())
                {
                    InsiraOuAtualizeCliente(C, Anexos, Anotacoes, Orcamentos, Contatos, Conexao);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        public void SalveContatosClienteFromServer(List<ContatoCliente> C)
        {
            try
            {
                using (var Conexao = new AppDb())
                {
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Chooses between insert and update by looking the customer up by server code. Budgets are
        /// passed only on the insert path; UpdateCliente receives notes, contacts and attachments
        /// but no budgets.
        /// </summary>
        private void InsiraOuAtualizeCliente(Cliente C, List<AnexoCliente> Anexos, List<AnotacaoCliente> Anotacoes, List<Objetos.Produtos.OrcamentoFull> Orcamentos, List<ContatoCliente> Contatos, AppDb bd)
        {
            var Cl = ObtenhaCliente(C.CodigoAbsoluto);
            if (Cl == null)
                AddCliente(C, Anexos, Anotacoes, Orcamentos, Contatos, bd);
            else
            {
                // Reached only when a row with this server code exists, which UpdateCliente relies
                // on when it reads ClienteLocal.
                UpdateCliente(C, Anexos, Anotacoes, Contatos, bd);
            }
        }
        /// <summary>
        /// Saves plain customer rows with no children. An existing row is overwritten only when its
        /// Sync and SyncEdicao flags are set, so local customers and edits still waiting to be sent
        /// (Sync or SyncEdicao false) are never replaced by server data.
        /// </summary>
        public void InsiraOuAtualizeCliente(List<Cliente> clientes)
        {
            try
            {
                using (var Conexao = new AppDb())
                {
                    foreach (var cliente in clientes)
                    {
                        // Each lookup opens its own connection, separate from Conexao.
                        var ojbDb = ObtenhaCliente(cliente.CodigoAbsoluto);
                        if (ojbDb == null)
                            Conexao.Insert(cliente);
                        else
                        {
                            if (ojbDb.Sync && ojbDb.SyncEdicao)
                            {
                                // Update finds the row by the key held in the object, so the
                                // stored local key is copied into the server object before
                                // writing.
                                cliente.CodigoInterno = ojbDb.CodigoInterno;
                                Conexao.Update(cliente);
                            }
                        }
                    }
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Brings an existing customer and its notes, contacts and attachments in line with the
        /// server lists. Anything missing locally is inserted, and anything local with a server
        /// code that is absent from the server list is deleted. An empty server list therefore
        /// deletes all such local items of that kind.
        /// </summary>
        private void UpdateCliente(Cliente cliente, List<AnexoCliente> Anexos, List<AnotacaoCliente> Anotacoes, List<ContatoCliente> Contatos, AppDb bd)
        {
            // Callers reach this only after a row with this server code was found. ClienteLocal is
            // used without a null check, so a missing row would fail on the next line.
            var ClienteLocal = ObtenhaCliente(cliente.CodigoAbsoluto, bd);

            cliente.CodigoInterno = ClienteLocal.CodigoInterno;

            try
            {
                // Unlike the list-based InsiraOuAtualizeCliente, this write ignores the stored
                // Sync and SyncEdicao flags and replaces the whole row with the server values.
                bd.Update(cliente);

                // Notes are loaded by the customer's server code. BdObtenhaAnotacoes returns only
                // rows not flagged Excluida and, with a null page, applies no LIMIT.
                var AnotacoesLocais = ObtenhaAnotacoes(ClienteLocal.CodigoAbsoluto, Enumeradores.FiltroTipoAnotacao.Todas, null, bd);
                var AnotacoesNaoEncontradas = new List<AnotacaoCliente>();

                foreach (var add in Anotacoes)
                {
                    // Matching uses CodigoAbs only. Example: local codes {5, 0} against server
                    // codes {5, 7} inserts 7, keeps 5, and leaves the unsent 0 note alone.
                    if (AnotacoesLocais.Any(a => a.CodigoAbs == add.CodigoAbs) == false)
                    {
                        AnotacoesNaoEncontradas.Add(add);
                    }
                }

                foreach (var add in AnotacoesNaoEncontradas)
                {
                    // Notes are inserted exactly as received, with no local customer key assigned,
                    // unlike contacts and attachments below.
                    bd.Insert(add);
                }

                var AnotacoesExclusao = new List<AnotacaoCliente>();

                foreach (var del in AnotacoesLocais)
                {
                    if (del.CodigoAbs > 0 && Anotacoes.Any(a => a.CodigoAbs == del.CodigoAbs) == false)
                    {
                        AnotacoesExclusao.Add(del);
                    }
                }

                // Deletes by server code, not by local key. Every local row sharing that CodigoAbs
                // goes. Notes never sent (still 0) are not listed for deletion.
                var sql = "DELETE FROM tbAnotacaoCliente WHERE CodigoAbs = ?";

                foreach (var del in AnotacoesExclusao)
                {
                    bd.Execute(sql, del.CodigoAbs);
                }

                //CONTATOS
                var ContatosLocais = ObtenhaContatosClientes(Convert.ToInt32(ClienteLocal.CodigoAbsoluto), ClienteLocal.CodigoInterno);
                var ContatosNaoEncontrados = new List<ContatoCliente>();

                foreach (var contadd in Contatos)
                {
                    if (ContatosLocais.Any(a => a.CodigoAbsoluto == contadd.CodigoAbsoluto) == false)
                    {
                        ContatosNaoEncontrados.Add(contadd);
                    }
                }

                foreach (var cont in ContatosNaoEncontrados)
                {
                    // New contacts are tied to the local customer key before insert, so they can
                    // also be found by CodigoInternoCliente.
                    cont.CodigoInternoCliente = ClienteLocal.CodigoInterno;

                    bd.Insert(cont);
                }

                var ContatosExclusao = new List<ContatoCliente>();

                foreach (var contdel in ContatosLocais)
                {
                    if (contdel.CodigoAbsoluto > 0 && Contatos.Any(a => a.CodigoAbsoluto == contdel.CodigoAbsoluto) == false)
                    {
                        ContatosExclusao.Add(contdel);
                    }
                }

                // Removes every local contact whose server code is not in the incoming list,
                // except contacts whose code is 0, which were never sent.
                sql = "DELETE FROM tbContatoCliente WHERE CodigoAbsoluto = ?";
                foreach (var del in ContatosExclusao)
                {
                    bd.Execute(sql, del.CodigoAbsoluto);
                }

                //ANEXOS
                var ClienteAnexosLocais = ObtenhaAnexosCliente(ClienteLocal.CodigoInterno, FiltroAnexoCliente.Todos);
                var ClienteAnexosNaoEncontrados = new List<AnexoCliente>();

                foreach (var anxadd in Anexos)
                {
                    if (ClienteAnexosLocais.Any(a => a.CodigoAbs == anxadd.CodigoAbs) == false)
                    {
                        ClienteAnexosNaoEncontrados.Add(anxadd);
                    }
                }

                foreach (var anx in ClienteAnexosNaoEncontrados)
                {
                    // The server attachment gets the local customer key, because
                    // ObtenhaAnexosCliente looks attachments up by CodigoInternoCliente.
                    anx.CodigoInternoCliente = ClienteLocal.CodigoInterno;
                    bd.Insert(anx);
                }

                var ClienteAnexosExclusao = new List<AnexoCliente>();

                foreach (var anxdel in ClienteAnexosLocais)
                {
                    if (anxdel.CodigoAbs > 0 && Anexos.Any(a => a.CodigoAbs == anxdel.CodigoAbs) == false)
                    {
                        ClienteAnexosExclusao.Add(anxdel);
                    }
                }

                // As with notes, the delete uses the server code, so every local attachment row
                // holding that CodigoAbs is removed.
                sql = "DELETE FROM tbAnexoCliente WHERE CodigoAbs = ?";
                foreach (var del in ClienteAnexosExclusao)
                {
                    bd.Execute(sql, del.CodigoAbs);
                }

                // Only tasks for this customer dated from the start of today onward get the new
                // coordinates, and past tasks keep theirs. The coordinates are written even when
                // they are 0.
                sql = @"UPDATE tbTarefa
                                   SET Latitude = ?, Longitude = ?
                                   WHERE CodigoCliente = ? AND DataDaTarefa >= ?";

                bd.Execute(sql, cliente.Latitude, cliente.Longitude, cliente.CodigoAbsoluto, UtilData.HojeInicio);

            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Loads customers by local key. The codes are joined into the IN list, so [3, 8] becomes
        /// "IN (3, 8)". An empty input list returns a new empty list without opening a connection.
        /// </summary>
        public List<Cliente> ObtenhaClientes(List<int> codigosClientes)
        {
            var clientes = new List<Cliente>();

            if (codigosClientes.Any() == false)
                return clientes;

            try
            {
                using (var Conexao = new AppDb())
                {
                    var sql = $"SELECT * FROM tbCliente WHERE _Codigo IN ({string.Join(", ", codigosClientes)})";

                    return Conexao.Query<Cliente>(sql);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Returns every customer row with no filter or ordering.
        /// </summary>
        public List<Cliente> ObtenhaClientesFull()
        {
            var l = new List<Cliente>();
            try
            {
                using (var Conexao = new AppDb())
                {
                    var sql = @"SELECT * FROM tbCliente";

                    return Conexao.Query<Cliente>(sql);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// If the contact C is not stored yet, the whole Contatos list is saved, not just C. If C
        /// exists, nothing is written.
        /// </summary>
        private void InsiraOuAtualizeContatoCliente(ContatoCliente C, List<ContatoCliente> Contatos, AppDb bd)
        {
            var Cont = ObtenhaContatoCliente(C.CodigoAbsoluto, bd);

            if (Cont == null)
                AddContatosCliente(Contatos, bd);
        }
        /// <summary>
        /// For each contact, any stored row with the same server code is deleted before the insert,
        /// so re-running with the same list replaces rows rather than adding copies.
        /// </summary>
        private void AddContatosCliente(List<ContatoCliente> C, AppDb bd)
        {
            try
            {
                foreach (var cont in C)
                {
                    var sql = "DELETE FROM tbContatoCliente WHERE CodigoAbsoluto = ?";

                    bd.Execute(sql, Convert.ToInt64(cont.CodigoAbsoluto));

                    bd.Insert(cont);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// A positive server customer code selects contacts by CodigoCliente; otherwise the local
        /// key is used. For example, (0, 12) queries CodigoInternoCliente = 12. Both values are
        /// ints formatted straight into the SQL text.
        /// </summary>
        public List<ContatoCliente> ObtenhaContatosClientes(int codigoCliente, int codigoInternoCliente)
        {
            var Clientes = new List<Cliente>();

            try
            {
                using (var Conexao = new AppDb())
                {
                    var sql = "";
                    if (codigoCliente > 0)
                    {
                        sql = string.Format(@"SELECT * FROM tbContatoCliente WHERE CodigoCliente = {0}", codigoCliente);
                        return Conexao.Query<ContatoCliente>(sql);
                    }
                    else
                    {
                        sql = string.Format(@"SELECT * FROM tbContatoCliente WHERE CodigoInternoCliente = {0}", codigoInternoCliente);
                        return Conexao.Query<ContatoCliente>(sql);
                    }
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Matches by local key. When idContato is a non-empty Guid, a row with that Id also
        /// matches, through the OR clause.
        /// </summary>
        public ContatoCliente ObtenhaContato(int codigoContato, Guid idContato)
        {
            try
            {
                using (var Conexao = new AppDb())
                {
                    var sql = "SELECT * FROM tbContatoCliente WHERE _Codigo = ?";

                    if (idContato != Guid.Empty)
                    {
                        sql += " OR Id = ?";
                        return Conexao.QuerySingle<ContatoCliente>(sql, codigoContato, idContato);
                    }
                    return Conexao.QuerySingle<ContatoCliente>(sql, codigoContato);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }

        /// <summary>
        /// Returns contacts with pending changes (Sync false), limited to those whose customer
        /// already has a server code. Contacts of customers not yet sent wait until
        /// AtualizeCodigoClienteEmContato writes that code.
        /// </summary>
        public List<ContatoCliente> ObtenhaContatosEditadosNaoEnviadosServer()
        {
            try
            {
                string sql = "SELECT * FROM tbContatoCliente WHERE Sync = ? AND CodigoCliente > ?";

                using (var Conexao = new AppDb())
                {
                    return Conexao.Query<ContatoCliente>(sql, false, 0);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Order matters here. Any old customer row and its attachments with this server code are
        /// removed first. Inserting C then gives it its local key, and the attachments, contacts
        /// and budget rows below copy that key. Notes and contacts are each deleted by their own
        /// server code before insert, so a repeated download does not duplicate them.
        /// </summary>
        private void AddCliente(Cliente C, List<AnexoCliente> Anexos, List<AnotacaoCliente> Anotacoes, List<Objetos.Produtos.OrcamentoFull> Orcamentos, List<ContatoCliente> Contatos, AppDb bd)
        {
            try
            {
                var sql = "DELETE FROM tbCliente WHERE CodigoAbsoluto = ?";
                bd.Execute(sql, C.CodigoAbsoluto);

                //IREMOS APAGAR OS ANEXOS PARA EVITAR QUE DUPLIQUE
                sql = "DELETE FROM tbAnexoCliente WHERE CodigoAbsCliente = ?";
                bd.Execute(sql, C.CodigoAbsoluto);

                bd.Insert(C);

                foreach (var a in Anexos)
                {
                    // C.CodigoInterno is read after the Insert above, so each attachment points at
                    // the row just created.
                    a.CodigoInternoCliente = C.CodigoInterno;
                    bd.Insert(a);
                }

                foreach (var a in Anotacoes)
                {
                    // Notes are matched and replaced by their own server code and keep whatever
                    // customer fields came from the server.
                    sql = "DELETE FROM tbAnotacaoCliente WHERE CodigoAbs = ?";
                    bd.Execute(sql, a.CodigoAbs);

                    bd.Insert(a);
                }

                foreach (var a in Contatos)
                {
                    sql = "DELETE FROM tbContatoCliente WHERE CodigoAbsoluto = ?";

                    bd.Execute(sql, a.CodigoAbsoluto);

                    a.CodigoInternoCliente = C.CodigoInterno;
                    bd.Insert(a);
                }

                // Budgets are saved through ServicoDeProduto. The UPDATE that follows sets
                // CodigoClienteApp to the new local key on every tbProdutoOrcamento row whose
                // CodigoCliente is this customer's server code.
                ServicoDeProduto.Instancia.SalveOrcamentoFromServer(Orcamentos);
                bd.Execute("UPDATE tbProdutoOrcamento SET CodigoClienteApp = ?  WHERE CodigoCliente = ?", C.CodigoInterno, C.CodigoAbsoluto);
                // Task coordinates are refreshed through a helper that opens its own connection.
                UpdateTarefaPosUpdateCliente(C.CodigoAbsoluto, C.Latitude, C.Longitude);
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Copies a customer's coordinates to all of its tasks, whatever their date. Nothing is
        /// written when either coordinate is 0, so a customer without a position does not wipe task
        /// positions.
        /// </summary>
        private void UpdateTarefaPosUpdateCliente(long CodigoCliente, double Latitude, double Longitude)
        {
            if (Latitude != 0 && Longitude != 0)
            {
                var sql = new StringBuilder();
                sql.Length = 0;
                sql.AppendLine("UPDATE tbTarefa");
                sql.AppendLine("SET Latitude  = ?,");
                sql.AppendLine("    Longitude = ?");
                sql.AppendLine("WHERE CodigoCliente = ?");

                using (var Conexao = new AppDb())
                {
                    Conexao.Execute(sql.ToString(), Latitude, Longitude, CodigoCliente);
                }
            }
        }
        /// <summary>
        /// Returns CodigoInterno of the note with the highest _Codigo. Any failure, including an
        /// empty table where index 0 does not exist, is swallowed without TrateExcessao and yields
        /// 0.
        /// </summary>
        private int ObtenhaUltimoIDAnotacao()
        {
            try
            {
                string sql = "SELECT * FROM tbAnotacaoCliente ORDER BY _Codigo DESC";

                using (var Conexao = new AppDb())
                    return Conexao.Query<AnotacaoCliente>(sql)[0].CodigoInterno;
            }
            catch { }

            return 0;
        }
        /// <summary>
        /// Inserts only notes whose server code is not stored yet. AnotacaoExiste treats codes of 0
        /// or less as absent, so such notes are inserted on every call.
        /// </summary>
        public void SalveAnotacoes(List<AnotacaoCliente> anotacoes)
        {
            try
            {
                using (var Conexao = new AppDb())
                {
                    foreach (var anotacao in anotacoes)
                    {
                        if (AnotacaoExiste(anotacao.CodigoAbs) == false)
                            Conexao.Insert(anotacao);
                    }
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Returns the key read back from the newest note after insert, or 0 when a note with the
        /// same positive CodigoAbs already exists. For example, an incoming note with CodigoAbs 40
        /// already stored returns 0 and writes nothing.
        /// </summary>
        public int SalveAnotacao(AnotacaoCliente A)
        {
            try
            {
                if (AnotacaoExiste(A.CodigoAbs) == false)
                {
                    using (var Conexao = new AppDb())
                    {
                        Conexao.Insert(A);
                    }

                    return ObtenhaUltimoIDAnotacao();
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }

            return 0;
        }
        /// <summary>
        /// Codes of 0 or less return false without a query, because unsent notes cannot be matched
        /// by server code.
        /// </summary>
        private bool AnotacaoExiste(long CodigoAbs)
        {
            if (CodigoAbs > 0)
            {
                var sql = "SELECT * FROM tbAnotacaoCliente WHERE CodigoAbs = ?";

                using (var Conexao = new AppDb())
                {
                    return Conexao.Query<AnotacaoCliente>(sql, CodigoAbs).Count > 0;
                }
            }
            else
                return false;
        }
        /// <summary>
        /// Replaces each group by Codigo with a delete followed by an insert. If the list holds two
        /// groups with Codigo 3, the second one deletes the first and is the one that remains.
        /// </summary>
        public void SalveListaGrupoCliente(List<GrupoDeCliente> Lista)
        {
            using (var Conexao = new AppDb())
            {
                try
                {
                    var sql = "DELETE FROM tbGrupoDeCliente WHERE Codigo = ?";

                    foreach (var G in Lista)
                    {
                        Conexao.Execute(sql, G.Codigo);
                        Conexao.Insert(G);
                    }
                }
                catch (Exception E)
                {
                    UtilExcessao.TrateExcessao(E, false);
                    throw;
                }
            }
        }
        /// <summary>
        /// Clears Enviando and Recebendo on every attachment. ObtenhaAnexosNaoEnviados requires
        /// both to be false, so attachments left marked in transfer become eligible again.
        /// </summary>
        public void ResetFlagsControle()
        {
            try
            {
                string sql = "UPDATE tbAnexoCliente SET Enviando = ?, Recebendo = ?";

                using (var Conexao = new AppDb())
                {
                    Conexao.Execute(sql, false, false);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Looks a customer up by server code. A long argument selects this overload, and the
        /// connection it opens is disposed after the lookup.
        /// </summary>
        public Cliente ObtenhaCliente(Int64 CodigoAbs)
        {
            try
            {
                using (var Conexao = new AppDb())
                {
                    return ObtenhaCliente(CodigoAbs, Conexao);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Reuses the caller's connection. Callers such as InsiraOuAtualizeCliente treat a null
        /// result as "not stored".
        /// </summary>
        public Cliente ObtenhaCliente(long CodigoAbs, AppDb bd)
        {
            try
            {
                string sql = "SELECT * FROM tbCliente WHERE CodigoAbsoluto = ?";

                return bd.QuerySingle<Cliente>(sql, CodigoAbs);
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Looks a customer up by local key and returns null when no row matches. An int argument
        /// resolves to this overload rather than the server-code lookup.
        /// </summary>
        public Cliente ObtenhaCliente(int CodigoInterno)
        {
            try
            {
                using (var Conexao = new AppDb())
                {
                    string sql = "SELECT * FROM tbCliente WHERE _Codigo = ?";

                    foreach (var C in Conexao.Query<Cliente>(sql, CodigoInterno))
                        return C;
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }

            return null;
        }
        /// <summary>
        /// Looks a contact up by server code on the caller's connection.
        /// </summary>
        public ContatoCliente ObtenhaContatoCliente(Int64 CodigoAbs, AppDb bd)
        {
            try
            {
                string sql = "SELECT * FROM tbContatoCliente WHERE CodigoAbsoluto = ?";

                return bd.QuerySingle<ContatoCliente>(sql, CodigoAbs);
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Returns customers near the current position. Only customers with a server code and both
        /// coordinates non-zero are read, and only the user's own customers when the portfolio
        /// setting is on. FiltreLimiteClientes adds distances and sorts them, and only entries with
        /// Distancia of 500 or less are kept.
        /// </summary>
        public List<Cliente> ObtenhaClientesRaio(Gps PosicaoAtual)
        {
            try
            {
                var Lista = new List<Cliente>();

                var CarteiraClienteAtiva = UtilAmbiente.Ambiente.CarteiraDeClienteAtiva;

                using (var Conexao = new AppDb())
                {
                    var sql = new StringBuilder();
                    sql.AppendLine("SELECT *");
                    sql.AppendLine("FROM tbCliente");
                    sql.AppendLine("WHERE 1=1");

                    sql.AppendLine("AND CodigoAbsoluto > ?");
                    sql.AppendLine("AND Latitude <> ?");
                    sql.AppendLine("AND Longitude <> ?");

                    var parametros = new List<object>();
                    // These three zeros bind in order to the three placeholders above.
                    parametros.Add(0);
                    parametros.Add(0);
                    parametros.Add(0);

                    // The clause and its parameter are added under the same condition, so the
                    // placeholder count always equals the parameter count.
                    if (CarteiraClienteAtiva)
                        sql.AppendLine("AND meuCliente = ?");
                    if (CarteiraClienteAtiva)
                        parametros.Add(true);

                    var ListaFull = Conexao.Query<Cliente>(sql.ToString(), parametros.ToArray());

                    foreach (var c in FiltreLimiteClientes(PosicaoAtual, ListaFull, false, null))
                    {
                        // Incomplete customers get a Distancia of 50000 in FiltreLimiteClientes,
                        // so they never pass this 500 cutoff.
                        if (c.Distancia <= 500)
                            Lista.Add(c);
                    }
                }

                return Lista;
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Sets each customer's Distancia and orders the list. With no position, it sorts the
        /// caller's ListaFull in place by name, leaves Distancia untouched and returns that same
        /// list.
        /// </summary>
        private List<Cliente> FiltreLimiteClientes(Gps Posicao, List<Cliente> ListaFull, bool RestringeQtde, Action<string> Percentual, int Qtd = 0)
        {
            var Lista = new List<Cliente>();

            var Qtde = 0;

            if (Posicao != null)
            {
                var AuxLista = new List<Cliente>();

                foreach (var c in ListaFull)
                {
                    Qtde++;

                    // Only customers with CadastroCompleto get a computed distance. The rest get
                    // the fixed value 50000.
                    if (c.CadastroCompleto)
                    {
                        var Distancia = UtilGps.DistanciaEntre(Posicao.Latitude, Posicao.Longitude, c.Latitude, c.Longitude);

                        c.Distancia = Distancia;
                    }
                    else
                        c.Distancia = 50000;

                    AuxLista.Add(c);

                    // Progress is computed after every customer from the count handled so far and
                    // the total, and is reported only when a callback was given.
                    var s = UtilString.ObtenhaPercentual(ListaFull.Count, Qtde);

                    if (Percentual != null)
                        Percentual(s);
                }

                AuxLista.Sort(new OrdenaClienteDistancia());
                Lista = AuxLista;
            }
            else
            {
                ListaFull.Sort(new OrdenaNome());
                Lista = ListaFull;
            }

            // When restricted and the list holds more than 25, the first 25 + Qtd entries are
            // returned, capped at the list size. For example, 100 customers with Qtd 10 return 35,
            // 30 customers with Qtd 10 return 30, and 20 customers are all returned.
            if (RestringeQtde)
            {
                if (Lista.Count > 25)
                {
                    var TopQtd = 25 + Qtd;

                    TopQtd = Math.Min(Lista.Count, TopQtd);

                    return Lista.GetRange(0, TopQtd);
                }
                else
                    return Lista;
            }
            else
                return Lista;
        }
        /// <summary>
        /// A null or empty description returns every group; otherwise groups whose Descricao
        /// contains the text are returned. In both cases the highest Codigo comes first.
        /// </summary>
        public List<GrupoDeCliente> ObtenhaGruposDeClienteEscolha(string Descricao)
        {
            try
            {
                var sql = new StringBuilder();
                var parametros = new List<object>();

                sql.AppendLine("SELECT * FROM tbGrupoDeCliente");

                if (Descricao != null && string.IsNullOrEmpty(Descricao) == false)
                {
                    sql.AppendLine("WHERE Descricao LIKE ?");
                    parametros.Add(TermoLike(Descricao));
                }

                sql.AppendLine("ORDER BY Codigo DESC");

                using (var Conexao = new AppDb())
                {
                    return Conexao.Query<GrupoDeCliente>(sql.ToString(), parametros.ToArray());
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Codes of 0 or less return false without querying, so SalveCliente always inserts
        /// customers that have no server code yet.
        /// </summary>
        private bool ClienteExiste(Int64 CodigoAbs)
        {
            try
            {
                if (CodigoAbs > 0)
                {
                    var sql = "SELECT * FROM tbCliente WHERE CodigoAbsoluto = ?";

                    using (var Conexao = new AppDb())
                    {
                        return Conexao.Query<Cliente>(sql, CodigoAbs).Count > 0;
                    }
                }
                else
                    return false;
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Follows the same rule as ClienteExiste: a code of 0 or less counts as absent.
        /// </summary>
        private bool ContatoClienteExiste(Int64 CodigoAbs)
        {
            try
            {
                if (CodigoAbs > 0)
                {
                    var sql = "SELECT * FROM tbContatoCliente WHERE CodigoAbsoluto = ?";

                    using (var Conexao = new AppDb())
                    {
                        return Conexao.Query<Cliente>(sql, CodigoAbs).Count > 0;
                    }
                }
                else
                    return false;
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Returns C.CodigoInterno as it stands after the Insert. Returns 0 when a customer with
        /// the same positive server code already exists, in which case nothing is written.
        /// </summary>
        public int SalveCliente(Cliente C)
        {
            try
            {
                if (ClienteExiste(C.CodigoAbsoluto) == false)
                {
                    using (var Conexao = new AppDb())
                    {
                        Conexao.Insert(C);
                        return C.CodigoInterno;
                    }
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }

            return 0;
        }
        /// <summary>
        /// Has the same contract as SalveCliente: a positive server code already present returns 0
        /// without inserting.
        /// </summary>
        public int SalveContatoCliente(ContatoCliente C)
        {
            try
            {
                if (ContatoClienteExiste(C.CodigoAbsoluto) == false)
                {
                    using (var Conexao = new AppDb())
                    {
                        Conexao.Insert(C);
                        return C.CodigoInterno;
                    }
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }

            return 0;
        }
        /// <summary>
        /// WHERE 1=1 lets the optional LIKE be appended with AND. Results are alphabetical and
        /// capped at 50 rows.
        /// </summary>
        public List<Segmento> ObtenhaSegmentos(string Filtro)
        {
            try
            {
                var sql = new StringBuilder();
                var parametros = new List<object>();

                sql.AppendLine("SELECT * FROM tbSegmento");
                sql.AppendLine("WHERE 1=1");

                if (!string.IsNullOrEmpty(Filtro))
                {
                    sql.AppendLine("AND Descricao LIKE ?");
                    parametros.Add(TermoLike(Filtro));
                }

                sql.AppendLine("ORDER BY Descricao ASC");

                sql.AppendLine("LIMIT 50");

                using (var Conexao = new AppDb())
                {
                    return Conexao.Query<Segmento>(sql.ToString(), parametros.ToArray());
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Each segment is replaced by Codigo, deleting then inserting, so a repeated download does
        /// not duplicate it.
        /// </summary>
        public void SalveSegmentos(List<Segmento> Segs)
        {
            using (var Conexao = new AppDb())
            {
                try
                {
                    foreach (var s in Segs)
                    {
                        Conexao.Execute(@"Delete FROM tbSegmento WHERE Codigo = ?", s.Codigo);
                        Conexao.Insert(s);
                    }
                }
                catch (Exception E)
                {
                    UtilExcessao.TrateExcessao(E, false);
                    throw;
                }
            }
        }
        /// <summary>
        /// References in customers and tasks are reset to 0 before the segment row itself is
        /// deleted. All three statements run on one connection.
        /// </summary>
        public void ExcluaSegmento(long CodigoSegmento)
        {
            using (var Conexao = new AppDb())
            {
                try
                {
                    string sql = "UPDATE tbCliente SET CodigoSegmento = ? WHERE CodigoSegmento = ?";
                    Conexao.Execute(sql, 0, CodigoSegmento);

                    sql = "UPDATE tbTarefa SET CodigoSegmento = ? WHERE CodigoSegmento = ?";
                    Conexao.Execute(sql, 0, CodigoSegmento);

                    sql = "DELETE FROM tbSegmento WHERE Codigo = ?";
                    Conexao.Execute(sql, CodigoSegmento);
                }
                catch (Exception E)
                {
                    UtilExcessao.TrateExcessao(E, false);
                    throw;
                }
            }
        }
        /// <summary>
        /// Deletes the group, then resets to 0 the CodigoGrupoCliente of tasks that pointed at it.
        /// </summary>
        public void ExcluaGrupoDeCliente(long CodigoGrupo)
        {
            using (var Conexao = new AppDb())
            {
                try
                {
                    string sql = "DELETE FROM tbGrupoDeCliente WHERE Codigo = ?";
                    Conexao.Execute(sql, CodigoGrupo);

                    sql = "UPDATE tbTarefa SET CodigoGrupoCliente = ? WHERE CodigoGrupoCliente = ?";
                    Conexao.Execute(sql, 0, CodigoGrupo);
                }
                catch (Exception E)
                {
                    UtilExcessao.TrateExcessao(E, false);
                    throw;
                }
            }
        }
        /// <summary>
        /// Saves a group as a replacement: any stored group with the same Codigo is removed first.
        /// </summary>
        public void SalveNovoGrupoCliente(GrupoDeCliente G)
        {
            using (var Conexao = new AppDb())
            {
                try
                {
                    string sql = "DELETE FROM tbGrupoDeCliente WHERE Codigo = ?";
                    Conexao.Execute(sql, G.Codigo);

                    Conexao.Insert(G);
                }
                catch (Exception E)
                {
                    UtilExcessao.TrateExcessao(E, false);
                    throw;
                }
            }
        }
        /// <summary>
        /// Hard-deletes by server code. The two-argument overload below works by local key and can
        /// soft-delete instead.
        /// </summary>
        public void ExcluaAnotacao(long CodigoAbs)
        {
            try
            {
                string SQL = @"DELETE FROM tbAnotacaoCliente WHERE CodigoAbs = ?";

                using (var Conexao = new AppDb())
                {
                    Conexao.Execute(SQL, CodigoAbs);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Changes the text by server code and leaves Sync untouched. An int first argument
        /// resolves to the overload further down, which matches by local key and marks the note
        /// unsent.
        /// </summary>
        public void AtualizeAnotacao(long CodigoAbs, string Anotacao)
        {
            try
            {
                string SQL = @"UPDATE tbAnotacaoCliente SET Anotacao = ? WHERE CodigoAbs = ?";

                using (var Conexao = new AppDb())
                {
                    Conexao.Execute(SQL, Anotacao, CodigoAbs);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Removes a customer by server code. Tasks are kept but detached (CodigoCliente 0), and
        /// notes and attachments tied to that server code are deleted.
        /// </summary>
        public void ExcluaCliente(long Codigo)
        {
            using (var Conexao = new AppDb())
            {
                try
                {
                    string sql = "DELETE FROM tbCliente WHERE CodigoAbsoluto = ?";
                    Conexao.Execute(sql, Codigo);

                    sql = "UPDATE tbTarefa SET CodigoCliente = ? WHERE CodigoCliente = ?";
                    Conexao.Execute(sql, 0, Codigo);

                    sql = @"DELETE FROM tbAnotacaoCliente WHERE CodigoCliente = ?";
                    Conexao.Execute(sql, Codigo);

                    sql = "DELETE FROM tbAnexoCliente WHERE CodigoAbsCliente = ?";
                    Conexao.Execute(sql, Codigo);
                }
                catch (Exception E)
                {
                    UtilExcessao.TrateExcessao(E, false);
                    throw;
                }
            }
        }
        /// <summary>
        /// Loads the stored row and copies only the listed fields into it. Other stored columns,
        /// such as the key and the sync flags, keep their local values. A missing customer leaves
        /// ClienteLocal null and fails on the first assignment.
        /// </summary>
        private void AtualizeDadosCliente(AppDb Conexao, Cliente C)
        {
            var ClienteLocal = ObtenhaCliente(C.CodigoAbsoluto);

            ClienteLocal.Nome = C.Nome;
            ClienteLocal.Endereco = C.Endereco;
            ClienteLocal.Latitude = C.Latitude;
            ClienteLocal.Longitude = C.Longitude;
            ClienteLocal.Contato = C.Contato;
            ClienteLocal.Email = C.Email;
            ClienteLocal.MeuCliente = C.MeuCliente;
            ClienteLocal.CPFouCnpj = C.CPFouCnpj;
            ClienteLocal.FalarCom = C.FalarCom;
            ClienteLocal.CargoFalarCom = C.CargoFalarCom;
            ClienteLocal.Observacao = C.Observacao;
            ClienteLocal.CodigoSegmento = C.CodigoSegmento;

            Conexao.Update(ClienteLocal);
        }
        /// <summary>
        /// Copies five fields onto the stored contact, including Sync, so the incoming object
        /// decides whether the contact counts as sent.
        /// </summary>
        private void AtualizeDadosContatoCliente(AppDb Conexao, ContatoCliente C)
        {
            var ContatoClienteLocal = ObtenhaContatoCliente(C.CodigoAbsoluto, Conexao);

            ContatoClienteLocal.Nome = C.Nome;
            ContatoClienteLocal.Email = C.Email;
            ContatoClienteLocal.Telefone = C.Telefone;
            ContatoClienteLocal.Cargo = C.Cargo;
            ContatoClienteLocal.Sync = C.Sync;

            Conexao.Update(ContatoClienteLocal);
        }
        /// <summary>
        /// Skipped when either coordinate is 0. Otherwise every task of the customer is updated,
        /// whatever its date.
        /// </summary>
        private void AtualizeDadosTarefaByAlteracaoCliente(AppDb Conexao, Cliente C)
        {
            if (C.Latitude.Equals(0) == false && C.Longitude.Equals(0) == false)
            {
                var sql = @"UPDATE tbTarefa SET Latitude = ?,Longitude = ? WHERE CodigoCliente = ?";

                Conexao.Execute(sql, C.Latitude, C.Longitude, C.CodigoAbsoluto);
            }
        }
        /// <summary>
        /// Returns all attachments for a server customer code, including rows flagged Excluido,
        /// unlike ObtenhaAnexosCliente.
        /// </summary>
        public List<AnexoCliente> ObtenhaTodosAnexosCliente(Int64 CodigoAbsCliente)
        {
            try
            {
                var sql = @"SELECT * FROM tbAnexoCliente WHERE CodigoAbsCliente = ?";

                using (var Conexao = new AppDb())
                {
                    return Conexao.Query<AnexoCliente>(sql, CodigoAbsCliente);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Inserts the incoming attachments whose CodigoAbs is not stored yet for this customer.
        /// Matching uses the server code, compared against everything ObtenhaTodosAnexosCliente
        /// returns.
        /// </summary>
        private void AtualizeAnexosByAlteracaoCliente(AppDb Conexao, Cliente C, List<AnexoCliente> Anexos)
        {
            var AnexosCliente = ObtenhaTodosAnexosCliente(C.CodigoAbsoluto);
            var AnexosNovos = new List<AnexoCliente>();
            var AnexosExcluir = new List<AnexoCliente>();

            foreach (var A in Anexos)
            {
                // Every incoming attachment is pointed at the local customer key before the
                // presence check, so the inserted rows carry it.
                A.CodigoInternoCliente = C.CodigoInterno;

                if (AnexosCliente.Any(x => x.CodigoAbs == A.CodigoAbs) == false)
                {
                    AnexosNovos.Add(A);
                }
            }

            foreach (var A in AnexosCliente)
            {
                A.CodigoInternoCliente = C.CodigoInterno;

                if (Anexos.Any(x => x.CodigoAbs == A.CodigoAbs) == false)
                {
                    AnexosExcluir.Add(A);
                }
            }

            foreach (var A in AnexosNovos)
            {
                Conexao.Insert(A);
            }
        }
        /// <summary>
        /// Applies an edited customer: the local key is copied into C, then the fields, task
        /// coordinates and new attachments are written. The customer must already be stored;
        /// otherwise ClienteLocal is null and the key copy fails.
        /// </summary>
        public void AtualizeCliente(Cliente C, List<AnexoCliente> Anexos)
        {
            using (var Conexao = new AppDb())
            {
                try
                {
                    var ClienteLocal = ObtenhaCliente(C.CodigoAbsoluto);
                    C.CodigoInterno = ClienteLocal.CodigoInterno;

                    AtualizeDadosCliente(Conexao, C);
                    AtualizeDadosTarefaByAlteracaoCliente(Conexao, C);
                    AtualizeAnexosByAlteracaoCliente(Conexao, C, Anexos);
                }
                catch (Exception E)
                {
                    UtilExcessao.TrateExcessao(E, false);
                    throw;
                }
            }
        }
        /// <summary>
        /// Writes contact edits through AtualizeDadosContatoCliente. The contact must already exist
        /// under its server code.
        /// </summary>
        public void AtualizeContatoCliente(ContatoCliente C)
        {
            using (var Conexao = new AppDb())
            {
                try
                {
                    AtualizeDadosContatoCliente(Conexao, C);
                }
                catch (Exception E)
                {
                    UtilExcessao.TrateExcessao(E, false);
                    throw;
                }
            }
        }
        /// <summary>
        /// Replaces all notes of a customer, keyed by server code, with the given list, whatever
        /// their Sync or Excluida state. An empty list leaves the customer with no notes.
        /// </summary>
        public void SalveAnotacoesFromAlteracao(long CodigoCliente, List<AnotacaoCliente> Anotacoes)
        {
            using (var Conexao = new AppDb())
            {
                try
                {
                    string SQL = "DELETE FROM tbAnotacaoCliente WHERE CodigoCliente = ?";
                    Conexao.Execute(SQL, CodigoCliente);

                    foreach (var a in Anotacoes)
                    { Conexao.Insert(a); }
                }
                catch (Exception E)
                {
                    UtilExcessao.TrateExcessao(E, false);
                    throw;
                }
            }
        }
        /// <summary>
        /// Writes the customer's new server code into a contact by local key. With CodigoCliente
        /// now above 0, ObtenhaContatosEditadosNaoEnviadosServer can return the contact.
        /// </summary>
        public void AtualizeCodigoClienteEmContato(int codigoInternoContato, long codigoExternoCliente)
        {
            using (var Conexao = new AppDb())
            {
                try
                {
                    string SQL = "UPDATE tbContatoCliente SET CodigoCliente = ? WHERE _Codigo = ?";
                    Conexao.Execute(SQL, codigoExternoCliente, codigoInternoContato);
                }
                catch (Exception E)
                {
                    UtilExcessao.TrateExcessao(E, false);
                    throw;
                }
            }
        }
        /// <summary>
        /// Builds the customer list shown to the user. The rows are filtered, newest local key
        /// first and capped at 7000, then given distances and sorted by FiltreLimiteClientes from
        /// the last known GPS position. Without a search term, the result is also cut to 25 + Qtd;
        /// with one, every match is returned.
        /// </summary>
        public List<Cliente> ObtenhaClientesApresentacao(string FiltroNome, Action<string> Percentual, int Qtd)
        {
            try
            {
                using (var Conexao = new AppDb())
                {
                    var CarteiraClienteAtiva = UtilAmbiente.Ambiente.CarteiraDeClienteAtiva;

                    var sql = new StringBuilder();
                    sql.AppendLine("SELECT *");
                    sql.AppendLine("FROM tbCliente");
                    sql.AppendLine("WHERE 1=1");

                    var pars = new List<object>();
                    // The meuCliente parameter is added before the search parameters, matching the
                    // order of the placeholders in the SQL.
                    if (CarteiraClienteAtiva)
                    {
                        sql.AppendLine("AND meuCliente = ?");
                        pars.Add(true);
                    }

                    if (string.IsNullOrEmpty(FiltroNome) == false)
                    {
                        sql.AppendLine("AND (Nome LIKE ?");
                        sql.AppendLine("OR  CPFouCnpj LIKE ?");
                        sql.AppendLine("OR  CodigoExterno LIKE ?)");
                        pars.Add(TermoLike(FiltroNome));
                        // The tax-number column is searched with dots, dashes and slashes removed.
                        // For example, "12.345.678/0001-90" becomes "%12345678000190%", while Nome
                        // and CodigoExterno get the raw text.
                        pars.Add(TermoLike(FiltroNome.Replace(".", "").Replace("-", "").Replace("/", "")));
                        pars.Add(TermoLike(FiltroNome));
                    }

                    sql.AppendLine("ORDER BY _Codigo DESC");

                    sql.AppendLine("LIMIT 7000");

                    var LstCli = Conexao.Query<Cliente>(sql.ToString(), pars.ToArray());

                    if (string.IsNullOrEmpty(FiltroNome))
                        return FiltreLimiteClientes(UtilGps.UltimaPosicao, LstCli, true, Percentual, Qtd);
                    else
                        return FiltreLimiteClientes(UtilGps.UltimaPosicao, LstCli, false, Percentual, Qtd);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Saves a local edit by local key. The eleven SET placeholders and the WHERE placeholder
        /// bind in the same order as the argument list, so the two must change together.
        /// </summary>
        public void AtualizeCliente(int CodigoInternoCliente, long CodigoClienteAbs, string NomeCliente, string Endereco, string Contato, string Email, double Latitude, double Longitude, string Complemento, long Segmento, string GrupoCliente, string CpfCnpj, bool SyncEdicao)
        {
            using (var Conexao = new AppDb())
            {
                try
                {
                    var sql = new StringBuilder();

                    sql.AppendLine("UPDATE tbCliente SET");
                    sql.AppendLine("Nome = ?,");
                    sql.AppendLine("Endereco = ?,");
                    sql.AppendLine("Contato = ?,");
                    sql.AppendLine("Email = ?,");
                    sql.AppendLine("Latitude = ?,");
                    sql.AppendLine("Longitude = ?,");
                    sql.AppendLine("CodigoSegmento = ?,");
                    sql.AppendLine("CodigosGrupoCliente = ?,");
                    sql.AppendLine("CPFouCnpj = ?,");
                    sql.AppendLine("SyncEdicao = ?,");
                    sql.AppendLine("Complemento = ?");
                    sql.AppendLine("WHERE _Codigo = ?");

                    Conexao.Execute(sql.ToString(), NomeCliente, Endereco, Contato, Email, Latitude, Longitude,
                                                    Segmento, GrupoCliente, CpfCnpj, SyncEdicao, Complemento, CodigoInternoCliente);

                    var step2 = @"UPDATE tbTarefa SET Latitude = ?,Longitude = ? WHERE CodigoInternoCliente = ?";
                    var step3 = @"UPDATE tbTarefa SET Latitude = ?,Longitude = ? WHERE CodigoCliente = ?";

                    // Tasks linked by local key are always updated, and the coordinates are
                    // written even when 0.
                    Conexao.Execute(step2, Latitude, Longitude, CodigoInternoCliente);

                    // The server-code update runs only for a positive code. A customer still at 0
                    // would otherwise update every task whose CodigoCliente is 0, such as tasks
                    // detached by ExcluaCliente.
                    if (CodigoClienteAbs > 0)
                        Conexao.Execute(step3, Latitude, Longitude, CodigoClienteAbs);
                }
                catch (Exception E)
                {
                    UtilExcessao.TrateExcessao(E, false);
                    throw;
                }
            }
        }
        /// <summary>
        /// Marks an edit as delivered (SyncEdicao true) by server code. This drops the customer
        /// from ObtenhaEdicoesNaoEnviadasServer and lets the list-based InsiraOuAtualizeCliente
        /// overwrite it again once Sync is also true.
        /// </summary>
        public void AtualizeEdicaoSalvaServidor(Int64 CodigoClienteAbs)
        {
            try
            {
                string sql = @"UPDATE tbCliente SET SyncEdicao = ? WHERE CodigoAbsoluto = ?";

                using (var Conexao = new AppDb())
                {
                    Conexao.Execute(sql, true, CodigoClienteAbs);
                }

                ObtenhaCliente(CodigoClienteAbs);
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Sets Sync by local key, which removes the customer from
        /// ObtenhaClientesNaoEnviadosServer. The server code itself is not written here.
        /// </summary>
        public void AtualizeSyncCliente(int CodigoClienteInterno)
        {
            try
            {
                var sql = @"UPDATE tbCliente SET Sync = ? WHERE _Codigo = ?";

                using (var Conexao = new AppDb())
                {
                    Conexao.Execute(sql, true, CodigoClienteInterno);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Marks a contact edit as delivered by its server code.
        /// </summary>
        public void AtualizeContatoEdicaoSalvaServidor(Int64 CodigoContatoAbs)
        {
            try
            {
                string sql = @"UPDATE tbContatoCliente SET Sync = ? WHERE CodigoAbsoluto = ?";

                using (var Conexao = new AppDb())
                {
                    Conexao.Execute(sql, true, CodigoContatoAbs);
                }

                ObtenhaCliente(CodigoContatoAbs);
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Records the server code assigned to a new contact and marks it sent, matching the row by
        /// local key.
        /// </summary>
        public void AtualizeNovoContatoSalvaServidor(Int64 CodigoContatoInterno, Int64 CodigoContatoAbs)
        {
            try
            {
                string sql = @"UPDATE tbContatoCliente SET CodigoAbsoluto = ?, Sync = ? WHERE _Codigo = ?";

                using (var Conexao = new AppDb())
                {
                    Conexao.Execute(sql, CodigoContatoAbs, true, CodigoContatoInterno);
                }

                ObtenhaCliente(CodigoContatoAbs);
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Returns customers already known to the server (positive code) that have an edit still
        /// pending.
        /// </summary>
        public List<Cliente> ObtenhaEdicoesNaoEnviadasServer()
        {
            try
            {
                string sql = @"SELECT * FROM tbCliente WHERE SyncEdicao = ? AND CodigoAbsoluto > ?";

                using (var Conexao = new AppDb())
                {
                    return Conexao.Query<Cliente>(sql, false, 0);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Returns customers never sent: Sync false and a server code of 0. This complements
        /// ObtenhaEdicoesNaoEnviadasServer, which requires a positive code.
        /// </summary>
        public List<Cliente> ObtenhaClientesNaoEnviadosServer()
        {
            try
            {
                string sql = @"SELECT * FROM tbCliente WHERE Sync = ? AND CodigoAbsoluto = ?";

                using (var Conexao = new AppDb())
                {
                    return Conexao.Query<Cliente>(sql, false, 0);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Uses the caller's connection, as UpdateCliente does during a sync merge.
        /// </summary>
        public List<AnotacaoCliente> ObtenhaAnotacoes(Int64 CodigoCliente, Enumeradores.FiltroTipoAnotacao Filtro, int? Paginacao, AppDb bd, string FiltroDescricao = "")
        {
            try
            {
                return BdObtenhaAnotacoes(CodigoCliente, Filtro, Paginacao, FiltroDescricao, bd);
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Opens and disposes its own connection for the same query.
        /// </summary>
        public List<AnotacaoCliente> ObtenhaAnotacoes(Int64 CodigoCliente, Enumeradores.FiltroTipoAnotacao Filtro, int? Paginacao, string FiltroDescricao = "")
        {
            try
            {
                using (var Conexao = new AppDb())
                {
                    return BdObtenhaAnotacoes(CodigoCliente, Filtro, Paginacao, FiltroDescricao, Conexao);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Reads a customer's notes by server code, skipping rows flagged Excluida, newest
        /// DataAnotacao first. ApenasMinhas limits the rows to the logged-in user, which must be
        /// set. A page number gives 15 rows per page: page 0 uses LIMIT 0,15 and page 2 uses LIMIT
        /// 30,15.
        /// </summary>
        private static List<AnotacaoCliente> BdObtenhaAnotacoes(long CodigoCliente, Enumeradores.FiltroTipoAnotacao Filtro, int? Paginacao, string FiltroDescricao, AppDb bd)
        {
            var sql = new StringBuilder();
            var paramos = new List<object>();
            sql.AppendLine("SELECT * FROM tbAnotacaoCliente");
            sql.AppendLine("WHERE CodigoCliente = ?");
            sql.AppendLine("AND   Excluida = ?");

            paramos.Add(CodigoCliente);
            paramos.Add(false);

            if (Filtro == FiltroTipoAnotacao.ApenasMinhas)
            {
                sql.AppendLine("AND CodigoUsuario = ?");
                paramos.Add(UtilAmbiente.UserLogado.Codigo);
            }

            if (string.IsNullOrEmpty(FiltroDescricao) == false)
            {
                sql.AppendLine("AND Anotacao LIKE ?");
                paramos.Add(TermoLike(FiltroDescricao));
            }

            sql.AppendLine("ORDER BY DataAnotacao DESC");

            if (Paginacao != null)
                sql.AppendLine($"LIMIT {Paginacao * 15},15");

            return bd.Query<AnotacaoCliente>(sql.ToString(), paramos.ToArray());
        }
        /// <summary>
        /// Wraps the text for a contains match, so "abc" becomes "%abc%". Any % or _ inside the
        /// text keeps its LIKE wildcard meaning.
        /// </summary>
        private static string TermoLike(string valor)
        {
            return "%" + valor + "%";
        }
        /// <summary>
        /// After a note's first upload, stores its server code and marks it sent by local key. From
        /// then on, sync merges match it by CodigoAbs.
        /// </summary>
        public void AtualizeAnotacaoSalvaServer(int CodigoInterno, long CodigoAbs)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("UPDATE tbAnotacaoCliente");
                sql.AppendLine("SET");
                sql.AppendLine("CodigoAbs = ?,");
                sql.AppendLine("Sync = ?");
                sql.AppendLine("WHERE _Codigo = ?");

                using (var Conexao = new AppDb())
                {
                    Conexao.Execute(sql.ToString(), CodigoAbs, true, CodigoInterno);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Returns notes still waiting to be sent (not Excluida, Sync false), ordered by ascending
        /// local key.
        /// </summary>
        public List<AnotacaoCliente> ObtenhaAnotacoesNaoEnviadasServer()
        {
            try
            {
                string sql = @"SELECT * FROM tbAnotacaoCliente WHERE Excluida = ? AND Sync = ? ORDER BY _Codigo ASC";

                using (var Conexao = new AppDb())
                {
                    return Conexao.Query<AnotacaoCliente>(sql, false, false);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Returns null when no note has this local key.
        /// </summary>
        public AnotacaoCliente ObtenhaAnotacao(int CodigoInterno)
        {
            try
            {
                string sql = @"SELECT * FROM tbAnotacaoCliente WHERE _Codigo = ?";

                using (var Conexao = new AppDb())
                {
                    foreach (var a in Conexao.Query<AnotacaoCliente>(sql, CodigoInterno))
                        return a;
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }

            return null;
        }
        /// <summary>
        /// Changes the text by local key and clears Sync, so the note reappears in
        /// ObtenhaAnotacoesNaoEnviadasServer until AtualizeEdicaoAnotacaoSalvaServer sets Sync
        /// again.
        /// </summary>
        public void AtualizeAnotacao(int CodigoInterno, string Anotacao)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("UPDATE tbAnotacaoCliente SET");
                sql.AppendLine("Anotacao = ?,");
                sql.AppendLine("Sync = ?");
                sql.AppendLine("WHERE _Codigo = ?");

                using (var Conexao = new AppDb())
                {
                    Conexao.Execute(sql.ToString(), Anotacao, false, CodigoInterno);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Marks a note edit as delivered, matching by server code.
        /// </summary>
        public void AtualizeEdicaoAnotacaoSalvaServer(long CodigoAbs)
        {
            try
            {
                var sql = new StringBuilder();

                sql.AppendLine("UPDATE tbAnotacaoCliente");
                sql.AppendLine("SET Sync = ?");
                sql.AppendLine("WHERE CodigoAbs = ?");

                using (var conexao = new AppDb())
                {
                    conexao.Execute(sql.ToString(), true, CodigoAbs);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Removes the note for good once its deletion has reached the server. Rows flagged
        /// Excluida stay until then.
        /// </summary>
        public void AtualizeExclusaoAnotacaoSalvaServer(long CodigoAbs)
        {
            try
            {
                var sql = "DELETE FROM tbAnotacaoCliente WHERE CodigoAbs = ?";

                using (var conexao = new AppDb())
                {
                    conexao.Execute(sql, CodigoAbs);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Returns every note flagged Excluida, whatever its Sync value, oldest local key first.
        /// Such rows stay in this list until AtualizeExclusaoAnotacaoSalvaServer deletes them.
        /// </summary>
        public List<AnotacaoCliente> ObtenhaAnotacoesExcluidasNaoEnviadasServer()
        {
            try
            {
                string sql = @"SELECT * FROM tbAnotacaoCliente WHERE Excluida = ? ORDER BY _Codigo ASC";

                using (var Conexao = new AppDb())
                {
                    return Conexao.Query<AnotacaoCliente>(sql, true);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// true deletes the row immediately. false only flags it Excluida, which hides it from
        /// BdObtenhaAnotacoes and queues it in ObtenhaAnotacoesExcluidasNaoEnviadasServer.
        /// </summary>
        public void ExcluaAnotacao(int CodigoInterno, bool ExecutaDelete)
        {
            try
            {
                var sql = "";

                using (var Conexao = new AppDb())
                {
                    if (ExecutaDelete)
                    {
                        sql = @"DELETE FROM tbAnotacaoCliente WHERE _Codigo = ?";

                        Conexao.Execute(sql, CodigoInterno);
                    }
                    else
                    {
                        sql = @"UPDATE tbAnotacaoCliente SET Excluida = ? WHERE _Codigo = ?";

                        Conexao.Execute(sql, true, CodigoInterno);
                    }
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        public List<AnexoCliente> ObtenhaAnexosCliente(int CodigoInterno, Enumeradores.FiltroAnexoCliente Filtro)
        {
            try
            {
                var sql = new StringBuilder();

                using (var Conexao = new AppDb())
                {
                    sql.AppendLine("SELECT * FROM tbAnexoCliente");
                    sql.AppendLine("WHERE CodigoInternoCliente = ?");
                    sql.AppendLine("AND Excluido = ?");
                    sql.AppendLine("AND CodigoDono = ?");
                    sql.AppendLine("ORDER BY _Codigo DESC");

                    var ListaPrimeira = Conexao.Query<AnexoCliente>(sql.ToString(), CodigoInterno, false, UtilAmbiente.UserLogado.Codigo);

                    // Empties the builder so the second query is not appended to the first.
                    sql.Length = 0;

                    sql.AppendLine("SELECT * FROM tbAnexoCliente");
                    sql.AppendLine("WHERE CodigoInternoCliente = ?");
                    sql.AppendLine("AND Excluido = ?");
                    sql.AppendLine("AND CodigoDono <> ?");
                    sql.AppendLine("ORDER BY _Codigo DESC");

                    var ListaSegunda = Conexao.Query<AnexoCliente>(sql.ToString(), CodigoInterno, false, UtilAmbiente.UserLogado.Codigo);

                    var ListaFinal = new List<AnexoCliente>();

                    if (Filtro == FiltroAnexoCliente.Todos)
                    {
                        ListaFinal.AddRange(ListaPrimeira);
                        ListaFinal.AddRange(ListaSegunda);
                    }
                    else
                        ListaFinal = ListaPrimeira;

                    return ListaFinal;
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Returns null when no attachment has this local key.
        /// </summary>
        public AnexoCliente ObtenhaAnexoCliente(int CodigoInternoAnexo)
        {
            try
            {
                string sql = @"SELECT * FROM tbAnexoCliente WHERE _Codigo = ?";

                using (var Conexao = new AppDb())
                {
                    foreach (var o in Conexao.Query<AnexoCliente>(sql, CodigoInternoAnexo))
                        return o;
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }

            return null;
        }
        /// <summary>
        /// While Recebendo is true, the attachment is left out of ObtenhaAnexosNaoEnviados.
        /// ResetFlagsControle clears the flag on all rows.
        /// </summary>
        public void AtualizeStatusRecebimentoAnexo(int CodigoInternoAnexo, bool Recebendo)
        {
            try
            {
                string sql = @"UPDATE tbAnexoCliente SET Recebendo = ? WHERE _Codigo = ?";

                using (var Conexao = new AppDb())
                {
                    Conexao.Execute(sql, Recebendo, CodigoInternoAnexo);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Stores the temporary file name for the attachment, matched by local key.
        /// </summary>
        public void AtualizeNomeTempAnexoCliente(int CodigoInternoAnx, string FullName)
        {
            try
            {
                string sql = @"UPDATE tbAnexoCliente SET NomeArquivoTemp = ? WHERE _Codigo = ?";

                using (var Conexao = new AppDb())
                {
                    Conexao.Execute(sql, FullName, CodigoInternoAnx);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// The flag is the reverse of ExcluaAnotacao: true only flags the row Excluido, and false
        /// deletes it.
        /// </summary>
        public void ExcluaAnexo(int CodigoInterno, bool ApenasAtualiza)
        {
            try
            {
                var sql = "";

                using (var Conexao = new AppDb())
                {
                    if (ApenasAtualiza)
                    {
                        sql = @"UPDATE tbAnexoCliente SET Excluido = ? WHERE _Codigo = ?";

                        Conexao.Execute(sql, true, CodigoInterno);
                    }
                    else
                    {
                        sql = @"DELETE FROM tbAnexoCliente WHERE _Codigo = ?";

                        Conexao.Execute(sql, CodigoInterno);
                    }
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Returns attachments flagged Excluido whose customer already has a server code.
        /// </summary>
        public List<AnexoCliente> ObtenhaAnexosExcluidosNaoEnviados()
        {
            try
            {
                string sql = @"SELECT * FROM tbAnexoCliente WHERE Excluido = ? AND CodigoAbsCliente > ?";

                using (var Conexao = new AppDb())
                {
                    return Conexao.Query<AnexoCliente>(sql, true, 0);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Returns the Codigo of the attachment with the highest _Codigo, or 0 when the table is
        /// empty.
        /// </summary>
        public int ObtenhaUltimoIDAnexoCliente()
        {
            try
            {
                string sql = "SELECT * FROM tbAnexoCliente ORDER BY _Codigo DESC";

                using (var Conexao = new AppDb())
                {
                    foreach (var A in Conexao.Query<AnexoCliente>(sql))
                        return A.Codigo;
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }

            return 0;
        }
        /// <summary>
        /// The returned value is read by a separate query after the insert, through
        /// ObtenhaUltimoIDAnexoCliente.
        /// </summary>
        public int SalveAnexoCliente(AnexoCliente A)
        {
            try
            {
                using (var Conexao = new AppDb())
                {
                    Conexao.Insert(A);
                }

                return ObtenhaUltimoIDAnexoCliente();
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Stores the URL for the attachment, matched by local key.
        /// </summary>
        public void AtualizeUrlAnexo(int CodigoInternoAnexo, string Url)
        {
            try
            {
                using (var Conexao = new AppDb())
                {
                    string sql = @"UPDATE tbAnexoCliente SET Url = ? WHERE _Codigo = ?";

                    Conexao.Execute(sql, Url, CodigoInternoAnexo);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// While Enviando is true, the attachment is left out of ObtenhaAnexosNaoEnviados until
        /// this is called with false or ResetFlagsControle runs.
        /// </summary>
        public void AtualizeStatusEnvioAnexo(int CodigoInternoAnexo, bool Enviando)
        {
            try
            {
                string sql = @"UPDATE tbAnexoCliente SET Enviando = ? WHERE _Codigo = ?";

                using (var Conexao = new AppDb())
                {
                    Conexao.Execute(sql, Enviando, CodigoInternoAnexo);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Records the server code assigned to an uploaded attachment and marks it sent, matching
        /// by local key.
        /// </summary>
        public void AtualizeAnexoSalvoServidor(int CodigoInternoAnexo, long CodigoAbsAnexo)
        {
            try
            {
                var sql = new StringBuilder();
                sql.AppendLine("UPDATE tbAnexoCliente SET CodigoAbs = ?, Sync = ? WHERE _Codigo = ?");

                using (var Conexao = new AppDb())
                {
                    Conexao.Execute(sql.ToString(), CodigoAbsAnexo, true, CodigoInternoAnexo);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Returns uploads still to do: not excluded, not in transfer either way, not yet sent, and
        /// belonging to a customer with a server code. All five conditions must hold.
        /// </summary>
        public List<AnexoCliente> ObtenhaAnexosNaoEnviados()
        {
            try
            {
                string sql = @"SELECT * FROM tbAnexoCliente WHERE Excluido = ? AND Enviando = ? AND Recebendo = ? AND Sync = ? AND CodigoAbsCliente > ?";

                using (var Conexao = new AppDb())
                {
                    return Conexao.Query<AnexoCliente>(sql, false, false, false, false, 0);
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }
        }
        /// <summary>
        /// Returns null when no segment has this Codigo.
        /// </summary>
        public Segmento ObtenhaSegmento(long Codigo)
        {
            try
            {
                string sql = "SELECT * FROM tbSegmento WHERE Codigo = ?";

                using (var Conexao = new AppDb())
                {
                    foreach (var o in Conexao.Query<Segmento>(sql, Codigo))
                        return o;
                }
            }
            catch (Exception E)
            {
                UtilExcessao.TrateExcessao(E, false);
                throw;
            }

            return null;
        }
    }
}
