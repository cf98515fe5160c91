    namespace CydaTro.Velnevia_WebService
    {
        using System.Xml.Serialization;


        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4161.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
        public class UsuarioApp : object, System.ComponentModel.INotifyPropertyChanged {
    
            private long codigoField;

            private long codigoAdminField;

            private string nomeField;

            private string cargoField;

            private string loginField;

            private string foto64Field;

            private bool checkInManualField;

            private bool checkOutManualField;

            private bool logadoEmOutroAparelhoField;

            private int precisaoGpsField;

            private int frequenciaGpsField;

            private bool podeAbrirTarefaLocalField;

            private bool podePegarFotoGaleriaField;

            private double latitudeBaseField;

            private double longitudeBaseField;

            private int raioCheckInField;

            private int raioCheckOutField;

            private bool ativaCarteiraDeClienteField;

            private bool obrigaTipoDeTarefaField;

            private bool podeEditarTarefaFinalizadaField;

            private bool enviaInfoDeslocamentoField;

            private string awsARNField;

            private int modoEconomiaGpsIosField;

            private bool bloqueiaTarefaMesmoHorarioField;

            private bool indisponivelParaExecutarTarefasField;

            private bool podeAlterarPontoBaseField;

            private string urlFotoPerfilField;

            private bool podeReagenderTarefaField;

            private bool podeCriarClienteField;

            private bool velneviaServiceAtivoField;

            private bool velneviaBasicAtivoField;

            private bool podePausarTarefaField;

            private bool podeEditarTarefaField;

            private bool podeExcluirTarefaField;

            private bool podeCriarClienteSemEnderecoField;

            private bool fazCheckoutManualComPendenciasField;

            private bool fazCheckInManualComCheckoutPendenteField;

            private bool visualizaContatoClienteField;

            private string tokenAuthField;

            private string nomeEmpresaField;

            private int tipoUsuarioField;

            private bool podeAbrirTarefaAppGestorField;

            private bool podeVisualizarPrecosProdutosServicosField;

            private bool cPFCnpjObrigatorioClienteField;

            private bool podePreencherRelatorioSemCheckinField;

            private bool podeCriarFaturaField;

            private bool podeEditarFaturaField;

            private bool podeVisualizarFaturaField;

            private bool podeExcluirFaturaField;

            private bool podeReceberPagamentoFaturaField;

            private bool permiteCPFCNPJDuplicadoField;

            private bool podeEditarEnderecoClienteField;

            private bool podeEnviarOSPeloAppField;

            private bool podeVisualizaChatField;

            private bool podeVisualizarPropagandaField;

            private bool possuiIntegracaoSigmaField;

            private bool podeCompartilharOrcamentoField;

            private bool podeRegistrarAusenciaNaTarefaField;

            private bool podeFazerCheckinForaDoDiaField;

            private bool habilitarEscolhaCategoriaFinanceiraField;

            private bool obrigarEscolhaCategoriaFinanceiraField;

            [System.Xml.Serialization.XmlElementAttribute(Order=0)]
            public long Codigo {
                get {
                    return this.codigoField;
                }
                set {
                    this.codigoField = value;
                    this.RaisePropertyChanged("Codigo");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=1)]
            public long CodigoAdmin {
                get {
                    return this.codigoAdminField;
                }
                set {
                    this.codigoAdminField = value;
                    this.RaisePropertyChanged("CodigoAdmin");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=2)]
            public string Nome {
                get {
                    return this.nomeField;
                }
                set {
                    this.nomeField = value;
                    this.RaisePropertyChanged("Nome");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=3)]
            public string Cargo {
                get {
                    return this.cargoField;
                }
                set {
                    this.cargoField = value;
                    this.RaisePropertyChanged("Cargo");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=4)]
            public string Login {
                get {
                    return this.loginField;
                }
                set {
                    this.loginField = value;
                    this.RaisePropertyChanged("Login");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=5)]
            public string Foto64 {
                get {
                    return this.foto64Field;
                }
                set {
                    this.foto64Field = value;
                    this.RaisePropertyChanged("Foto64");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=6)]
            public bool CheckInManual {
                get {
                    return this.checkInManualField;
                }
                set {
                    this.checkInManualField = value;
                    this.RaisePropertyChanged("CheckInManual");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=7)]
            public bool CheckOutManual {
                get {
                    return this.checkOutManualField;
                }
                set {
                    this.checkOutManualField = value;
                    this.RaisePropertyChanged("CheckOutManual");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=8)]
            public bool LogadoEmOutroAparelho {
                get {
                    return this.logadoEmOutroAparelhoField;
                }
                set {
                    this.logadoEmOutroAparelhoField = value;
                    this.RaisePropertyChanged("LogadoEmOutroAparelho");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=9)]
            public int PrecisaoGps {
                get {
                    return this.precisaoGpsField;
                }
                set {
                    this.precisaoGpsField = value;
                    this.RaisePropertyChanged("PrecisaoGps");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=10)]
            public int FrequenciaGps {
                get {
                    return this.frequenciaGpsField;
                }
                set {
                    this.frequenciaGpsField = value;
                    this.RaisePropertyChanged("FrequenciaGps");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=11)]
            public bool PodeAbrirTarefaLocal {
                get {
                    return this.podeAbrirTarefaLocalField;
                }
                set {
                    this.podeAbrirTarefaLocalField = value;
                    this.RaisePropertyChanged("PodeAbrirTarefaLocal");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=12)]
            public bool PodePegarFotoGaleria {
                get {
                    return this.podePegarFotoGaleriaField;
                }
                set {
                    this.podePegarFotoGaleriaField = value;
                    this.RaisePropertyChanged("PodePegarFotoGaleria");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=13)]
            public double LatitudeBase {
                get {
                    return this.latitudeBaseField;
                }
                set {
                    this.latitudeBaseField = value;
                    this.RaisePropertyChanged("LatitudeBase");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=14)]
            public double LongitudeBase {
                get {
                    return this.longitudeBaseField;
                }
                set {
                    this.longitudeBaseField = value;
                    this.RaisePropertyChanged("LongitudeBase");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=15)]
            public int RaioCheckIn {
                get {
                    return this.raioCheckInField;
                }
                set {
                    this.raioCheckInField = value;
                    this.RaisePropertyChanged("RaioCheckIn");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=16)]
            public int RaioCheckOut {
                get {
                    return this.raioCheckOutField;
                }
                set {
                    this.raioCheckOutField = value;
                    this.RaisePropertyChanged("RaioCheckOut");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=17)]
            public bool AtivaCarteiraDeCliente {
                get {
                    return this.ativaCarteiraDeClienteField;
                }
                set {
                    this.ativaCarteiraDeClienteField = value;
                    this.RaisePropertyChanged("AtivaCarteiraDeCliente");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=18)]
            public bool ObrigaTipoDeTarefa {
                get {
                    return this.obrigaTipoDeTarefaField;
                }
                set {
                    this.obrigaTipoDeTarefaField = value;
                    this.RaisePropertyChanged("ObrigaTipoDeTarefa");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=19)]
            public bool PodeEditarTarefaFinalizada {
                get {
                    return this.podeEditarTarefaFinalizadaField;
                }
                set {
                    this.podeEditarTarefaFinalizadaField = value;
                    this.RaisePropertyChanged("PodeEditarTarefaFinalizada");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=20)]
            public bool EnviaInfoDeslocamento {
                get {
                    return this.enviaInfoDeslocamentoField;
                }
                set {
                    this.enviaInfoDeslocamentoField = value;
                    this.RaisePropertyChanged("EnviaInfoDeslocamento");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=21)]
            public string AwsARN {
                get {
                    return this.awsARNField;
                }
                set {
                    this.awsARNField = value;
                    this.RaisePropertyChanged("AwsARN");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=22)]
            public int ModoEconomiaGpsIos {
                get {
                    return this.modoEconomiaGpsIosField;
                }
                set {
                    this.modoEconomiaGpsIosField = value;
                    this.RaisePropertyChanged("ModoEconomiaGpsIos");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=23)]
            public bool BloqueiaTarefaMesmoHorario {
                get {
                    return this.bloqueiaTarefaMesmoHorarioField;
                }
                set {
                    this.bloqueiaTarefaMesmoHorarioField = value;
                    this.RaisePropertyChanged("BloqueiaTarefaMesmoHorario");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=24)]
            public bool IndisponivelParaExecutarTarefas {
                get {
                    return this.indisponivelParaExecutarTarefasField;
                }
                set {
                    this.indisponivelParaExecutarTarefasField = value;
                    this.RaisePropertyChanged("IndisponivelParaExecutarTarefas");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=25)]
            public bool PodeAlterarPontoBase {
                get {
                    return this.podeAlterarPontoBaseField;
                }
                set {
                    this.podeAlterarPontoBaseField = value;
                    this.RaisePropertyChanged("PodeAlterarPontoBase");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=26)]
            public string UrlFotoPerfil {
                get {
                    return this.urlFotoPerfilField;
                }
                set {
                    this.urlFotoPerfilField = value;
                    this.RaisePropertyChanged("UrlFotoPerfil");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=27)]
            public bool PodeReagenderTarefa {
                get {
                    return this.podeReagenderTarefaField;
                }
                set {
                    this.podeReagenderTarefaField = value;
                    this.RaisePropertyChanged("PodeReagenderTarefa");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=28)]
            public bool PodeCriarCliente {
                get {
                    return this.podeCriarClienteField;
                }
                set {
                    this.podeCriarClienteField = value;
                    this.RaisePropertyChanged("PodeCriarCliente");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=29)]
            public bool VelneviaServiceAtivo {
                get {
                    return this.velneviaServiceAtivoField;
                }
                set {
                    this.velneviaServiceAtivoField = value;
                    this.RaisePropertyChanged("VelneviaServiceAtivo");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=30)]
            public bool VelneviaBasicAtivo {
                get {
                    return this.velneviaBasicAtivoField;
                }
                set {
                    this.velneviaBasicAtivoField = value;
                    this.RaisePropertyChanged("VelneviaBasicAtivo");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=31)]
            public bool PodePausarTarefa {
                get {
                    return this.podePausarTarefaField;
                }
                set {
                    this.podePausarTarefaField = value;
                    this.RaisePropertyChanged("PodePausarTarefa");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=32)]
            public bool PodeEditarTarefa {
                get {
                    return this.podeEditarTarefaField;
                }
                set {
                    this.podeEditarTarefaField = value;
                    this.RaisePropertyChanged("PodeEditarTarefa");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=33)]
            public bool PodeExcluirTarefa {
                get {
                    return this.podeExcluirTarefaField;
                }
                set {
                    this.podeExcluirTarefaField = value;
                    this.RaisePropertyChanged("PodeExcluirTarefa");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=34)]
            public bool PodeCriarClienteSemEndereco {
                get {
                    return this.podeCriarClienteSemEnderecoField;
                }
                set {
                    this.podeCriarClienteSemEnderecoField = value;
                    this.RaisePropertyChanged("PodeCriarClienteSemEndereco");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=35)]
            public bool FazCheckoutManualComPendencias {
                get {
                    return this.fazCheckoutManualComPendenciasField;
                }
                set {
                    this.fazCheckoutManualComPendenciasField = value;
                    this.RaisePropertyChanged("FazCheckoutManualComPendencias");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=36)]
            public bool FazCheckInManualComCheckoutPendente {
                get {
                    return this.fazCheckInManualComCheckoutPendenteField;
                }
                set {
                    this.fazCheckInManualComCheckoutPendenteField = value;
                    this.RaisePropertyChanged("FazCheckInManualComCheckoutPendente");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=37)]
            public bool VisualizaContatoCliente {
                get {
                    return this.visualizaContatoClienteField;
                }
                set {
                    this.visualizaContatoClienteField = value;
                    this.RaisePropertyChanged("VisualizaContatoCliente");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=38)]
            public string TokenAuth {
                get {
                    return this.tokenAuthField;
                }
                set {
                    this.tokenAuthField = value;
                    this.RaisePropertyChanged("TokenAuth");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=39)]
            public string NomeEmpresa {
                get {
                    return this.nomeEmpresaField;
                }
                set {
                    this.nomeEmpresaField = value;
                    this.RaisePropertyChanged("NomeEmpresa");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=40)]
            public int TipoUsuario {
                get {
                    return this.tipoUsuarioField;
                }
                set {
                    this.tipoUsuarioField = value;
                    this.RaisePropertyChanged("TipoUsuario");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=41)]
            public bool PodeAbrirTarefaAppGestor {
                get {
                    return this.podeAbrirTarefaAppGestorField;
                }
                set {
                    this.podeAbrirTarefaAppGestorField = value;
                    this.RaisePropertyChanged("PodeAbrirTarefaAppGestor");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=42)]
            public bool PodeVisualizarPrecosProdutosServicos {
                get {
                    return this.podeVisualizarPrecosProdutosServicosField;
                }
                set {
                    this.podeVisualizarPrecosProdutosServicosField = value;
                    this.RaisePropertyChanged("PodeVisualizarPrecosProdutosServicos");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=43)]
            public bool CPFCnpjObrigatorioCliente {
                get {
                    return this.cPFCnpjObrigatorioClienteField;
                }
                set {
                    this.cPFCnpjObrigatorioClienteField = value;
                    this.RaisePropertyChanged("CPFCnpjObrigatorioCliente");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=44)]
            public bool PodePreencherRelatorioSemCheckin {
                get {
                    return this.podePreencherRelatorioSemCheckinField;
                }
                set {
                    this.podePreencherRelatorioSemCheckinField = value;
                    this.RaisePropertyChanged("PodePreencherRelatorioSemCheckin");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=45)]
            public bool PodeCriarFatura {
                get {
                    return this.podeCriarFaturaField;
                }
                set {
                    this.podeCriarFaturaField = value;
                    this.RaisePropertyChanged("PodeCriarFatura");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=46)]
            public bool PodeEditarFatura {
                get {
                    return this.podeEditarFaturaField;
                }
                set {
                    this.podeEditarFaturaField = value;
                    this.RaisePropertyChanged("PodeEditarFatura");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=47)]
            public bool PodeVisualizarFatura {
                get {
                    return this.podeVisualizarFaturaField;
                }
                set {
                    this.podeVisualizarFaturaField = value;
                    this.RaisePropertyChanged("PodeVisualizarFatura");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=48)]
            public bool PodeExcluirFatura {
                get {
                    return this.podeExcluirFaturaField;
                }
                set {
                    this.podeExcluirFaturaField = value;
                    this.RaisePropertyChanged("PodeExcluirFatura");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=49)]
            public bool PodeReceberPagamentoFatura {
                get {
                    return this.podeReceberPagamentoFaturaField;
                }
                set {
                    this.podeReceberPagamentoFaturaField = value;
                    this.RaisePropertyChanged("PodeReceberPagamentoFatura");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=50)]
            public bool PermiteCPFCNPJDuplicado {
                get {
                    return this.permiteCPFCNPJDuplicadoField;
                }
                set {
                    this.permiteCPFCNPJDuplicadoField = value;
                    this.RaisePropertyChanged("PermiteCPFCNPJDuplicado");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=51)]
            public bool PodeEditarEnderecoCliente {
                get {
                    return this.podeEditarEnderecoClienteField;
                }
                set {
                    this.podeEditarEnderecoClienteField = value;
                    this.RaisePropertyChanged("PodeEditarEnderecoCliente");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=52)]
            public bool PodeEnviarOSPeloApp {
                get {
                    return this.podeEnviarOSPeloAppField;
                }
                set {
                    this.podeEnviarOSPeloAppField = value;
                    this.RaisePropertyChanged("PodeEnviarOSPeloApp");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=53)]
            public bool PodeVisualizaChat {
                get {
                    return this.podeVisualizaChatField;
                }
                set {
                    this.podeVisualizaChatField = value;
                    this.RaisePropertyChanged("VisualizaChat");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=54)]
            public bool PodeVisualizarPropaganda {
                get {
                    return this.podeVisualizarPropagandaField;
                }
                set {
                    this.podeVisualizarPropagandaField = value;
                    this.RaisePropertyChanged("PodeVisualizarPropaganda");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=60)]
            public bool PossuiIntegracaoSigma {
                get {
                    return this.possuiIntegracaoSigmaField;
                }
                set {
                    this.possuiIntegracaoSigmaField = value;
                    this.RaisePropertyChanged("PossuiIntegracaoSigma");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=55)]
            public bool PodeCompartilharOrcamento {
                get {
                    return this.podeCompartilharOrcamentoField;
                }
                set {
                    this.podeCompartilharOrcamentoField = value;
                    this.RaisePropertyChanged("PodeCompartilharOrcamento");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=56)]
            public bool PodeRegistrarAusenciaNaTarefa {
                get {
                    return this.podeRegistrarAusenciaNaTarefaField;
                }
                set {
                    this.podeRegistrarAusenciaNaTarefaField = value;
                    this.RaisePropertyChanged("PodeRegistrarAusenciaNaTarefa");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=57)]
            public bool PodeFazerCheckinForaDoDia {
                get {
                    return this.podeFazerCheckinForaDoDiaField;
                }
                set {
                    this.podeFazerCheckinForaDoDiaField = value;
                    this.RaisePropertyChanged("PodeFazerCheckinForaDoDia");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=58)]
            public bool HabilitarEscolhaCategoriaFinanceira {
                get {
                    return this.habilitarEscolhaCategoriaFinanceiraField;
                }
                set {
                    this.habilitarEscolhaCategoriaFinanceiraField = value;
                    this.RaisePropertyChanged("HabilitarEscolhaCategoriaFinanceira");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=59)]
            public bool ObrigarEscolhaCategoriaFinanceira {
                get {
                    return this.obrigarEscolhaCategoriaFinanceiraField;
                }
                set {
                    this.obrigarEscolhaCategoriaFinanceiraField = value;
                    this.RaisePropertyChanged("ObrigarEscolhaCategoriaFinanceira");
                }
            }
    
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    
            protected void RaisePropertyChanged(string propertyName) {
                System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
                if ((propertyChanged != null)) {
                    propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
        }
    }
