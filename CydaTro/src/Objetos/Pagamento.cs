/*
 * SQLite row for table tbPagamentos holding one installment of an invoice payment, with its
 * amounts, dates, discount and surcharge, plus read-only properties that turn these into a status
 * color, Brazilian-formatted strings and flags for display.
 */
using SQLite;
using System;

namespace CydaTro.Objetos
{
    [Table("tbPagamentos")]
    public class Pagamento
    {
        /// <summary>
        /// This local key is stored in column _Codigo and assigned by SQLite on insert, while Id is
        /// a separate Guid.
        /// </summary>
        [PrimaryKey]
        [AutoIncrement]
        [Column("_Codigo")]
        public int CodigoInterno { get; set; }

        public Guid Id { get; set; }

        public Guid FaturaFormaPagamentoId { get; set; }

        public int CodigoInternoFormaPagamento { get; set; }

        public int NumeroParcela { get; set; }

        public int QuantidadeParcela { get; set; }

        public int StatusPagamento { get; set; }

        public DateTime DataVencimento { get; set; }

        public DateTime DataRecebimento { get; set; }

        public decimal ValorPagamento { get; set; }

        public decimal ValorPagamentoRecebido { get; set; }

        public string ObservacaoPagamento { get; set; }

        public bool Recebido { get; set; }

        public decimal Desconto { get; set; }

        public decimal Acrescimo { get; set; }

        public string CorStatus => this.Recebido ? "Green" : "Yellow";

        /// <summary>
        /// Only positive amounts go through DecimalToMoneyBr, so a zero or negative value shows the
        /// fixed text R$ 0,00; the discount and surcharge strings below follow the same rule.
        /// </summary>
        public string ValorPagamentoFormatado =>
            this.ValorPagamento > 0 ? UtilString.DecimalToMoneyBr(this.ValorPagamento) : "R$ 0,00";

        public string DataVencimentoFormatado =>
            this.DataVencimento.ToString("dd/MM/yyyy");

        public string ValorDescontoFormatado =>
            this.Desconto > 0 ? UtilString.DecimalToMoneyBr(this.Desconto) : "R$ 0,00";

        public string ValorAcrescimoFormatado =>
            this.Acrescimo > 0 ? UtilString.DecimalToMoneyBr(this.Acrescimo) : "R$ 0,00";

        public bool TemAcrescimo => this.Acrescimo > 0 ? true : false;

        public bool TemDesconto => this.Desconto > 0 ? true : false;


        /// <summary>
        /// Ignore keeps FaturaId out of the table, so its value is lost after a save and reload.
        /// </summary>
        [Ignore]
        public Guid FaturaId { get; set; }
    }
}
