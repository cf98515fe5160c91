/*
 * SQLite row for an equipment category in tbEquipamentoCategoria, keyed by the auto-incremented
 * CodigoApp; Descricao may not be null.
 */
using SQLite;

namespace CydaTro.Objetos.Equipamentos
{
    [Table("tbEquipamentoCategoria")]
    public class EquipamentoCategoria
    {
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }

        public long Codigo { get; set; }
        
        [NotNull]
        public string Descricao { get; set; }
    }
}
