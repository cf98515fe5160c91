/*
 * Maps one position fix to the SQLite table tbGps, with accuracy, battery level, provider,
 * carrier, altitude and speed. SalvaRastreio decides whether a fix should be kept for tracking,
 * using the work-hours check, the operating system and, outside Android, the time since
 * UtilGps.UltimaPosicao. ToParamWsGps turns the fix into the web service parameter object, mostly
 * as strings. GetLatLngCentro gives the last known coordinates, or fixed fallback coordinates when
 * none exist.
 */
using System;
using CydaTro.ParametrosWs;
using static Enumeradores;
using SQLite;
using Newtonsoft.Json;

namespace CydaTro.Objetos
{
    [Table("tbGps")]
    public class Gps
    {
        public Gps(double Latitude, double Longitude, float Precisao, DateTime Data, bool BaixaPrecisao, int NivelBateria, string Provider, bool UltimaPosicao, string Operadora)
        {
            this.Latitude = Latitude;
            this.Longitude = Longitude;
            this.Precisao = Precisao;
            this.Data = Data;
            this.BaixaPrecisao = BaixaPrecisao;
            this.NivelBateria = NivelBateria;
            this.Provider = Provider;
            this.UltimaPosicao = UltimaPosicao;
            this.Operadora = Operadora;
        }

        /// <summary>
        /// Fallback coordinates, used by GetLatLngCentro only while UtilGps.UltimaPosicao is null.
        /// </summary>
        private static double LatitudeCentro = -16.6872738;
        private static double LongitudeCentro = -49.2647943;



        /// <summary>
        /// The returned Gps carries only Latitude and Longitude; every other field keeps its
        /// default value.
        /// </summary>
        public static Gps GetLatLngCentro()
        {
            Gps UltimaPosicao = UtilGps.UltimaPosicao;
            var _Latitude = UltimaPosicao == null ? LatitudeCentro : UltimaPosicao.Latitude;
            var _Longitude = UltimaPosicao == null ? LongitudeCentro : UltimaPosicao.Longitude;
            return new Gps { Latitude = _Latitude, Longitude = _Longitude };
        }

        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int CodigoInterno { get; set; }
        public Double Latitude { get; set; }
        public Double Longitude { get; set; }
        public float Precisao { get; set; }
        public DateTime Data { get; set; }
        public bool BaixaPrecisao { get; set; }
        public int NivelBateria { get; set; }
        public string Provider { get; set; }
        public bool Sync { get; set; }
        public bool UltimaPosicao { get; set; }
        public double Altitude { get; set; }
        public double VelocidadeMediaMs { get; set; }

        public Gps()
        {

        }


        public string Operadora { get; set; }
        public double DistanciaUltimaPosicao { get; set; }
        /// <summary>
        /// The comparison with "network" is ordinal and case-sensitive, so "Network", null or "gps"
        /// all give 2.
        /// </summary>
        public int ProviderInt
        {
            get
            {
                if (string.Equals(Provider, "network"))
                    return 1;
                else
                    return 2;
            }

        }

        public bool ehProviderGps
        {
            get
            {
                // Unlike ProviderInt, this comparison ignores case, so "GPS" also counts.
                return string.Equals(Provider, "gps", StringComparison.CurrentCultureIgnoreCase);
            }
        }

        /// <summary>
        /// When CargaHorariaOk is false the result is always false. Android always saves. On other
        /// systems a requested fix always saves, and any other fix depends on the time gap.
        /// </summary>
        public bool SalvaRastreio(bool ehSolicitacao)
        {
            if (UtilCargaHoraria.CargaHorariaOk)
            {
                if (UtilAmbiente.SistemaOperacional == SO.Android)
                    return true;
                else
                {
                    if (ehSolicitacao)
                        return true;
                    else
                    {
                        return SalvaRastreioByIOS();
                    }
                }
            }
            return false;
        }

        private bool SalvaRastreioByIOS()
        {
            var UltimaPosicao = UtilGps.UltimaPosicao;
            if (UltimaPosicao != null)
            {
                // Math.Abs makes the order of the two dates irrelevant. Example: with
                // FrequenciaAtualizacaoGpsMilli at 30000, a fix 20 s after the last one gives
                // 20000 < 30000, so it is not saved.
                return Math.Abs(this.Data.Subtract(UltimaPosicao.Data).TotalMilliseconds) >= UtilAmbiente.UserLogado.FrequenciaAtualizacaoGpsMilli;
            }
            else
                return true;
        }

        /// <summary>
        /// ToString() uses the current culture, so the decimal separator follows the device
        /// settings. Convert.ToInt32 rounds Precisao to the nearest integer, with ties going to
        /// even: 4.5 becomes 4. CodigoInterno and Sync are not sent.
        /// </summary>
        public ParamWsGps ToParamWsGps()
        {
            return new ParamWsGps
            {
                Altitude = this.Altitude.ToString(),
                Bateria = this.NivelBateria,
                Data = UtilData.DateToDateApi(this.Data),
                Latitude = this.Latitude.ToString(),
                Longitude = this.Longitude.ToString(),
                Operadora = this.Operadora,
                Velocidade = this.VelocidadeMediaMs.ToString(),
                Provider = this.ProviderInt,
                Precisao = Convert.ToInt32(this.Precisao)
            };
        }
    }
}
