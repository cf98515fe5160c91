/*
 * Besides the stored columns, the class derives display text (name, role, base point), the
 * tracking interval in seconds and the profile photo path. The photo methods first try the local
 * thumbnail through UtilAnexo. When that is missing they download from UrlFoto through UtilAwsS3,
 * and only GetFotoPerfilPath saves the result back through ServicoDeUsuario. The role checks read
 * the numeric TipoUsuario.
 */
using SQLite;
using System;
using System.Threading.Tasks;
using System.IO;
using static Enumeradores;
using CydaTro.Servicos;

namespace CydaTro.Objetos
{
    /// <summary>
    /// Row of the tbUsuario table holding the field user's profile and permission flags. Most Pode*
    /// flags come straight from the constructor arguments. The product and service rules further
    /// down are derived from VelneviaServiceAtivo and TipoUsuario.
    /// </summary>
    [Table("tbUsuario")]
    public class Usuario
    {
        #region Propriedades
        public long Codigo { get; set; }
        public DateTime DataExpiracaoToken { get; set; }
        public bool EhPrimeiroAcesso { get; set; }
        public long CodigoAdm { get; set; }
        public string Nome { get; set; }
        public string Cargo { get; set; }
        public string Login { get; set; }
        public string Senha { get; set; }
        public bool ehUserLogado { get; set; }
        public bool OnLine { get; set; }
        public DateTime DataUltimaMsg { get; set; }
        public DateTime DataUltimaConexao { get; set; }
        public bool CheckInManual { get; set; }
        public bool CheckOutManual { get; set; }
        /// <summary>
        /// FrequenciaRastreioSec below treats FrequenciaAtualizacaoGpsMilli as milliseconds.
        /// </summary>
        public int MaximaPrecisaoGpsAceita { get; set; }
        public int FrequenciaAtualizacaoGpsMilli { get; set; }
        public bool PodeAbrirTarefaNoLocal { get; set; }
        public bool PodePegarFotoGaleria { get; set; }
        public double LatitudeBase { get; set; }
        public double LongitudeBase { get; set; }
        public bool SyncBase { get; set; }
        public int RaioCheckin { get; set; }
        public int RaioCheckout { get; set; }
        public bool LogadoEmOutroApp { get; set; }
        public bool EditaTarefaCheckout { get; set; }
        public bool UtilizaDeslocamento { get; set; }
        public string AwsARN { get; set; }
        public int ModoEconomiaGpsIos { get; set; }
        public bool IndisponivelParaExecutarTarefas { get; set; }
        public bool PodeAlterarPontoBase { get; set; }
        public string FotoBase64 { get; set; }
        public string UrlFoto { get; set; }
        public string PathThumbFoto { get; set; }
        public bool SyncFoto { get; set; }
        public bool PodeReagendarTarefa { get; set; }
        public bool PodeCadastrarCliente { get; set; }
        public bool VelneviaServiceAtivo { get; set; }
        public bool VelneviaBasicAtivo { get; set; }
        public bool PodePausarTarefa { get; set; }
        public bool PodeEditarTarefa { get; set; }
        public bool PodeExcluirTarefa { get; set; }
        public string TokenAutenticacao { get; set; }
        public bool PodeCriarClienteSemEndereco { get; set; }
        public bool FazCheckoutManualComPendencias { get; set; }
        public bool FazCheckInManualComCheckoutPendente { get; set; }
        public bool PodeVerContatosDoCliente { get; set; }
        public string Empresa { get; set; }
        public int TipoUsuario { get; set; }
        public bool PodeAbrirTarefaAppGestor { get; set; }
        public bool PodeVisualizarPrecosProdutosServicos { get; set; }
        public bool PodePreencherRelatorioSemCheckin { get; set; }
        public bool PodeCriarFatura { get; set; }
        public bool PodeEditarFatura { get; set; }
        public bool PodeVisualizarFatura { get; set; }
        public bool PodeExcluirFatura { get; set; }
        public bool PodeReceberPagamentoFatura { get; set; }
        public bool PodeMovimentarEstoqueEmpresa { get; set; }
        public bool PodeCompartilharOsDigital { get; set; }
        public bool PodeVisualizaChat { get; set; }
        public bool PodeEditarEnderecoCliente { get; set; }
        public bool PodeCompartilharOrcamento { get; set; }
        public bool PodeRegistrarAusenciaNaTarefa { get; set; }
        public bool PodeFazerCheckinForaDoDia { get; set; }
        public bool PossuiIntegracaoSigma { get; set; }
        /// <summary>
        /// Integer division truncates: 1500 gives 1, and any value below 1000 gives 0.
        /// </summary>
        public int FrequenciaRastreioSec { get { return this.FrequenciaAtualizacaoGpsMilli / 1000; } }

