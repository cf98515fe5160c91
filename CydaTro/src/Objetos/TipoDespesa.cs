/*
 * SQLite-mapped record for tbTipoDespesa holding a code and a description. One constructor fills
 * both; the parameterless one leaves them at their defaults.
 */
using SQLite;

namespace CydaTro.Objetos
{
    [Table("tbTipoDespesa")]
    public class TipoDespesa
    {
        public TipoDespesa(long Codigo, string Descricao)
        {
            this.Codigo = Codigo;
            this.Descricao = Descricao;
        }

        public TipoDespesa()
        {
        }

        public long Codigo { get; set; }
        public string Descricao { get; set; }
    }
}
