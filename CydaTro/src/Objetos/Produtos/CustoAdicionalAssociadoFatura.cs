/*
 * Maps one additional cost linked to an invoice to a local SQLite table. The unit price is kept as
 * text, and double and decimal views of it, plus a line total, are derived from that text on every
 * read. ToCustoAdicional turns the row back into a ProdutoCustoAdicional, taking the description
 * from the catalog entry for Codigo when the product service has one.
 */
using System;
using System.Globalization;
using CydaTro.Servicos;
using Newtonsoft.Json;
using SQLite;

namespace CydaTro.Objetos.Produtos
{
    [Table("tbCustoAdicionalAssociadoFatura")]
    public class CustoAdicionalAssociadoFatura
    {
		/// <summary>
		/// sqlite-net assigns this local key on insert and stores it in the _Codigo column; it is
		/// separate from Codigo, which is the key ToCustoAdicional uses for the catalog lookup.
		/// </summary>
		[PrimaryKey, AutoIncrement, Column("_Codigo")]
		public int CodigoApp { get; set; }
        public Guid Id { get; set; }
        public Guid UsuarioResponsavel { get; set; }
        public long UsuarioResponsavelCodigo { get; set; }
        public long Codigo { get; set; }
        public int CodigoCustoApp { get; set; }
        public Guid CustoAdicionalId { get; set; }
        public long CodigoAppTarefa { get; set; }
        public long CodigoTarefa { get; set; }
        public Guid TarefaId { get; set; }
        public int CodigoFaturaApp { get; set; }
        public Guid FaturaId { get; set; }
        public string DescricaoCusto { get; set; }
        public DateTime DataAdd { get; set; }
        public string ValorUnitario { get; set; }
        public int Quantidade { get; set; }

        public double ValorDouble
        {
            get
            {
                return UtilString.ToDoubleSafe(this.ValorUnitario);
            }
        }

	    public decimal TotalByItem
	    {
		    get
		    {
			    // A comma marks the pt-BR form, so "12,50" and "12.50" both read as 12.5 whatever
			    // the device locale, and "1.234,50" reads as 1234.50.
			    string valorIgualAPonto = UtilString.ValorComPonto(this.ValorUnitario);
			    // Passes quantity and the parsed unit price to CalcularDescontoValor with both
			    // trailing arguments fixed at zero; decimal.Parse throws if the normalised text is
			    // not a valid invariant-culture number.
			    return  UtilString.CalcularDescontoValor(Quantidade, decimal.Parse(valorIgualAPonto, CultureInfo.InvariantCulture), 0, 0);
		    }
		}

		public decimal ValorUnitarioDecimal
	    {
		    get
		    {
			    var valorIgualAPonto = UtilString.ValorComPonto(this.ValorUnitario);
			    // Uses the same normalisation as TotalByItem, so both properties read the stored
			    // text identically and throw on the same bad input.
			    return decimal.Parse(valorIgualAPonto, CultureInfo.InvariantCulture);
		    }
	    }

		/// <summary>
		/// Value and quantity come from this row. The description uses the catalog entry looked up
		/// by Codigo and falls back to the stored DescricaoCusto when the lookup returns null.
		/// </summary>
		public ProdutoCustoAdicional ToCustoAdicional()
        {
            var produtoCusto = ServicoDeProduto.Instancia.GetCustoAdicional(this.Codigo);
            return new ProdutoCustoAdicional()
            {
                Id = this.CustoAdicionalId,
                CodigoUsuarioResponsavel = this.UsuarioResponsavelCodigo,
                Codigo = this.Codigo,
                CodigoApp = this.CodigoCustoApp,
                DataAdd = this.DataAdd,
                Descricao = produtoCusto != null ? produtoCusto.Descricao : this.DescricaoCusto,
                Valor = this.ValorUnitario,
                Quantidade = this.Quantidade
            };
        }
    }
}
