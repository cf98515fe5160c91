/*
 * Stores one catalogue service attached to a task as an SQLite row, with its unit price kept as
 * text copied when the service was chosen. The subtotal and total properties turn that text into a
 * decimal by looking at its separators, then pass quantity, price and discount to
 * UtilString.CalcularDescontoValor. GetServico goes the other way and rebuilds a catalogue
 * Servicos carrying the record's stored price. FromEscolha creates new records, and both it and
 * the subtotal read the logged-in user from UtilAmbiente.UserLogado. It leaves every task key at
 * its default, so those must be set before the row is saved.
 */
using CydaTro.Servicos;
using SQLite;
using System;
using System.Globalization;

namespace CydaTro.Objetos
{
    [Table("tbServicoAssociadoTarefa")]
    public class ServicoAssociadoTarefa
    {       
        /// <summary>
        /// Local key in column _Codigo; it is 0 until SQLite assigns it on insert.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        [Column("_Codigo")]
        public int CodigoApp { get; set; }
        public Guid Id { get; set; }

        /// <summary>
        /// FromEscolha fills only UsuarioResponsavelCodigo, so this Guid stays empty on new
        /// records.
        /// </summary>
        public Guid UsuarioResponsavel { get; set; }
        public long UsuarioResponsavelCodigo { get; set; }

        /// <summary>
        /// The task is referenced three ways: local code, server code and Guid.
        /// </summary>
        public int CodigoTarefaApp { get; set; }
        public long CodigoTarefa { get; set; }
        public Guid TarefaId { get; set; }

        public int CodigoServicoApp { get; set; }
        public Guid ServicoId { get; set; }
        public string TituloServico { get; set; }

        public DateTime DataAdd { get; set; }

        public decimal DescontoValor { get; set; }
        public int DescontoTipo { get; set; }

        /// <summary>
        /// Text from Servicos.ValorUnitario, which is the price formatted with the device culture.
        /// It must not be null, because each parse starts with Contains.
        /// </summary>
        public string ValorUnitario { get; set; }
        public int Quantidade { get; set; }
        public string SubTotalFormatado
        {
            get
            {
                // The permission check comes first, so no parsing happens for users without it.
                if (!UtilAmbiente.UserLogado.PodeVisualizarPrecosProdutosServicos)
                    return "Subtotal: --";

                decimal ValorUni;
                ValorUni = default(decimal);

                // Chooses the culture from the separators present: a comma means pt-BR, only a dot
                // means invariant, neither means the device culture.
                if (ValorUnitario.Contains(",") && !ValorUnitario.Contains(".") || (ValorUnitario.Contains(",") && ValorUnitario.Contains(".")))
                {
                    // On a failed parse ValorUni stays zero and the subtotal shows "R$ 0,00".
                    if (!Decimal.TryParse(ValorUnitario, NumberStyles.Any, new CultureInfo("pt-BR"), out ValorUni))
                    {
                    }
                }
                else
                {
                    // Only a dot, as in "12.5", parses as invariant to 12.5.
                    if (ValorUnitario.Contains(".") && !ValorUnitario.Contains(","))
                    {
                        if (!Decimal.TryParse(ValorUnitario, NumberStyles.Any, CultureInfo.InvariantCulture, out ValorUni))
                        {
                        }
                    }
                    else
                    {
                        // With no separator, "15" uses the device culture; an empty string fails
                        // and stays 0.
                        if (!ValorUnitario.Contains(",") && !ValorUnitario.Contains("."))
                        {
                            Decimal.TryParse(ValorUnitario, out ValorUni);
                        }
                    }
                }
                // Discount type 0 is a percentage, any other type is an amount.
                decimal Subtotal = UtilString.CalcularDescontoValor(Quantidade, ValorUni, DescontoValor, DescontoTipo);


                // With both separators, "1.234,56" took the pt-BR branch as 1234.56. Any result at
                // or below zero prints as zero.
                if (Subtotal > decimal.Zero)
                    return "Subtotal " + UtilString.DecimalToMoneyBr(Subtotal);
                else
                    return "Subtotal R$ 0,00";
            }
        }

   
        /// <summary>
        /// Unlike the subtotal, this is shown whatever the user's price permission.
        /// </summary>
        public string ValorDescontoFormatado
        {
            get
            {
                if (DescontoValor > decimal.Zero)
                {
                    // A percent value prints as stored, so 10 shows "Desconto: 10%".
                    if (DescontoTipo == 0)//Porcentagem
                        return string.Format("Desconto: {0}%", DescontoValor);
                    else //Decimal
                        return "Desconto: " + UtilString.DoubleToMoneyBr(Convert.ToDouble(DescontoValor));
                }
                else
                    return "Desconto R$ 0,00";
            }
        }
        /// <summary>
        /// Totals ignore price permission so sums stay correct for every user.
        /// </summary>
        public decimal TotalByItem
        {
            get
            {
                decimal ValorUni;
                ValorUni = default(decimal);

                if (ValorUnitario.Contains(",") && !ValorUnitario.Contains(".") || (ValorUnitario.Contains(",") && ValorUnitario.Contains(".")))
                {
                    if (!Decimal.TryParse(ValorUnitario, NumberStyles.Any, new CultureInfo("pt-BR"), out ValorUni))
                    {
                    }
                }
                else
                {
                    if (ValorUnitario.Contains(".") && !ValorUnitario.Contains(","))
                    {
                        // Zero on failure, like the other branches.
                        if (!Decimal.TryParse(ValorUnitario, NumberStyles.Any, CultureInfo.InvariantCulture, out ValorUni))
                        {
                        }
                    }
                    else
                    {
                        if (!ValorUnitario.Contains(",") && !ValorUnitario.Contains("."))
                        {
                            Decimal.TryParse(ValorUnitario, out ValorUni);
                        }
                    }
                }
                // Unformatted and unclamped, so a negative result is returned as is.
                return UtilString.CalcularDescontoValor(Quantidade, ValorUni, DescontoValor, DescontoTipo);
            }
        }

        /// <summary>
        /// Parses the price in pt-BR form when it holds a comma, otherwise as invariant,
        /// like TotalByItem.
        /// </summary>
        public Servicos GetServico()
        {
            // Looked up by Guid only; the local code 0 is passed.
            Servicos Serv = ServicoDeProduto.Instancia.GetServicoOrcamento(ServicoId, 0);
            // Unlike the subtotal's TryParse, the double.Parse calls below throw on text they
            // cannot read.
            string ValorUnitarioConvertido = UtilString.ValorComPonto(ValorUnitario);

            // When the lookup finds nothing, a new Servicos is built from the record's own title,
            // keys and price.
            if (Serv != null)
            {
                if (Serv.Preco == double.Parse(ValorUnitarioConvertido, CultureInfo.InvariantCulture))
                    return Serv;

                // This changes the price only on the object the lookup returned; nothing is saved.
                Serv.Preco = double.Parse(ValorUnitarioConvertido, CultureInfo.InvariantCulture);

                return Serv;
            }
            else
                return new Servicos(){Id = ServicoId,Codigointerno = CodigoServicoApp,Titulo = TituloServico,Preco = double.Parse(ValorUnitarioConvertido, CultureInfo.InvariantCulture)};
        }
        /// <summary>
        /// Stamps the logged-in user's code and the current time. The discount starts empty.
        /// </summary>
        public static ServicoAssociadoTarefa FromEscolha(Servicos S, int Qtde)
        {
            // DescontoValor and DescontoTipo stay 0, and that type reads as a percentage.
            return new ServicoAssociadoTarefa()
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
