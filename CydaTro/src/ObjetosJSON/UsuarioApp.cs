/*
 * Carries a user's profile and permission flags as received in JSON and turns them into the domain
 * Usuario. Data enters either through JsonToUsuarioApp, where Json.NET fills properties by name,
 * or through the positional constructor, which sets only a subset. ToUsuario then passes the
 * values to Usuario's long positional constructor, filling the slots it has no data for with empty
 * strings, false or 0.
 */
using System;
using CydaTro.Objetos;
using Newtonsoft.Json;

namespace CydaTro.ObjetosJSON
{
    public class UsuarioApp
    {
        /// <summary>
        /// Json.NET picks this public parameterless constructor when deserializing and then assigns
        /// matching JSON properties, so removing it would change how JsonToUsuarioApp builds
        /// objects.
        /// </summary>
        public UsuarioApp() { }

        public long Codigo { get; set; }
        public long CodigoAdmin { get; set; }
        public string Nome { get; set; }
        public string Cargo { get; set; }
        public string Login { get; set; }

        /// <summary>
        /// In the constructor CheckOutManual comes from a parameter listed much later than
        /// CheckInManual, not next to it.
        /// </summary>
        public bool CheckInManual { get; set; }
        public bool CheckOutManual { get; set; }

        /// <summary>
        /// Set by both the constructor and JSON, but ToUsuario does not pass it on.
        /// </summary>
        public bool LogadoEmOutroAparelho { get; set; }
        
        /// <summary>
        /// Plain ints copied unchanged to Usuario; nothing checks their range, so zero or negative
        /// values from JSON pass through.
        /// </summary>
        public int PrecisaoGps { get; set; }
        public int FrequenciaGps { get; set; }

        public Boolean PodeAbrirTarefaLocal { get; set; }
        public Boolean PodePegarFotoGaleria { get; set; }
        /// <summary>
        /// Base coordinates and the two radii reach Usuario in this order: LatitudeBase,
        /// LongitudeBase, RaioCheckIn, RaioCheckOut.
        /// </summary>
        public double LatitudeBase { get; set; }
        public double LongitudeBase { get; set; }
        public int RaioCheckIn { get; set; }
        public int RaioCheckOut { get; set; }
        public bool AtivaCarteiraDeCliente { get; set; }
        public bool PodeEditarTarefaFinalizada { get; set; }

        public Boolean EnviaInfoDeslocamento { get; set; }
        public bool IndisponivelParaExecutarTarefas { get; set; }
        public bool PodeAlterarPontoBase { get; set; }
        /// <summary>
        /// AwsARN, ModoEconomiaGpsIos, BloqueiaTarefaMesmoHorario, ObrigaTipoDeTarefa and
        /// AtivaCarteiraDeCliente are filled only from JSON and are not among ToUsuario's
        /// arguments.
        /// </summary>
        public string AwsARN { get; set; }
        public int ModoEconomiaGpsIos { get; set; }

        public bool BloqueiaTarefaMesmoHorario { get; set; }

        public bool ObrigaTipoDeTarefa { get; set; }
        public string UrlFotoPerfil { get; set; }
        public bool PodeReagendarTarefa { get; set; }
        public bool PodeCriarCliente { get; set; }
        public bool VelneviaServiceAtivo { get; set; }
        public bool VelneviaBasicAtivo { get; set; }
        public bool PodePausarTarefa { get; set; }
        public bool PodeEditarTarefa { get; set; }
        public bool PodeExcluirTarefa { get; set; }
        public bool PodeCriarClienteSemEndereco { get; set; }

        public Boolean FazCheckoutManualComPendencias { get; set; }
        public Boolean FazCheckInManualComCheckoutPendente { get; set; }

        public bool VisualizaContatoCliente { get; set; }

