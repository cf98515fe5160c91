/*
 * Plain data for one text question, with no change notification. Resposta stays null until
 * assigned.
 */
using QuaroTro.Telas.ViewModels;
using System.Collections.Generic;

namespace QuaroTro.Telas.Models
{
    public class QuestionarioPerguntaTextoClass
    {
        public string Pergunta { get; set; }

        public List<string> Resposta { get; set; }

        public bool RespostaIsEnabled { get; set; }

        public string DescPergunta { get; set; }

        public string SubDescPergunta { get; set; }

        public bool SubDescPerguntaIsVisilbe { get; set; }
    }
}
