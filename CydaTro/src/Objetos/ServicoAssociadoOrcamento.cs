/*
 * Stores one service line of a quote as a row of tbServicoAssociadoOrcamento, with price text,
 * quantity and discount. SubTotalFormatado and TotalByItem parse Preco themselves, choosing a
 * culture from the separators present in the text, and then pass the result to
 * UtilString.CalcularDescontoValor. GetServico instead converts the price through ValorComPonto
 * and invariant parsing. FromEscolha copies a catalogue service, including its discount.
 */
using CydaTro.Servicos;
using SQLite;
using System;
using System.Globalization;

namespace CydaTro.Objetos
{
    [Table("tbServicoAssociadoOrcamento")]
    public class ServicoAssociadoOrcamento
    {       
        [PrimaryKey]
        [AutoIncrement]
        [Column("_Codigo")]
        public int CodigoApp { get; set; }
        public Guid Id { get; set; }


        //Orçamento
        public int CodigoOrcamentoApp { get; set; }
        public long CodigoOrcamento { get; set; }
        //Servico
        public int CodigoServicoApp { get; set; }
        public Guid CodigoServico { get; set; }
        public string TituloServico { get; set; }

        //Geral
        public DateTime DataAdd { get; set; }

        /// <summary>
        /// TipoDesconto 0 is displayed as a percentage and any other value as a money amount.
        /// </summary>
        public decimal ValorDesconto { get; set; }
        public int TipoDesconto { get; set; }

        /// <summary>
        /// Must not be null: the subtotal and total getters call Contains on it before anything
        /// else.
        /// </summary>
        public string Preco { get; set; }
        public int Quantidade { get; set; }
        public string SubTotalFormatado
        {
            get
            {
                if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                    return "Subtotal: --";

                decimal ValorUni;
                ValorUni = default(decimal);

                // Any comma, with or without dots, selects pt-BR, where the comma is the decimal
                // mark and the dot the thousands separator; for example "7,5" gives 7.5 and
                // "2.000,10" gives 2000.10.
                if (Preco.Contains(",") && !Preco.Contains(".") || (Preco.Contains(",") && Preco.Contains(".")))
                {
                    // When TryParse fails it sets ValorUni to 0, so the subtotal is computed from
                    // a zero price instead of throwing.
                    if (!Decimal.TryParse(Preco, NumberStyles.Any, new CultureInfo("pt-BR"), out ValorUni))
                    {
                    }
                }
                else
                {
                    // Text with dots and no comma is read with the invariant culture, so "19.90"
                    // gives 19.90.
                    if (Preco.Contains(".") && !Preco.Contains(","))
                    {
                        if (!Decimal.TryParse(Preco, NumberStyles.Any, CultureInfo.InvariantCulture, out ValorUni))
                        {
                        }
                    }
                    else
                    {
                        // Text with neither separator, such as "25", is parsed with the current
                        // culture and falls back to 0 on failure.
                        if (!Preco.Contains(",") && !Preco.Contains("."))
                        {
                            Decimal.TryParse(Preco, out ValorUni);
                        }
                    }
                }
                // With quantity 3, price 7.5 and no discount, the value handed over is 3 × 7.5
                // before CalcularDescontoValor applies the discount.
                decimal Subtotal = UtilString.CalcularDescontoValor(Quantidade, ValorUni, ValorDesconto, TipoDesconto);


                if (Subtotal > decimal.Zero)
                    return "Subtotal " + UtilString.DecimalToMoneyBr(Subtotal);
                else
                    return "Subtotal R$ 0,00";
            }
        }
        public string ValorDescontoFormatado
        {
            get
            {
                if (ValorDesconto > decimal.Zero)
                {
                    if (TipoDesconto == 0)//Porcentagem
                        return string.Format("Desconto: {0}%", ValorDesconto);
                    else //Decimal
                        return "Desconto: " + UtilString.DoubleToMoneyBr(Convert.ToDouble(ValorDesconto));
                }
                else
                    return "Desconto R$ 0,00";
            }
        }
        /// <summary>
        /// Repeats the subtotal's separator-based parsing without the permission check, so a change
        /// to one parse must be mirrored in the other.
        /// </summary>
        public decimal TotalByItem
        {
            get
            {
                decimal ValorUni;
                ValorUni = default(decimal);

                if (Preco.Contains(",") && !Preco.Contains(".") || (Preco.Contains(",") && Preco.Contains(".")))
                {
                    if (!Decimal.TryParse(Preco, NumberStyles.Any, new CultureInfo("pt-BR"), out ValorUni))
                    {
                    }
                }
                else
                {
                    if (Preco.Contains(".") && !Preco.Contains(","))
                    {
                        if (!Decimal.TryParse(Preco, NumberStyles.Any, CultureInfo.InvariantCulture, out ValorUni))
                        {
                        }
                    }
                    else
                    {
                        if (!Preco.Contains(",") && !Preco.Contains("."))
                        {
                            Decimal.TryParse(Preco, out ValorUni);
                        }
                    }
                }
                return UtilString.CalcularDescontoValor(Quantidade, ValorUni, ValorDesconto, TipoDesconto);
            }
        }

        /// <summary>
        /// Unlike the invoice and task records, this lookup also passes the local service code. The
        /// price parse here treats any comma as the pt-BR decimal mark, as the subtotal does.
        /// </summary>
        public Servicos GetServico()
        {
            // Both the Guid and the local service code are passed to the lookup.
            Servicos Serv = ServicoDeProduto.Instancia.GetServicoOrcamento(CodigoServico, CodigoServicoApp);
            string PrecoConvertido = UtilString.ValorComPonto(Preco);

            if (Serv != null)
            {
                // Exact double comparison; a mismatch only overwrites the returned object's Preco
                // in memory.
                if (Serv.Preco == double.Parse(PrecoConvertido, CultureInfo.InvariantCulture))
                    return Serv;

                Serv.Preco = double.Parse(PrecoConvertido, CultureInfo.InvariantCulture);

                return Serv;
            }
            else
                return new Servicos() { Id = CodigoServico, Codigointerno = CodigoServicoApp, Titulo = TituloServico ,Preco = double.Parse(PrecoConvertido, CultureInfo.InvariantCulture) };
        }
        /// <summary>
        /// Copies the service's default discount and type onto the line. The quote codes are left
        /// for the caller, and DataAdd keeps DateTime's default value.
        /// </summary>
        public static ServicoAssociadoOrcamento FromEscolha(Servicos S, int Qtde)
        {
            return new ServicoAssociadoOrcamento() 
            { 
                CodigoServico = S.Id,
                CodigoServicoApp = S.Codigointerno,
                TituloServico = S.Titulo,
                Preco = S.ValorUnitario,
                Quantidade = Qtde,
                ValorDesconto = S.ValorDesconto,
                TipoDesconto = S.TipoDesconto
            };
        }
    }
}