        /// <summary>
        /// [Ignore] keeps this display flag out of the table, so a loaded row has it false until
        /// code sets it.
        /// </summary>
        [Ignore]
        public bool NomeToAgenda { get; set; }
        public string NomeFormatado
        {
            // Checks in order: NomeToAgenda gives "Minha agenda", the logged-in user's own row
            // gives "Você", and any other row gives its formatted Nome. When NomeToAgenda is false
            // this reads UtilAmbiente.UserLogado.Codigo, so a logged-in user must be set.
            get { return NomeToAgenda ? "Minha agenda" : this.Codigo == UtilAmbiente.UserLogado.Codigo ? "Você" : UtilString.FormataNome(Nome); }
        }

        public string CargoFormatado
        {
            // Gives empty text in agenda mode, and a fixed placeholder when Cargo is null or
            // empty.
            get { return NomeToAgenda ? "" : !string.IsNullOrEmpty(Cargo) ? UtilString.FormataNome(Cargo) : "Cargo não informado"; }
        }

        /// <summary>
        /// Returns null without calling UtilAnexo when PathThumbFoto is null or empty. The photo
        /// methods below treat a null stream as no local photo.
        /// </summary>
        public async Task<Stream> FotoPerfilStreamAsync() =>
            string.IsNullOrEmpty(this.PathThumbFoto) ? null : await UtilAnexo.ObtenhaStreamAsync(this.PathThumbFoto);

        /// <summary>
        /// Only the latitude is tested. A base point at latitude exactly 0.0 counts as not
        /// configured, whatever the longitude.
        /// </summary>
        public bool ConfigurouPontoBase { get { return this.LatitudeBase.Equals(0.0) == false;} }
        public string TextoLatitudeLongitude 
        { 
            get 
            { 
                // double.ToString follows the current culture, so a comma decimal separator is
                // turned into a dot. For example, -23,5 and -46,6 become "-23.5, -46.6".
                return this.ConfigurouPontoBase 
                    ? this.LatitudeBase.ToString().Replace(",", ".") + ", " + this.LongitudeBase.ToString().Replace(",", ".") 
                    : "Não configurado"; 
            } 
        } 
               