        /// <summary>
        /// Kept as a raw int; the constructor takes it before PodeAbrirTarefaAppGestor, while
        /// ToUsuario passes it after.
        /// </summary>
        public int TipoUsuario { get; set; }
        public bool PodeAbrirTarefaAppGestor { get; set; }
        public bool PodeVisualizarPrecosProdutosServicos { get; set; }
        public bool PodePreencherRelatorioSemCheckin { get; set; }
        public bool CPFCnpjObrigatorioCliente { get; set; }
        public bool PodeCriarFatura { get; set; }
        public bool PodeEditarFatura { get; set; }
        public bool PodeVisualizarFatura { get; set; }
        public bool PodeExcluirFatura { get; set; }
        public bool PodeReceberPagamentoFatura { get; set; }
        public bool PermiteCPFCNPJDuplicado { get; set; }
        public bool PodeEditarEnderecoCliente { get; set; }
        public bool PodeMovimentarEstoqueDaEmpresa { get; set; }
        public bool PodeEnviarOSPeloApp { get; set; }

        /// <summary>
        /// PodeVisualizarPropaganda is not among ToUsuario's arguments, unlike the two flags after
        /// it.
        /// </summary>
        public Boolean PodeVisualizarPropaganda { get; set; }
        public Boolean PodeCompartilharOrcamentos { get; set; }
        public Boolean PodeFazerCheckInManualForaDoDiaAgendado { get; set; }
        /// <summary>
        /// Both financial-category flags come only from JSON and are not forwarded to Usuario.
        /// </summary>
        public bool HabilitarEscolhaCategoriaFinanceira { get; set; }
        public bool ObrigarEscolhaCategoriaFinanceira { get; set; }

