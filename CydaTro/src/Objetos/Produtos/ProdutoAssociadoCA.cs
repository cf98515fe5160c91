/*
 * Maps a row linking an additional cost to a budget in tbProdutoAssociadoCA. ToCustoAdicional
 * turns it back into a ProdutoCustoAdicional for code that works with that type.
 */
using System;
using SQLite;

namespace CydaTro.Objetos.Produtos
{
    [Table("tbProdutoAssociadoCA")]
    public class ProdutoAssociadoCA
    {
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }

        public Guid Id { get; set; }
        public long CodigoCusto { get; set; }
        public int CodigoCustoApp { get; set; }
        public long CodigoAppOrcamento { get; set; }
        public long CodigoOrcamento { get; set; }
        public string DescricaoCusto { get; set; }
        public DateTime DataAdd { get; set; }
        public string Valor { get; set; }
        public int Quantidade { get; set; }

        public double ValorDouble => UtilString.ToDoubleSafe(Valor);

        /// <summary>
        /// The result's CodigoApp is CodigoCustoApp, not this row's own key, and Removido keeps its
        /// default false. CodigoOrcamento and CodigoAppOrcamento are not carried over.
        /// </summary>
        public ProdutoCustoAdicional ToCustoAdicional()
        {
            return new ProdutoCustoAdicional
            {
                Id = this.Id,
                Codigo = this.CodigoCusto,
                CodigoApp = this.CodigoCustoApp,
                DataAdd = this.DataAdd,
                Descricao = this.DescricaoCusto,
                Valor = this.Valor,
                Quantidade = this.Quantidade
            };
        }
    }
}