        /// <summary>
        /// Copies each argument into its property. Several are renamed: PrecisaoGps to
        /// MaximaPrecisaoGpsAceita, Frequenciagps to FrequenciaAtualizacaoGpsMilli,
        /// PodeCriarCliente to PodeCadastrarCliente, appAuth to TokenAutenticacao and UrlFotoPerfil
        /// to UrlFoto. The optional trailing flags take their declared defaults when omitted.
        /// </summary>
        public Usuario(long Codigo, long CodigoAdmin, string Nome, string Cargo, string Login, string Senha, bool ehUserLogado,
            string FotoBase64, bool CheckInManual, int PrecisaoGps, int Frequenciagps, bool PodeAbriTarefaLocal,
            bool PodePegarFotoGaleria, double LatitudeBase, double LongitudeBase, int RaioCheckin, int RaioCheckout,
            bool EditaTarefaCheckout, bool UtilizaDeslocamento, string AwsARN, int ModoEconomiaGpsIos,
            bool CheckOutManual, bool IndisponivelParaExecutarTarefas, bool PodeAlterarPontoBase, string UrlFotoPerfil,
            bool PodeReagendarTarefa, bool PodeCriarCliente, bool VelneviaServiceAtivo, bool VelneviaBasicAtivo,
            bool PodePausarTarefa, bool PodeEditarTarefa, bool PodeExcluirTarefa, bool PodeCriarClienteSemEndereco,
            string appAuth, bool FazCheckoutManualComPendencias, bool FazCheckInManualComCheckoutPendente,
            bool PodeVerContatoDoCliente, string Empresa, bool PodeAbrirTarefaAppGestor,
            int TipoUsuario, bool PodeVisualizarPrecosProdutosServicos, bool PodePreencherRelatorioSemCheckin,
            bool PodeCriarFatura, bool PodeEditarFatura, bool PodeVisualizarFatura, bool PodeExcluirFatura, bool PodeReceberPagamentoFatura,
            bool LogadoEmOutroApp = false, bool podeEditarEnderecoCliente = true, bool podeMovimentarEstoqueEmpresa = true, bool podeCompartilharOsDigital = true,
            bool podeVisualizaChat = false, bool podeCompartilharOrcamento = true, bool podeRegistrarAusenciaNaTarefa = false,
            bool podeFazerCheckinForaDoDia = false, bool possuiIntegracaoSigma = false)
        {            
            // DataExpiracaoToken, EhPrimeiroAcesso, OnLine, DataUltimaMsg, DataUltimaConexao,
            // PathThumbFoto and SyncFoto are not assigned by this constructor and keep their type
            // defaults.
            this.Codigo = Codigo;
            this.CodigoAdm = CodigoAdmin;
            this.Nome = Nome;
            this.Cargo = Cargo;
            this.Login = Login;
            this.Senha = Senha;
            this.ehUserLogado = ehUserLogado;
            this.FotoBase64 = FotoBase64;
            this.CheckInManual = CheckInManual;
            this.CheckOutManual = CheckOutManual;
            this.MaximaPrecisaoGpsAceita = PrecisaoGps;
            this.FrequenciaAtualizacaoGpsMilli = Frequenciagps;
            this.PodeAbrirTarefaNoLocal = PodeAbriTarefaLocal;
            this.PodePegarFotoGaleria = PodePegarFotoGaleria;
            this.LatitudeBase = LatitudeBase;
            this.LongitudeBase = LongitudeBase;
            this.RaioCheckin = RaioCheckin;
            this.RaioCheckout = RaioCheckout;
            this.LogadoEmOutroApp = LogadoEmOutroApp;
            this.UtilizaDeslocamento = UtilizaDeslocamento;
            this.EditaTarefaCheckout = EditaTarefaCheckout;
            this.AwsARN = AwsARN;
            this.ModoEconomiaGpsIos = ModoEconomiaGpsIos;
            this.IndisponivelParaExecutarTarefas = IndisponivelParaExecutarTarefas;
            this.PodeAlterarPontoBase= PodeAlterarPontoBase;
            this.UrlFoto = UrlFotoPerfil;
            // SyncBase is always set to true here and is not taken from any argument.
            this.SyncBase = true;
            this.PodeCadastrarCliente = PodeCriarCliente;
            this.PodeReagendarTarefa = PodeReagendarTarefa;
            this.VelneviaServiceAtivo = VelneviaServiceAtivo;
            this.VelneviaBasicAtivo = VelneviaBasicAtivo;
            this.PodePausarTarefa = PodePausarTarefa;
            this.PodeEditarTarefa = PodeEditarTarefa;
            this.PodeExcluirTarefa = PodeExcluirTarefa;
            this.PodeCriarClienteSemEndereco = PodeCriarClienteSemEndereco;
            this.TokenAutenticacao = appAuth;
            this.FazCheckoutManualComPendencias = FazCheckoutManualComPendencias;
            this.FazCheckInManualComCheckoutPendente = FazCheckInManualComCheckoutPendente;
            this.PodeVerContatosDoCliente = PodeVerContatoDoCliente;
            this.Empresa = Empresa;                     
            this.TipoUsuario = TipoUsuario;
            this.PodeAbrirTarefaAppGestor = PodeAbrirTarefaAppGestor;
            this.PodeVisualizarPrecosProdutosServicos = PodeVisualizarPrecosProdutosServicos;
            this.PodePreencherRelatorioSemCheckin = PodePreencherRelatorioSemCheckin;
            this.PodeCriarFatura = PodeCriarFatura;
            this.PodeEditarFatura = PodeEditarFatura;
            this.PodeVisualizarFatura = PodeVisualizarFatura;
            this.PodeExcluirFatura = PodeExcluirFatura;
            this.PodeReceberPagamentoFatura = PodeReceberPagamentoFatura;
            this.PodeEditarEnderecoCliente = podeEditarEnderecoCliente;
            this.PodeMovimentarEstoqueEmpresa = podeMovimentarEstoqueEmpresa;
            this.PodeCompartilharOsDigital = podeCompartilharOsDigital;
            this.PodeVisualizaChat = podeVisualizaChat;
            this.PodeCompartilharOrcamento = podeCompartilharOrcamento;
            this.PodeRegistrarAusenciaNaTarefa = podeRegistrarAusenciaNaTarefa;
            this.PodeFazerCheckinForaDoDia = podeFazerCheckinForaDoDia;
            this.PossuiIntegracaoSigma = possuiIntegracaoSigma;
        }

