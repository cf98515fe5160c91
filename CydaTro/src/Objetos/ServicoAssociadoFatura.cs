/*
 * Stores one service line attached to an invoice as a row of the SQLite table
 * tbServicoAssociadoFatura, holding a quantity, a unit price kept as text and a discount. Each
 * price reader passes the text through UtilString.ValorComPonto and parses it with the invariant
 * culture. SubTotalFormatado and TotalByItem then hand quantity, price and discount to
 * UtilString.CalcularDescontoValor. GetServico turns the line back into a Servicos carrying the
 * line's own price, and FromEscolha builds a new line from a chosen service for the logged-in
 * user.
 */
using CydaTro.Servicos;
using SQLite;
using System;
using System.Globalization;

namespace CydaTro.Objetos
{
    [Table("tbServicoAssociadoFatura")]
    public class ServicoAssociadoFatura
    {       
        /// <summary>
        /// Local row key stored in column _Codigo and assigned by SQLite on insert; FromEscolha
        /// leaves it unset.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        [Column("_Codigo")]
        public int CodigoApp { get; set; }
        public Guid Id { get; set; }

        public Guid UsuarioResponsavel { get; set; }
        public long UsuarioResponsavelCodigo { get; set; }

        public int CodigoTarefaApp { get; set; }
        public long CodigoTarefa { get; set; }
        public Guid TarefaId { get; set; }

        public int CodigoServicoApp { get; set; }
        public Guid ServicoId { get; set; }

        public int CodigoFaturaApp { get; set; }
        public Guid FaturaId { get; set; }

        public string TituloServico { get; set; }

        public DateTime DataAdd { get; set; }

        public decimal DescontoValor { get; set; }
        /// <summary>
        /// ValorDescontoFormatado shows type 0 as a percentage and any other value as a money
        /// amount; CalcularDescontoValor receives the raw type and value.
        /// </summary>
        public int DescontoTipo { get; set; }

        /// <summary>
        /// Price text that still does not parse after ValorComPonto makes decimal.Parse or
        /// double.Parse throw FormatException in every reader below.
        /// </summary>
        public string ValorUnitario { get; set; }
        public int Quantidade { get; set; }
        public string SubTotalFormatado
        {
            get
            {
                // Users without price permission get the placeholder before any parsing, so an
                // unparseable price cannot throw here for them.
                if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                    return "Subtotal: --";

                // The stored price may use a comma or a dot as decimal separator; a comma marks the
                // pt-BR form, so "12,50" reads as 12.50 and "1.234,56" as 1234.56.
                string ValorUni = UtilString.ValorComPonto(ValorUnitario);
                decimal Subtotal = UtilString.CalcularDescontoValor(Quantidade, decimal.Parse(ValorUni, CultureInfo.InvariantCulture), DescontoValor, DescontoTipo);


                // Zero and negative totals both print the fixed zero text rather than a formatted
                // negative amount.
                if (Subtotal > decimal.Zero)
                    return "Subtotal " + UtilString.DecimalToMoneyBr(Subtotal);
                else
                    return "Subtotal R$ 0,00";
            }
        }


        /// <summary>
        /// Same conversion as the subtotal, but with no permission check.
        /// </summary>
        public decimal ValorUnitarioDecimal { get { return decimal.Parse(UtilString.ValorComPonto(ValorUnitario), CultureInfo.InvariantCulture); } }

        public string ValorDescontoFormatado
        {
            get
            {
                if (DescontoValor > decimal.Zero)
                {
                    // For example DescontoValor 10 prints "Desconto: 10%" with type 0 and goes
                    // through DoubleToMoneyBr as a money amount with type 1.
                    if (DescontoTipo == 0)//Porcentagem
                        return string.Format("Desconto: {0}%", DescontoValor);
                    else //Decimal
                        return "Desconto: " + UtilString.DoubleToMoneyBr(Convert.ToDouble(DescontoValor));
                }
                else
                    return "Desconto R$ 0,00";
            }
        }
        public decimal TotalByItem
        {
            get
            {
                string ValorUni = UtilString.ValorComPonto(ValorUnitario);
                // Returns the raw decimal whatever the user's price permission, so line totals can
                // still be summed when their display is hidden.
                return UtilString.CalcularDescontoValor(Quantidade, decimal.Parse(ValorUni, CultureInfo.InvariantCulture), DescontoValor, DescontoTipo);
            }
        }

        public Servicos GetServico()
        {
            // The catalogue lookup uses the Guid only and passes 0 as the local service code.
            Servicos Serv = ServicoDeProduto.Instancia.GetServicoOrcamento(ServicoId, 0);
            string ValorUnitarioConvertido = UtilString.ValorComPonto(ValorUnitario);

            if (Serv != null)
            {
                // The comparison is an exact double equality. On a mismatch only the in-memory
                // Preco of the returned object is overwritten, so the caller sees the price stored
                // on the line; nothing is saved here.
                if (Serv.Preco == double.Parse(ValorUnitarioConvertido, CultureInfo.InvariantCulture))
                    return Serv;

                Serv.Preco = double.Parse(ValorUnitarioConvertido, CultureInfo.InvariantCulture);

                return Serv;
            }
            else
                return new Servicos(){Id = ServicoId,Codigointerno = CodigoServicoApp,Titulo = TituloServico,Preco = double.Parse(ValorUnitarioConvertido, CultureInfo.InvariantCulture)};
        }
        /// <summary>
        /// The discount is not copied from the chosen service, so the new line starts with zero
        /// discount. The invoice and task links are also left for the caller to fill in.
        /// </summary>
        public static ServicoAssociadoFatura FromEscolha(Servicos S, int Qtde)
        {
            return new ServicoAssociadoFatura()
            {
                ServicoId = S.Id,
                CodigoServicoApp = S.Codigointerno,
                TituloServico = S.Titulo,
                ValorUnitario = S.ValorUnitario,
                UsuarioResponsavelCodigo = UtilAmbiente.UserLogado.Codigo,
                Quantidade = Qtde,
                DataAdd = UtilData.Now()
            };
        }
    }
}
