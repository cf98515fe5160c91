/*
 * Maps an additional cost linked to a task to a local SQLite table. It has the same shape as the
 * invoice-linked cost row, but has no invoice keys and only a double view of the text price.
 */
using System;
using CydaTro.Servicos;
using Newtonsoft.Json;
using SQLite;

namespace CydaTro.Objetos.Produtos
{
    [Table("tbCustoAdicionalAssociadoTarefa")]
    public class CustoAdicionalAssociadoTarefa
    {
		/// <summary>
		/// sqlite-net assigns this local key on insert and stores it in the _Codigo column.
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

        /// <summary>
        /// The result's Id comes from CustoAdicionalId and its CodigoApp from CodigoCustoApp, not
        /// from this row's own keys. The description comes from the catalog entry for Codigo when
        /// the lookup finds one, else from DescricaoCusto.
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
