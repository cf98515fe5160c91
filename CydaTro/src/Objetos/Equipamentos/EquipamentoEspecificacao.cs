/*
 * SQLite row holding one name and value specification of an equipment, linked to it by both the
 * local CodigoAppEquipamento and CodigoEquipamento.
 */
using SQLite;

namespace CydaTro.Objetos.Equipamentos
{
    [Table("tbEquipamentoEspecificacao")]
    public class EquipamentoEspecificacao
    {
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoApp { get; set; }

        public long Codigo { get; set; }

        public string Nome { get; set; }

        public string Valor { get; set; }

        public int CodigoAppEquipamento { get; set; }
        public long CodigoEquipamento { get; set; }
    }
}
