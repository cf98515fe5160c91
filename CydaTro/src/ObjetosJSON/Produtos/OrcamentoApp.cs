/*
 * Turns a server quote, received as JSON, into the local OrcamentoFull bundle. The JSON is first
 * deserialized into OrcamentoApp with its nested item classes. toOrcamentoFull then builds the
 * ProdutoOrcamento header and converts each of the five child lists into local records that point
 * back to the header's Codigo, with every App code set to 0. It computes the total through
 * ServicoDeProduto.Instancia and hands everything to OrcamentoFull.Crie. The header's NomeUser is
 * read from UtilAmbiente.UserLogado, so a user must be logged in before any conversion.
 */
using System;
using System.Collections.Generic;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using Newtonsoft.Json;

namespace CydaTro.ObjetosJSON.Produtos
{
    /// <summary>
    /// Server shape of a quote with its child lists; toOrcamentoFull builds the local OrcamentoFull
    /// and works out its total.
    /// </summary>
    public class OrcamentoApp
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Becomes the header's Codigo and also the CodigoOrcamento of every converted child
        /// record.
        /// </summary>
        public long CodigoOrcamento { get; set; }
        /// <summary>
        /// Stored on the header as IDPublico.
        /// </summary>
        public long CodigoPublico { get; set; }
        public long CodigoTarefa { get; set; }
        /// <summary>
        /// Copied unchanged next to the single CodigoTarefa, and nothing here parses it.
        /// </summary>
        public String ListaCodigoTarefa { get; set; }
        public long CodigoCliente { get; set; }
        public string NomeCliente { get; set; }
        /// <summary>
        /// Parsed with Convert.ToDateTime under the current culture, so a text it can't read throws
        /// FormatException, and a null value yields DateTime.MinValue.
        /// </summary>
        public string Data { get; set; }
        public long EtapaAtual { get; set; }
        /// <summary>
        /// Kept as text on the header, and later read back through parProduto.DescontoDouble as the
        /// quote-level discount when the total is worked out.
        /// </summary>
        public string Desconto { get; set; }
        public int TipoDesconto { get; set; }
        public long CodigoUser { get; set; }
        public string Observacao { get; set; }
        public string EmailsPosSave { get; set; }
        public string NotaInterna { get; set; }
        /// <summary>
        /// Like the other four lists, it must be present in the JSON, because the conversion runs
        /// foreach on each of them and a missing one throws.
        /// </summary>
        public List<ProdutoNoOrcamentoApp> Produtos { get; set; }
        public List<ServicoAssociadoOrcamentoApp> Servicos { get; set; }
        public List<CustoAdiconalNoOrcamentoApp> Custos { get; set; }
        public List<ContatoNoOrcamentoApp> Contatos { get; set; }
        public List<AlteracaoNoOrcamentoApp> Alteracoes { get; set; }
        
