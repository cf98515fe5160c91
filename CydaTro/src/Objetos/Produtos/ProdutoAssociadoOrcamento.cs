/*
 * Maps a product line of a budget in tbProdutoAssociadoOrcamento, with its own copy of the
 * product's name, photo URL, price and discount. The subtotal and total properties parse the
 * string price by its separators, then apply quantity and discount through
 * UtilString.CalcularDescontoValor. FromEscolha creates a line from a chosen Produto, and
 * GetProduto finds that product again with this line's price laid over it.
 */
using System;
using System.Globalization;
using CydaTro.Servicos;
using SQLite;

namespace CydaTro.Objetos.Produtos
{
    [Table("tbProdutoAssociadoOrcamento")]
    public class ProdutoAssociadoOrcamento
    {
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }

        public Guid Id { get; set; }
        public int CodigoOrcamentoApp { get; set; }
        public long CodigoOrcamento { get; set; }
        public long CodigoProduto { get; set; }
        public int CodigoProdutoApp { get; set; }
        public string NomeProduto { get; set; }
        public string DescricaoProduto { get; set; }
        public string UrlFoto { get; set; }
        public string ValorUnitario { get; set; }
        public DateTime DataAdd { get; set; }
        public decimal Quantidade { get; set; }
        public int TipoDesconto { get; set; }
        public decimal ValorDesconto { get; set; }

        public string SubTotalFormatado
        {
            get
            {
                if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                    return "Subtotal: --";

                // The separators pick the culture. Any comma means pt-BR, so "1.234,50" gives
                // 1234.50. A dot alone means invariant, so "12.5" gives 12.5. With neither, the
                // current culture is used, so "15" gives 15. A failed parse leaves
                // valorProdutoDecimal at 0, so the computation runs with a zero price, and a null
                // ValorUnitario throws at Contains.
                decimal valorProdutoDecimal = default;
                if (ValorUnitario.Contains(",") && !ValorUnitario.Contains(".") ||
                    ValorUnitario.Contains(",") && ValorUnitario.Contains("."))
                {
                    if (!decimal.TryParse(ValorUnitario, NumberStyles.Any, new CultureInfo("pt-BR"),
                        out valorProdutoDecimal)) ;
                }
                else if (ValorUnitario.Contains(".") && !ValorUnitario.Contains(","))
                {
                    if (!decimal.TryParse(ValorUnitario, NumberStyles.Any, CultureInfo.InvariantCulture,
                        out valorProdutoDecimal)) ;
                }
                else if (!ValorUnitario.Contains(",") && !ValorUnitario.Contains("."))
                    decimal.TryParse(ValorUnitario, out valorProdutoDecimal);

                var subTotal = UtilString.CalcularDescontoValor(Quantidade, valorProdutoDecimal, ValorDesconto,
                    TipoDesconto);
                if (subTotal > 0)
                    return "Subtotal " + UtilString.DecimalToMoneyBr(subTotal);

                return "Subtotal R$ 0,00";
            }
        }

        public string ValorDescontoFormatado
        {
            get
            {
                // TipoDesconto 0 is a percentage, so 5 prints "Desconto: 5%"; other types print
                // money.
                if (ValorDesconto > 0)
                {
                    if (TipoDesconto == 0)
                        return $"Desconto: {ValorDesconto}%";

                    return "Desconto: " + UtilString.DoubleToMoneyBr(Convert.ToDouble(ValorDesconto));
                }

                return "Desconto R$ 0,00";
            }
        }

        /// <summary>
        /// Same parse as SubTotalFormatado, but with no permission check and no formatting.
        /// </summary>
        public decimal TotalByItem
        {
            get
            {
                decimal valorProdutoDecimal = default;
                if (ValorUnitario.Contains(",") && !ValorUnitario.Contains(".") ||
                    ValorUnitario.Contains(",") && ValorUnitario.Contains("."))
                {
                    if (!decimal.TryParse(ValorUnitario, NumberStyles.Any, new CultureInfo("pt-BR"),
                        out valorProdutoDecimal)) ;
                }
                else if (ValorUnitario.Contains(".") && !ValorUnitario.Contains(","))
                {
                    if (!decimal.TryParse(ValorUnitario, NumberStyles.Any, CultureInfo.InvariantCulture,
                        out valorProdutoDecimal)) ;
                }
                else if (!ValorUnitario.Contains(",") && !ValorUnitario.Contains("."))
                    decimal.TryParse(ValorUnitario, out valorProdutoDecimal);

                return UtilString.CalcularDescontoValor(Quantidade, valorProdutoDecimal, ValorDesconto, TipoDesconto);
            }
        }

        /// <summary>
        /// A CodigoProduto of exactly 0 selects the local CodigoProdutoApp lookup; any other value,
        /// negative included, goes to the long overload. A found product takes this line's
        /// ValorUnitario in memory, and a miss returns an empty new Produto.
        /// </summary>
        public Produto GetProduto()
        {
            var P = CodigoProduto == 0
                ? ServicoDeProduto.Instancia.GetProduto(CodigoProdutoApp)
                : ServicoDeProduto.Instancia.GetProduto(CodigoProduto);
            if (P != null)
            {
                if (P.ValorUnitario.Equals(ValorUnitario)) return P;
                P.ValorUnitario = ValorUnitario;
                return P;
            }

            return new Produto();
        }

        /// <summary>
        /// Snapshots P's name, price, discount and UrlImagem, and Id copies P.Id. Unlike the
        /// invoice and task lines, no responsible user is recorded.
        /// </summary>
        public static ProdutoAssociadoOrcamento FromEscolha(Produto P, decimal Qtde)
        {
            return new ProdutoAssociadoOrcamento
            {
                Id = P.Id,
                CodigoProduto = P.Codigo,
                CodigoProdutoApp = P.CodigoApp,
                DescricaoProduto = P.Descricao,
                TipoDesconto = P.TipoDesconto,
                ValorDesconto = P.ValorDesconto,
                NomeProduto = P.Nome,
                UrlFoto = P.UrlImagem,
                ValorUnitario = P.ValorUnitario,
                Quantidade = Qtde,
                DataAdd = UtilData.Now()
            };
        }

        /// <summary>
        /// Shallow copy returned as object; callers cast it back.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
