/*
 * Plain holder for an event history entry in which every field, dates included, is a string.
 */
namespace CydaTro.Objetos
{
    public class HistoricoEvento
    {
        public string Descricao { get; set; }
        public string CodigoEvento { get; set; }
        public string DataRegistro { get; set; }
        public string Particao { get; set; }

    }
}
