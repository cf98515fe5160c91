/*
 * Records a snapshot of device and session state as a row in tbAuditoriaApp: the user, GPS,
 * network, OS, battery, phone and memory. It also maps that row to the web-service parameter
 * object. ObtenhaAuditoriaByLogOff and Audite fill the same fields from the caller's values plus
 * UtilAmbiente. Audite also derives LogadoApp and StatusInternet from the environment. Neither
 * factory fills TempoRespostaTesteInternetMs or Observacao, so they keep their defaults unless
 * assigned afterwards. ToParamWsAuditoriaApp then converts the date to API form and copies the
 * fields across.
 */
using CydaTro.ParametrosWs;
using System;
using SQLite;
using System.Net.Sockets;
using Xamarin.Essentials;

namespace CydaTro.Objetos
{
    [Table("tbAuditoriaApp")]
    public class AuditoriaApp
    {
        /// <summary>
        /// This attribute applies to Codigo. The region directive between them does not change
        /// that.
        /// </summary>
        [PrimaryKey, AutoIncrement, Column("_Codigo")]
        #region _PROPRIEDADES_
        public int Codigo { get; set; }

        /// <summary>
        /// Both factories copy this from UtilAmbiente.UserLogado.Codigo.
        /// </summary>
        public long CodigoUsuario { get; set; }

        /// <summary>
        /// Set from UtilData.Now() at creation and converted with UtilData.DateToDateApi when sent.
        /// </summary>
        public DateTime Data { get; set; }

        /// <summary>
        /// Integer value of the Enumeradores.OperacaoGps passed in.
        /// </summary>
        public int StatusGps { get; set; }

        /// <summary>
        /// Audite stores 1 or 2 here. The logout record leaves it at 0, so a 0 marks a row built by
        /// ObtenhaAuditoriaByLogOff or ObtenhaAuditoria.
        /// </summary>
        public int StatusInternet { get; set; }

        /// <summary>
        /// Integer value of InfoConexaoInternetApp.Provedor.
        /// </summary>
        public int TipoRedeInternet { get; set; }

        public string NomeRedeInternet { get; set; }

        public string NomeAparelho { get; set; }

        public string VersaoSo { get; set; }

        /// <summary>
        /// Integer value of UtilAmbiente.SistemaOperacional.
        /// </summary>
        public int TipoSo { get; set; }

        public int NumeroCompilacao { get; set; }

        /// <summary>
        /// Neither factory assigns this, so it stays 0 unless set after construction.
        /// </summary>
        public int TempoRespostaTesteInternetMs { get; set; }

        public string Operadora { get; set; }

        public int NivelBateria { get; set; }

        /// <summary>
        /// Integer value of the Enumeradores.CarregadorApp passed in.
        /// </summary>
        public int TipoCarregador { get; set; }

        public string Observacao { get; set; }

        public string NumeroTelefone { get; set; }

        public bool EconomiaDeBateria { get; set; }

        public bool OtimizacaoBateria { get; set; }

        public bool DadosMoveisHabilitadoBackGround { get; set; }

        public bool LogadoApp { get; set; }

        /// <summary>
        /// Passed through unchanged from the caller in both factories.
        /// </summary>
        public long ConsumoMemoriaApp { get; set; }

        public bool GpsPermitido { get; set; }

        #endregion
        #region _CONSTRUTORES_
        /// <summary>
        /// Returns a record with every field at its default. Nothing is read from UtilAmbiente.
        /// </summary>
        public static AuditoriaApp ObtenhaAuditoria()
        {
            return new AuditoriaApp();    
        }

        /// <summary>
        /// Builds the record for a logout. LogadoApp is forced to false, StatusInternet and
        /// Observacao stay unset, and any failure returns null instead of throwing.
        /// </summary>
        public static AuditoriaApp ObtenhaAuditoriaByLogOff(InfoConexaoInternetApp InfoConexaoInternetApp, Enumeradores.OperacaoGps OperacaoGps, Enumeradores.CarregadorApp Carregador, string Operadora, int NivelBateria, string NumeroTelefone, bool EconomiaDeBateria, bool DadosMoveisHabilitadoBackGround, bool OtimizacaoBateria, long ConsumoMemoriaApp, bool GpsPermitido)
        {

            // An unset UtilAmbiente.UserLogado or a null InfoConexaoInternetApp throws inside the
            // initializer and lands in the catch below.
            try
            {
                AuditoriaApp auditoria = new AuditoriaApp()
                {
                    CodigoUsuario = UtilAmbiente.UserLogado.Codigo,
                    Data = UtilData.Now(),
                    StatusGps = (int)OperacaoGps,
                    TipoRedeInternet = (int)InfoConexaoInternetApp.Provedor,
                    NomeRedeInternet = InfoConexaoInternetApp.NomeDaRede,
                    NomeAparelho = UtilAmbiente.NomeAparelho,
                    TipoSo = (int)UtilAmbiente.SistemaOperacional,
                    NumeroCompilacao = UtilAmbiente.NumeroCompilacao,
                    VersaoSo = UtilAmbiente.NomeVersaoSo,
                    Operadora = Operadora,
                    NivelBateria = NivelBateria,
                    TipoCarregador = (int)Carregador,
                    NumeroTelefone = NumeroTelefone,
                    EconomiaDeBateria = EconomiaDeBateria,
                    DadosMoveisHabilitadoBackGround = DadosMoveisHabilitadoBackGround,
                    OtimizacaoBateria = OtimizacaoBateria,
                    ConsumoMemoriaApp = ConsumoMemoriaApp,
                    GpsPermitido = GpsPermitido,
                    LogadoApp = false


                };

              return auditoria;
            }
            catch (Exception)
            {

                // The exception is dropped without logging, so callers must check for a null
                // record.
                return null;

            }
        }


