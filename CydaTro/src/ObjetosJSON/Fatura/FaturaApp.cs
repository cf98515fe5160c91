/*
 * Carries one invoice as deserialized from JSON, with nested classes for its products, services,
 * extra costs, payment methods with installments, and attachments, and splits it into separate
 * local models. ToFatura maps the header fields. Each To...Fatura method converts one collection
 * through a private Converta helper, and every item it produces carries this invoice's Id as
 * FaturaId or IdFatura, so the pieces stay linked after they are stored apart. Only the first
 * payment method becomes a FormaPagamentoAssociadoFatura, while the installments of every payment
 * method are flattened into one Pagamento list. The collections must be non-null before
 * conversion, because the helpers iterate them directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using Newtonsoft.Json;

namespace CydaTro.ObjetosJSON.Fatura
{
    public class FaturaApp
    {
        public Guid Id { get; set; }
        public long CodigoPublico { get; set; }
        public Guid ColaboradorId { get; set; }
        public long ColaboradorCodigo { get; set; }
        public Guid ClienteId { get; set; }
        public Guid IdTarefa { get; set; }
        public long CodigoTarefa { get; set; }
        public string Assunto { get; set; }
        public string Observacao { get; set; }
        public string NotaInterna { get; set; }
        public string Rodape { get; set; }
        public decimal Valor { get; set; }
        public bool Enviada { get; set; }
        public DateTime DataEmissao { get; set; }
        public DateTime DataCadastro { get; set; }
        public decimal Desconto { get; set; }
        public int TipoDesconto { get; set; }
        public long CodigoCliente { get; set; }

        public List<FaturaProdutoApp> Produtos { get; set; }
        public List<FaturaServicoApp> Servicos { get; set; }
        public List<FaturaCustoAdicionalApp> Custos { get; set; }
        public List<FaturaFormaDePagamentoApp> FormasDePagamento { get; set; }
        public List<FaturaAnexoApp> Anexos { get; set; }

        /// <summary>
        /// ValorUnitario is a string here, whereas services carry their price as the decimal Preco.
        /// </summary>
        public class FaturaProdutoApp
        {
            public Guid Id { get; set; }
            public long CodigoProduto { get; set; }
            public string NomeProduto { get; set; }
            public string ValorUnitario { get; set; }
            public decimal Quantidade { get; set; }
            public int TipoDesconto { get; set; }
            public decimal ValorDesconto { get; set; }
            public string UrlFoto { get; set; }
        }

        public class FaturaServicoApp
        {
            public Guid Id { get; set; }
            public Guid IdServico { get; set; }
            public string Titulo { get; set; }
            public decimal Preco { get; set; }
            public int Quantidade { get; set; }
            public decimal ValorDesconto { get; set; }
            public int TipoDesconto { get; set; }
        }

        /// <summary>
        /// Both Codigo and CodigoCusto are present, and ConvertaCustos reads only CodigoCusto.
        /// </summary>
        public class FaturaCustoAdicionalApp
        {
            public Guid Id { get; set; }
            public int Codigo { get; set; }
            public long CodigoCusto { get; set; }
            public string DescricaoCusto { get; set; }
            public string Valor { get; set; }
            public int Quantidade { get; set; }
        }
        /// <summary>
        /// Condicoes becomes NumParcelas. Recebimentos holds the installments that
        /// ConvertaPagamentos flattens.
        /// </summary>
        public class FaturaFormaDePagamentoApp
        {
            public Guid Id { get; set; }
            public Guid FormaDePagamentoId { get; set; }
            public string Descricao { get; set; }
            public int Condicoes { get; set; }
            public List<RecebimentosApp> Recebimentos { get; set; }
        }

        /// <summary>
        /// Each entry becomes one Pagamento, keeping its own FaturaFormaDePagamentoId.
        /// </summary>
        public class RecebimentosApp
        {
            public Guid Id { get; set; }
            public Guid FaturaFormaDePagamentoId { get; set; }
            public int Numero { get; set; }
            public decimal Valor { get; set; }
            public DateTime DataVencimento { get; set; }
            public DateTime DataRecebimento { get; set; }
            public decimal ValorRecebido { get; set; }
            public bool Recebida { get; set; }
            public string Observacao { get; set; }
            public int Status { get; set; }
            public decimal Desconto { get; set; }
            public decimal Acrescimo { get; set; }
        }

        public class FaturaAnexoApp
        {
            public Guid Id { get; set; }
            public DateTime DataCadastro { get; set; }
            public string Nome { get; set; }
            public string Url { get; set; }
            public string AnexadoPor { get; set; }
        }

        #region Motods
        /// <summary>
        /// The whole nested structure, lists included, is filled from a single JSON string.
        /// </summary>
        public static FaturaApp JsonToFaturaApp(string faturaJson)
        {
            return JsonConvert.DeserializeObject<FaturaApp>(faturaJson);
        }

        /// <summary>
        /// Some fields are renamed on the way: Rodape becomes RodaPe, IdTarefa becomes TarefaId and
        /// DataCadastro becomes Data.
        /// </summary>
        public FaturaObjeto ToFatura()
        {
            return new FaturaObjeto()
            {
                Id = Id,
                CodigoPublico = this.CodigoPublico,
                CodigoCliente = this.CodigoCliente,
                ClienteId = this.ClienteId,
                Assunto = this.Assunto,
                Observacao = this.Observacao,
                NotaInterna = this.NotaInterna,
                RodaPe = this.Rodape,
                ColaboradorCodigo = ColaboradorCodigo,
                ColaboradorId = ColaboradorId,
                TarefaId = IdTarefa,
                CodigoTarefa = CodigoTarefa,
                Enviada = Enviada,
                DataEmissao = DataEmissao,
                Data = DataCadastro,
                TipoDesconto = TipoDesconto,
                Desconto = Desconto
            };
        }

        public List<CustoAdicionalAssociadoFatura> ToCustosFatura()
        {
            return ConvertaCustos(Custos);
        }

        public List<ServicoAssociadoFatura> ToServicosFatura()
        {
            return ConvertaServicos(Servicos);
        }

        public List<ProdutoAssociadoFatura> ToProdutosFatura()
        {
            return ConvertaProdutos(Produtos);
        }

        public FormaPagamentoAssociadoFatura ToFormaDePagamentosFatura()
        {
            return ConvertaFormaDePagamentos(FormasDePagamento);
        }

        public List<Pagamento> ToRecebimentosFatura()
        {
            return ConvertaPagamentos(FormasDePagamento);
        }

        public List<AnexoFatura> ToAnexosFatura()
        {
            return ConvertaAnexos(Anexos);
        }

        /// <summary>
        /// The loops are nested, so two payment methods with 3 and 2 installments give 5 Pagamento
        /// items in their original order. A null Recebimentos on any payment method throws
        /// NullReferenceException.
        /// </summary>
        private List<Pagamento> ConvertaPagamentos(List<FaturaFormaDePagamentoApp> formasDePagamento)
        {
            var listaPagamentos = new List<Pagamento>();

            foreach (var formaDePagamento in formasDePagamento)
            {
                foreach (var recebimento in formaDePagamento.Recebimentos)
                {
                    listaPagamentos.Add(new Pagamento()
                    {
                        Id = recebimento.Id,
                        FaturaFormaPagamentoId = recebimento.FaturaFormaDePagamentoId,
                        DataRecebimento = recebimento.DataRecebimento,
                        DataVencimento = recebimento.DataVencimento,
                        ValorPagamento = recebimento.Valor,
                        ValorPagamentoRecebido = recebimento.ValorRecebido,
                        Recebido = recebimento.Recebida,
                        NumeroParcela = recebimento.Numero,
                        StatusPagamento = recebimento.Status,
                        ObservacaoPagamento = recebimento.Observacao,
                        Desconto = recebimento.Desconto,
                        Acrescimo = recebimento.Acrescimo,
                        FaturaId = Id

                    });
                }
            }

            return listaPagamentos;
        }

        /// <summary>
        /// An empty list gives null, so callers must handle a missing payment method. A null list
        /// makes FirstOrDefault throw ArgumentNullException.
        /// </summary>
        private FormaPagamentoAssociadoFatura ConvertaFormaDePagamentos(List<FaturaFormaDePagamentoApp> formasDePagamento)
        {
            var formaDePagamento = formasDePagamento.FirstOrDefault();

            if (formaDePagamento != null)
            {
                return new FormaPagamentoAssociadoFatura()
                {
                    FormaPagamentoId = formaDePagamento.FormaDePagamentoId,
                    Descricao = formaDePagamento.Descricao,
                    Id = formaDePagamento.Id,
                    NumParcelas = formaDePagamento.Condicoes,
                    FaturaId = Id
                };
            }

            return null;
        }

        private List<CustoAdicionalAssociadoFatura> ConvertaCustos(List<FaturaCustoAdicionalApp> custos)
        {
            var listaCustos = new List<CustoAdicionalAssociadoFatura>();

            foreach (var custo in custos)
            {
                // Convert.ToInt32 throws OverflowException for a CodigoCusto outside the int
                // range. Quantidade is always set to 1, whatever the source Quantidade is, and the
                // string Valor is passed through unchanged.
                listaCustos.Add(new CustoAdicionalAssociadoFatura()
                {
                    Id = custo.Id,
                    Codigo = Convert.ToInt32(custo.CodigoCusto),
                    DescricaoCusto = custo.DescricaoCusto,
                    ValorUnitario = custo.Valor,
                    Quantidade = 1,
                    FaturaId = Id
                });
            }

            return listaCustos;
        }

        private List<ServicoAssociadoFatura> ConvertaServicos(List<FaturaServicoApp> servicos)
        {
            var listaServicos = new List<ServicoAssociadoFatura>();

            foreach (var servico in servicos)
            {
                // Preco.ToString() formats with the current culture, so 12.5 can become "12,5"
                // under a Portuguese culture.
                listaServicos.Add(new ServicoAssociadoFatura()
                {
                    Id = servico.Id,
                    ServicoId = servico.IdServico,
                    TituloServico = servico.Titulo,
                    Quantidade = servico.Quantidade,
                    ValorUnitario = servico.Preco.ToString(),
                    DescontoTipo = servico.TipoDesconto,
                    DescontoValor = servico.ValorDesconto,
                    FaturaId = Id
                });
            }

            return listaServicos;
        }

        private List<ProdutoAssociadoFatura> ConvertaProdutos(List<FaturaProdutoApp> produtos)
        {
            var listaProdutos = new List<ProdutoAssociadoFatura>();

            foreach (var produto in produtos)
            {
                // CodigoProduto is narrowed to int and throws OverflowException when it is too
                // large. ValorUnitario is already a string, so ToString returns it unchanged, and
                // a null value throws NullReferenceException.
                listaProdutos.Add(new ProdutoAssociadoFatura()
                {
                    Id = produto.Id,
                    CodigoProdutoApp = Convert.ToInt32(produto.CodigoProduto),
                    NomeProduto = produto.NomeProduto,
                    Quantidade = produto.Quantidade,
                    ValorUnitario = produto.ValorUnitario.ToString(),
                    DescontoTipo = produto.TipoDesconto,
                    DescontoValor = produto.ValorDesconto,
                    FaturaId = Id
                });
            }

            return listaProdutos;
        }

        private List<AnexoFatura> ConvertaAnexos(List<FaturaAnexoApp> anexos)
        {
            var listaAnexos = new List<AnexoFatura>();

            foreach (FaturaAnexoApp anexo in anexos)
            {
                // Nome goes to NomeArquivoTemp and AnexadoPor to NomeDonoAnexo. Here the link back
                // to the invoice is IdFatura rather than FaturaId.
                listaAnexos.Add(new AnexoFatura()
                {
                    Id = anexo.Id,
                    DataAnexo = anexo.DataCadastro,
                    NomeDonoAnexo = anexo.AnexadoPor,
                    NomeArquivoTemp = anexo.Nome,
                    Url = anexo.Url,
                    IdFatura = Id
                });
            }

            return listaAnexos;
        }

        #endregion
    }
}