        /// <summary>
        /// Several properties are never set here (CodigoAdmin aside, e.g. UrlFotoPerfil,
        /// VelneviaServiceAtivo, the Fatura permissions, PodeCriarClienteSemEndereco) and stay at
        /// their defaults unless set afterwards; only the JSON path fills every property.
        /// </summary>
        public UsuarioApp(long Codigo, long CodigoAdmin, string Nome, string Cargo, string Login,  bool CheckInManual,
                          bool LogadoEmOutroAparelho,
                          int PrecisaoGps,
                          int FrequenciaGps, 
                          bool PodeAbrirTarefaLocal, bool PodePegarFotoGaleria, double LatitudeBase, double LongitudeBase,
                          int RaioCheckin, int RaioCheckout,
                          bool PodeEditarTarefaFinalizada, bool EnviaInfoDeslocamento, bool CheckOutManual, bool IndisponivelParaExecutarTarefas, bool PodeAlterarPontoBase,
                          bool PodeReagendarTarefa, bool PodeCriarCliente, bool VelneviaBasicAtivo, bool PodePausarTarefa, bool PodeEditarTarefa, bool PodeExcluirTarefa, int TipoUsuario,
                          bool PodeAbrirTarefaAppGestor, bool PodeVisualizarPrecosProdutosServicos, bool PodePreencherRelatorioSemCheckin,
                          bool CPFCnpjObrigatorioCliente = false, bool PodeVisualizarPropaganda = true, bool podeCompartilharOrcamento = true, bool podeFazerCheckInManualForaDoDiaAgendado = false)
        {
            // Parameter names such as RaioCheckin differ in case from the properties they fill,
            // and the argument order differs from the property order, so callers must follow the
            // signature.
            this.Codigo = Codigo;
            this.CodigoAdmin = CodigoAdmin;
            this.Nome = Nome;
            this.Cargo = Cargo;
            this.Login = Login;
            this.CheckInManual = CheckInManual;
            this.CheckOutManual = CheckOutManual;
            this.LogadoEmOutroAparelho = LogadoEmOutroAparelho;
            this.PrecisaoGps = PrecisaoGps;
            this.FrequenciaGps = FrequenciaGps;
            this.PodeAbrirTarefaLocal = PodeAbrirTarefaLocal;
            this.PodePegarFotoGaleria = PodePegarFotoGaleria;
            this.LatitudeBase = LatitudeBase;
            this.LongitudeBase = LongitudeBase;
            this.RaioCheckIn = RaioCheckin;
            this.RaioCheckOut = RaioCheckout;
            this.PodeEditarTarefaFinalizada = PodeEditarTarefaFinalizada;
            this.EnviaInfoDeslocamento = EnviaInfoDeslocamento;
            this.IndisponivelParaExecutarTarefas = IndisponivelParaExecutarTarefas;
            this.PodeAlterarPontoBase = PodeAlterarPontoBase;
            this.PodeReagendarTarefa = PodeReagendarTarefa;
            this.PodeCriarCliente = PodeCriarCliente;
            this.VelneviaBasicAtivo = VelneviaBasicAtivo;
            this.PodePausarTarefa = PodePausarTarefa;
            this.PodeEditarTarefa = PodeEditarTarefa;
            this.PodeExcluirTarefa = PodeExcluirTarefa;
            this.TipoUsuario = TipoUsuario;
            this.PodeAbrirTarefaAppGestor = PodeAbrirTarefaAppGestor;
            this.PodeVisualizarPrecosProdutosServicos = PodeVisualizarPrecosProdutosServicos;
            this.PodePreencherRelatorioSemCheckin = PodePreencherRelatorioSemCheckin;
            // The last four come from optional parameters, so a call that omits them gets
            // CPFCnpjObrigatorioCliente false, PodeVisualizarPropaganda true,
            // PodeCompartilharOrcamentos true and PodeFazerCheckInManualForaDoDiaAgendado false.
            this.CPFCnpjObrigatorioCliente = CPFCnpjObrigatorioCliente;
            this.PodeVisualizarPropaganda = PodeVisualizarPropaganda;
            this.PodeCompartilharOrcamentos = podeCompartilharOrcamento;
            this.PodeFazerCheckInManualForaDoDiaAgendado = podeFazerCheckInManualForaDoDiaAgendado;

        }
        /// <summary>
        /// Builds a Usuario purely by position, so every argument must stay aligned with Usuario's
        /// parameter order; moving one shifts values silently between parameters of the same type.
        /// </summary>
        public Usuario ToUsuario()
        {
            // Slots with no source in this class get fixed values: empty strings for text, false
            // for flags and 0 for the number, while properties never set, such as UrlFotoPerfil
            // after the positional constructor, are passed at their defaults.
            return new Usuario(Codigo, CodigoAdmin, Nome, Cargo, Login, "", false, "",
                CheckInManual,
                PrecisaoGps,
                FrequenciaGps, PodeAbrirTarefaLocal, 
                PodePegarFotoGaleria, LatitudeBase, LongitudeBase, RaioCheckIn, RaioCheckOut, PodeEditarTarefaFinalizada, 
                EnviaInfoDeslocamento, "", 0, CheckOutManual, IndisponivelParaExecutarTarefas,
                PodeAlterarPontoBase, UrlFotoPerfil, PodeReagendarTarefa, PodeCriarCliente,VelneviaServiceAtivo, VelneviaBasicAtivo, PodePausarTarefa, PodeEditarTarefa,PodeExcluirTarefa, 
                PodeCriarClienteSemEndereco, "",FazCheckoutManualComPendencias,
                FazCheckInManualComCheckoutPendente,VisualizaContatoCliente,"",PodeAbrirTarefaAppGestor,
                TipoUsuario, PodeVisualizarPrecosProdutosServicos, PodePreencherRelatorioSemCheckin,
                PodeCriarFatura, PodeEditarFatura, PodeVisualizarFatura, PodeExcluirFatura, PodeReceberPagamentoFatura,
                false, PodeEditarEnderecoCliente, PodeMovimentarEstoqueDaEmpresa, PodeEnviarOSPeloApp, false,
                PodeCompartilharOrcamentos, false, PodeFazerCheckInManualForaDoDiaAgendado, false);
        }


        /// <summary>
        /// Uses default Json.NET settings: absent fields keep their defaults, the text null yields
        /// null and malformed input throws.
        /// </summary>
        public static UsuarioApp JsonToUsuarioApp(string Json)
        {
            return JsonConvert.DeserializeObject<UsuarioApp>(Json);
        }
    }
}
