/*
 * Pairs a Tarefa with the AcaoByPosicaoGps value chosen for it.
 */
using static Enumeradores;

namespace CydaTro.Objetos
{
    public class TarefaImpactadaByPosicao
    {
        public Tarefa Task { get; set; }
        public AcaoByPosicaoGps AcaoByPosicao { get; set; }

        public TarefaImpactadaByPosicao() { }
    }
}
