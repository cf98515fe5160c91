using System;
using SQLite;
using CydaTro.ParametrosWs;

namespace CydaTro.Objetos
{
    [Table("tbAuditoriaRastreio")]
    /// <summary>
    /// Objeto responsavel por salvar a auditoria de cada localização que o aplicativo obtém no proessamento de rastreio
    /// </summary>
    public class AuditoriaRastreio
    {
        public AuditoriaRastreio()
        {

        }

        /// <summary>
        /// Enums are stored as ints. The configured interval comes from the logged-in user, and a
        /// null timer interval is stored as 0.
        /// </summary>
        public AuditoriaRastreio(DateTime Data, Enumeradores.SinalGSM ForcaSinal, Enumeradores.RetornoValidacaoPosicao ValidacaoPosicao, bool Sucesso, string NomeRedeDados, float Precisao)
        {
            this.Data = Data;
            this.ForcaSinalGsm = (int)ForcaSinal;
            this.Sucesso = Sucesso;
            this.Precisao = Precisao;
            this.Validacao = (int)ValidacaoPosicao;
            this.NomeRedeDados = NomeRedeDados;
            this.IntervaloConfigurado = UtilAmbiente.UserLogado.FrequenciaAtualizacaoGpsMilli;
            this.IntervaloUtilizado = UtilGps.ObtenhaIntervaloTimerRastreio() ?? 0;


        }

        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        public int Codigo { get; set; }

        /// <summary>
        /// Data que a auditoria foi criada
        /// </summary>
        public DateTime Data { get; set; }

        /// <summary>
        /// Quantidade Gms produzida pelo aparelho
        /// </summary>
        public int ForcaSinalGsm { get; set; }

        /// <summary>
        /// Indica se obteve ou não a posição de localização
        /// </summary>
        public bool Sucesso { get; set; }

        /// <summary>
        /// Precisão da localização expressada em metos
        /// </summary>
        public float Precisao { get; set; }

        /// <summary>
        /// Indica retorno da validação da localização
        /// </summary>
        public int Validacao { get; set; }

        /// <summary>
        /// Nome da rede de dados que o aparelho esya conectado na hora da leitura do GPS
        /// </summary>
        public string NomeRedeDados { get; set; }

        /// <summary>
        /// Intervalo definido pelo GPS entre leitura de localização
        /// </summary>
        public int IntervaloConfigurado { get; set; }

        /// <summary>
        /// Intervalo entre leituras de posição real
        /// </summary>
        public int IntervaloUtilizado { get; set; }




    }
}
