/*
 * Maps a product category row, with local auto-increment CodigoApp, Codigo and Descricao, in
 * tbProdutoCategoria.
 */
using SQLite;

namespace CydaTro.Objetos.Produtos
{
    [Table("tbProdutoCategoria")]
    public class ProdutoCategoria
    {
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }

        public long Codigo { get; set; }
        public string Descricao { get; set; }
    }
}
