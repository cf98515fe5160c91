/*
 * Maps a budget stage in tbProdutoEtapaOrcamento: its description, its Posicao, and flags for
 * stock movement and for whether the budget may be changed.
 */
using SQLite;

namespace CydaTro.Objetos.Produtos
{
    [Table("tbProdutoEtapaOrcamento")]
    public class ProdutoEtapaOrcamento
    {
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }

        public long Codigo { get; set; }
        public string Descricao { get; set; }
        public int Posicao { get; set; }
        public bool MovimentaEstoque { get; set; }
        public bool PodeAlterarOrcamento { get; set; }
    }
}
