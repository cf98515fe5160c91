using SQLite;
using System;

namespace CydaTro.Objetos
{
    /// <summary>
    /// The task list filter last chosen: its date and Enumeradores.FiltroTarefasApp.
    /// </summary>
    [Table("tbFiltroTarefas")]
    public class FiltroTarefas
    {
        public FiltroTarefas()
        {
        }

        public FiltroTarefas(DateTime Data, int Filtro)
        {
            this.Data = Data;
            this.Filtro = Filtro;
        }

        public DateTime Data { get; set; }
        public int Filtro { get; set; }
    }
}