        /// <summary>
        /// Used by the SQLite library to build instances from rows; every property keeps its
        /// default until the columns are filled.
        /// </summary>
        public Usuario() { }
        #endregion

        /// <summary>
        /// If the local thumbnail opens, the method returns PathThumbFoto unchanged. Otherwise, if
        /// UrlFoto is set, it downloads the file, and on RetornoDownload.Ok it stores and returns
        /// the new path. A failed download, or an exception passed to UtilExcessao.TrateExcessao,
        /// falls through to PathThumbFoto, which may itself be null or empty.
        /// </summary>
        public async Task<string> GetFotoPerfilPath()
        {
            // Opening the stream is used only as a test of whether the local file exists. The
            // stream itself is not read here, only closed.
            bool semFoto;
            using (var stream = await FotoPerfilStreamAsync())
                semFoto = stream == null;
            if (semFoto)
            {
                if (!string.IsNullOrEmpty(UrlFoto))
                {
                    try
                    {
                        var retorno = await UtilAwsS3.Download(UrlFoto, "");
                        if (retorno != null && retorno.Retorno == Enumeradores.RetornoDownload.Ok)
                        {
                            // Saves the downloaded path for this Codigo through the service. This
                            // instance's PathThumbFoto is not changed here.
                            ServicoDeUsuario.ObtenhaServico().AtualizePathDownloadFotoPerfil(retorno.Arquivo, this.Codigo);
                            return retorno.Arquivo;
                        }
                    }
                    catch (Exception erro)
                    {
                        UtilExcessao.TrateExcessao(erro, false);
                    }
                }
            }

            return PathThumbFoto;
        }

        /// <summary>
        /// Unlike GetFotoPerfilPath, it returns string.Empty when the local thumbnail exists and
        /// does not save the downloaded path. A non-empty result is always a path just downloaded
        /// from UrlFoto.
        /// </summary>
        public async Task<string> GetFotoUsuario()
        {
            bool semFoto;
            using (var stream = await FotoPerfilStreamAsync())
                semFoto = stream == null;
            if (semFoto)
            {
                if (!string.IsNullOrEmpty(UrlFoto))
                {
                    try
                    {
                        var retorno = await UtilAwsS3.Download(UrlFoto, "");
                        if (retorno != null && retorno.Retorno == Enumeradores.RetornoDownload.Ok)
                        {
                            return retorno.Arquivo;
                        }
                    }
                    catch (Exception erro)
                    {
                        UtilExcessao.TrateExcessao(erro, false);
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// TipoUsuario values 3 and 4 both count as administrator.
        /// </summary>
        public bool EhAdministrador => TipoUsuario == 3 || TipoUsuario == 4;
        public bool EhGestorDeEquipes => TipoUsuario == 2;
        /// <summary>
        /// Equals VelneviaServiceAtivo; the role is not checked.
        /// </summary>
        public bool PodeVisualizarProduto
        {
            get
            {
                if (VelneviaServiceAtivo)                                    
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Requires VelneviaServiceAtivo, and then either the manager or the administrator role.
        /// </summary>
        public bool PodeCadastrarEditarProduto
        {
            get
            {
                if (!VelneviaServiceAtivo)
                    return false;

                // For example, TipoUsuario 2, 3 or 4 passes, and any other value returns false.
                if (!EhGestorDeEquipes && !EhAdministrador)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Requires VelneviaServiceAtivo and the administrator role. Managers cannot remove
        /// products.
        /// </summary>
        public bool PodeRemoverProduto
        {
            get
            {
                if (!VelneviaServiceAtivo)
                    return false;

                // Here TipoUsuario 2 returns false even when VelneviaServiceAtivo is true.
                if (!EhAdministrador)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Follows the same rule as PodeCadastrarEditarProduto: VelneviaServiceAtivo plus the
        /// manager or administrator role.
        /// </summary>
        public bool PodeVisualizarCadastrarServico
        {
            get
            {
                if (!VelneviaServiceAtivo)
                    return false;

                if (!EhGestorDeEquipes && !EhAdministrador)
                    return false;

                return true;

            }
        }

        /// <summary>
        /// Like removing products, this is limited to administrators with VelneviaServiceAtivo.
        /// </summary>
        public bool PodeEditarRemoverServico
        {
            get
            {
                if (!VelneviaServiceAtivo)
                    return false;

                if (!EhAdministrador)
                    return false;

                return true;

            }
        }
    }
}
