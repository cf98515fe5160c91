using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using CydaTro.Mapeadores;
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.WebServiceSoap;

namespace CydaTro.Servicos
{
    public class ServicoDeGps
    {
        private MapeadorDeGps MapeadorGps { get; set; }

        /// <summary>
        /// Text shown when no position is available; it ends with a line break from AppendLine.
        /// </summary>
        public static string MensagemPadraoSemPosicao()
        {
            StringBuilder SB = new StringBuilder();

            SB.AppendLine(
                $"Não conseguímos determinar sua localização atual se você estiver em um local coberto ou fechado, vá para o lado de fora e tente novamente em seguida.");

            return SB.ToString();
        }

        /// <summary>
        /// Each call returns a new instance; the mapper is created lazily per instance.
        /// </summary>
        public static ServicoDeGps ObtenhaServico()
        {
            return new ServicoDeGps();
        }

        public void SalvePosicao(Gps G)
        {
            ObtenhaMapeador().SalvePosicao(G);
        }

        public Gps ObtenhaUltimaPosicao()
        {
            return ObtenhaMapeador().ObtenhaUltimaPosicao();
        }

        public List<Gps> ObtenhaTodasPosicoesNaoEnviadas()
        {
            return ObtenhaMapeador().ObtenhaTodasPosicoesNaoEnviadas();
        }

        public void AtualizePosicaoSalvaServer(int CodigoInternoPosicao)
        {
            ObtenhaMapeador().AtualizePosicaoSalvaServer(CodigoInternoPosicao);
        }

        public int GetQtdeNotSync()
        {
            return ObtenhaMapeador().GetQtdeNotSync();
        }

        /// <summary>
        /// Only available off-premise; on-premise it always throws instead of returning an empty
        /// list.
        /// </summary>
        public async Task<List<ResumoGpsAppGestor>> GetResumoGpsAppGestor()
        {
            if (!UtilAmbiente.ehOnPremise)
            {
                return await WebServiceGps.GetResumoGpsAppGestor();
            }
            else
            {
                throw new System.Exception("Mapa não implementado para onpremise");
            }
        }

        public MapeadorDeGps ObtenhaMapeador()
        {
            if(MapeadorGps == null) { MapeadorGps = new MapeadorDeGps(); }
            return MapeadorGps;
        }


        public static bool PosicaoEhValida(double Lat, double Long)
        {
            return LatitudeEhValida(Lat) && LongitudeEhValida(Long);
        }

        /// <summary>
        /// A latitude of exactly 0 counts as missing. The bounds are exclusive, so 90 and -90 are
        /// rejected while 89.9 passes.
        /// </summary>
        public static bool LatitudeEhValida(double Lat)
        {
            return !Lat.Equals(0) && ((Lat > -90) && (Lat < 90));
        }

        /// <summary>
        /// A longitude of exactly 0 counts as missing. The bounds are exclusive, so 180 and -180
        /// are rejected.
        /// </summary>
        public static bool LongitudeEhValida(double Lng)
        {
            return !Lng.Equals(0) && ((Lng > -180) && (Lng < 180));
        }
    }
}
