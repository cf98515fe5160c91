/*
 * Maps one specification name and value belonging to the template identified by CodigoTemplate,
 * stored in tbProdutoItemTemplate.
 */
using SQLite;

namespace CydaTro.Objetos.Produtos
{
    [Table("tbProdutoItemTemplate")]
    public class ProdutoItemTemplate
    {
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }

        public long CodigoTemplate { get; set; }
        public string Especificacao { get; set; }
        public string Valor { get; set; }
    }
}