        /// <summary>
        /// Instance method that ignores this and returns a new record. Unlike the logout version,
        /// exceptions reach the caller.
        /// </summary>
        public AuditoriaApp Audite(InfoConexaoInternetApp InfoConexaoInternetApp, Enumeradores.OperacaoGps OperacaoGps, Enumeradores.CarregadorApp Carregador, string Operadora, int NivelBateria, string NumeroTelefone, bool EconomiaDeBateria, bool DadosMoveisHabilitadoBackGround, bool OtimizacaoBateria, long ConsumoMemoriaApp, bool GpsPermitido)
        {
            // The receiver's own fields are neither read nor changed. Only the new object is
            // filled and returned.
            AuditoriaApp auditoria = new AuditoriaApp();

            // With no logged-in user this throws NullReferenceException, and the exception reaches
            // the caller.
            auditoria.CodigoUsuario = UtilAmbiente.UserLogado.Codigo;
            auditoria.Data = UtilData.Now();
            auditoria.StatusGps = (int)OperacaoGps;
            // InfoConexaoInternetApp must not be null, because its Provedor and NomeDaRede are
            // read directly.
            auditoria.TipoRedeInternet = (int)InfoConexaoInternetApp.Provedor;
            auditoria.NomeRedeInternet = InfoConexaoInternetApp.NomeDaRede;
            auditoria.NomeAparelho = UtilAmbiente.NomeAparelho;
            auditoria.TipoSo = (int)UtilAmbiente.SistemaOperacional;
            auditoria.NumeroCompilacao = UtilAmbiente.NumeroCompilacao;
            auditoria.VersaoSo = UtilAmbiente.NomeVersaoSo;
            auditoria.Operadora = Operadora;
            auditoria.NivelBateria = NivelBateria;
            auditoria.TipoCarregador = (int)Carregador;
            auditoria.NumeroTelefone = NumeroTelefone;
            auditoria.EconomiaDeBateria = EconomiaDeBateria;
            auditoria.DadosMoveisHabilitadoBackGround = DadosMoveisHabilitadoBackGround;
            auditoria.OtimizacaoBateria = OtimizacaoBateria;
            auditoria.ConsumoMemoriaApp = ConsumoMemoriaApp;
            auditoria.GpsPermitido = GpsPermitido;

            // Logged in only when there is an environment and the Logado flag is set.
            if (UtilAmbiente.Ambiente != null && UtilAmbiente.Logado)
            {
                auditoria.LogadoApp = true;
            }
            else
            {
                auditoria.LogadoApp = false;
            }


            // 1 means internet is available. Every other status is stored as 2.
            if (UtilAmbiente.StatusConexaoInternet ==  Enumeradores.StatusInternet.Conectado)
            {
                auditoria.StatusInternet = 1;
            }
            else
            {
                auditoria.StatusInternet = 2;
            }

            return auditoria;
        }


        #endregion
        #region _METODOS_

        /// <summary>
        /// TempoRespostaTesteInternetMs is sent as TempoRespostaSrv, and VersaoSo as VersaSo.
        /// </summary>
        public ParamWsAuditoriaApp ToParamWsAuditoriaApp()
        {
            // Codigo and CodigoUsuario are not copied, so the sent parameters identify neither the
            // row nor the user.
            return new ParamWsAuditoriaApp
            {
                Data = UtilData.DateToDateApi(this.Data),
                DadosMoveisBackground = this.DadosMoveisHabilitadoBackGround,
                EconomiaDeBateria = this.EconomiaDeBateria,
                LogadoApp = this.LogadoApp,
                NivelBateria = this.NivelBateria,
                NomeAparelho = this.NomeAparelho,
                NomeRedeInternet = this.NomeRedeInternet,
                NumeroCompilacao = this.NumeroCompilacao,
                NumeroTelefone = this.NumeroTelefone,
                Observacao = this.Observacao,
                Operadora = this.Operadora,
                OtimizacaoBateria = this.OtimizacaoBateria,
                StatusGps = this.StatusGps,
                StatusInternet = this.StatusInternet,
                TempoRespostaSrv = this.TempoRespostaTesteInternetMs,
                TipoCarregadorApp = this.TipoCarregador,
                TipoRedeInternet = this.TipoRedeInternet,
                TipoSo = this.TipoSo,
                VersaSo = this.VersaoSo,
                ConsumoMemoriaApp = ConsumoMemoriaApp,
                GpsPermitido = GpsPermitido,
            };
        }


        #endregion

    }
}
