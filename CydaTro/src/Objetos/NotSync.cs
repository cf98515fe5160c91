/*
 * Pairs a sync entity type with a count of its items.
 */
namespace CydaTro.Objetos
{
    public class NotSync
    {
        public Enumeradores.DadosToSync Entidade { get; set; }
        public int Quantidade { get; set; }
    }
}
