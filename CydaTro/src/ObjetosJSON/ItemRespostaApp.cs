/*
 * Holds one answer option of a checklist question, linked to it by CodigoPergunta.
 * ChecklistApp.ToListItemResposta narrows its long Codigo to int when it builds an ItemResposta.
 */
namespace CydaTro.ObjetosJSON
{
    public class ItemRespostaApp
    {
        public long Codigo { get; set; }

        public long CodigoPergunta { get; set; }

        public string Descricao { get; set; }

        public int Ordem { get; set; }
    }
}
