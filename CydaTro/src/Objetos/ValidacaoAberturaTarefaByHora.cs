/*
 * Carries the result of a task-opening validation: the validation kind, whether it blocks the
 * opening and the internal code of the competing task.
 */
using static Enumeradores;

namespace CydaTro.Objetos
{
    public class ValidacaoAberturaTarefaByHora
    {
        public ValidacaoAberturaTarefaByHora(ValidacaoAberturaTarefa Validacao, bool Impede, int CodigoInternoTarefaConcorrente)
        {
            this.Validacao = Validacao;
            this.Impede = Impede;
            this.CodigoInternoTarefaConcorrente = CodigoInternoTarefaConcorrente;
        }

        public ValidacaoAberturaTarefa Validacao { get; set; }
        public bool Impede { get; set; }
        public int CodigoInternoTarefaConcorrente { get; set; }
        /// <summary>
        /// Not set by the constructor; it stays null until assigned.
        /// </summary>
        public string Mensagem { get; set; }
    }
}
