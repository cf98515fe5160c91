/*
 * SQLite row in tbChecklist describing a checklist: its description, header and footer text, the
 * two equipment flags and the EhPmoc flag, all set by the constructor.
 */
using SQLite;

namespace CydaTro.Objetos
{
    [Table("tbChecklist")]
    public class Checklist
    {
        public Checklist(long codigo, string desc, string cabecalho, string rodape, bool vinculadoEquipamento, bool equipamentoObrigatorio, bool ehPmoc)
        {
            this.Codigo = codigo;
            this.Descricao = desc;
            this.Cabecalho = cabecalho;
            this.Rodape = rodape;
            this.VinculadoEquipamento = vinculadoEquipamento;
            this.EquipamentoObrigatorio = equipamentoObrigatorio;
            EhPmoc = ehPmoc;
        }
        public Checklist()
        {

        }
        /// <summary>
        /// No primary key attribute is declared here; Codigo comes from the caller through the
        /// constructor.
        /// </summary>
        public long Codigo { get; set; }
        public string Descricao { get; set; }
        public string Cabecalho { get; set; }
        public string Rodape { get; set; }
        public bool VinculadoEquipamento { get; set; }

        public bool EquipamentoObrigatorio { get; set; }

        public bool EhPmoc { get; set; }
    }
}
