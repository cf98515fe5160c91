/*
 * Describes what is still outstanding on a task: a count plus the pending general obligations and
 * the pending checklist items. Each checklist item is identified by its checklist code and item
 * id. Qtde is stored as given and not derived from the lists, so it can differ from their combined
 * size.
 */
using System.Collections.Generic;

namespace CydaTro.Objetos
{
    public class PendenciaChecklist
    {
        public PendenciaChecklist(long CodigoChecklist, string IDItem)
        {
            this.CodigoChecklist = CodigoChecklist;
            // The IDItem parameter is stored in IdItem.
            IdItem = IDItem;
        }

        /// <summary>
        ///     Codigo do checklist
        /// </summary>
        public long CodigoChecklist { get; set; }
        /// <summary>
        ///     Identificado unico do item que ficara pendente
        /// </summary>
        public string IdItem { get; set; }
    }
    public class PendenciaTarefa
    {
        public PendenciaTarefa(int Qtde, List<ObgTipoTarefa> ObrigacoesGeraisPendentes, List<PendenciaChecklist> ChecklistsPendentes)
        {
            this.Qtde = Qtde;
            this.ObrigacoesGeraisPendentes = ObrigacoesGeraisPendentes;
            this.ChecklistsPendentes = ChecklistsPendentes;
        }

        public int Qtde { get; set; }
        public List<ObgTipoTarefa> ObrigacoesGeraisPendentes { get; set; }
        public List<PendenciaChecklist> ChecklistsPendentes { get; set; }
    }
}