        /// <summary>
        /// Throws if the JSON is null or lacks any of the five lists, because toOrcamentoFull
        /// iterates them without a null check.
        /// </summary>
        public static OrcamentoFull FromJson(string J)
        {
            var oOrcamentoApp = JsonConvert.DeserializeObject<OrcamentoApp>(J);
            return OrcamentoApp.toOrcamentoFull(oOrcamentoApp);
        }
        /// <summary>
        /// Every child record takes CodigoOrcamento from parProduto.Codigo, so the header must be
        /// built first.
        /// </summary>
        public static  OrcamentoFull toOrcamentoFull(OrcamentoApp param)
        {
            // The header takes CodigoUser from the server but NomeUser from the logged-in user, so
            // the two can name different people. Excluido is forced to false and Sync to true
            // whatever the input holds.
            ProdutoOrcamento parProduto = new ProdutoOrcamento()
            {
                Id = param.Id,
                CodigoApp = 0,
                Codigo = param.CodigoOrcamento,
                IDPublico = param.CodigoPublico,
                CodigoCliente = param.CodigoCliente,
                CodigoClienteApp = 0,
                CodigoTarefa = param.CodigoTarefa,
                ListaCodigoTarefa = param.ListaCodigoTarefa,
                CodigoTarefaApp = 0,
                CodigoUser = param.CodigoUser,
                Data = Convert.ToDateTime(param.Data),
                Desconto = param.Desconto,
                EtapaAtual = param.EtapaAtual,
                Excluido = false,
                NomeCliente = param.NomeCliente,
                NomeUser = UtilAmbiente.UserLogado.Nome,
                Observacao = param.Observacao,
                Sync = true,
                NotaInterna = param.NotaInterna,
                TipoDesconto = param.TipoDesconto,

            };
            List<ProdutoAssociadoOrcamento> parProdutosAssociados = new List<ProdutoAssociadoOrcamento>();

            // Quantidade is taken from QuantidadeFracionada, not from the Quantidade property, so
            // fractional amounts are kept.
            foreach (ProdutoNoOrcamentoApp a in param.Produtos)
            {
                // DescricaoProduto is always empty and DataAdd is the time of conversion, not a
                // server time. ValorUnitario stays a string, as received.
                parProdutosAssociados.Add(new ProdutoAssociadoOrcamento()
                {
                    CodigoApp = 0,
                    CodigoOrcamento = parProduto.Codigo,
                    CodigoOrcamentoApp = 0,
                    CodigoProduto = a.CodigoProduto,
                    CodigoProdutoApp = 0,
                    NomeProduto = a.NomeProduto,
                    DescricaoProduto = "",
                    DataAdd = UtilData.Now(),
                    Quantidade = a.QuantidadeFracionada,
                    ValorUnitario = a.ValorUnitario,
                    ValorDesconto = a.ValorDesconto,
                    TipoDesconto = a.TipoDesconto
                });
            }

            List<ServicoAssociadoOrcamento> parServicosAssociados = new List<ServicoAssociadoOrcamento>();
            // Each service's Guid IdServico is stored as CodigoServico, and its integer Quantidade
            // and string Preco are copied as they are.
            foreach (ServicoAssociadoOrcamentoApp a in param.Servicos)
            {
                parServicosAssociados.Add(new ServicoAssociadoOrcamento()
                {
                    CodigoApp = 0,
                    CodigoOrcamento = parProduto.Codigo,
                    CodigoOrcamentoApp = 0,
                    CodigoServico = a.IdServico,
                    CodigoServicoApp = 0,
                    TituloServico = a.Titulo,
                    DataAdd = UtilData.Now(),
                    Quantidade = a.Quantidade,
                    Preco = a.Preco,
                    ValorDesconto = a.ValorDesconto,
                    TipoDesconto = a.TipoDesconto
                });
            }

			// These cost records are the ones stored in the bundle, with their order link taken
			// from the header and CodigoAppOrcamento set to 0.
			var parPOCA = new List<ProdutoAssociadoCA>();
			foreach (var a in param.Custos)
			{
				parPOCA.Add(new ProdutoAssociadoCA()
				{
					CodigoApp = 0,
					CodigoOrcamento = parProduto.Codigo,
					CodigoAppOrcamento = 0,
					CodigoCusto = a.CodigoCusto,
					CodigoCustoApp = 0,
					DataAdd = UtilData.Now(),
					DescricaoCusto = a.DescricaoCusto,
					Valor = a.Valor
				});
			}

			List<ProdutoOrcamentoContato> parPOC= new List<ProdutoOrcamentoContato>();
			foreach (ContatoNoOrcamentoApp a in param.Contatos)
			{
				// Contacts keep the server's Id and Codigo. CodigoOrcamentoApp comes from
				// parProduto.CodigoApp, which was set to 0 above, so it ends up 0 like the other
				// children.
				parPOC.Add(new ProdutoOrcamentoContato()
				{
					CodigoApp = 0,
					Id = a.Id,
					Codigo = a.Codigo,
					CargoContato = a.CargoContato,
					CodigoOrcamento = parProduto.Codigo,
					CodigoOrcamentoApp = parProduto.CodigoApp,
					DataAdd = UtilData.Now(),
					Email = a.Email,
					NomeContato = a.NomeContato,
					WhatsApp = a.WhatsApp
				});
			}

			List<ProdutoOrcamentoAlteracao> parPOA = new List<ProdutoOrcamentoAlteracao>();
			foreach (AlteracaoNoOrcamentoApp a in param.Alteracoes)
			{
				// The item's own CodigoOrcamento is ignored in favour of the header code. Its Data
				// string is parsed the same way as the header date, so a bad date in any change
				// entry fails the whole quote.
				parPOA.Add(new ProdutoOrcamentoAlteracao()
				{
					CodigoApp = 0,
					CodigoOrcamento = parProduto.Codigo,
					CodigoOrcamentoApp = 0,
					CodigoUser = a.CodigoUser,
					NomeUser = a.NomeUser,
					ColunaAlterada = a.ColunaAlterada,
					Data = Convert.ToDateTime(a.Data),
					Observacoes = a.Observacoes,
					TipoAlteracao = a.TipoAlteracao,
					Valor = a.Valor,
					Chave = a.Chave
				});
			}

			
			//Custos adicionais:
			List<ProdutoCustoAdicional> parRetorno = new List<ProdutoCustoAdicional>();
			// The cost list is reshaped into ProdutoCustoAdicional only because GetTotalOrcamento
			// takes that type; parPOCA itself is what gets stored.
			foreach (var a in parPOCA)
			{
				// CodigoCusto is reused as Codigo. Every copy gets a new DataAdd, and these copies
				// are dropped once the total has been computed.
				parRetorno.Add(new ProdutoCustoAdicional()
				{
					Codigo = a.CodigoCusto,
					CodigoApp = 0,
					DataAdd = UtilData.Now(),
					Descricao = a.DescricaoCusto,
					Valor = a.Valor
				});
			}
			
			// The total is computed locally from the converted lines and the header discount,
			// ignoring any total the server might send, and is stored as a string.
			parProduto.ValorTotal = ServicoDeProduto.Instancia.GetTotalOrcamento(parProdutosAssociados, parServicosAssociados, parRetorno, parProduto.DescontoDouble, 0).ToString();
            // Crie receives parPOCA, not the reshaped parRetorno, together with the header whose
            // ValorTotal has just been filled in.
            return OrcamentoFull.Crie(parProduto, parProdutosAssociados, parServicosAssociados, parPOCA, parPOC, parPOA);
        }
        /// <summary>
        /// Converts each quote in order; one failing quote throws and no partial list is returned.
        /// </summary>
        public static List<OrcamentoFull> toOrcamentoFull(List<OrcamentoApp> Orcamentos)
        {
        	// Results keep the same order as the input list, one per quote. A null list throws at
        	// the foreach.
        	List<OrcamentoFull> parRetorno = new List<OrcamentoFull>();
        	foreach (var o in Orcamentos)
        	{
        		parRetorno.Add(OrcamentoApp.toOrcamentoFull(o));
            }
        	return parRetorno;
        }
    }
    /// <summary>
    /// Quantidade is not read by the conversion; QuantidadeFracionada is the one used.
    /// </summary>
    public class ProdutoNoOrcamentoApp
    {

        public long CodigoProduto { get; set; }
        public string NomeProduto { get; set; }
        /// <summary>
        /// Kept as text; the line value is worked out inside GetTotalOrcamento from this string,
        /// the fractional quantity and the discount fields.
        /// </summary>
        public string ValorUnitario { get; set; }
        public decimal Quantidade { get; set; }
        public decimal ValorDesconto { get; set; }
        public int TipoDesconto { get; set; }
        public decimal QuantidadeFracionada { get; set; }
    }
    public class ServicoAssociadoOrcamentoApp
    {
        public Guid IdServico { get; set; }
        public string Titulo { get; set; }
        /// <summary>
        /// The price arrives as text and is stored unchanged as ServicoAssociadoOrcamento.Preco.
        /// </summary>
        public string Preco { get; set; }
        public int Quantidade { get; set; }
        public decimal ValorDesconto { get; set; }
        public int TipoDesconto { get; set; }
    }
    /// <summary>
    /// Id and Quantidade are not copied into the local cost records.
    /// </summary>
    public class CustoAdiconalNoOrcamentoApp
    {
        public Guid Id { get; set; }
        public long CodigoCusto { get; set; }
        public string DescricaoCusto { get; set; }
        /// <summary>
        /// A string, copied unchanged into both the stored cost record and the copy used for the
        /// total.
        /// </summary>
        public string Valor { get; set; }
        public int Quantidade { get; set; }
    }
    public class ContatoNoOrcamentoApp
    {
        public Guid Id { get; set; }
        public long Codigo { get; set; }
        public string NomeContato { get; set; }
        public string CargoContato { get; set; }
        public string WhatsApp { get; set; }
        public string Email { get; set; }
    }
    public class AlteracaoNoOrcamentoApp
    {
        /// <summary>
        /// Not read by the conversion; the header's CodigoOrcamento is used for the link instead.
        /// </summary>
        public long CodigoOrcamento { get; set; }
        public long CodigoUser { get; set; }
        public string NomeUser { get; set; }
        public string Data { get; set; }
        /// <summary>
        /// Newtonsoft fills this enum from either its numeric value or its member name in the JSON.
        /// </summary>
        public Enumeradores.ColunaAlteracaoOrcamento ColunaAlterada { get; set; }
        public Enumeradores.TipoAlteracao TipoAlteracao { get; set; }
        /// <summary>
        /// Copied unchanged as the change entry's Chave.
        /// </summary>
        public long Chave { get; set; }
        public string Valor { get; set; }
        public string Observacoes { get; set; }
    }
    /// <summary>
    /// Server reply after saving a quote, carrying the assigned codes and the contacts.
    /// </summary>
    public class RetornoSalvaOrcamento
    {
        /// <summary>
        /// Codigo and CodigoPublico correspond to the quote's CodigoOrcamento and CodigoPublico in
        /// OrcamentoApp. They come back together with the Guid Id.
        /// </summary>
        public long Codigo { get; set; }
        public long CodigoPublico { get; set; }
        public Guid Id { get; set; }
        /// <summary>
        /// Contacts use the same ContatoNoOrcamentoApp shape that the quote conversion reads.
        /// </summary>
        public List<ContatoNoOrcamentoApp> Contatos { get; set; }
    }
}
