/*
 * Bundles a quote with its products, services, additional costs, contacts and change entries, and
 * works on pairs of such bundles. CloneToUpdate takes a server copy and a local copy of one quote
 * and writes the local app keys into the server copy. It matches child rows by their business
 * codes, then prefers catalog keys wherever the catalog knows the item. Compare checks header
 * fields and then each child list in a fixed order, producing one ProdutoOrcamentoAlteracao per
 * detected change, each attached to the original quote. Mudou reuses Compare only to answer
 * whether anything differs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CydaTro.Servicos;

namespace CydaTro.Objetos.Produtos
{
    public class OrcamentoFull
    {
        public ProdutoOrcamento Orcamento { get; set; }
        public List<ProdutoAssociadoOrcamento> Produtos { get; set; }
        public List<ServicoAssociadoOrcamento> Servicos { get; set; }
        public List<ProdutoAssociadoCA> Custos { get; set; }
        public List<ProdutoOrcamentoContato> Contatos { get; set; }

        public List<ProdutoOrcamentoAlteracao> Alteracoes { get; set; }

        /// <summary>
        /// Only alteracoes gets an empty-list default. The other lists are stored as given, and a
        /// null one makes the loops in CloneToUpdate and Compare throw.
        /// </summary>
        public OrcamentoFull(ProdutoOrcamento orcamento, List<ProdutoAssociadoOrcamento> produtos, List<ServicoAssociadoOrcamento> servicos, List<ProdutoAssociadoCA> custos, List<ProdutoOrcamentoContato> contatos, List<ProdutoOrcamentoAlteracao> alteracoes = null)
        {
            this.Orcamento = orcamento;
            this.Produtos = produtos;
            this.Servicos = servicos;
            this.Custos = custos;
            this.Contatos = contatos;
            this.Alteracoes = alteracoes ?? new List<ProdutoOrcamentoAlteracao>();
        }

        /// <summary>
        /// Mutates OrcamentoFromServer in place and returns that same instance. Content therefore
        /// comes from the server, while the local row keys and the Sync flag come from
        /// OrcamentoFromApp.
        /// </summary>
        public static OrcamentoFull CloneToUpdate(OrcamentoFull OrcamentoFromServer, OrcamentoFull OrcamentoFromApp)
        {
            //Atualiza informações do codigoInterno;
            OrcamentoFromServer.Orcamento.CodigoApp = OrcamentoFromApp.Orcamento.CodigoApp;
            OrcamentoFromServer.Orcamento.CodigoTarefaApp = OrcamentoFromApp.Orcamento.CodigoTarefaApp;
            OrcamentoFromServer.Orcamento.Sync = OrcamentoFromApp.Orcamento.Sync;

            // When the server points to a different client, the local client key cannot be reused,
            // so it is looked up from the server's client code; a client not found locally leaves
            // the key at 0.
            if (OrcamentoFromServer.Orcamento.CodigoCliente != OrcamentoFromApp.Orcamento.CodigoCliente)
            {
                var cliente = ServicoDeCliente
                    .ObtenhaServico()
                    .ObtenhaCliente(OrcamentoFromServer.Orcamento.CodigoCliente);

                OrcamentoFromServer.Orcamento.CodigoClienteApp = cliente?.CodigoInterno ?? 0;
            }
            else
            {
                OrcamentoFromServer
                    .Orcamento
                    .CodigoClienteApp = OrcamentoFromApp.Orcamento.CodigoClienteApp;
            }

            //Atualiza informações do produtos
            foreach (var produto in OrcamentoFromServer.Produtos)
            {
                // Matching uses the product code shared by both sides. With duplicate codes in the
                // local list, only the first match donates its keys.
                var prodLocal = OrcamentoFromApp.Produtos.FirstOrDefault(x => x.CodigoProduto == produto.CodigoProduto);
                // Every server product is reparented to the local quote key, whether or not a
                // local match exists.
                produto.CodigoOrcamentoApp = OrcamentoFromApp.Orcamento.CodigoApp;

                if (prodLocal != null)
                {
                    produto.CodigoApp = prodLocal.CodigoApp;
                    produto.CodigoProdutoApp = prodLocal.CodigoProdutoApp;
                }

                // The catalog lookup runs after the local copy, so a catalog hit overrides the
                // CodigoProdutoApp just taken from the matching local row.
                var prodGlobal = CydaTro.Servicos.ServicoDeProduto.Instancia.GetProduto(produto.CodigoProduto);
                if (produto != null && prodGlobal != null)
                {
                    produto.CodigoProdutoApp = prodGlobal.CodigoApp;
                }
            }

            //Atualiza informações dos serviços
            foreach (var servico in OrcamentoFromServer.Servicos)
            {
                var servLocal = OrcamentoFromApp.Servicos.FirstOrDefault(x => x.CodigoServico == servico.CodigoServico);
                servico.CodigoOrcamentoApp = OrcamentoFromApp.Orcamento.CodigoApp;

                if (servLocal != null)
                {
                    servico.CodigoApp = servLocal.CodigoApp;
                    servico.CodigoServicoApp = servLocal.CodigoServicoApp;
                }

                // As with products, a catalog hit's Codigointerno overrides the local service key;
                // the second argument is fixed at 0.
                var servGlobal = CydaTro.Servicos.ServicoDeProduto.Instancia.GetServicoOrcamento(servico.CodigoServico, 0);
                if (servico != null && servGlobal != null)
                {
                    servico.CodigoServicoApp = servGlobal.Codigointerno;
                }
            }

            //Atualiza informações dos custos adicionais
            foreach (var custo in OrcamentoFromServer.Custos)
            {
                var custoLocal = OrcamentoFromApp.Custos.FirstOrDefault(x => x.CodigoCusto == custo.CodigoCusto);
                custo.CodigoAppOrcamento = OrcamentoFromApp.Orcamento.CodigoApp;

                if (custoLocal != null)
                {
                    custo.CodigoApp = custoLocal.CodigoApp;
                    custo.CodigoCustoApp = custoLocal.CodigoCustoApp;
                }

                // A catalog hit overrides the CodigoCustoApp copied from the local cost above,
                // leaving only CodigoApp from the local row.
                var custoGlobal = CydaTro.Servicos.ServicoDeProduto.Instancia.GetCustoAdicional(custo.CodigoCusto);
                if (custoGlobal != null)
                {
                    custo.CodigoCustoApp = custoGlobal.CodigoApp;
                }
            }

            //Atualiza informações dos contatos adicionais            
            foreach (var contato in OrcamentoFromServer.Contatos)
            {
                // Contacts are matched by Key, and only the row key is carried over; there is no
                // catalog step.
                var contatoLocal = OrcamentoFromApp.Contatos.FirstOrDefault(x => x.Key == contato.Key);
                contato.CodigoOrcamentoApp = OrcamentoFromApp.Orcamento.CodigoApp;

                if (contatoLocal != null)
                {
                    contato.CodigoApp = contatoLocal.CodigoApp;
                }
            }

            //Atualiza informações das alterações
            foreach (var alteracao in OrcamentoFromServer.Alteracoes)
            {
                // Change entries are not matched to local rows; only their parent quote key is
                // set, so their own CodigoApp stays as the server sent it.
                alteracao.CodigoOrcamentoApp = OrcamentoFromApp.Orcamento.CodigoApp;
            }


            return OrcamentoFromServer;
        }

        public static OrcamentoFull Crie(ProdutoOrcamento orcamento, List<ProdutoAssociadoOrcamento> produtos, List<ServicoAssociadoOrcamento> servicos, List<ProdutoAssociadoCA> custos, List<ProdutoOrcamentoContato> contatos, List<ProdutoOrcamentoAlteracao> alteracoes = null)
        => new OrcamentoFull(orcamento, produtos, servicos, custos, contatos, alteracoes);

        /// <summary>
        /// A null quote counts as changed. Otherwise the quote's own child lists are wrapped as the
        /// original side, with this bundle as the altered side, and any difference gives true. The
        /// change entries are discarded, and the logged-in user is used to build them.
        /// </summary>
        public bool Mudou(ProdutoOrcamento OrcamentoToCompare)
        {
            if (OrcamentoToCompare == null)
                return true;
            var dif = OrcamentoFull.Compare(Crie(OrcamentoToCompare, OrcamentoToCompare.Produtos, OrcamentoToCompare.Servicos, OrcamentoToCompare.CustosAdicionais, OrcamentoToCompare.Contatos, null), this);
            return dif.Count > 0;
        }

        /// <summary>
        /// Products are keyed by CodigoProduto. Entries come in this order: additions, removals,
        /// price changes, then quantity and discount changes for products present on both sides.
        /// </summary>
        private static List<ProdutoOrcamentoAlteracao> GetAlteracoesDeProduto(OrcamentoFull Original, OrcamentoFull Alterado, Usuario UserResponsavel)
        {
            List<ProdutoOrcamentoAlteracao> LstDif = new List<ProdutoOrcamentoAlteracao>();

            //NEW ITENS;
            foreach (ProdutoAssociadoOrcamento item in Alterado.Produtos)
            {
                if (!Original.Produtos.Any(x => x.CodigoProduto == item.CodigoProduto))
                {
                    LstDif.Add(ProdutoOrcamentoAlteracao.Crie(Original.Orcamento, UserResponsavel, Enumeradores.ColunaAlteracaoOrcamento.Produto, Enumeradores.TipoAlteracao.Inclusao, item.CodigoProduto));
                }
            }
            //OLD ITENS;
            foreach (ProdutoAssociadoOrcamento item in Original.Produtos)
            {
                if (!Alterado.Produtos.Any(x => x.CodigoProduto == item.CodigoProduto))
                {
                    LstDif.Add(ProdutoOrcamentoAlteracao.Crie(Original.Orcamento, UserResponsavel, Enumeradores.ColunaAlteracaoOrcamento.Produto, Enumeradores.TipoAlteracao.Exclusao, item.CodigoProduto));
                }
            }
            //Preco;
            foreach (var item in Original.Produtos)
            {
                var produto = Alterado.Produtos.FirstOrDefault(x => x.CodigoProduto == item.CodigoProduto);
                if (produto != null)
                {
                    // Prices are compared as doubles parsed from text, so two texts that differ
                    // but parse to the same double produce no entry.
                    var Origpreco = UtilString.ToDoubleSafe(item.ValorUnitario);
                    var AlterPreco = UtilString.ToDoubleSafe(produto.ValorUnitario);
                    // object.Equals boxes both doubles and uses Double.Equals, so two NaN prices
                    // count as equal, unlike with ==.
                    if (!object.Equals(Origpreco, AlterPreco))
                    {
                        LstDif.Add(ProdutoOrcamentoAlteracao.Crie(Original.Orcamento, UserResponsavel, Enumeradores.ColunaAlteracaoOrcamento.Produto, Enumeradores.TipoAlteracao.Alteracao, item.CodigoProduto));
                    }
                }
            }
            //Desconto,
            //Quantidade;
            foreach (var item in Original.Produtos)
            {
                var produto = Alterado.Produtos.FirstOrDefault(x => x.CodigoProduto == item.CodigoProduto);
                if (produto != null)
                {
                    if (produto.Quantidade != item.Quantidade)
                    {
                        // The sign picks the type and the magnitude is stored as text: going from
                        // 3 to 5 records Inclusao with "2", and going from 5 to 3 records Exclusao
                        // with "2".
                        var QuantidadeDif = produto.Quantidade - item.Quantidade;
                        Enumeradores.TipoAlteracao TipoDif = QuantidadeDif > 0 ? Enumeradores.TipoAlteracao.Inclusao : Enumeradores.TipoAlteracao.Exclusao;

                        LstDif.Add(ProdutoOrcamentoAlteracao.Crie(Original.Orcamento, UserResponsavel, Enumeradores.ColunaAlteracaoOrcamento.QuantidadeProduto, TipoDif, produto.CodigoProduto, Math.Abs(QuantidadeDif).ToString()));
                    }
                    // The entry records the new discount itself, not the difference from the old
                    // one.
                    if (produto.ValorDesconto != item.ValorDesconto)
                    {
                        LstDif.Add(ProdutoOrcamentoAlteracao.Crie(Original.Orcamento, UserResponsavel, Enumeradores.ColunaAlteracaoOrcamento.DescontoProduto, Enumeradores.TipoAlteracao.Alteracao, item.CodigoProduto, produto.ValorDesconto.ToString()));
                    }
                }
            }
            return LstDif;
        }

        /// <summary>
        /// Follows the product scheme keyed by CodigoServico, but without a price check. The
        /// service code goes in Crie's last argument, with 0 in the product-code slot and the text
        /// slots in between.
        /// </summary>
        private static List<ProdutoOrcamentoAlteracao> GetAlteracoesDeServico(OrcamentoFull Original, OrcamentoFull Alterado, Usuario UserResponsavel)
        {
            List<ProdutoOrcamentoAlteracao> LstDif = new List<ProdutoOrcamentoAlteracao>();

            //NEW ITENS;
            foreach (ServicoAssociadoOrcamento item in Alterado.Servicos)
            {
                if (!Original.Servicos.Any(x => x.CodigoServico == item.CodigoServico))
                {
                    LstDif.Add(ProdutoOrcamentoAlteracao.Crie(Original.Orcamento, UserResponsavel, Enumeradores.ColunaAlteracaoOrcamento.Servico, Enumeradores.TipoAlteracao.Inclusao, 0, "", "", item.CodigoServico));
                }
            }
            //OLD ITENS;
            foreach (ServicoAssociadoOrcamento item in Original.Servicos)
            {
                if (!Alterado.Servicos.Any(x => x.CodigoServico == item.CodigoServico))
                {
                    LstDif.Add(ProdutoOrcamentoAlteracao.Crie(Original.Orcamento, UserResponsavel, Enumeradores.ColunaAlteracaoOrcamento.Servico, Enumeradores.TipoAlteracao.Exclusao, 0, "", "", item.CodigoServico));
                }
            }
            //Quantidade;
            foreach (var item in Original.Servicos)
            {
                var servico = Alterado.Servicos.FirstOrDefault(x => x.CodigoServico == item.CodigoServico);
                if (servico != null)
                {
                    if (servico.Quantidade != item.Quantidade)
                    {
                        var QuantidadeDif = servico.Quantidade - item.Quantidade;
                        Enumeradores.TipoAlteracao TipoDif = QuantidadeDif > 0 ? Enumeradores.TipoAlteracao.Inclusao : Enumeradores.TipoAlteracao.Exclusao;

                        // The quantity difference goes in the first text slot, mirroring the
                        // product case: 4 to 1 records Exclusao with "3".
                        LstDif.Add(ProdutoOrcamentoAlteracao.Crie(Original.Orcamento, UserResponsavel, Enumeradores.ColunaAlteracaoOrcamento.QuantidadeServico, TipoDif, 0, Math.Abs(QuantidadeDif).ToString(), "", item.CodigoServico));
                    }
                    if (servico.ValorDesconto != item.ValorDesconto)
                    {
                        LstDif.Add(ProdutoOrcamentoAlteracao.Crie(Original.Orcamento, UserResponsavel, Enumeradores.ColunaAlteracaoOrcamento.DescontoServico, Enumeradores.TipoAlteracao.Alteracao, 0, servico.ValorDesconto.ToString(), "", item.CodigoServico));
                    }
                }
            }
            return LstDif;
        }

        /// <summary>
        /// Additional costs are keyed by CodigoCusto. Additions, removals and price changes all use
        /// the CustoAdicional column and differ only by type.
        /// </summary>
        private static List<ProdutoOrcamentoAlteracao> GetAlteracoesDeCustosAdicionais(OrcamentoFull Original, OrcamentoFull Alterado, Usuario UserResponsavel)
        {
            List<ProdutoOrcamentoAlteracao> LstDif = new List<ProdutoOrcamentoAlteracao>();

            //NEW ITENS;
            foreach (ProdutoAssociadoCA item in Alterado.Custos)
            {
                if (!Original.Custos.Any(x => x.CodigoCusto == item.CodigoCusto))
                {
                    LstDif.Add(ProdutoOrcamentoAlteracao.Crie(Original.Orcamento, UserResponsavel, Enumeradores.ColunaAlteracaoOrcamento.CustoAdicional, Enumeradores.TipoAlteracao.Inclusao, item.CodigoCusto));
                }
            }
            //OLD ITENS;
            foreach (ProdutoAssociadoCA item in Original.Custos)
            {
                if (!Alterado.Custos.Any(x => x.CodigoCusto == item.CodigoCusto))
                {
                    LstDif.Add(ProdutoOrcamentoAlteracao.Crie(Original.Orcamento, UserResponsavel, Enumeradores.ColunaAlteracaoOrcamento.CustoAdicional, Enumeradores.TipoAlteracao.Exclusao, item.CodigoCusto));
                }
            }
            //Preco;
            foreach (var item in Alterado.Custos)
            {
                // Unlike the product price check, this loop walks the altered list and compares
                // the two ValorDouble values directly with !=, so a cost that exists only on the
                // altered side is skipped here.
                var custo = Original.Custos.FirstOrDefault(c => c.CodigoCusto == item.CodigoCusto);
                if (custo != null && item.ValorDouble != custo.ValorDouble)
                {
                    LstDif.Add(ProdutoOrcamentoAlteracao.Crie(Original.Orcamento, UserResponsavel, Enumeradores.ColunaAlteracaoOrcamento.CustoAdicional, Enumeradores.TipoAlteracao.Alteracao, item.CodigoCusto));
                }
            }
            return LstDif;
        }

        /// <summary>
        /// Contacts are identified by CodigoApp and their content by Key. The result has at most
        /// three grouped entries, each holding a count rather than naming a contact.
        /// </summary>
        private static List<ProdutoOrcamentoAlteracao> GetAlteracoesDeContatos(OrcamentoFull Original, OrcamentoFull Alterado, Usuario UserResponsavel)
        {
            List<ProdutoOrcamentoAlteracao> LstDif = new List<ProdutoOrcamentoAlteracao>();

            var LstContatosItensNovos = new List<ProdutoOrcamentoContato>();
            var LstContatosItensAlterados = new List<ProdutoOrcamentoContato>();
            //NEW ITENS;
            foreach (ProdutoOrcamentoContato item in Alterado.Contatos)
            {
                // A CodigoApp absent from the original makes the contact new. A known CodigoApp
                // whose Key matches no original contact makes it altered.
                if (!Original.Contatos.Any(x => x.CodigoApp == item.CodigoApp))
                {
                    LstContatosItensNovos.Add(item);
                }
                else if (!Original.Contatos.Any(x => x.Key == item.Key))
                {
                    LstContatosItensAlterados.Add(item);
                }
            }
            //OLD ITENS;
            List<ProdutoOrcamentoContato> LstContatosItensRemovidos = new List<ProdutoOrcamentoContato>();
            foreach (ProdutoOrcamentoContato item in Original.Contatos)
            {
                // Removal is judged by CodigoApp alone, so a contact whose Key changed is never
                // counted as removed.
                if (!Alterado.Contatos.Any(x => x.CodigoApp == item.CodigoApp))
                {
                    LstContatosItensRemovidos.Add(item);
                }
            }
            // Agrupando;
            if (LstContatosItensNovos.Count > 0)
                LstDif.Add(ProdutoOrcamentoAlteracao.Crie(Original.Orcamento, UserResponsavel, Enumeradores.ColunaAlteracaoOrcamento.Contato, Enumeradores.TipoAlteracao.Inclusao, 0, LstContatosItensNovos.Count.ToString(), ""));
            // For example, two new contacts and one removed give an Inclusao entry with "2" and an
            // Exclusao entry with "1"; an Alteracao entry appears only if some contact's Key
            // changed.
            if (LstContatosItensAlterados.Count > 0)
                LstDif.Add(ProdutoOrcamentoAlteracao.Crie(Original.Orcamento, UserResponsavel, Enumeradores.ColunaAlteracaoOrcamento.Contato, Enumeradores.TipoAlteracao.Alteracao, 0, LstContatosItensAlterados.Count.ToString(), ""));
            if (LstContatosItensRemovidos.Count > 0)
                LstDif.Add(ProdutoOrcamentoAlteracao.Crie(Original.Orcamento, UserResponsavel, Enumeradores.ColunaAlteracaoOrcamento.Contato, Enumeradores.TipoAlteracao.Exclusao, 0, LstContatosItensRemovidos.Count.ToString(), ""));

            return LstDif;
        }

        /// <summary>
        /// Returns an empty list when either side is null. Otherwise header changes come first,
        /// then products, services, costs and contacts, all attributed to UserResponsavel or, when
        /// it is null, UtilAmbiente.UserLogado.
        /// </summary>
        public static List<ProdutoOrcamentoAlteracao> Compare(OrcamentoFull Original, OrcamentoFull Alterado, Usuario UserResponsavel = null)
        {
            try
            {
                if (Original == null || Alterado == null)
                    return new List<ProdutoOrcamentoAlteracao>();

                var UserLogado = (UserResponsavel == null) ? UtilAmbiente.UserLogado : UserResponsavel;
                List<ProdutoOrcamentoAlteracao> LstDif = new List<ProdutoOrcamentoAlteracao>();

                #region Orcamento

                // The discount is compared through its double form, while the entry records the
                // altered side's Desconto text.
                if (!object.Equals(Original.Orcamento.DescontoDouble, Alterado.Orcamento.DescontoDouble))
                {
                    LstDif.Add(ProdutoOrcamentoAlteracao.Crie(Original.Orcamento, UserLogado, Enumeradores.ColunaAlteracaoOrcamento.Desconto, Enumeradores.TipoAlteracao.Alteracao, 0, Alterado.Orcamento.Desconto));
                }
                // The static string.Equals is ordinal and case-sensitive, and treats two null
                // notes as equal.
                if (!string.Equals(Original.Orcamento.Observacao, Alterado.Orcamento.Observacao))
                {
                    LstDif.Add(ProdutoOrcamentoAlteracao.Crie(Original.Orcamento, UserLogado, Enumeradores.ColunaAlteracaoOrcamento.Observacao, Enumeradores.TipoAlteracao.Alteracao, 0, Alterado.Orcamento.Observacao));
                }
                // Stage and client changes pass the new value in the numeric code slot instead of
                // a text slot.
                if (!object.Equals(Original.Orcamento.EtapaAtual, Alterado.Orcamento.EtapaAtual))
                {
                    LstDif.Add(ProdutoOrcamentoAlteracao.Crie(Original.Orcamento, UserLogado, Enumeradores.ColunaAlteracaoOrcamento.Etapa, Enumeradores.TipoAlteracao.Alteracao, Alterado.Orcamento.EtapaAtual));
                }
                if (!string.Equals(Original.Orcamento.NotaInterna, Alterado.Orcamento.NotaInterna))
                {
                    LstDif.Add(ProdutoOrcamentoAlteracao.Crie(Original.Orcamento, UserLogado, Enumeradores.ColunaAlteracaoOrcamento.NotaInterna, Enumeradores.TipoAlteracao.Alteracao, 0, Alterado.Orcamento.NotaInterna));
                }
                if (Original.Orcamento.CodigoCliente != Alterado.Orcamento.CodigoCliente)
                {
                    LstDif.Add(ProdutoOrcamentoAlteracao.Crie(Original.Orcamento, UserLogado, Enumeradores.ColunaAlteracaoOrcamento.Cliente, Enumeradores.TipoAlteracao.Alteracao, Alterado.Orcamento.CodigoCliente));
                }
                #endregion
                LstDif.AddRange(GetAlteracoesDeProduto(Original, Alterado, UserLogado));
                LstDif.AddRange(GetAlteracoesDeServico(Original, Alterado, UserLogado));
                LstDif.AddRange(GetAlteracoesDeCustosAdicionais(Original, Alterado, UserLogado));
                LstDif.AddRange(GetAlteracoesDeContatos(Original, Alterado, UserLogado));

                return LstDif;
            }
            catch (Exception ex)
            {
                // The exception is handed to UtilExcessao and then rethrown with throw, which
                // keeps the original stack trace, so callers still see the failure.
                UtilExcessao.TrateExcessao(ex);
                throw;
            }

        }


    }
}
