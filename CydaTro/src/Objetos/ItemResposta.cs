/*
 * SQLite row for tbItemResposta linking an item code and description to a question code, with an
 * order value.
 */
using SQLite;

namespace CydaTro.Objetos
{
    [Table("tbItemResposta")]
    public class ItemResposta
    {
        public int CodigoItem { get; set; }
        public long CodigoPergunta { get; set; }
        public string Descricao { get; set; }
        public int Ordem { get; set; }
    }
}
