/*
 * GpsSoap holds a per-user position with admin and user codes, address, carrier and speed in m/s,
 * and exposes that speed in km/h with a cap. GpsValidado pairs a validation action and result with
 * the best Gps chosen.
 */
using System;
using static Enumeradores;

namespace CydaTro.Objetos
{
    public class GpsSoap
    {
        public long CodigoGps { get; set; }
        public long CodigoAdmin { get; set; }
        public long CodigoUsuario { get; set; }
        public string NomeUsuario { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public DateTime DataPosicao { get; set; }
        public int Precisao { get; set; }
        public int NivelBateria { get; set; }
        public int Provedor { get; set; }
        public bool GpsAppAtivo { get; set; }
        public string Operadora { get; set; }
        public string Endereco { get; set; }
        public double VelocidadeMs { get; set; }
        /// <summary>
        /// Backed by _UsadaNaRota, which starts true, so a new instance counts as used unless it is
        /// set to false.
        /// </summary>
        public bool UsuadaNaRota
        {
            get { return _UsadaNaRota; }
            set { _UsadaNaRota = value; }
        }
        public double VelocidadeKmh
        {
            get
            {
                // Example: 10 m/s × 3.6 = 36 km/h. 40 m/s gives 144, which is above 120, so 0 is
                // returned instead.
                double Speed = this.VelocidadeMs * 3.6;
                return Speed > 120 ? 0 : Speed;
            }
        }
        public double Altitude { get; set; }

        public int MaximaPrecisaoGpsAceita { get; set; }
        public string MessageDeduplicationId { get; set; }

        private bool _UsadaNaRota = true;

    }
    public class GpsValidado
    {
        public AcaoValidacaoPosicao Acao { get; set; }
        public RetornoValidacaoPosicao Validacao { get; set; }
        public Gps MelhorPosicao { get; set; }
    }
}
