/*
 * Maps a product line attached to a task in tbProdutoAssociadoTarefa, keeping its own copy of the
 * product's name, price and discount plus the responsible user. Prices are parsed from the stored
 * string by their separators, then quantity and discount go through
 * UtilString.CalcularDescontoValor. FromEscolha builds a line from a chosen Produto, and
 * GetProduto resolves the line back to it.
 */
using System;
using System.Globalization;
using CydaTro.Servicos;
using SQLite;

namespace CydaTro.Objetos.Produtos
{
    [Table("tbProdutoAssociadoTarefa")]
    public class ProdutoAssociadoTarefa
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

                // Any comma selects pt-BR, where the dot is the thousands separator, so "1.234,50"
                // is 1234.50. A dot alone selects invariant, so "9.90" is 9.90, and no separator
                // uses the current culture. A failed parse keeps the price at 0, while a null
                // ValorUnitario throws on Contains.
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

                var subTotal = UtilString.CalcularDescontoValor(Quantidade, valorProdutoDecimal, DescontoValor,
                    DescontoTipo);
                // Results not above zero show the fixed zero label rather than a formatted amount.
                if (subTotal > 0)
                    return "Subtotal " + UtilString.DecimalToMoneyBr(subTotal);

                return "Subtotal R$ 0,00";
            }
        }

        public string ValorDescontoFormatado
        {
            get
            {
                // DescontoTipo 0 treats DescontoValor as a percentage, so 15 prints "Desconto:
                // 15%"; any other type prints it as money.
                if (DescontoValor > 0)
                {
                    if (DescontoTipo == 0)
                        return $"Desconto: {DescontoValor}%";

                    return "Desconto: " + UtilString.DoubleToMoneyBr(Convert.ToDouble(DescontoValor));
                }
                else
                {
                    return "Desconto R$ 0,00";
                }
            }
        }

        /// <summary>
        /// Repeats the SubTotalFormatado parse but skips the permission check and returns the raw
        /// decimal, so totals can be summed whatever the user may see.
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

                return UtilString.CalcularDescontoValor(Quantidade, valorProdutoDecimal, DescontoValor,
                    DescontoTipo);
            }
        }

        /// <summary>
        /// Prefers Codigo when it is positive and otherwise uses the local CodigoProdutoApp. The
        /// product found takes this line's ValorUnitario, in memory only. No match yields an empty
        /// new Produto, never null.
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
        /// Both Id and ProdutoId take P.Id, and the logged-in user's Codigo becomes
        /// UsuarioResponsavelCodigo. The task keys and UsuarioResponsavel stay at their defaults.
        /// </summary>
        public static ProdutoAssociadoTarefa FromEscolha(Produto P, decimal Qtde)
        {
            return new ProdutoAssociadoTarefa
            {
                Id = P.Id,
                ProdutoId = P.Id,
                CodigoProdutoApp = P.CodigoApp,
                Codigo = P.Codigo,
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
        /// Shallow copy returned as object; cast it back to ProdutoAssociadoTarefa.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
