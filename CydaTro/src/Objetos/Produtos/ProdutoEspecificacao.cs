/*
 * Maps one name-and-value specification of a product in tbProdutoEspecificacao, linked by both the
 * local CodigoProdutoApp and CodigoProduto. New instances start with Sync = true.
 */
using SQLite;

namespace CydaTro.Objetos.Produtos
{
    [Table("tbProdutoEspecificacao")]
    public class ProdutoEspecificacao
    {
        public ProdutoEspecificacao()
        {
            Sync = true;
        }

        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }

        public int CodigoProdutoApp { get; set; }
        public long CodigoProduto { get; set; }
        public string Especificacao { get; set; }
        public string Valor { get; set; }
        public bool Sync { get; set; }
    }
}
