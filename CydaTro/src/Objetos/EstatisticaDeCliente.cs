using System;

namespace CydaTro.Objetos
{
    public class EstatisticaDeCliente
    {
        public EstatisticaDeCliente(DateTime PrimeiraVisita, DateTime UltimaVisita, int QtdeVisitas, int QtdeFinalizadas, int QtdeNaoFinalizadas,
            TimeSpan MediaAtividade, TimeSpan MediaAdiantamento, TimeSpan MediaAtraso)
        {
            this.PrimeiraVisita = PrimeiraVisita;
            this.UltimaVisita = UltimaVisita;
            this.QtdeVisitas = QtdeVisitas;
            this.QtdeFinalizadas = QtdeFinalizadas;
            this.QtdeNaoFinalizadas = QtdeNaoFinalizadas;
            this.MediaAtividade = MediaAtividade;
            this.MediaAdiantamento = MediaAdiantamento;
            this.MediaAtraso = MediaAtraso;
        }

        public DateTime PrimeiraVisita { get; set; }
        public DateTime UltimaVisita { get; set; }
        public int QtdeVisitas { get; set; }
        public int QtdeFinalizadas { get; set; }
        public int QtdeNaoFinalizadas { get; set; }
        public TimeSpan MediaAtividade { get; set; }
        public TimeSpan MediaAdiantamento { get; set; }
        public TimeSpan MediaAtraso { get; set; }
    }
}
