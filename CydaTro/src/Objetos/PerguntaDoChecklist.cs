/*
 * A row in tbPerguntaDoCheckList linking a checklist to a question, with that question's order,
 * required flag and photo-location flag within the checklist. The parameterless constructor lets
 * sqlite-net create instances when reading rows.
 */
namespace CydaTro.Objetos
{
    [SQLite.Table("tbPerguntaDoCheckList")]
    public class PerguntaDoChecklist
    {
        public PerguntaDoChecklist(long CodigoChecklist, long CodigoPergunta, int Ordem, bool Obrigatorio, bool localizacaoFoto = false)
        {
            this.CodigoChecklist = CodigoChecklist;
            this.CodigoPergunta = CodigoPergunta;
            this.Ordem = Ordem;
            this.Obrigatorio = Obrigatorio;
            this.LocalizacaoFoto = localizacaoFoto;
        }

        public PerguntaDoChecklist()
        {
        }

        public long CodigoChecklist { get; set; }
        public long CodigoPergunta { get; set; }
        public int Ordem { get; set; }
        public bool Obrigatorio { get; set; }
        public bool LocalizacaoFoto { get; set; }
    }
}
