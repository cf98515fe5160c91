/*
 * Stores a tag's code and description as a row of tbTag; no property is marked as a key, and the
 * two-argument constructor fills both fields.
 */
using SQLite;

namespace CydaTro.Objetos
{
    [Table("tbTag")]
    public class Tag
    {
        public Tag(long Codigo, string Descricao)
        {
            this.Codigo = Codigo;
            this.Descricao = Descricao;
        }
        public Tag()
        {
            //Método Vazio, necessário para algumas conversões 
            //não acontecerem.
        }
        public long Codigo { get; set; }

        public string Descricao { get; set; }
    }
}
