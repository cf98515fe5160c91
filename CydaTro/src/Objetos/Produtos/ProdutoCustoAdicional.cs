/*
 * Maps an additional cost item in tbProdutoCustoAdicional, with its value stored as a string and
 * converted for display and totals.
 */
using System;
using System.Globalization;
using SQLite;

namespace CydaTro.Objetos.Produtos
{
    [Table("tbProdutoCustoAdicional")]
    public class ProdutoCustoAdicional
    {
        private const int QUANTIDADE = 1;

        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }

        public Guid Id { get; set; }
        public long Codigo { get; set; }
        public string Descricao { get; set; }
        public string Valor { get; set; }
        public DateTime DataAdd { get; set; }
        public int Quantidade { get; set; }
        public bool Removido { get; set; }

        /// <summary>
        /// Combines both keys, so CodigoApp 3 with Codigo 0 gives "3_0".
        /// </summary>
        public string KeyComparacao => $"{CodigoApp}_{Codigo}";

        public double ValorDouble => UtilString.ToDoubleSafe(Valor);

        public decimal TotalByItem
        {
            get
            {
                // Comma-to-dot invariant parse: "12,5" becomes 12.5, "1.234,50" becomes 1234.50,
                // and a null Valor throws.
                var precoUnitarioFormatado = UtilString.ValorComPonto(Valor);
                // Calls the calculation with quantity 1 and no discount, so the Quantidade
                // property does not change this total.
                return UtilString.CalcularDescontoValor(1,
                    decimal.Parse(precoUnitarioFormatado, CultureInfo.InvariantCulture), 0, 0);
            }
        }

        /// <summary>
        /// Ignore keeps this value out of the table, so it lives only in memory.
        /// </summary>
        [Ignore]
        public long CodigoUsuarioResponsavel { get; set; }
    }
}
