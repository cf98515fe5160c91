/*
 * Maps a product line of an invoice in tbProdutoAssociadoFatura, carrying its own copy of the
 * product's name, price and discount. FromEscolha builds a line from a chosen Produto. The price
 * properties combine quantity, unit price and discount through UtilString.CalcularDescontoValor.
 * GetProduto returns the linked product with this line's price laid over it.
 */
using System;
using System.Globalization;
using CydaTro.Servicos;
using SQLite;

namespace CydaTro.Objetos.Produtos
{
    [Table("tbProdutoAssociadoFatura")]
    public class ProdutoAssociadoFatura
    {
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }

        public Guid Id { get; set; }
        public Guid UsuarioResponsavel { get; set; }
        public long UsuarioResponsavelCodigo { get; set; }
        public int CodigoTarefaApp { get; set; }
        public long CodigoTarefa { get; set; }
        public Guid TarefaId { get; set; }
        public long Codigo { get; set; }
        public int CodigoProdutoApp { get; set; }
        public Guid ProdutoId { get; set; }
        public int CodigoFaturaApp { get; set; }
        public Guid FaturaId { get; set; }
        public string NomeProduto { get; set; }
        public string DescricaoProduto { get; set; }
        public string ValorUnitario { get; set; }
        public DateTime DataAdd { get; set; }
        public decimal Quantidade { get; set; }
        public int DescontoTipo { get; set; }
        public decimal DescontoValor { get; set; }

        public string SubTotalFormatado
        {
            get
            {
                if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                    return "Subtotal: --";

                // A comma marks the pt-BR form, so "12,5" parses as 12.5 and "1.234,50" as
                // 1234.50. A null or unparsable price throws here.
                var precoUnitarioFormatado = UtilString.ValorComPonto(ValorUnitario);
                var subTotal = UtilString.CalcularDescontoValor(Quantidade,
                    decimal.Parse(precoUnitarioFormatado, CultureInfo.InvariantCulture), DescontoValor,
                    DescontoTipo);
                // A result not above zero prints the fixed zero label instead of being formatted.
                if (subTotal > 0)
                    return "Subtotal " + UtilString.DecimalToMoneyBr(subTotal);

                return "Subtotal R$ 0,00";
            }
        }

        /// <summary>
        /// Parses the same way as the price properties, so a null or unparsable ValorUnitario
        /// throws here too.
        /// </summary>
        public decimal ValorUnitarioDecimal =>
            decimal.Parse(UtilString.ValorComPonto(ValorUnitario), CultureInfo.InvariantCulture);

        public string ValorDescontoFormatado
        {
            get
            {
                // DescontoTipo 0 means a percentage, so 10 prints "Desconto: 10%"; any other type
                // formats the value as money. Zero or negative discounts print the zero label.
                if (DescontoValor > 0)
                {
                    if (DescontoTipo == 0)
                        return $"Desconto: {DescontoValor}%";

                    return "Desconto: " + UtilString.DoubleToMoneyBr(Convert.ToDouble(DescontoValor));
                }

                return "Desconto R$ 0,00";
            }
        }

        /// <summary>
        /// Unlike SubTotalFormatado, this ignores the view permission and returns the raw decimal,
        /// which callers can sum across lines.
        /// </summary>
        public decimal TotalByItem
        {
            get
            {
                var precoUnitarioFormatado = UtilString.ValorComPonto(ValorUnitario);
                return UtilString.CalcularDescontoValor(
                    Quantidade,
                    decimal.Parse(precoUnitarioFormatado, CultureInfo.InvariantCulture),
                    DescontoValor,
                    DescontoTipo);
            }
        }

        /// <summary>
        /// Looks the product up by Codigo when it is positive, otherwise by the local
        /// CodigoProdutoApp. The found instance takes this line's ValorUnitario, in memory only, so
        /// it carries the line's price rather than the stored product price. When nothing is found,
        /// an empty new Produto comes back, never null.
        /// </summary>
        public Produto GetProduto()
        {
            var P = Codigo > 0
                ? ServicoDeProduto.Instancia.GetProduto(Codigo)
                : ServicoDeProduto.Instancia.GetProduto(CodigoProdutoApp);
            if (P != null)
            {
                if (P.ValorUnitario.Equals(ValorUnitario)) return P;
                P.ValorUnitario = ValorUnitario;
                return P;
            }

            return new Produto();
        }

        /// <summary>
        /// Snapshots P's price and discount at the moment of choice and sets both Id and ProdutoId
        /// to P.Id. The responsible user is the one logged in, and DataAdd is now; the invoice and
        /// task fields stay at their defaults.
        /// </summary>
        public static ProdutoAssociadoFatura FromEscolha(Produto P, decimal Qtde)
        {
            return new ProdutoAssociadoFatura
            {
                Id = P.Id,
                ProdutoId = P.Id,
                Codigo = P.Codigo,
                CodigoProdutoApp = P.CodigoApp,
                DescricaoProduto = P.Descricao,
                DescontoTipo = P.TipoDesconto,
                DescontoValor = P.ValorDesconto,
                NomeProduto = P.Nome,
                ValorUnitario = P.ValorUnitario,
                Quantidade = Qtde,
                UsuarioResponsavelCodigo = UtilAmbiente.UserLogado.Codigo,
                DataAdd = UtilData.Now()
            };
        }

        /// <summary>
        /// Shallow copy returned as object; callers cast it back to ProdutoAssociadoFatura.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
