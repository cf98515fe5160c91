/*
 * Stores and reads the app's local copies of products, services, additional costs, quotes,
 * invoices and payment plans. Nearly every call opens a short-lived AppDb and passes failures to
 * UtilExcessao.TrateExcessao before rethrowing them. Most records carry two identities: a local
 * key generated on insert (_Codigo, exposed as CodigoApp, CodigoInterno or Codigointerno) and a
 * server identity (Codigo or Id), and child rows point at their parent through one or both. Save
 * paths write the parent first so its generated key exists, then stamp that key on each child
 * before inserting it. Once the server accepts a record, the Atualize...Salvo... methods copy the
 * server identity onto the parent and its children and set Sync, while paths such as
 * EditeOrcamento with setSync false clear Sync so the ...NaoSincronizados queries pick the record
 * up for upload.
 */
namespace CydaTro.Mapeadores
{
    using CydaTro.Objetos;
    using CydaTro.Objetos.Exceptions;
    using CydaTro.Objetos.Fatura;
    using CydaTro.Objetos.Produtos;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Data access for products, services, quotes and invoices. Each public method opens its own
    /// AppDb unless one is passed in. Errors go to UtilExcessao.TrateExcessao and are then rethrown
    /// to the caller.
    /// </summary>
    internal class MapeadorDeProduto
    {
        /// <summary>
        /// The only field in the class, holding the shared instance once Instancia has been read.
        /// Every other member works through local AppDb connections, so the instance carries no
        /// data from one call to the next.
        /// </summary>
        private static MapeadorDeProduto _Instancia;
        /// <summary>
        /// Lazy singleton with no locking. Two threads reading it for the first time at the same
        /// moment can each create an instance.
        /// </summary>
        public static MapeadorDeProduto Instancia
        {
            get
            {
                // The instance is built on the first read and returned on every later read;
                // nothing in the class sets it back to null.
                if (_Instancia == null)
                {
                    _Instancia = new MapeadorDeProduto();
                }

                return _Instancia;
            }
        }

        /// <summary>
        /// Runs on the caller's connection rather than a new one, so BdSalveProduto can look the
        /// product up inside the same save that writes it. The caller stays responsible for
        /// disposing db. The save paths treat a null result as no row having this server code.
        /// </summary>
        public Produto GetProduto(long Codigo, AppDb db)
        {
            try
            {
                return BdGetProduto(Codigo, db);
            }
            catch (System.Exception ex)
            {
                // TrateExcessao runs first, and the bare throw then rethrows the same exception
                // with its original stack trace, so callers still see the failure. Every catch
                // block in the class follows this pattern.
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }
        /// <summary>
        /// Looks up by the local key _Codigo on the caller's connection. Overload resolution sends
        /// an int argument here and a long one to the server-code overload above, so the argument's
        /// static type decides which column is searched.
        /// </summary>
        public Produto GetProduto(int codigoInterno, AppDb db)
        {
            try
            {
                return BdGetProdutoCodigoInterno(codigoInterno, db);
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }
        /// <summary>
        /// Opens a connection for this single read. The using declaration disposes it when the
        /// method returns, after QuerySingle has produced the object.
        /// </summary>
        public Produto GetProduto(long Codigo)
        {
            try
            {
                using AppDb db = new();
                return BdGetProduto(Codigo, db);
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Matches the Id column as text. SalveFaturaFromServer reaches this overload by turning a
        /// product Guid into a string with ToString before the call.
        /// </summary>
        public Produto GetProduto(string Id)
        {
            try
            {
                using AppDb db = new();
                return BdGetProdutoId(Id, db);
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Looks up by server code (Codigo). The int overloads use the local key column _Codigo
        /// instead.
        /// </summary>
        private static Produto BdGetProduto(long Codigo, AppDb db)
        {
            // The server code is bound to the ? placeholder rather than written into the SQL text.
            var querySelect = "SELECT * FROM tbProduto WHERE Codigo = ?";
            return db.QuerySingle<Produto>(querySelect, Codigo);

        }
        private static Produto BdGetProdutoCodigoInterno(int codigoInterno, AppDb db)
        {
            var querySelect = "SELECT * FROM tbProduto WHERE _Codigo = ?";
            return db.QuerySingle<Produto>(querySelect, codigoInterno);

        }
        private static Produto BdGetProdutoId(string Id, AppDb db)
        {
            var querySelect = "SELECT * FROM tbProduto WHERE Id = ?";
            return db.QuerySingle<Produto>(querySelect, Id);
        }

        /// <summary>
        /// Opens its own connection. Use the overload below when the attachments must be read
        /// inside a save that already holds one.
        /// </summary>
        public List<ProdutoAnexo> GetAnexos(int CodigoInternoProduto)
        {
            try
            {
                using AppDb db = new();
                return BdGetAnexos(CodigoInternoProduto, db);
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }
        /// <summary>
        /// BdSalveProduto calls this right after writing the product row, so the read runs on the
        /// same connection that wrote that row.
        /// </summary>
        public List<ProdutoAnexo> GetAnexos(int CodigoInternoProduto, AppDb db)
        {
            try
            {
                return BdGetAnexos(CodigoInternoProduto, db);
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        private static List<ProdutoAnexo> BdGetAnexos(int CodigoInternoProduto, AppDb db)
        {
            // Filters on CodigoAppProduto, the local product key, which BdSalveProduto sets on
            // each attachment it inserts.
            var querySelect = "SELECT * FROM tbProdutoAnexo WHERE CodigoAppProduto = ?";
            return db.Query<ProdutoAnexo>(querySelect, CodigoInternoProduto);
        }

        /// <summary>
        /// Saves a batch on one shared connection. Specifications and attachments are matched to
        /// each product by server code, so a product with none in the lists loses its stored
        /// specifications and attachments. Example: products 10 and 11 with specifications for 10,
        /// 10 and 12 give product 10 two rows and leave 11 with none. The specification for 12 is
        /// dropped because no product 12 is in the batch.
        /// </summary>
        public void SalveProdutos(List<Produto> produtos, List<ProdutoEspecificacao> especificacoes, List<ProdutoAnexo> anexos)
        {
            try
            {
                using AppDb db = new();
                foreach (var produto in produtos)
                {
                    // ToList gives each product its own fixed list, so the loops in BdSalveProduto
                    // work only on that product's items.
                    var produtoEspecificacoes = especificacoes.Where(e => e.CodigoProduto == produto.Codigo).ToList();
                    var produtoAnexos = anexos.Where(a => a.CodigoProduto == produto.Codigo).ToList();
                    BdSalveProduto(produto, produtoEspecificacoes, produtoAnexos, db);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }
        /// <summary>
        /// Returns the same object it was given. After the save, its CodigoApp holds the local key
        /// of the stored or newly inserted row.
        /// </summary>
        public Produto SalveProduto(Produto P, List<ProdutoEspecificacao> Especificacoes, List<ProdutoAnexo> Anexos)
        {
            try
            {
                using AppDb db = new();
                BdSalveProduto(P, Especificacoes, Anexos, db);
                return P;
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Saves a product created on the device. A local key of 0 inserts a new row. A non-zero
        /// key updates the matching stored row, and when no row has that key nothing is written.
        /// </summary>
        public Produto SalveNovoProduto(Produto P)
        {
            try
            {
                using AppDb db = new();
                // Only CodigoApp is checked, never the server code. A product that arrives with
                // CodigoApp 0 is therefore inserted as a new row even if a row with the same
                // Codigo is already stored.
                if (P.CodigoApp == 0)
                {
                    // SQLite-net writes the generated key into P.CodigoApp during Insert, so the
                    // returned object can be used at once for key-based updates such as
                    // UpdatePathFoto.
                    db.Insert(P);
                }
                else
                {
                    // P.CodigoApp is the int local key, so this resolves to the int overload and
                    // searches _Codigo on the open connection, not the server code.
                    var produtoExistente = GetProduto(P.CodigoApp, db);
                    if (produtoExistente != null)
                    {
                        // What is written is the object returned by produtoExistente.Update(P),
                        // not P itself, so the stored row's new values come from that call's
                        // result.
                        db.Update(produtoExistente.Update(P));
                        P.CodigoApp = produtoExistente.CodigoApp;
                    }
                }
                // P is returned in every case: inserted, updated, or left unwritten because no row
                // had its key. Callers cannot tell these cases apart from the result.
                return P;
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Upserts a product by its server code and then aligns everything keyed to it. A match on
        /// Codigo updates the stored row and takes its local key (CodigoApp). No match inserts a
        /// new row. Specifications are replaced outright, while attachments are reconciled by
        /// Codigo so that rows already on disk are kept.
        /// </summary>
        private void BdSalveProduto(Produto P, List<ProdutoEspecificacao> Especificacoes,
                                     List<ProdutoAnexo> Anexos, AppDb db)
        {
            // Uses the caller's connection, so the lookup and every write that follows share one
            // AppDb.
            var produtoExistente = GetProduto(P.Codigo, db);
            if (produtoExistente != null)
            {
                // Same pattern as SalveNovoProduto: the result of produtoExistente.Update(P) is
                // written. P then takes the stored local key, so the steps below work on the row
                // that already exists.
                db.Update(produtoExistente.Update(P));
                P.CodigoApp = produtoExistente.CodigoApp;
            }
            else
            {
                // No stored row has this server code, so a new row is added for the product.
                db.Insert(P);
            }

            // Read the stored attachments only after CodigoApp is settled, because on an insert
            // the local key is known only once db.Insert has run.
            List<ProdutoAnexo> AnexosAtuais = GetAnexos(P.CodigoApp, db);

            // Quote items can hold only the server code of a product. This backfills the local key
            // on them so later lookups by CodigoProdutoApp find the product.
            var updateProdutoOrcamento = "UPDATE tbProdutoAssociadoOrcamento SET CodigoProdutoApp = ?  WHERE CodigoProduto = ?";
            db.Execute(updateProdutoOrcamento, P.CodigoApp, P.Codigo);

            // Specifications are a full replace. Every row for this server code is deleted first
            // and the given list is inserted, so an empty list leaves the product with none.
            var qryDelEspec = "DELETE FROM tbProdutoEspecificacao WHERE CodigoProduto = ?";
            db.Execute(qryDelEspec, P.Codigo);
            foreach (ProdutoEspecificacao E in Especificacoes)
            {
                // ObtenhaEspecificacoes reads specifications by CodigoProdutoApp. Each new row is
                // therefore tied to the settled local key before insertion; otherwise it would not
                // be found from the product's local key.
                E.CodigoProdutoApp = P.CodigoApp;
                db.Insert(E);
            }
            // Attachments in the incoming list whose Codigo is not stored yet are inserted.
            // Matching on Codigo keeps an existing row and its local fields, such as PathAnexo and
            // the Recebendo flag, instead of recreating it.
            List<ProdutoAnexo> ANovo = new();
            foreach (ProdutoAnexo AA in Anexos)
            {
                // Example: stored Codigos {1, 2, 3} and incoming {2, 3, 4} put 4 in ANovo here and
                // 1 in ADeletar below. Rows 2 and 3 stay exactly as stored, so changed values on
                // their incoming copies are not written.
                bool Encontrado = AnexosAtuais.Any(x => x.Codigo == AA.Codigo);
                if (!Encontrado)
                {
                    ANovo.Add(AA);
                }
            }
            // Stored attachments whose Codigo is absent from the incoming list are removed. An
            // empty incoming list therefore deletes every attachment of the product.
            List<ProdutoAnexo> ADeletar = new();
            foreach (var AA in AnexosAtuais)
            {
                // Here the same Codigo comparison runs the other way: a stored attachment stays
                // only while some incoming attachment has its Codigo.
                bool Encontrado = Anexos.Any(x => x.Codigo == AA.Codigo);
                if (!Encontrado)
                {
                    ADeletar.Add(AA);
                }
            }
            // New attachments are linked through the local product key, which is the column
            // BdGetAnexos filters on.
            foreach (var N in ANovo)
            {
                // This runs after both comparison loops, so rows inserted here are never part of
                // AnexosAtuais and cannot be picked for deletion in the same call.
                N.CodigoAppProduto = P.CodigoApp;
                db.Insert(N);
            }
            foreach (var A in ADeletar)
            {
                // The delete filters only on the attachment's Codigo, the same value the
                // comparisons above use.
                db.Execute("DELETE FROM tbProdutoAnexo WHERE Codigo = ?", A.Codigo);
            }
        }

        /// <summary>
        /// Hard delete by server code: specifications, attachments, the product and its quote
        /// items.
        /// </summary>
        public void ExcluaProduto(long CodigoProduto)
        {
            try
            {
                using AppDb db = new();
                // The four deletes run one after another on one connection, specifications first
                // and quote items last, all keyed on the same server code.
                var delEspec = "DELETE FROM tbProdutoEspecificacao WHERE CodigoProduto = ?";
                db.Execute(delEspec, CodigoProduto);

                // Attachments are matched here by their CodigoProduto column.
                delEspec = "DELETE FROM tbProdutoAnexo WHERE CodigoProduto = ?";
                db.Execute(delEspec, CodigoProduto);

                // The product row itself goes third, after its specifications and attachments.
                delEspec = "DELETE FROM tbProduto WHERE Codigo = ?";
                db.Execute(delEspec, CodigoProduto);

                delEspec = "DELETE FROM tbProdutoAssociadoOrcamento WHERE CodigoProduto = ?";
                db.Execute(delEspec, CodigoProduto);
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }
        /// <summary>
        /// Same hard delete, matched by local key columns instead of server code.
        /// </summary>
        public void ExcluaProduto(int codigoInternoProduto)
        {
            try
            {
                using AppDb db = new();
                // Each table is matched on its own local-key column: CodigoProdutoApp for
                // specifications and quote items, CodigoAppProduto for attachments, and _Codigo
                // for the product.
                var delEspec = "DELETE FROM tbProdutoEspecificacao WHERE CodigoProdutoApp = ?";
                db.Execute(delEspec, codigoInternoProduto);

                delEspec = "DELETE FROM tbProdutoAnexo WHERE CodigoAppProduto = ?";
                db.Execute(delEspec, codigoInternoProduto);

                delEspec = "DELETE FROM tbProduto WHERE _Codigo = ?";
                db.Execute(delEspec, codigoInternoProduto);

                delEspec = "DELETE FROM tbProdutoAssociadoOrcamento WHERE CodigoProdutoApp = ?";
                db.Execute(delEspec, codigoInternoProduto);
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Soft delete: the row stays, flagged inactive and removed, so it drops out of listings
        /// filtered on Ativo.
        /// </summary>
        public void ExcluaProdutoSoftRemove(int codigoInternoProduto)
        {
            try
            {
                using AppDb db = new();
                var delEspec = "UPDATE tbProduto SET Ativo = ?,Removido = ? WHERE _Codigo = ?";
                // The bound values fill Ativo, Removido and _Codigo in that order. Removido = true
                // is what GetProdutosExcluidosNaoSincronizados selects, so the product is then
                // reported as removed.
                db.Execute(delEspec, false, true, codigoInternoProduto);
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Soft delete for a service. Ativo = false hides it from GetServicosToShow, and Excluido =
        /// true is what GetServicosExcluidosNaoSincronizados selects.
        /// </summary>
        public void ExcluaServicoSoftRemove(int codigoInternoServico)
        {
            try
            {
                using AppDb db = new();
                var delEspec = "UPDATE tbServicos SET Ativo = ?,Excluido = ? WHERE _Codigo = ?";
                db.Execute(delEspec, false, true, codigoInternoServico);
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Replace by server code: any stored category with this Codigo is deleted and the given
        /// object is inserted.
        /// </summary>
        public void SalveCategoria(ProdutoCategoria P)
        {
            try
            {
                using AppDb db = new();
                // Because of the delete, saving the same Codigo twice still leaves one stored
                // category, carrying the values of the latest object.
                db.Execute("DELETE FROM tbProdutoCategoria WHERE Codigo = ?", P.Codigo);
                db.Insert(P);
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public void ExcluaCategoria(long Codigo)
        {
            try
            {
                using (AppDb db = new())
                {
                    // Deletes every category row with this server code; a code with no stored row
                    // changes nothing.
                    db.Execute("DELETE FROM tbProdutoCategoria WHERE Codigo = ?", Codigo);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Template and its items are replaced. The items are inserted as given, so each must
        /// already carry its CodigoTemplate.
        /// </summary>
        public void SalveTemplateProduto(ProdutoTemplate Template, List<ProdutoItemTemplate> ItensEspecificacoes)
        {
            try
            {
                using AppDb db = new();
                var qryDel = "DELETE FROM tbProdutoTemplate WHERE Codigo = ?";
                db.Execute(qryDel, Template.Codigo);

                qryDel = "DELETE FROM tbProdutoItemTemplate WHERE CodigoTemplate = ?";
                db.Execute(qryDel, Template.Codigo);

                // The template is inserted only after both deletes, so the items inserted next
                // cannot be removed by the CodigoTemplate delete above.
                db.Insert(Template);
                foreach (ProdutoItemTemplate I in ItensEspecificacoes)
                {
                    db.Insert(I);
                }

            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Removes only the template row; rows in tbProdutoItemTemplate that carry its code are not
        /// touched here.
        /// </summary>
        public void DeleteTemplateProduto(long Codigo)
        {
            try
            {
                using AppDb db = new();
                var qryDel = "DELETE FROM tbProdutoTemplate WHERE Codigo = ?";
                db.Execute(qryDel, Codigo);
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Lists active products, newest server code first. Without a filter, page n returns rows
        /// n*100 to n*100+99, so page 3 starts at 300. With a filter, only the first 100 matches
        /// are returned.
        /// </summary>
        public List<Produto> GetProdutosToShow(string Filtro, bool apenascomigo, int Paginacao)
        {
            try
            {
                StringBuilder Query = new();
                Query.AppendLine("SELECT * FROM tbProduto");
                // WHERE 1=1 lets every later condition start with AND, whichever of them are
                // added.
                Query.AppendLine("WHERE 1=1");
                // The only placeholder in the query. It is bound to true when the query runs
                // below.
                Query.AppendLine("AND Ativo = ?");
                if (apenascomigo)
                {
                    // "Only with me" keeps products whose collaborator stock (QuantideComigo) is
                    // above zero.
                    Query.AppendLine("AND QuantideComigo > 0");
                }
                if (!string.IsNullOrEmpty(Filtro))
                {
                    // UtilString.FiltroLike supplies the condition text for each column. The Nome
                    // and Descricao conditions are joined with OR inside one pair of parentheses,
                    // so a match on either column must still pass the Ativo and stock conditions.
                    Query.AppendLine($"AND ({UtilString.FiltroLike("Nome", Filtro)}");
                    Query.AppendLine($"OR {UtilString.FiltroLike("Descricao", Filtro)})");
                }
                // Sorting happens before LIMIT, so each page is a slice of the same descending
                // order.
                Query.AppendLine("ORDER BY Codigo DESC");
                if (string.IsNullOrEmpty(Filtro))
                {
                    Query.AppendLine($"LIMIT {Paginacao * 100},100");
                }
                else
                {
                    Query.AppendLine($"LIMIT 100");
                }

                using (AppDb db = new())
                {
                    // The single true argument binds to Ativo = ?, so only active products are
                    // listed. The filter text and the paging are already part of the SQL string.
                    return db.Query<Produto>(Query.ToString(), true);
                }

            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// The int parameter selects the local key (_Codigo). A long argument resolves to the
        /// server-code overload.
        /// </summary>
        public Produto GetProduto(int CodigoApp)
        {
            try
            {
                // Unlike the int overload that takes a connection, this one opens its own AppDb
                // for the read.
                string Query = "SELECT * FROM tbProduto WHERE _Codigo = ?";
                using (AppDb db = new())
                {
                    return db.QuerySingle<Produto>(Query, CodigoApp);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Stores both photo paths, together with the time they were set, on the product with this
        /// local key.
        /// </summary>
        public void UpdatePathFoto(int CodigoApp, string pathFull, string pathThumb)
        {
            try
            {
                string Query = "UPDATE tbProduto SET PathFotoTamanhoMax = ?,PathFotoThumbLista = ?, DataSetFoto = ?" +
                                  "WHERE _Codigo = ?";
                using (AppDb db = new())
                {
                    // Arguments follow the placeholder order: full path, list thumbnail, current
                    // time from UtilData.Now, then the local key.
                    db.Execute(Query, pathFull, pathThumb, UtilData.Now(), CodigoApp);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }
        public void UpdatePathFotoDetalhes(int CodigoApp, string Path)
        {
            try
            {
                // Only the details thumbnail path changes; DataSetFoto keeps its previous value.
                string Query = "UPDATE tbProduto SET PathFotoThumbDetalhes = ? WHERE _Codigo = ?";
                using (AppDb db = new())
                {
                    db.Execute(Query, Path, CodigoApp);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }
        /// <summary>
        /// Reads specifications by the local product key, the column BdSalveProduto sets on every
        /// specification it inserts.
        /// </summary>
        public List<ProdutoEspecificacao> ObtenhaEspecificacoes(int CodigoProdutoApp)
        {
            try
            {
                string Query = "SELECT * FROM tbProdutoEspecificacao WHERE CodigoProdutoApp = ?";
                using (AppDb db = new())
                {
                    return db.Query<ProdutoEspecificacao>(Query, CodigoProdutoApp);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Reads one category by its server code, the same key SalveCategoria and ExcluaCategoria
        /// use.
        /// </summary>
        public ProdutoCategoria ObtenhaCategoriaProduto(long codigo)
        {
            try
            {
                string Query = "SELECT * FROM tbProdutoCategoria WHERE Codigo = ?";
                using (AppDb db = new())
                {
                    return db.QuerySingle<ProdutoCategoria>(Query, codigo);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns every stored category, with no filter or ordering.
        /// </summary>
        public List<ProdutoCategoria> ObtenhaCategoriasProduto()
        {
            try
            {
                string Query = "SELECT * FROM tbProdutoCategoria";
                using (AppDb db = new())
                {
                    return db.Query<ProdutoCategoria>(Query);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Sets warehouse stock by server code and stamps DataUltimaAtualizacao with the current
        /// time.
        /// </summary>
        public void AtualizeQtdeEmEstoque(long CodigoProduto, decimal Quantidade)
        {
            try
            {
                // Writes warehouse stock (QtdeEstoque). This is a separate column from the
                // collaborator stock QuantideComigo that the AtualizeQtdeEmEstoqueColaborador
                // overloads change.
                string Query = "UPDATE tbProduto SET QtdeEstoque = ?, DataUltimaAtualizacao = ? WHERE Codigo = ?";
                using (AppDb db = new())
                {
                    db.Execute(Query, Quantidade, UtilData.Now(), CodigoProduto);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Sets collaborator stock by server code. The int overload does the same by local key.
        /// </summary>
        public void AtualizeQtdeEmEstoqueColaborador(long CodigoProduto, decimal Quantidade)
        {
            try
            {
                using AppDb db = new();
                // Unlike the warehouse update, this one leaves DataUltimaAtualizacao unchanged.
                var qryUpdateEstoque = "UPDATE tbProduto SET QuantideComigo = ? WHERE Codigo = ?";
                db.Execute(qryUpdateEstoque, Quantidade, CodigoProduto);
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public void AtualizeQtdeEmEstoqueColaborador(int CodigoProdutoInterno, decimal Quantidade)
        {
            try
            {
                using AppDb db = new();
                // Same update matched on the local key _Codigo, so it also works for products that
                // have no server code yet.
                var qryUpdateEstoque = "UPDATE tbProduto SET QuantideComigo = ? WHERE _Codigo = ?";
                db.Execute(qryUpdateEstoque, Quantidade, CodigoProdutoInterno);
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Looks up one attachment by its own local key, the value SetFazendoDownloadAnexo and
        /// UpdatePathAnexo also match on.
        /// </summary>
        public ProdutoAnexo GetAnexo(int CodigoApp)
        {
            try
            {
                string Query = "SELECT * FROM tbProdutoAnexo WHERE _Codigo = ?";
                using (AppDb db = new())
                {
                    return db.QuerySingle<ProdutoAnexo>(Query, CodigoApp);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Reading only one column into Produto fills just QuantideComigo. A missing product
        /// returns 0m through FirstOrDefault.
        /// </summary>
        public decimal GetQuantidadeEmEstoqueLocal(long codigoProduto)
        {
            try
            {
                var QuerySelect = "SELECT QuantideComigo FROM tbProduto WHERE Codigo = ?";
                using AppDb db = new();
                // Codigo is bound as a parameter. If several rows share the code, only the first
                // row's value is returned.
                return db.Query<Produto>(QuerySelect, codigoProduto).Select(x => x.QuantideComigo).FirstOrDefault();
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public decimal GetQuantidadeEmEstoqueLocal(int codigoInterno)
        {
            try
            {
                // Same read matched on the local key _Codigo.
                var QuerySelect = "SELECT QuantideComigo FROM tbProduto WHERE _Codigo = ?";
                using AppDb db = new();
                return db.Query<Produto>(QuerySelect, codigoInterno).Select(x => x.QuantideComigo).FirstOrDefault();
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public void SetFazendoDownloadAnexo(int CodigoApp, bool Fazendo)
        {
            try
            {
                // Recebendo marks an attachment as being downloaded; ResetFlagsDeControle clears
                // it on all rows.
                string Query = "UPDATE tbProdutoAnexo SET Recebendo = ? WHERE _Codigo = ?";
                using (AppDb db = new())
                {
                    db.Execute(Query, Fazendo, CodigoApp);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Clears the Enviando and Recebendo flags on every attachment, so transfers left marked in
        /// progress can start again.
        /// </summary>
        public void ResetFlagsDeControle()
        {
            try
            {
                // There is no WHERE clause, so every attachment row in the table is updated.
                var Query = "UPDATE tbProdutoAnexo SET Enviando = ?, Recebendo = ?";
                using (AppDb db = new())
                {
                    db.Execute(Query, false, false);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public void UpdatePathAnexo(int CodigoApp, string Path)
        {
            try
            {
                // Records where the file for this attachment is stored. BdSalveProduto keeps this
                // value on attachments it matches by Codigo, because it does not recreate them.
                string Query = "UPDATE tbProdutoAnexo SET PathAnexo = ? WHERE _Codigo = ?";
                using (AppDb db = new())
                {
                    db.Execute(Query, Path, CodigoApp);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Replace the cost row, then copy its newly generated local key onto quote cost links that
        /// refer to it only by server code.
        /// </summary>
        public void SalveCustoAdicional(ProdutoCustoAdicional P)
        {
            try
            {
                using (AppDb db = new())
                {
                    var qryDelete = "DELETE FROM tbProdutoCustoAdicional WHERE Codigo = ?";
                    // Deleting first means repeated saves of the same server code keep a single
                    // cost row.
                    db.Execute(qryDelete, P.Codigo);

                    db.Insert(P);

                    var qryUpdate = "UPDATE tbProdutoAssociadoCA SET CodigoCustoApp = ? WHERE CodigoCusto = ?";


                    db.Execute(qryUpdate, P.CodigoApp, P.Codigo);

                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// With a server code, items linked by either key are returned. GROUP BY CodigoProduto and
        /// CodigoProdutoApp keeps one row per product even when both keys matched the same item.
        /// </summary>
        public List<ProdutoAssociadoOrcamento> GetProdutosDoOrcamento(int CodigoApp, long CodigoAbsOrcamento)
        {
            try
            {
                string Query = "";
                // A server code of 0 means the server has not saved the quote, so only its local
                // key is searched.
                if (CodigoAbsOrcamento != 0)
                {
                    Query = "SELECT * FROM tbProdutoAssociadoOrcamento WHERE CodigoOrcamentoApp = ? OR CodigoOrcamento = ? Group by CodigoProduto, CodigoProdutoApp ORDER BY DataAdd DESC";
                    using (AppDb db = new())
                    {
                        // Bound in order: the local key for CodigoOrcamentoApp, then the server
                        // code for CodigoOrcamento.
                        return db.Query<ProdutoAssociadoOrcamento>(Query, CodigoApp, CodigoAbsOrcamento);
                    }
                }
                else
                {
                    Query = "SELECT * FROM tbProdutoAssociadoOrcamento WHERE CodigoOrcamentoApp = ? Group by CodigoProduto, CodigoProdutoApp ORDER BY DataAdd DESC";
                    using (AppDb db = new())
                    {
                        // While the quote has no server code, only items already linked by local
                        // key are found.
                        return db.Query<ProdutoAssociadoOrcamento>(Query, CodigoApp);
                    }
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public List<ProdutoAssociadoCA> GetCustosAdicionaisDoOrcamento(int CodigoApp, long CodigoAbsOrcamento)
        {
            try
            {
                string Query = "";
                // CodigoAbsOrcamento 0 means the quote has no server code yet, so only the local
                // key is used.
                if (CodigoAbsOrcamento != 0)
                {
                    Query = "SELECT * FROM tbProdutoAssociadoCA WHERE CodigoAppOrcamento = ? OR CodigoOrcamento = ?" +
                               "ORDER BY DataAdd DESC";
                    using (AppDb db = new())
                    {
                        // Unlike the product query, no GROUP BY is applied here, so every matching
                        // cost link is returned.
                        return db.Query<ProdutoAssociadoCA>(Query, CodigoApp, CodigoAbsOrcamento);
                    }
                }
                else
                {
                    Query = "SELECT * FROM tbProdutoAssociadoCA WHERE CodigoAppOrcamento = ? ORDER BY DataAdd DESC";
                    using (AppDb db = new())
                    {
                        return db.Query<ProdutoAssociadoCA>(Query, CodigoApp);
                    }
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public List<ProdutoOrcamentoContato> GetContatosDoOrcamento(int CodigoApp, long CodigoAbsOrcamento)
        {
            try
            {
                string Query = "";
                // Same two-key rule as the cost links: the server code joins the search only when
                // it is non-zero.
                if (CodigoAbsOrcamento != 0)
                {
                    Query = "SELECT * FROM tbProdutoOrcamentoContato WHERE CodigoOrcamentoApp = ? OR CodigoOrcamento = ?" +
                               "ORDER BY DataAdd DESC";
                    using (AppDb db = new())
                    {
                        // Contacts matched by either key, newest DataAdd first, with no grouping.
                        return db.Query<ProdutoOrcamentoContato>(Query, CodigoApp, CodigoAbsOrcamento);
                    }
                }
                else
                {
                    Query = "SELECT * FROM tbProdutoOrcamentoContato WHERE CodigoOrcamentoApp = ? ORDER BY DataAdd DESC";
                    using (AppDb db = new())
                    {
                        return db.Query<ProdutoOrcamentoContato>(Query, CodigoApp);
                    }
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public ProdutoEtapaOrcamento GetEtapaDeOrcamento(long CodigoEtapa)
        {
            try
            {
                // Reads one stage by its server code.
                string Query = "SELECT * FROM tbProdutoEtapaOrcamento WHERE Codigo = ?";
                using (AppDb db = new())
                {
                    return db.QuerySingle<ProdutoEtapaOrcamento>(Query, CodigoEtapa);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public List<ProdutoEtapaOrcamento> GetEtapasOrcamento()
        {
            try
            {
                // Returns all stages unordered; GetPrimeiraEtapaOrcamento is the one that orders
                // by Posicao.
                string Query = "SELECT * FROM tbProdutoEtapaOrcamento";
                using (AppDb db = new())
                {
                    return db.Query<ProdutoEtapaOrcamento>(Query);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Cost listing: without text, page n starts at n*50 with 50 rows. With text, the first 15
        /// matches are returned.
        /// </summary>
        public List<ProdutoCustoAdicional> GetCustosAdicionaisToShow(int Paginacao, string FiltroTxt)
        {
            try
            {
                StringBuilder Query = new();
                // Costs flagged Removido are always left out, with or without filter text.
                Query.AppendLine("SELECT * FROM tbProdutoCustoAdicional WHERE Removido = false");
                if (!string.IsNullOrEmpty(FiltroTxt))
                {
                    Query.AppendLine(" AND " + UtilString.FiltroLike("Descricao", FiltroTxt));
                }
                if (string.IsNullOrEmpty(FiltroTxt))
                {
                    // Example: Paginacao 2 gives LIMIT 100,50, rows 100 to 149. No ORDER BY is
                    // set, so page boundaries follow the order in which SQLite returns the rows.
                    Query.AppendLine($"LIMIT {Paginacao * 50},50");
                }
                else
                {
                    Query.AppendLine($"LIMIT 15");
                }
                using (AppDb db = new())
                {
                    // Called without arguments because the query has no placeholders; the filter
                    // and the limit are inside the SQL text.
                    return db.Query<ProdutoCustoAdicional>(Query.ToString());
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }
        /// <summary>
        /// Called once the server has saved a locally created product. It writes the server code
        /// and Sync = true, then copies the server code onto every quote, task and invoice item
        /// that links to the product only through its local key.
        /// </summary>
        public void AtualizeProdutoSalvoServer(int CodigoProdutoApp, long CodigoAbs)
        {
            // Values are added to Parameters in the same order as the placeholders they fill:
            // server code, Sync, then the local key.
            List<object> Parameters = new();
            StringBuilder QUdate = new();
            QUdate.AppendLine("UPDATE tbProduto");
            QUdate.AppendLine("SET Codigo = ?,");
            QUdate.AppendLine("Sync = ?");
            Parameters.Add(CodigoAbs);
            Parameters.Add(true);
            QUdate.AppendLine("WHERE _Codigo = ?");
            Parameters.Add(CodigoProdutoApp);
            // There is no try/catch here, so a failure reaches the caller without passing through
            // TrateExcessao.
            using (AppDb db = new())
            {
                db.Execute(QUdate.ToString(), Parameters.ToArray());

                var updateProdutoOrcamento = "UPDATE tbProdutoAssociadoOrcamento SET CodigoProduto = ?  WHERE CodigoProdutoApp = ?";

                // The reverse of the backfill in BdSalveProduto: quote items that know only the
                // local key receive the new server code.
                db.Execute(updateProdutoOrcamento, CodigoAbs, CodigoProdutoApp);

                // Task links store the product server code in their Codigo column, matched by the
                // same local key.
                var updateProdutoTarefa = "UPDATE tbProdutoAssociadoTarefa SET Codigo = ?  WHERE CodigoProdutoApp = ?";

                db.Execute(updateProdutoTarefa, CodigoAbs, CodigoProdutoApp);

                var updateProdutoFatura = "UPDATE tbProdutoAssociadoFatura SET Codigo = ?  WHERE CodigoProdutoApp = ?";
                // Invoice links also receive it in their Codigo column.
                db.Execute(updateProdutoFatura, CodigoAbs, CodigoProdutoApp);
            }
        }

        /// <summary>
        /// Same as AtualizeProdutoSalvoServer for services, except that the server identity is a
        /// Guid.
        /// </summary>
        public void AtualizeServicoSalvoServer(int CodigoServicopp, System.Guid id)
        {
            // Parameters are collected in placeholder order: Guid, Sync, then the local key.
            List<object> Parameters = new();
            StringBuilder QUdate = new();
            QUdate.AppendLine("UPDATE tbServicos");
            QUdate.AppendLine("SET Id = ?,");
            QUdate.AppendLine("Sync = ?");
            Parameters.Add(id);
            Parameters.Add(true);
            QUdate.AppendLine("WHERE _Codigo = ?");
            Parameters.Add(CodigoServicopp);
            using (AppDb db = new())
            {
                // As with products, there is no try/catch, so errors pass straight to the caller.
                db.Execute(QUdate.ToString(), Parameters.ToArray());

                var updateProdutoOrcamento = "UPDATE tbServicoAssociadoOrcamento SET CodigoServico = ?  WHERE CodigoServicoApp = ?";

                // Quote links take the Guid in CodigoServico, the value SalveOrcamentoFromServer
                // later passes to GetServico.
                db.Execute(updateProdutoOrcamento, id, CodigoServicopp);

                var updateProdutoTarefa = "UPDATE tbServicoAssociadoTarefa SET ServicoId = ?  WHERE CodigoServicoApp = ?";

                db.Execute(updateProdutoTarefa, id, CodigoServicopp);

                var updateProdutoFatura = "UPDATE tbServicoAssociadoFatura SET ServicoId = ?  WHERE CodigoServicoApp = ?";
                // Task and invoice links receive the Guid in their ServicoId column.
                db.Execute(updateProdutoFatura, id, CodigoServicopp);
            }
        }

        /// <summary>
        /// Entry point for saving a quote, whether it was created locally or came from the server.
        /// It works out whether the quote already exists, by server code first and local key
        /// second, and then either edits it or inserts it with all child rows.
        /// </summary>
        public ProdutoOrcamento SalveOrcamento(ProdutoOrcamento Orcamento,
                                               List<ProdutoAssociadoOrcamento> Produtos,
                                               List<ServicoAssociadoOrcamento> Servicos,
                                               List<ProdutoAssociadoCA> CustosAdicionais,
                                               List<ProdutoOrcamentoContato> Contatos, List<ProdutoOrcamentoAlteracao> Alteracoes, bool setSync = false)
        {
            // GetOrcamento opens connections of its own, so the existence checks below read
            // through AppDb instances separate from the db used for the writes.
            try
            {
                using AppDb db = new();
                // A server code of 0 or less means the server has not saved this quote yet.
                // Passing -1 makes sure such a quote never matches a stored row through its server
                // code.
                ProdutoOrcamento orcamentoExistente = GetOrcamento(Orcamento.Codigo > 0 ? Orcamento.Codigo : -1);

                // Found by server code, so the local key comes from the stored row. The edit path
                // then overwrites that row instead of inserting a duplicate.
                if (orcamentoExistente != null)
                {
                    // Example: a server quote with Codigo 500 that is already stored as local row
                    // 12 takes CodigoApp 12 and is edited, not inserted a second time.
                    Orcamento.CodigoApp = orcamentoExistente.CodigoApp;
                }
                else
                {
                    // Not found by server code, but the stored row found by local key may already
                    // have been confirmed by the server. Its Codigo and Id are copied over so the
                    // update does not reset them to the unsaved values.
                    ProdutoOrcamento orcamentoExistenteToPatch = GetOrcamento(Orcamento.CodigoApp);

                    // Example: a quote saved locally as row 7, which the server later confirmed
                    // with Codigo 900, arrives again with Codigo 0. The first lookup with -1
                    // misses, this lookup finds row 7, and Codigo 900 and the stored Id are copied
                    // onto the object before row 7 is edited.
                    if (orcamentoExistenteToPatch != null && orcamentoExistenteToPatch.Codigo != 0)
                    {
                        Orcamento.Codigo = orcamentoExistenteToPatch.Codigo;
                        Orcamento.Id = orcamentoExistenteToPatch.Id;
                    }
                }

                // A positive local key means a row exists and is edited. A key of 0 means a new
                // insert, and SQLite-net assigns the key to Orcamento.CodigoApp during the insert.
                if (Orcamento.CodigoApp > 0)
                {
                    // setSync reaches only this edit path.
                    return EditeOrcamento(Orcamento, Produtos, Servicos, CustosAdicionais, Contatos, Alteracoes, db, setSync);
                }
                else
                {
                    // The insert path receives no setSync, so a new quote is stored with whatever
                    // Sync value the object already carries.
                    return SalveNovoOrcamento(Orcamento, Produtos, Servicos, CustosAdicionais, Contatos, Alteracoes, db);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Inserts the quote first so its generated local key exists, then points every child row
        /// at that key before inserting it.
        /// </summary>
        private ProdutoOrcamento SalveNovoOrcamento(ProdutoOrcamento Orcamento, List<ProdutoAssociadoOrcamento> Produtos,
                                                    List<ServicoAssociadoOrcamento> Servicos,
                                                    List<ProdutoAssociadoCA> CustosAdicionais,
                                                    List<ProdutoOrcamentoContato> Contatos, List<ProdutoOrcamentoAlteracao> Alteracoes,
                                                    AppDb db)
        {

            // SQLite-net fills Orcamento.CodigoApp here, and the loops below copy it onto each
            // child.
            db.Insert(Orcamento);
            foreach (ProdutoAssociadoOrcamento P in Produtos)
            {
                // Only the local quote key is set; any server codes the item already carries are
                // stored unchanged.
                P.CodigoOrcamentoApp = Orcamento.CodigoApp;
                db.Insert(P);
            }
            foreach (ServicoAssociadoOrcamento S in Servicos)
            {
                S.CodigoOrcamentoApp = Orcamento.CodigoApp;
                db.Insert(S);
            }
            foreach (ProdutoAssociadoCA C in CustosAdicionais)
            {
                C.CodigoAppOrcamento = Orcamento.CodigoApp;
                db.Insert(C);
            }
            foreach (ProdutoOrcamentoContato C in Contatos)
            {
                C.CodigoOrcamentoApp = Orcamento.CodigoApp;
                db.Insert(C);
            }
            foreach (ProdutoOrcamentoAlteracao A in Alteracoes)
            {
                A.CodigoOrcamentoApp = Orcamento.CodigoApp;
                db.Insert(A);
            }
            // Returns the argument itself, now holding its generated local key.
            return Orcamento;
        }

        /// <summary>
        /// The quote row is updated in place. Each child collection is then replaced: rows linked
        /// either by local key or by server code are deleted and the given lists are inserted
        /// again.
        /// </summary>
        private ProdutoOrcamento EditeOrcamento(ProdutoOrcamento Orcamento, List<ProdutoAssociadoOrcamento> Produtos,
                                                List<ServicoAssociadoOrcamento> Servicos,
                                                List<ProdutoAssociadoCA> CustosAdicionais,
                                                List<ProdutoOrcamentoContato> Contatos, List<ProdutoOrcamentoAlteracao> alteracoes, AppDb db, bool setSync = false)
        {
            // Sync follows the caller: false for local edits, so the quote is sent again later,
            // and true when the data came from the server.
            Orcamento.Sync = setSync;

            // Updates the row whose primary key matches Orcamento.CodigoApp, which SalveOrcamento
            // has already settled.
            db.Update(Orcamento);
            // Delete by local key OR server code, because children that arrived from the server
            // may carry only the server code. A server code of 0 never matches through the OR.
            var queryDelete = "DELETE FROM tbProdutoAssociadoOrcamento WHERE CodigoOrcamentoApp = ? OR (CodigoOrcamento = ? AND CodigoOrcamento <> 0)";

            // Example: CodigoApp 12 with Codigo 0 deletes only items whose CodigoOrcamentoApp is
            // 12. With Codigo 900 it also deletes items that carry CodigoOrcamento 900 under
            // another local key. The incoming list is then inserted under 12.
            db.Execute(queryDelete, Orcamento.CodigoApp, Orcamento.Codigo);

            foreach (ProdutoAssociadoOrcamento P in Produtos)
            {
                P.CodigoOrcamentoApp = Orcamento.CodigoApp;
                db.Insert(P);
            }

            // Services, costs, contacts and changes each follow the same delete-then-insert step
            // on their own table.
            queryDelete = "DELETE FROM tbServicoAssociadoOrcamento WHERE CodigoOrcamentoApp = ? OR (CodigoOrcamento = ? AND CodigoOrcamento <> 0)";
            db.Execute(queryDelete, Orcamento.CodigoApp, Orcamento.Codigo);

            foreach (ServicoAssociadoOrcamento S in Servicos)
            {
                S.CodigoOrcamentoApp = Orcamento.CodigoApp;
                db.Insert(S);
            }

            // Cost links name the local quote key CodigoAppOrcamento instead of
            // CodigoOrcamentoApp, here and in every other query on this table.
            queryDelete = "DELETE FROM tbProdutoAssociadoCA WHERE CodigoAppOrcamento = ? OR (CodigoOrcamento = ? AND CodigoOrcamento <> 0)";

            db.Execute(queryDelete, Orcamento.CodigoApp, Orcamento.Codigo);

            foreach (ProdutoAssociadoCA C in CustosAdicionais)
            {
                C.CodigoAppOrcamento = Orcamento.CodigoApp;
                db.Insert(C);
            }

            queryDelete = "DELETE FROM tbProdutoOrcamentoContato WHERE CodigoOrcamentoApp = ? OR (CodigoOrcamento = ? AND CodigoOrcamento <> 0)";
            db.Execute(queryDelete, Orcamento.CodigoApp, Orcamento.Codigo);

            foreach (ProdutoOrcamentoContato C in Contatos)
            {
                C.CodigoOrcamentoApp = Orcamento.CodigoApp;
                db.Insert(C);
            }

            // This is the same table name ObtenhaAlteracoes reads from.
            queryDelete = "DELETE FROM tbprodutoOrcamentoAlteracao WHERE CodigoOrcamentoApp = ? OR (CodigoOrcamento = ? AND CodigoOrcamento <> 0)";
            db.Execute(queryDelete, Orcamento.CodigoApp, Orcamento.Codigo);

            foreach (ProdutoOrcamentoAlteracao alteracao in alteracoes)
            {
                alteracao.CodigoOrcamentoApp = Orcamento.CodigoApp;
                db.Insert(alteracao);
            }

            // Returns the argument itself, with Sync set to setSync.
            return Orcamento;
        }

        /// <summary>
        /// Returns quotes grouped by calendar day, using the Data.Date value as the key. The SQL
        /// orders them by Data descending, so each day's list stays newest first.
        /// </summary>
        public Dictionary<System.DateTime, List<ProdutoOrcamento>> GetOrcamentosToShow(string TxtFiltro = "", int? Paginacao = null,
                                                                                        System.DateTime? Data = null, int CodigoCliente = 0,
                                                                                        int CodigoTarefaApp = 0 , long CodigoTarefa = 0)
        {
            try
            {
                // Condition text goes into the SQL string while the values go into Parameters in
                // the same order. Any AND added later must append its value at the same point.
                StringBuilder Query = new();
                List<object> Parameters = new();
                Query.AppendLine("SELECT * FROM tbProdutoOrcamento");
                Query.AppendLine("WHERE 1=1");
                // Quotes flagged deleted by ExcluaOrcamento are never listed here.
                Query.AppendLine("AND Excluido = ?");
                Parameters.Add(false);
                // The task key is written straight into the SQL text. It is an int, so only digits
                // can appear there.
                Query.AppendLine($"AND ((CodigoTarefaApp = {CodigoTarefaApp}) ");

                // With both task arguments at their default 0, the group reduces to
                // CodigoTarefaApp = 0, so only quotes not tied to a local task are listed.
                if(CodigoTarefa != 0)
                {
                    // Example: ListaCodigoTarefa "10, 25,30" loses its spaces and is wrapped as
                    // ",10,25,30,", which LIKE "%,25,%" matches for task 25. The surrounding
                    // commas stop task 2 or task 5 from matching inside 25.
                    Query.AppendLine($"OR (',' || REPLACE(ListaCodigoTarefa, ' ', '') || ',' LIKE ?) OR CodigoTarefa = {CodigoTarefa} ");
                    Parameters.Add($"%,{CodigoTarefa},%");

                }
                // Closes the task group, so its OR branches cannot bypass the Excluido condition
                // or the ones that follow.
                Query.AppendLine(") ");

                // The client filter applies only to a positive local client key.
                if(CodigoCliente > 0)
                {
                    Query.AppendLine("AND CodigoClienteApp = ?");
                    Parameters.Add(CodigoCliente);
                }

                if (!string.IsNullOrWhiteSpace(TxtFiltro))
                {
                    Query.AppendLine("AND (" + UtilString.FiltroLike("IDPublico", TxtFiltro));
                    Query.AppendLine("OR " + UtilString.FiltroLike("NomeCliente", TxtFiltro));
                    // The closing parenthesis ends the OR group opened on IDPublico and keeps the
                    // three text matches together.
                    Query.AppendLine("OR " + UtilString.FiltroLike("ValorTotal", TxtFiltro) + ")");
                }
                // A date filter returns the whole day from UtilData.ObtenhaDataInicio to
                // UtilData.ObtenhaDataFim and no LIMIT is added.
                if (Data.HasValue)
                {
                    Query.AppendLine("AND Data >= ?");
                    Query.AppendLine("AND Data <= ?");
                    Parameters.Add(UtilData.ObtenhaDataInicio(Data.Value));
                    Parameters.Add(UtilData.ObtenhaDataFim(Data.Value));
                }
                Query.AppendLine("ORDER BY Data DESC");
                // Paging only applies without a date or text filter: page n covers rows n*25 to
                // n*25+24, so page 2 starts at offset 50.
                if (!Data.HasValue)
                {
                    // The text check here uses IsNullOrEmpty while the one above uses
                    // IsNullOrWhiteSpace. Whitespace-only text therefore adds no condition but
                    // still takes LIMIT 25 with no offset, and Paginacao is not used.
                    if (!string.IsNullOrEmpty(TxtFiltro))
                    {
                        Query.AppendLine("LIMIT 25");
                    }
                    else if (Paginacao.HasValue)
                    {
                        Query.AppendLine($"LIMIT {Paginacao.Value * 25},25");
                    }
                    else
                    {
                        // With no page given, the first 25 quotes are returned.
                        Query.AppendLine("LIMIT 25");
                    }
                }

                // One list per calendar day, created the first time that day appears.
                Dictionary<System.DateTime, List<ProdutoOrcamento>> Resultado = new();
                using (AppDb db = new())
                {
                    var Lista = db.Query<ProdutoOrcamento>(Query.ToString(), Parameters.ToArray());
                    foreach (var Orcamento in Lista)
                    {
                        // Date drops the time part, so quotes at 09:00 and 14:30 on the same day
                        // share one key.
                        if (!Resultado.ContainsKey(Orcamento.Data.Date))
                        {
                            Resultado.Add(Orcamento.Data.Date, new List<ProdutoOrcamento>());
                        }
                        Resultado[Orcamento.Data.Date].Add(Orcamento);
                    }
                }
                return Resultado;
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public List<ProdutoOrcamento> GetAllOrcamentos()
        {
            try
            {
                // Returns every quote row, including those flagged deleted.
                string Query = "SELECT * FROM tbProdutoOrcamento";
                using (AppDb db = new())
                {
                    return db.Query<ProdutoOrcamento>(Query);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public ProdutoEtapaOrcamento GetPrimeiraEtapaOrcamento()
        {
            try
            {
                // Lowest Posicao first, limited to one row, so the earliest stage is returned.
                string Query = "SELECT * FROM tbProdutoEtapaOrcamento ORDER BY Posicao ASC LIMIT 1";
                using (AppDb db = new())
                {
                    return db.QuerySingle<ProdutoEtapaOrcamento>(Query);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public ProdutoOrcamento GetOrcamento(int CodigoApp)
        {
            try
            {
                // Lookup by local key. SalveOrcamento uses it to find a stored quote that did not
                // match by server code.
                string Query = "SELECT * FROM tbProdutoOrcamento WHERE _Codigo = ?";
                using (AppDb db = new())
                {
                    return db.QuerySingle<ProdutoOrcamento>(Query, CodigoApp);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }
        /// <summary>
        /// ApenasAtualiza keeps the rows and only flags the quote as deleted, so
        /// GetOrcamentosExcluidosNaoSync can still report it to the server. The hard delete removes
        /// contacts, costs and products first, then the quote.
        /// </summary>
        public void ExcluaOrcamento(int CodigoApp, bool ApenasAtualiza)
        {
            try
            {
                using AppDb db = new();
                if (ApenasAtualiza)
                {
                    // Only the Excluido flag changes; the quote's children stay in place.
                    db.Execute("UPDATE tbProdutoOrcamento SET Excluido = ? WHERE _Codigo = ?", true, CodigoApp);
                }
                else
                {
                    // Children are removed before the quote itself, each by its own local-key
                    // column.
                    db.Execute("DELETE FROM tbProdutoOrcamentoContato WHERE CodigoOrcamentoApp = ?", CodigoApp);
                    db.Execute("DELETE FROM tbProdutoAssociadoCA WHERE CodigoAppOrcamento = ?", CodigoApp);
                    db.Execute("DELETE FROM tbProdutoAssociadoOrcamento WHERE CodigoOrcamentoApp = ?", CodigoApp);
                    db.Execute("DELETE FROM tbProdutoOrcamento WHERE _Codigo = ?", CodigoApp);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Ordered by local key so unsynced quotes are sent in the order they were created.
        /// </summary>
        public List<ProdutoOrcamento> GetOrcamentosNaoSincronizados()
        {
            try
            {
                // Sync = false selects quotes saved through the local edit path or never confirmed
                // by the server.
                string Query = "SELECT * FROM tbProdutoOrcamento WHERE Sync = ? ORDER BY _Codigo asc";
                using (AppDb db = new())
                {
                    return db.Query<ProdutoOrcamento>(Query, false);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public List<ProdutoOrcamento> GetOrcamentosExcluidosNaoSync()
        {
            try
            {
                // Every quote flagged deleted is returned, whatever its Sync value.
                string Query = "SELECT * FROM tbProdutoOrcamento WHERE Excluido = ?";
                using (AppDb db = new())
                {
                    return db.Query<ProdutoOrcamento>(Query, true);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public List<Produto> GetProdutosNaoSincronizados()
        {
            try
            {
                // Products with Sync = false, oldest local key first.
                string Query = "SELECT * FROM tbProduto WHERE Sync = ? ORDER BY _Codigo asc";
                using (AppDb db = new())
                {
                    return db.Query<Produto>(Query, false);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public List<Produto> GetProdutosExcluidosNaoSincronizados()
        {
            try
            {
                // Selects the soft-removed products that ExcluaProdutoSoftRemove flagged.
                string Query = "SELECT * FROM tbProduto WHERE Removido = ?";
                using (AppDb db = new())
                {
                    return db.Query<Produto>(Query, true);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public List<Servicos> GetServicosNaoSincronizados()
        {
            try
            {
                // Services with Sync = false, for example after AtualizarServicoOrcamento ran with
                // atualizaSync.
                string Query = "SELECT * FROM tbServicos WHERE Sync = ? ORDER BY _Codigo asc";
                using (AppDb db = new())
                {
                    return db.Query<Servicos>(Query, false);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public List<Servicos> GetServicosExcluidosNaoSincronizados()
        {
            try
            {
                // Selects the services flagged by ExcluaServicoSoftRemove.
                string Query = "SELECT * FROM tbServicos WHERE Excluido = ?";
                using (AppDb db = new())
                {
                    return db.Query<Servicos>(Query, true);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public int GetQtdeProdutosNaoSincronizados()
        {
            try
            {
                // Sync = 0 is how a false flag is stored in the column. The count comes back as
                // one scalar through QuerySingle<int>.
                string Query = "SELECT Count(*) FROM tbProduto WHERE Sync = 0";
                using (AppDb db = new())
                {
                    return db.QuerySingle<int>(Query);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public int GetQtdeServicosNaoSincronizados()
        {
            try
            {
                // Same count for services.
                string Query = "SELECT Count(*) FROM tbServicos WHERE Sync = 0";
                using (AppDb db = new())
                {
                    return db.QuerySingle<int>(Query);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public void AtualizeUrlProduto(int CodigoProdutoApp, string Url)
        {
            try
            {
                // Stores the image URL on the product with this local key.
                string Query = "UPDATE tbProduto SET UrlImagem = ? WHERE _Codigo = ?";
                using (AppDb db = new())
                {
                    db.Execute(Query, Url, CodigoProdutoApp);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Called after the server confirms a quote. It stores the server code, public id and Guid,
        /// marks the quote as synced and copies the server code onto the child rows.
        /// </summary>
        public void AtualizeOrcamentoSalvoServidor(int CodigoApp, long CodigoAbs, long IDPublico,
                                                    System.Guid IdOrcamento, List<ProdutoOrcamentoContato> Contatos)
        {
            try
            {
                using AppDb db = new();
                string QlUpdate = "UPDATE tbProdutoOrcamento SET Codigo = ?, Sync = ?, IDPublico = ?, Id = ? WHERE _Codigo = ?";
                // Arguments follow the placeholders: server code, Sync = true, public id, Guid,
                // then the local key that finds the row.
                db.Execute(QlUpdate, CodigoAbs, true, IDPublico, IdOrcamento, CodigoApp);

                QlUpdate = "UPDATE tbProdutoAssociadoOrcamento SET CodigoOrcamento = ? WHERE CodigoOrcamentoApp = ?";
                // Only product items, cost links and contacts receive the server code here.
                db.Execute(QlUpdate, CodigoAbs, CodigoApp);

                QlUpdate = "UPDATE tbProdutoAssociadoCA SET CodigoOrcamento = ? WHERE CodigoAppOrcamento = ?";
                db.Execute(QlUpdate, CodigoAbs, CodigoApp);


                // Contacts are first given the server code and are then deleted and replaced by
                // the list the server returned. The server's version of the contacts wins.
                QlUpdate = "UPDATE tbProdutoOrcamentoContato SET CodigoOrcamento = ? WHERE CodigoOrcamentoApp = ?";
                db.Execute(QlUpdate, CodigoAbs, CodigoApp);

                QlUpdate = "DELETE FROM tbProdutoOrcamentoContato WHERE CodigoOrcamentoApp = ?";
                // Deleting by local key removes every contact this quote had, including the ones
                // just updated above.
                db.Execute(QlUpdate, CodigoApp);

                // The contacts are inserted exactly as given. Any link back to the quote must
                // already be set on each item by the caller.
                foreach (var C in Contatos)
                {
                    db.Insert(C);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public void DeleteEtapaOrcamento(long Codigo)
        {
            try
            {
                using AppDb db = new();
                db.Execute("DELETE FROM tbProdutoEtapaOrcamento WHERE Codigo = ?", Codigo);
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Replace by server code, like SalveCategoria.
        /// </summary>
        public void SalveEtapaOrcamento(ProdutoEtapaOrcamento Etapa)
        {
            try
            {
                using AppDb db = new();
                // Deleting first means a repeated save of one stage code leaves a single row.
                db.Execute("DELETE FROM tbProdutoEtapaOrcamento WHERE Codigo = ?", Etapa.Codigo);
                db.Insert(Etapa);
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public ProdutoOrcamento GetOrcamento(long Codigo)
        {
            try
            {
                // Lookup by server code, the column AtualizeOrcamentoSalvoServidor fills once the
                // server accepts a quote.
                string Query = "SELECT * FROM tbProdutoOrcamento WHERE Codigo = ?";
                using (AppDb db = new())
                {
                    return db.QuerySingle<ProdutoOrcamento>(Query, Codigo);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public ProdutoCustoAdicional GetCustoAdicional(long Codigo)
        {
            try
            {
                // Reads one cost by server code. SalveOrcamentoFromServer uses it to resolve cost
                // links to their local key.
                string Query = "SELECT * FROM tbProdutoCustoAdicional WHERE Codigo = ?";
                using (AppDb db = new())
                {
                    return db.QuerySingle<ProdutoCustoAdicional>(Query, Codigo);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public void SalveOrcamentoFromServer(List<OrcamentoFull> Orcamentos)
        {
            using AppDb db = new();
            // Errors are reported by the overload called here.
            SalveOrcamentoFromServer(Orcamentos, db);
        }

        /// <summary>
        /// Applies server-side changes through SalveOrcamento with setSync true, so the changed
        /// quotes are not queued to be sent back.
        /// </summary>
        public void AltereOrcamentosFromServer(List<OrcamentoFull> Orcamentos)
        {
            try
            {
                // Each quote goes through SalveOrcamento on its own. An exception on one quote
                // stops the loop, and the quotes after it are not processed.
                foreach (var orcamento in Orcamentos)
                {
                    SalveOrcamento(orcamento.Orcamento, orcamento.Produtos, orcamento.Servicos, orcamento.Custos, orcamento.Contatos, orcamento.Alteracoes, true);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Inserts server quotes that are not stored locally. Quotes whose server code is already
        /// present are skipped, not updated; AltereOrcamentosFromServer handles updates.
        /// </summary>
        public void SalveOrcamentoFromServer(List<OrcamentoFull> Orcamentos, AppDb bd)
        {
            try
            {
                using AppDb db = new();

                // Quotes are handled one at a time, and all inserts share the same connection.
                foreach (var orcamento in Orcamentos)
                {
                    // Existence is checked by server code through GetOrcamento, which reads on its
                    // own connection.
                    if (GetOrcamento(orcamento.Orcamento.Codigo) == null)
                    {
                        // As the push path does: server codes of the task and client mapped to their local keys.
                        var Tarefa = orcamento.Orcamento.CodigoTarefa > 0 ? CydaTro.Servicos.ServicoDeTarefa.ObtenhaServico().ObtenhaTarefa(orcamento.Orcamento.CodigoTarefa) : null;
                        var Cliente = orcamento.Orcamento.CodigoCliente > 0 ? CydaTro.Servicos.ServicoDeCliente.ObtenhaServico().ObtenhaCliente(orcamento.Orcamento.CodigoCliente) : null;
                        // A task or client that is not stored locally leaves the quote's local
                        // link at 0.
                        orcamento.Orcamento.CodigoTarefaApp = Tarefa == null ? 0 : Tarefa.CodigoInterno;
                        orcamento.Orcamento.CodigoClienteApp = Cliente == null ? 0 : Cliente.CodigoInterno;
                        // Insert fills orcamento.Orcamento.CodigoApp, which every child loop below
                        // copies onto its rows.
                        db.Insert(orcamento.Orcamento);
                        foreach (ProdutoAssociadoOrcamento P in orcamento.Produtos)
                        {
                            // Server items refer to products, services and costs by server code.
                            // Each one is resolved to its local key, and 0 is stored when the
                            // referenced record is not local yet.
                            var Produto = GetProduto(P.CodigoProduto);
                            // Example: an item for product 55 that finds local row 8 stores
                            // CodigoProdutoApp 8. With no product 55 stored, it stores 0.
                            P.CodigoProdutoApp = Produto == null ? 0 : Produto.CodigoApp;
                            P.Id = P.Id;
                            P.CodigoOrcamentoApp = orcamento.Orcamento.CodigoApp;
                            db.Insert(P);
                        }
                        foreach (ServicoAssociadoOrcamento S in orcamento.Servicos)
                        {
                            var Servico = GetServico(S.CodigoServico);
                            // Services are resolved by the Guid held in CodigoServico, the value
                            // AtualizeServicoSalvoServer writes into quote links.
                            S.CodigoServicoApp = Servico == null ? 0 : Servico.Codigointerno;
                            S.Id = S.Id;
                            S.CodigoOrcamentoApp = orcamento.Orcamento.CodigoApp;
                            db.Insert(S);
                        }
                        foreach (ProdutoAssociadoCA C in orcamento.Custos)
                        {
                            var Custo = GetCustoAdicional(C.CodigoCusto);
                            // Costs are resolved by server code through GetCustoAdicional.
                            C.CodigoCustoApp = Custo == null ? 0 : Custo.CodigoApp;
                            C.CodigoAppOrcamento = orcamento.Orcamento.CodigoApp;
                            db.Insert(C);
                        }
                        foreach (ProdutoOrcamentoContato C in orcamento.Contatos)
                        {
                            // Contacts and changes need no lookup; they only take the new local
                            // quote key.
                            C.CodigoOrcamentoApp = orcamento.Orcamento.CodigoApp;
                            db.Insert(C);
                        }
                        foreach (ProdutoOrcamentoAlteracao A in orcamento.Alteracoes)
                        {
                            A.CodigoOrcamentoApp = orcamento.Orcamento.CodigoApp;
                            db.Insert(A);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public List<ProdutoOrcamentoAlteracao> ObtenhaAlteracoes(ProdutoOrcamento Orcamento, bool ApenasEtapas)
        {
            try
            {
                StringBuilder Query = new();
                List<object> Parameters = new();
                Query.AppendLine("SELECT * FROM tbprodutoOrcamentoAlteracao");
                // Changes are listed by the local quote key only.
                Query.AppendLine("WHERE CodigoOrcamentoApp = ?");
                // With ApenasEtapas only the changes whose altered column is the stage are
                // returned, newest first.
                Parameters.Add(Orcamento.CodigoApp);
                if (ApenasEtapas)
                {
                    Query.AppendLine("AND ColunaAlterada = ?");
                    // The enum value is bound as a parameter, so the stage filter compares the
                    // stored column against that member's value.
                    Parameters.Add(Enumeradores.ColunaAlteracaoOrcamento.Etapa);
                }
                Query.AppendLine("ORDER BY Data DESC");

                using (AppDb db = new())
                {
                    // Returns the changes newest first.
                    return db.Query<ProdutoOrcamentoAlteracao>(Query.ToString(), Parameters.ToArray());
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Guid.Empty switches the lookup to the local key, codigoInterno. Callers that pass only
        /// an empty Guid look up local key 0.
        /// </summary>
        public Servicos GetServico(System.Guid Codigo, int codigoInterno = 0)
        {
            try
            {
                // A non-empty Guid searches the Id column, and the local key argument is then not
                // used.
                if (Codigo != System.Guid.Empty)
                {
                    string Query = "SELECT * FROM tbServicos WHERE Id = ?";
                    using (AppDb db = new())
                    {
                        return db.QuerySingle<Servicos>(Query, Codigo);
                    }
                }
                else
                {
                    string Query = "SELECT * FROM tbServicos WHERE _Codigo = ?";
                    using (AppDb db = new())
                    {
                        return db.QuerySingle<Servicos>(Query, codigoInterno);
                    }
                }

            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Same two-key lookup as GetProdutosDoOrcamento, grouped by CodigoServico.
        /// </summary>
        public List<ServicoAssociadoOrcamento> GetServicosDoOrcamento(int CodigoApp, long CodigoAbsOrcamento)
        {
            try
            {
                string Query = "";
                if (CodigoAbsOrcamento != 0)
                {
                    // GROUP BY CodigoServico alone returns one row per service code. Example: two
                    // items that carry the same CodigoServico come back as a single row.
                    Query = "SELECT * FROM tbServicoAssociadoOrcamento WHERE CodigoOrcamentoApp = ? OR CodigoOrcamento = ? Group by CodigoServico ORDER BY DataAdd DESC";
                    using (AppDb db = new())
                    {
                        return db.Query<ServicoAssociadoOrcamento>(Query, CodigoApp, CodigoAbsOrcamento);
                    }
                }
                else
                {
                    // Without a server code, only items linked by local key are searched.
                    Query = "SELECT * FROM tbServicoAssociadoOrcamento WHERE CodigoOrcamentoApp = ? Group by CodigoServico ORDER BY DataAdd DESC";
                    using (AppDb db = new())
                    {
                        return db.Query<ServicoAssociadoOrcamento>(Query, CodigoApp);
                    }
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public List<Servicos> GetServicos()
        {
            try
            {
                // Returns every stored service, including inactive and removed ones.
                string Query = "SELECT * FROM tbServicos";
                using (AppDb db = new())
                {
                    return db.Query<Servicos>(Query);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Upsert by service Guid. The stored local key is copied onto the incoming object before
        /// the update so the same row is kept.
        /// </summary>
        public void InserirServicoOrcamento(Servicos servicos)
        {
            try
            {
                using AppDb db = new();
                // The lookup is by Guid; with Guid.Empty it falls back to local key 0.
                var servicoExistente = GetServico(servicos.Id);
                if (servicoExistente != null)
                {
                    // Copying the stored key onto the incoming object keeps its Codigointerno
                    // equal to the stored row's key.
                    servicos.Codigointerno = servicoExistente.Codigointerno;
                    db.Update(servicoExistente.Update(servicos));
                }
                else
                {
                    // No stored service has this Guid, so a new row is added.
                    db.Insert(servicos);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// With atualizaSync the row is also marked unsynced, which queues it for upload.
        /// </summary>
        public void AtualizarServicoOrcamento(Servicos servico, bool atualizaSync = false)
        {
            try
            {
                using AppDb db = new();
                if (!atualizaSync)
                {
                    // Only title, price, the Ativo and Excluido flags and the description are
                    // written, matched by Guid; all other columns keep their stored values.
                    var update = "UPDATE tbServicos SET Titulo = ?, Preco = ?, Ativo = ?, Excluido = ?, Descricao = ? WHERE Id = ?";
                    db.Execute(update, servico.Titulo, servico.Preco, servico.Ativo, servico.Excluido, servico.Descricao, servico.Id);
                }
                else
                {
                    var update = "UPDATE tbServicos SET Titulo = ?, Preco = ?, Ativo = ?, Excluido = ?, Descricao = ?, Sync = ? WHERE Id = ?";
                    // The extra false sets Sync, so GetServicosNaoSincronizados picks the service
                    // up.
                    db.Execute(update, servico.Titulo, servico.Preco, servico.Ativo, servico.Excluido, servico.Descricao, false, servico.Id);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public void RemoverServicoOrcamento(System.Guid servicoId)
        {
            try
            {
                using AppDb db = new();
                // Hard delete by Guid. Links to the service in quotes, tasks or invoices are not
                // touched here.
                db.Execute("DELETE FROM tbServicos WHERE Id = ?", servicoId);
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public void RemoverServicoOrcamento(int codigoInternoServico)
        {
            try
            {
                using AppDb db = new();
                // Hard delete by local key, so it also works for services that have no Guid yet.
                db.Execute("DELETE FROM tbServicos WHERE _Codigo = ?", codigoInternoServico);
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Active services ordered by title, with the same 100-row paging as GetProdutosToShow.
        /// </summary>
        public List<Servicos> GetServicosToShow(string Filtro, int Paginacao)
        {
            try
            {
                StringBuilder Query = new();
                Query.AppendLine("SELECT * FROM tbServicos");
                Query.AppendLine("WHERE 1=1");
                Query.AppendLine("AND Ativo = ?");
                if (!string.IsNullOrEmpty(Filtro))
                {
                    // Only Titulo is searched.
                    Query.AppendLine($"AND {UtilString.FiltroLike("Titulo", Filtro)}");
                }
                Query.AppendLine("ORDER BY Titulo");
                if (string.IsNullOrEmpty(Filtro))
                {
                    Query.AppendLine($"LIMIT {Paginacao * 100},100");
                }
                else
                {
                    Query.AppendLine($"LIMIT 100");
                }

                using (AppDb db = new())
                {
                    // The single true binds to Ativo = ?.
                    return db.Query<Servicos>(Query.ToString(), true);
                }

            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// A task with a server code is matched only by that code. Otherwise the local task key is
        /// used.
        /// </summary>
        public List<ProdutoAssociadoTarefa> GetProdutosDaTarefa(int CodigoTarefaApp, long CodigoAbsTarefa)
        {
            try
            {
                string Query = "";
                if (CodigoAbsTarefa != 0)
                {
                    Query = "SELECT * FROM tbProdutoAssociadoTarefa WHERE CodigoTarefa = ?" +
                           "ORDER BY DataAdd DESC";
                    using (AppDb db = new())
                    {
                        // In this branch, rows linked only by the local task key are not returned.
                        return db.Query<ProdutoAssociadoTarefa>(Query, CodigoAbsTarefa);
                    }
                }
                else
                {
                    Query = "SELECT * FROM tbProdutoAssociadoTarefa WHERE CodigoTarefaApp = ? ORDER BY DataAdd DESC";
                    using (AppDb db = new())
                    {
                        return db.Query<ProdutoAssociadoTarefa>(Query, CodigoTarefaApp);
                    }
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public List<ServicoAssociadoTarefa> GetServicosDaTarefa(int CodigoTarefaApp, long CodigoAbsTarefa)
        {
            try
            {
                string Query = "";
                if (CodigoAbsTarefa != 0)
                {
                    // Same rule as GetProdutosDaTarefa: the server code alone when it is set.
                    Query = "SELECT * FROM tbServicoAssociadoTarefa WHERE CodigoTarefa = ? ORDER BY DataAdd DESC";
                    using (AppDb db = new())
                    {
                        return db.Query<ServicoAssociadoTarefa>(Query, CodigoAbsTarefa);
                    }
                }
                else
                {
                    Query = "SELECT * FROM tbServicoAssociadoTarefa WHERE CodigoTarefaApp = ? ORDER BY DataAdd DESC";
                    using (AppDb db = new())
                    {
                        return db.Query<ServicoAssociadoTarefa>(Query, CodigoTarefaApp);
                    }
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public List<CustoAdicionalAssociadoTarefa> GetCustosAdicionaisDaTarefa(int CodigoTarefaApp, long CodigoAbsTarefa)
        {
            try
            {
                string Query = "";
                if (CodigoAbsTarefa != 0)
                {
                    Query = "SELECT * FROM tbCustoAdicionalAssociadoTarefa WHERE CodigoTarefa = ?" +
                               "ORDER BY DataAdd DESC";
                    using (AppDb db = new())
                    {
                        return db.Query<CustoAdicionalAssociadoTarefa>(Query, CodigoAbsTarefa);
                    }
                }
                else
                {
                    // Cost links name the local task key CodigoAppTarefa.
                    Query = "SELECT * FROM tbCustoAdicionalAssociadoTarefa WHERE CodigoAppTarefa = ? ORDER BY DataAdd DESC";
                    using (AppDb db = new())
                    {
                        return db.Query<CustoAdicionalAssociadoTarefa>(Query, CodigoTarefaApp);
                    }
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public ProdutoCustoAdicional GetCustoAdicional(string Codigo)
        {
            try
            {
                // Looks the cost up by its Id column rather than its server code.
                string Query = "SELECT * FROM tbProdutoCustoAdicional WHERE Id = ?";
                using (AppDb db = new())
                {
                    return db.QuerySingle<ProdutoCustoAdicional>(Query, Codigo);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Children are inserted after the invoice, whose local key they reference. Installments
        /// are inserted only when a payment method is given, because they point at the payment
        /// method's generated local key.
        /// </summary>
        private FaturaObjeto SalveNovaFatura(FaturaObjeto fatura, List<ProdutoAssociadoFatura> Produtos,
                                             List<ServicoAssociadoFatura> Servicos,
                                             List<CustoAdicionalAssociadoFatura> CustosAdicionais, FormaPagamentoAssociadoFatura formaPagamento,
                                             int numParcelas, List<Pagamento> listaParcelamentos, List<AnexoFatura> listaAnexos,
                                             AppDb db)
        {

            // Insert fills fatura.CodigoInterno, which every child below receives.
            db.Insert(fatura);
            foreach (ProdutoAssociadoFatura P in Produtos)
            {
                P.CodigoFaturaApp = fatura.CodigoInterno;
                db.Insert(P);
            }
            foreach (ServicoAssociadoFatura S in Servicos)
            {
                S.CodigoFaturaApp = fatura.CodigoInterno;
                db.Insert(S);
            }
            foreach (CustoAdicionalAssociadoFatura C in CustosAdicionais)
            {
                C.CodigoFaturaApp = fatura.CodigoInterno;
                db.Insert(C);
            }
            // Attachments take the invoice's local key in CodigoInternoFatura.
            foreach (var item in listaAnexos)
            {
                item.CodigoInternoFatura = fatura.CodigoInterno;
                db.Insert(item);
            }
            if (formaPagamento != null)
            {
                formaPagamento.CodigoFaturaApp = fatura.CodigoInterno;
                // FaturaId copies the invoice Guid, which may still be Guid.Empty when the server
                // has not saved the invoice; AtualizeFaturaSalvoServidor fills it later.
                formaPagamento.FaturaId = fatura.Id;
                formaPagamento.NumParcelas = numParcelas;
                // Insert fills formaPagamento.CodigoInterno, the key the installments point at.
                db.Insert(formaPagamento);

                foreach (var item in listaParcelamentos)
                {
                    // Installments get only the local method key here. Their
                    // FaturaFormaPagamentoId is filled by AtualizeFaturaSalvoServidor once the
                    // server returns the method's Id.
                    item.CodigoInternoFormaPagamento = formaPagamento.CodigoInterno;
                    db.Insert(item);
                }
            }
            return fatura;
        }

        /// <summary>
        /// Same replace pattern as EditeOrcamento: each child set is deleted, by local key or
        /// server Id, and then inserted again from the given lists.
        /// </summary>
        private FaturaObjeto EditeFatura(FaturaObjeto fatura, List<ProdutoAssociadoFatura> Produtos,
                                                 List<ServicoAssociadoFatura> Servicos,
                                                 List<CustoAdicionalAssociadoFatura> CustosAdicionais, FormaPagamentoAssociadoFatura formaPagamento,
                                                 int numParcelas, List<Pagamento> listaParcelamentos, List<AnexoFatura> listaAnexos,
                                                 AppDb db)
        {

            // Updates the row with fatura.CodigoInterno, which SalveFatura has settled.
            db.Update(fatura);
            var queryDelete = "DELETE FROM tbProdutoAssociadoFatura WHERE CodigoFaturaApp = ? OR (FaturaId = ? AND FaturaId <> ?)";

            // The Guid.Empty check stops invoices without a server Id from matching one another,
            // so for such an invoice only the CodigoFaturaApp branch can match.
            db.Execute(queryDelete, fatura.CodigoInterno, fatura.Id, System.Guid.Empty);

            foreach (ProdutoAssociadoFatura P in Produtos)
            {
                P.CodigoFaturaApp = fatura.CodigoInterno;
                db.Insert(P);
            }

            queryDelete = "DELETE FROM tbServicoAssociadoFatura WHERE CodigoFaturaApp = ? OR (FaturaId = ? AND FaturaId <> ?)";
            db.Execute(queryDelete, fatura.CodigoInterno, fatura.Id, System.Guid.Empty);

            foreach (ServicoAssociadoFatura S in Servicos)
            {
                S.CodigoFaturaApp = fatura.CodigoInterno;
                db.Insert(S);
            }

            queryDelete = "DELETE FROM tbCustoAdicionalAssociadoFatura WHERE CodigoFaturaApp = ? OR (FaturaId = ? AND FaturaId <> ?)";

            db.Execute(queryDelete, fatura.CodigoInterno, fatura.Id, System.Guid.Empty);

            foreach (CustoAdicionalAssociadoFatura C in CustosAdicionais)
            {
                C.CodigoFaturaApp = fatura.CodigoInterno;
                db.Insert(C);
            }

            // Attachments use CodigoInternoFatura and IdFatura for the same two keys.
            queryDelete = "DELETE FROM tbAnexoFatura WHERE CodigoInternoFatura = ? OR (IdFatura = ? AND IdFatura <> ?)";
            db.Execute(queryDelete, fatura.CodigoInterno, fatura.Id, System.Guid.Empty);

            foreach (var item in listaAnexos)
            {
                item.CodigoInternoFatura = fatura.CodigoInterno;
                db.Insert(item);
            }
            // Without a payment method, the stored payment method and installments are left
            // unchanged.
            if(formaPagamento != null)
            {
                // formaPagamento.CodigoFaturaApp is not assigned on this path, so the object must
                // already carry the invoice's local key for later local-key lookups to find it.
                formaPagamento.FaturaId = fatura.Id;
                formaPagamento.NumParcelas = numParcelas;

                // The payment method is matched by the invoice local key, or by the invoice Guid
                // when it is not empty.
                // Installments of this invoice's stored payment methods go first, while those rows
                // still exist; an invoice not yet on the server has no Id to match them by.
                db.Execute("DELETE FROM tbPagamentos WHERE CodigoInternoFormaPagamento IN (SELECT _Codigo FROM tbFormaPagamentoAssociadoFatura WHERE CodigoFaturaApp = ? OR (FaturaId = ? AND FaturaId <> ?))", fatura.CodigoInterno, fatura.Id, System.Guid.Empty);

                queryDelete = "DELETE FROM tbFormaPagamentoAssociadoFatura WHERE CodigoFaturaApp = ? OR (FaturaId = ? AND FaturaId <> ?)";

                db.Execute(queryDelete, fatura.CodigoInterno, fatura.Id, System.Guid.Empty);

                // The insert gives the payment method its local key, which the installments below
                // point at.
                db.Insert(formaPagamento);

                // Installments are removed by the payment method's Id before the new ones are
                // inserted with both the local key and the Id of the method.
                queryDelete = "DELETE FROM tbPagamentos WHERE FaturaFormaPagamentoId = ? AND FaturaFormaPagamentoId <> ?";

                // Example: a method whose Id is Guid.Empty deletes nothing here; its old
                // installments were already removed by the local-key delete above.
                db.Execute(queryDelete, formaPagamento.Id, System.Guid.Empty);

                foreach (var item in listaParcelamentos)
                {
                    item.CodigoInternoFormaPagamento = formaPagamento.CodigoInterno;
                    // Installments take the method's Id as well as its local key.
                    item.FaturaFormaPagamentoId = formaPagamento.Id;
                    db.Insert(item);
                }
            }

            return fatura;
        }

        /// <summary>
        /// Removes the invoice and everything stored under it: items, attachments, payment method and installments.
        /// </summary>
        public void ExcluaFatura(System.Guid id)
        {
            try
            {
                using (AppDb db = new())
                {
                    // The invoice is read first to learn its local key, which the child deletes
                    // also match on.
                    var fatura = db.QuerySingle<FaturaObjeto>("SELECT * FROM tbFatura WHERE Id = ?", id);
                    // An Id with no stored invoice returns without deleting anything.
                    if (fatura == null)
                        return;

                    db.Execute("DELETE FROM tbProdutoAssociadoFatura WHERE CodigoFaturaApp = ? OR FaturaId = ?", fatura.CodigoInterno, id);
                    db.Execute("DELETE FROM tbServicoAssociadoFatura WHERE CodigoFaturaApp = ? OR FaturaId = ?", fatura.CodigoInterno, id);
                    db.Execute("DELETE FROM tbCustoAdicionalAssociadoFatura WHERE CodigoFaturaApp = ? OR FaturaId = ?", fatura.CodigoInterno, id);
                    db.Execute("DELETE FROM tbAnexoFatura WHERE CodigoInternoFatura = ? OR IdFatura = ?", fatura.CodigoInterno, id);
                    // Installments go before payment methods, because the IN subquery finds them
                    // through the payment-method rows.
                    db.Execute("DELETE FROM tbPagamentos WHERE CodigoInternoFormaPagamento IN (SELECT _Codigo FROM tbFormaPagamentoAssociadoFatura WHERE FaturaId = ?)", id);
                    db.Execute("DELETE FROM tbFormaPagamentoAssociadoFatura WHERE FaturaId = ?", id);
                    // The invoice row is removed last.
                    db.Execute("DELETE FROM tbFatura WHERE Id = ?", id);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public FaturaObjeto GetFatura(System.Guid id)
        {
            try
            {
                // Reads one invoice by its Guid.
                string Query = "SELECT * FROM tbFatura WHERE Id = ?";
                using (AppDb db = new())
                {
                    return db.QuerySingle<FaturaObjeto>(Query, id);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Invoices for a task, matched by server code when it is non-zero and by local key
        /// otherwise.
        /// </summary>
        public List<FaturaObjeto> GetFaturasDaTarefa(long CodigoTarefa, int CodigoTarefaInterno)
        {
            try
            {
                string Query = "";
                // A non-zero server task code is used alone. In that case, invoices linked only by
                // the local task key are not returned.
                if (CodigoTarefa != 0)
                {
                    Query = "SELECT * FROM tbFatura WHERE CodigoTarefa = ? ORDER BY Data DESC";
                    using (AppDb db = new())
                    {
                        return db.Query<FaturaObjeto>(Query, CodigoTarefa);
                    }
                }
                else
                {
                    Query = "SELECT * FROM tbFatura WHERE CodigoTarefaInterno = ? ORDER BY Data DESC";
                    using (AppDb db = new())
                    {
                        return db.Query<FaturaObjeto>(Query, CodigoTarefaInterno);
                    }
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// A non-empty invoice Guid takes precedence over the local key.
        /// </summary>
        public List<ProdutoAssociadoFatura> GetProdutosDaFatura(int CodigoFaturaApp, System.Guid CodigoAbsFatura)
        {
            try
            {
                string Query = "";
                if (CodigoAbsFatura != System.Guid.Empty)
                {
                    Query = "SELECT * FROM tbProdutoAssociadoFatura WHERE FaturaId = ?" +
                           "ORDER BY DataAdd DESC";
                    using (AppDb db = new())
                    {
                        return db.Query<ProdutoAssociadoFatura>(Query, CodigoAbsFatura);
                    }
                }
                else
                {
                    Query = "SELECT * FROM tbProdutoAssociadoFatura WHERE CodigoFaturaApp = ? ORDER BY DataAdd DESC";
                    using (AppDb db = new())
                    {
                        return db.Query<ProdutoAssociadoFatura>(Query, CodigoFaturaApp);
                    }
                }
            }
            catch(System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public List<ServicoAssociadoFatura> GetServicosDaFatura(int CodigoFaturaApp, System.Guid CodigoAbsFatura)
        {
            try
            {
                string Query = "";
                // Same Guid-first rule as GetProdutosDaFatura.
                if (CodigoAbsFatura != System.Guid.Empty)
                {
                    Query = "SELECT * FROM tbServicoAssociadoFatura WHERE FaturaId = ? ORDER BY DataAdd DESC";
                    using (AppDb db = new())
                    {
                        return db.Query<ServicoAssociadoFatura>(Query, CodigoAbsFatura);
                    }
                }
                else
                {
                    Query = "SELECT * FROM tbServicoAssociadoFatura WHERE CodigoFaturaApp = ? ORDER BY DataAdd DESC";
                    using (AppDb db = new())
                    {
                        return db.Query<ServicoAssociadoFatura>(Query, CodigoFaturaApp);
                    }
                }
            }
            catch(System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public List<CustoAdicionalAssociadoFatura> GetCustosAdicionaisDaFatura(int CodigoFaturaApp, System.Guid CodigoAbsFatura)
        {
            try
            {
                string Query = "";
                // Same Guid-first rule, applied to cost links.
                if (CodigoAbsFatura != System.Guid.Empty)
                {
                    Query = "SELECT * FROM tbCustoAdicionalAssociadoFatura WHERE FaturaId = ?" +
                               "ORDER BY DataAdd DESC";
                    using (AppDb db = new())
                    {
                        return db.Query<CustoAdicionalAssociadoFatura>(Query, CodigoAbsFatura);
                    }
                }
                else
                {
                    Query = "SELECT * FROM tbCustoAdicionalAssociadoFatura WHERE CodigoFaturaApp = ? ORDER BY DataAdd DESC";
                    using (AppDb db = new())
                    {
                        return db.Query<CustoAdicionalAssociadoFatura>(Query, CodigoFaturaApp);
                    }
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// At most one payment method per invoice is expected, since QuerySingle is used.
        /// </summary>
        public FormaPagamentoAssociadoFatura GetFormaPagamentoDaFatura(int codigoFaturaApp, System.Guid idFatura)
        {
            try
            {
                string Query = "";
                // An empty Guid switches the lookup to the invoice's local key.
                if (idFatura != System.Guid.Empty)
                {

                    Query = "SELECT * FROM tbFormaPagamentoAssociadoFatura WHERE FaturaId = ?";
                    using (AppDb db = new())
                    {
                        return db.QuerySingle<FormaPagamentoAssociadoFatura>(Query, idFatura);
                    }
                }
                else
                {
                    Query = "SELECT * FROM tbFormaPagamentoAssociadoFatura WHERE CodigoFaturaApp = ?";
                    using (AppDb db = new())
                    {
                        return db.QuerySingle<FormaPagamentoAssociadoFatura>(Query, codigoFaturaApp);
                    }
                }
            }
            catch(System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Upsert keyed on the receipt Guid: the row is updated when present and inserted
        /// otherwise.
        /// </summary>
        public void AtualizeRecebimentoFromServer(Pagamento recebimento)
        {
            try
            {
                using (AppDb db = new())
                {
                    // Existence is checked by the receipt Guid, through GetRecebimento on a
                    // separate connection.
                    var recebimentoExistente = GetRecebimento(recebimento.Id);
                    if (recebimentoExistente != null)
                    {
                        // db.Update writes by the primary key of the object passed in.
                        db.Update(recebimento);
                    }
                    else
                    {
                        db.Insert(recebimento);
                    }
                }

            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Inserts invoices received from the server, linking their items to local products,
        /// services and costs by server identity. A reference that cannot be resolved gets local
        /// key 0.
        /// </summary>
        public void SalveFaturaFromServer(List<FaturaFull> faturas)
        {
            try
            {
                using (AppDb db = new())
                {
                    // A null list saves nothing.
                    if (faturas != null)
                    {
                        foreach (var fatura in faturas)
                        {
                            // Invoices already stored under this Guid are skipped, not updated.
                            var faturaLocal = GetFatura(fatura.Fatura.Id);
                            if (faturaLocal != null)
                            {
                                continue;
                            }
                            // Insert fills fatura.Fatura.CodigoInterno for the child rows below.
                            db.Insert(fatura.Fatura);
                            foreach (ProdutoAssociadoFatura P in fatura.Produtos)
                            {
                                // The product Guid is turned into text for the string overload,
                                // which matches the Id column.
                                var Produto = GetProduto(P.ProdutoId.ToString());
                                P.CodigoProdutoApp = Produto == null ? 0 : Produto.CodigoApp;
                                P.Id = P.Id;
                                P.CodigoFaturaApp = fatura.Fatura.CodigoInterno;
                                db.Insert(P);
                            }
                            foreach (ServicoAssociadoFatura S in fatura.Servicos)
                            {
                                // Services are resolved by ServicoId through GetServico.
                                var Servico = GetServico(S.ServicoId);
                                S.CodigoServicoApp = Servico == null ? 0 : Servico.Codigointerno;
                                S.Id = S.Id;
                                S.CodigoFaturaApp = fatura.Fatura.CodigoInterno;
                                db.Insert(S);
                            }
                            foreach (CustoAdicionalAssociadoFatura C in fatura.Custos)
                            {
                                // Costs are resolved through GetCustoAdicional using the item's
                                // Codigo.
                                var Custo = GetCustoAdicional(C.Codigo);
                                C.CodigoCustoApp = Custo == null ? 0 : Custo.CodigoApp;
                                C.CodigoFaturaApp = fatura.Fatura.CodigoInterno;
                                db.Insert(C);
                            }
                            // The payment method is inserted before the receipts so that its
                            // generated local key can be set on each receipt.
                            fatura.FormaPagamento.CodigoFaturaApp = fatura.Fatura.CodigoInterno;
                            // Insert fills fatura.FormaPagamento.CodigoInterno.
                            db.Insert(fatura.FormaPagamento);
                            foreach (var item in fatura.Recebimentos)
                            {
                                // Each receipt takes the method's local key; its other values are
                                // stored as received.
                                item.CodigoInternoFormaPagamento = fatura.FormaPagamento.CodigoInterno;

                                db.Insert(item);
                            }
                        }
                    }
                    
                }
                    
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Saves an invoice with its items, attachments and payment plan. An invoice whose Id is
        /// already stored is edited; anything else is inserted as new.
        /// </summary>
        public FaturaObjeto SalveFatura(FaturaObjeto fatura,
                                               List<ProdutoAssociadoFatura> Produtos,
                                               List<ServicoAssociadoFatura> Servicos,
                                               List<CustoAdicionalAssociadoFatura> CustosAdicionais,
                                               FormaPagamentoAssociadoFatura formaPagamento,
                                               List<Pagamento> listaParcelamentos,
                                               int numParcelas, List<AnexoFatura> listaAnexos)
        {
            try
            {
                using AppDb db = new();
                // An invoice with no server Id is not looked up by Id, so its own local key
                // decides between edit and insert.
                FaturaObjeto faturaExistente = fatura.Id != System.Guid.Empty ? GetFatura(fatura.Id) : null;

                if (faturaExistente != null)
                {
                    // An invoice that matches by Id but arrives without a local key is reported
                    // through TrateExcessao. Saving still goes on with the stored key.
                    if (fatura.CodigoInterno == 0)
                    {
                        UtilExcessao.TrateExcessao(new OrcamentoEditException("Erro"));
                    }
                    // The stored local key replaces whatever the object carried, so the edit below
                    // targets the stored row.
                    fatura.CodigoInterno = faturaExistente.CodigoInterno;
                }

                // Positive local key means edit, and 0 means insert. After the insert,
                // fatura.CodigoInterno holds the generated key that the child rows are pointed at.
                if (fatura.CodigoInterno > 0)
                {
                    // Example: an invoice whose Id is stored as row 4 arrives here with
                    // CodigoInterno 4. A new local invoice with an empty Id and CodigoInterno 0
                    // goes to SalveNovaFatura instead.
                    return EditeFatura(fatura, Produtos, Servicos, CustosAdicionais, formaPagamento, numParcelas, listaParcelamentos, listaAnexos, db);
                }
                else
                {
                    return SalveNovaFatura(fatura, Produtos, Servicos, CustosAdicionais, formaPagamento, numParcelas, listaParcelamentos, listaAnexos, db);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public FormaPagamento GetFormaPagamento(System.Guid id)
        {
            try
            {
                // Reads one payment method by its Guid.
                string Query = "SELECT * FROM tbFormaPagamento WHERE Id = ?";
                using (AppDb db = new())
                {
                    return db.QuerySingle<FormaPagamento>(Query, id);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public List<FormaPagamento> GetFormasPagamento()
        {
            try
            {
                // Lists only methods that are active and not removed; ExcluaFormaPagamento is what
                // sets Removido.
                string Query = "SELECT * FROM tbFormaPagamento WHERE Ativo = 1 AND Removido = 0";
                using (AppDb db = new())
                {
                    return db.Query<FormaPagamento>(Query);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Replace by Guid: delete, then insert the given object.
        /// </summary>
        public FormaPagamento SalveFormaPagamento(FormaPagamento formaPagamento)
        {
            // There is no try/catch here, so errors reach the caller without TrateExcessao.
            using (AppDb db = new())
            {
                // Deleting first means repeated saves of the same Guid leave one row.
                db.Execute("DELETE FROM tbFormaPagamento WHERE Id = ?", formaPagamento.Id);
                db.Insert(formaPagamento);
            }
            return formaPagamento;
        }

        /// <summary>
        /// Soft delete; GetFormasPagamento excludes rows where Removido is set.
        /// </summary>
        public void ExcluaFormaPagamento(System.Guid idFormaPagamento)
        {
            using (AppDb db = new())
            {
                // Ativo is not changed; the Removido flag alone hides the method.
                db.Execute("UPDATE tbFormaPagamento SET Removido = true WHERE Id = ?", idFormaPagamento);
            }
        }

        public List<Pagamento> GetFaturaParcelamentos(System.Guid id)
        {
            try
            {
                // Installments are matched by method Guid. Installments created locally match only
                // after EditeFatura or AtualizeFaturaSalvoServidor has set FaturaFormaPagamentoId.
                string Query = "SELECT * FROM tbPagamentos WHERE FaturaFormaPagamentoId = ?";
                using (AppDb db = new())
                {
                    return db.Query<Pagamento>(Query, id);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public Pagamento GetRecebimento(System.Guid id)
        {
            try
            {
                // Reads one receipt by its Guid; AtualizeRecebimentoFromServer relies on it.
                string Query = "SELECT * FROM tbPagamentos WHERE Id = ?";
                using (AppDb db = new())
                {
                    return db.QuerySingle<Pagamento>(Query, id);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Runs after the server confirms an invoice. It stores the invoice Guid and public number and copies
        /// the Guid, together with the payment method Id, onto the child rows that are linked by local key; the
        /// installments take the method's Id and the server's Id of their number.
        /// </summary>
        public void AtualizeFaturaSalvoServidor(int CodigoApp, System.Guid IdFormaPagamento, System.Guid IdFatura, long CodigoPublico, CydaTro.Velnevia_WebService.FaturaRecebimentosApp[] Recebimentos)
        {
            try
            {
                using AppDb db = new();
                string QlUpdate = "UPDATE tbFatura SET Sync = ?, Id = ? WHERE _Codigo = ?";
                // Sync and the invoice Guid are written first, and CodigoPublico follows in its
                // own update below.
                db.Execute(QlUpdate, true, IdFatura, CodigoApp);

                QlUpdate = "UPDATE tbProdutoAssociadoFatura SET FaturaId = ? WHERE CodigoFaturaApp = ?";
                db.Execute(QlUpdate, IdFatura, CodigoApp);

                QlUpdate = "UPDATE tbServicoAssociadoFatura SET FaturaId = ? WHERE CodigoFaturaApp = ?";
                db.Execute(QlUpdate, IdFatura, CodigoApp);

                QlUpdate = "UPDATE tbCustoAdicionalAssociadoFatura SET FaturaId = ? WHERE CodigoFaturaApp = ?";
                db.Execute(QlUpdate, IdFatura, CodigoApp);

                QlUpdate = "UPDATE tbFormaPagamentoAssociadoFatura SET Id = ?, FaturaId = ? WHERE CodigoFaturaApp = ?";
                // The payment method receives its server Id and the invoice Guid.
                db.Execute(QlUpdate, IdFormaPagamento, IdFatura, CodigoApp);

                db.Execute("UPDATE tbFatura SET CodigoPublico = ? WHERE _Codigo = ?", CodigoPublico, CodigoApp);
                // Installments are found through the method rows linked by the local invoice key,
                // and they take the method's Id.
                db.Execute("UPDATE tbPagamentos SET FaturaFormaPagamentoId = ? WHERE CodigoInternoFormaPagamento IN (SELECT _Codigo FROM tbFormaPagamentoAssociadoFatura WHERE CodigoFaturaApp = ?)", IdFormaPagamento, CodigoApp);
                // Example: receipts numbered 1 and 2 set the Id of installments 1 and 2 of this
                // method. This runs after the line above, so FaturaFormaPagamentoId already
                // matches. A null Recebimentos array throws NullReferenceException, which the
                // catch reports and rethrows.
                foreach (var R in Recebimentos)
                    db.Execute("UPDATE tbPagamentos SET Id = ? WHERE FaturaFormaPagamentoId = ? AND NumeroParcela = ?", R.Id, IdFormaPagamento, R.NumeroParcela);
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public void AtualizeStatusFatura(System.Guid idFatura, int statusFatura)
        {
            try
            {
                using AppDb db = new();
                var queryUpdate = "UPDATE tbFatura SET Status = ? WHERE Id = ?";
                // Status is stored as the int it is given.
                db.Execute(queryUpdate, statusFatura, idFatura);
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
           
        }

        public List<FormaPagamento> ObtenhaFormasPagamentoFiltro(int indexInicio, int count,
                                                          string filtro = "",
                                                          bool ParaAberturaDeTarefas = false,
                                                          string CodigoUserIn = "",
                                                          bool AddUserlogado = false)
        {
            try
            {
                StringBuilder Query = new();
                List<object> Parameters = new();
                // Lists only methods that are active and not removed.
                Query.AppendLine("SELECT * FROM tbFormaPagamento WHERE Ativo = 1 AND Removido = 0 ");

                if (!string.IsNullOrEmpty(filtro))
                {
                    // The text filter is a FiltroLike condition on Descricao.
                    Query.AppendLine($"AND {UtilString.FiltroLike("Descricao", filtro)}");
                }

                using (AppDb db = new())
                {
                    // Parameters stays empty, because every condition is written into the SQL
                    // text.
                    return db.Query<FormaPagamento>(Query.ToString(), Parameters.ToArray());
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns the first attachment that is not flagged deleted, or null when there is none.
        /// </summary>
        public AnexoFatura ObtenhaAnexoFatura(int CodigoInternoFatura)
        {
            try
            {
                string SQL = "SELECT * FROM tbAnexoFatura WHERE CodigoInternoFatura = ? AND Excluido = ?";

                using (AppDb db = new())
                {
                    // With no ORDER BY, "first" is the first row SQLite returns.
                    var listaAnexos = db.Query<AnexoFatura>(SQL, CodigoInternoFatura, false);

                    foreach (AnexoFatura item in listaAnexos)
                    {
                        // Returns on the first iteration.
                        return item;
                    }
                }                
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }

            // Reached only when the query found no rows.
            return null;
        }

        public int SalveAnexoFatura(AnexoFatura A)
        {
            try
            {
                // The inner method also reports to TrateExcessao, so a failure passes through the
                // handler twice before it reaches the caller.
                return SalveAnexoFotoOuArquivo(A);
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        /// <summary>
        /// SQLite-net fills the generated key during Insert, so A.Codigo is the new local key.
        /// </summary>
        private int SalveAnexoFotoOuArquivo(AnexoFatura A)
        {
            try
            {
                using AppDb db = new();
                db.Insert(A);
                return A.Codigo;

            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }

        public List<AnexoFatura> ObtenhaAnexosFatura(int CodigoFaturaInterno)
        {
            try
            {
                // Newest attachment first, leaving out rows flagged Excluido.
                string Query = "SELECT * FROM tbAnexoFatura WHERE CodigoInternoFatura = ? AND Excluido = ? ORDER BY DataAnexo DESC";
                using (AppDb db = new())
                {
                    return db.Query<AnexoFatura>(Query, CodigoFaturaInterno, false);
                }
            }
            catch (System.Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                throw;
            }
        }
    }
}
