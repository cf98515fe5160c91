namespace CydaTro.Velnevia_WebService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4161.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class TarefaApp : object, System.ComponentModel.INotifyPropertyChanged {
        
        private long codigoField;
        
        private long codigoDeField;
        
        private int codigoPmocField;
        
        private long codigoParaField;
        
        private string nomeParaField;
        
        private long codigoTarefaPaiField;
        
        private System.DateTime dataDatarefaField;
        
        private string enderecoField;
        
        private string orientacaoField;
        
        private int prioridadeField;
        
        private long tipoTarefaField;
        
        private double latitudeField;
        
        private double longitudeField;
        
        private System.DateTime dataCheckInField;
        
        private System.DateTime dataCheckOutField;
        
        private int finalizacaoField;
        
        private long codigoClienteField;
        
        private string nomeClienteField;
        
        private long codigoChecklistField;
        
        private bool visualizadaField;
        
        private System.DateTime dataVisualizacaoField;
        
        private string relatoField;
        
        private string assinatura64Field;
        
        private string nomeAssinaturaField;
        
        private string docAssinaturaField;
        
        private RespostaApp[] respostasChecklistField;
        
        private AnexoApp[] anexosField;
        
        private double quilometragemField;
        
        private bool checkInManualField;
        
        private bool checkOutManualField;
        
        private bool kmAprovadoField;
        
        private System.DateTime dataUltimoDeslocamentoField;
        
        private System.DateTime dataCancelamentoUltimoDeslocamentoField;
        
        private System.DateTime dataRecebimentoField;
        
        private AssTagTarefaApp[] tagsField;
        
        private OrcamentoApp[] orcamentosField;
        
        private EquipamentoApp[] equipamentosField;
        
        private PauseTarefaApp[] pausasField;
        
        private bool emPauseField;
        
        private System.DateTime tempoDuracaoField;
        
        private long codigoTicketField;
        
        private bool emDeslocamentoField;
        
        private int quantidadePendenciasField;
        
        private bool usarAnexosTicketField;
        
        private ClassificacaoPeriodicicidade classificacaoPeriodicidadeField;
        
        private string guidField;
        
        private string chaveAcessoField;
        
        private TarefaProdutosApp[] tarefaProdutosField;
        
        private TarefaServicosApp[] tarefaServicosField;
        
        private TarefaCustosAdicionaisApp[] tarefaCustosAdicionaisField;
        
        private int tipoDescontoField;
        
        private decimal descontoField;
        
        private FaturaApp[] faturasField;
        
        private string codigoExternoField;
        
        private string telefoneClienteField;

        private System.Guid CategoriaFinanceiraIdField;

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
        public long CodigoDe {
            get {
                return this.codigoDeField;
            }
            set {
                this.codigoDeField = value;
                this.RaisePropertyChanged("CodigoDe");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int CodigoPmoc {
            get {
                return this.codigoPmocField;
            }
            set {
                this.codigoPmocField = value;
                this.RaisePropertyChanged("CodigoPmoc");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public long CodigoPara {
            get {
                return this.codigoParaField;
            }
            set {
                this.codigoParaField = value;
                this.RaisePropertyChanged("CodigoPara");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string NomePara {
            get {
                return this.nomeParaField;
            }
            set {
                this.nomeParaField = value;
                this.RaisePropertyChanged("NomePara");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public long CodigoTarefaPai {
            get {
                return this.codigoTarefaPaiField;
            }
            set {
                this.codigoTarefaPaiField = value;
                this.RaisePropertyChanged("CodigoTarefaPai");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public System.DateTime DataDatarefa {
            get {
                return this.dataDatarefaField;
            }
            set {
                this.dataDatarefaField = value;
                this.RaisePropertyChanged("DataDatarefa");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string Endereco {
            get {
                return this.enderecoField;
            }
            set {
                this.enderecoField = value;
                this.RaisePropertyChanged("Endereco");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string Orientacao {
            get {
                return this.orientacaoField;
            }
            set {
                this.orientacaoField = value;
                this.RaisePropertyChanged("Orientacao");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public int Prioridade {
            get {
                return this.prioridadeField;
            }
            set {
                this.prioridadeField = value;
                this.RaisePropertyChanged("Prioridade");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public long TipoTarefa {
            get {
                return this.tipoTarefaField;
            }
            set {
                this.tipoTarefaField = value;
                this.RaisePropertyChanged("TipoTarefa");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public double Latitude {
            get {
                return this.latitudeField;
            }
            set {
                this.latitudeField = value;
                this.RaisePropertyChanged("Latitude");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public double Longitude {
            get {
                return this.longitudeField;
            }
            set {
                this.longitudeField = value;
                this.RaisePropertyChanged("Longitude");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public System.DateTime DataCheckIn {
            get {
                return this.dataCheckInField;
            }
            set {
                this.dataCheckInField = value;
                this.RaisePropertyChanged("DataCheckIn");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public System.DateTime DataCheckOut {
            get {
                return this.dataCheckOutField;
            }
            set {
                this.dataCheckOutField = value;
                this.RaisePropertyChanged("DataCheckOut");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public int Finalizacao {
            get {
                return this.finalizacaoField;
            }
            set {
                this.finalizacaoField = value;
                this.RaisePropertyChanged("Finalizacao");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public long CodigoCliente {
            get {
                return this.codigoClienteField;
            }
            set {
                this.codigoClienteField = value;
                this.RaisePropertyChanged("CodigoCliente");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string NomeCliente {
            get {
                return this.nomeClienteField;
            }
            set {
                this.nomeClienteField = value;
                this.RaisePropertyChanged("NomeCliente");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public long CodigoChecklist {
            get {
                return this.codigoChecklistField;
            }
            set {
                this.codigoChecklistField = value;
                this.RaisePropertyChanged("CodigoChecklist");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public bool Visualizada {
            get {
                return this.visualizadaField;
            }
            set {
                this.visualizadaField = value;
                this.RaisePropertyChanged("Visualizada");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public System.DateTime DataVisualizacao {
            get {
                return this.dataVisualizacaoField;
            }
            set {
                this.dataVisualizacaoField = value;
                this.RaisePropertyChanged("DataVisualizacao");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public string Relato {
            get {
                return this.relatoField;
            }
            set {
                this.relatoField = value;
                this.RaisePropertyChanged("Relato");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        public string Assinatura64 {
            get {
                return this.assinatura64Field;
            }
            set {
                this.assinatura64Field = value;
                this.RaisePropertyChanged("Assinatura64");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public string NomeAssinatura {
            get {
                return this.nomeAssinaturaField;
            }
            set {
                this.nomeAssinaturaField = value;
                this.RaisePropertyChanged("NomeAssinatura");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public string DocAssinatura {
            get {
                return this.docAssinaturaField;
            }
            set {
                this.docAssinaturaField = value;
                this.RaisePropertyChanged("DocAssinatura");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=25)]
        public RespostaApp[] RespostasChecklist {
            get {
                return this.respostasChecklistField;
            }
            set {
                this.respostasChecklistField = value;
                this.RaisePropertyChanged("RespostasChecklist");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=26)]
        public AnexoApp[] Anexos {
            get {
                return this.anexosField;
            }
            set {
                this.anexosField = value;
                this.RaisePropertyChanged("Anexos");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=27)]
        public double Quilometragem {
            get {
                return this.quilometragemField;
            }
            set {
                this.quilometragemField = value;
                this.RaisePropertyChanged("Quilometragem");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=28)]
        public bool CheckInManual {
            get {
                return this.checkInManualField;
            }
            set {
                this.checkInManualField = value;
                this.RaisePropertyChanged("CheckInManual");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public bool CheckOutManual {
            get {
                return this.checkOutManualField;
            }
            set {
                this.checkOutManualField = value;
                this.RaisePropertyChanged("CheckOutManual");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=30)]
        public bool KmAprovado {
            get {
                return this.kmAprovadoField;
            }
            set {
                this.kmAprovadoField = value;
                this.RaisePropertyChanged("KmAprovado");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=31)]
        public System.DateTime DataUltimoDeslocamento {
            get {
                return this.dataUltimoDeslocamentoField;
            }
            set {
                this.dataUltimoDeslocamentoField = value;
                this.RaisePropertyChanged("DataUltimoDeslocamento");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=32)]
        public System.DateTime DataCancelamentoUltimoDeslocamento {
            get {
                return this.dataCancelamentoUltimoDeslocamentoField;
            }
            set {
                this.dataCancelamentoUltimoDeslocamentoField = value;
                this.RaisePropertyChanged("DataCancelamentoUltimoDeslocamento");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=33)]
        public System.DateTime DataRecebimento {
            get {
                return this.dataRecebimentoField;
            }
            set {
                this.dataRecebimentoField = value;
                this.RaisePropertyChanged("DataRecebimento");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=34)]
        public AssTagTarefaApp[] Tags {
            get {
                return this.tagsField;
            }
            set {
                this.tagsField = value;
                this.RaisePropertyChanged("Tags");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=35)]
        public OrcamentoApp[] Orcamentos {
            get {
                return this.orcamentosField;
            }
            set {
                this.orcamentosField = value;
                this.RaisePropertyChanged("Orcamentos");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=36)]
        public EquipamentoApp[] Equipamentos {
            get {
                return this.equipamentosField;
            }
            set {
                this.equipamentosField = value;
                this.RaisePropertyChanged("Equipamentos");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=37)]
        public PauseTarefaApp[] Pausas {
            get {
                return this.pausasField;
            }
            set {
                this.pausasField = value;
                this.RaisePropertyChanged("Pausas");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=38)]
        public bool emPause {
            get {
                return this.emPauseField;
            }
            set {
                this.emPauseField = value;
                this.RaisePropertyChanged("emPause");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=39)]
        public System.DateTime TempoDuracao {
            get {
                return this.tempoDuracaoField;
            }
            set {
                this.tempoDuracaoField = value;
                this.RaisePropertyChanged("TempoDuracao");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=40)]
        public long CodigoTicket {
            get {
                return this.codigoTicketField;
            }
            set {
                this.codigoTicketField = value;
                this.RaisePropertyChanged("CodigoTicket");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=41)]
        public bool EmDeslocamento {
            get {
                return this.emDeslocamentoField;
            }
            set {
                this.emDeslocamentoField = value;
                this.RaisePropertyChanged("EmDeslocamento");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=42)]
        public int QuantidadePendencias {
            get {
                return this.quantidadePendenciasField;
            }
            set {
                this.quantidadePendenciasField = value;
                this.RaisePropertyChanged("QuantidadePendencias");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=43)]
        public bool UsarAnexosTicket {
            get {
                return this.usarAnexosTicketField;
            }
            set {
                this.usarAnexosTicketField = value;
                this.RaisePropertyChanged("UsarAnexosTicket");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=44)]
        public ClassificacaoPeriodicicidade ClassificacaoPeriodicidade {
            get {
                return this.classificacaoPeriodicidadeField;
            }
            set {
                this.classificacaoPeriodicidadeField = value;
                this.RaisePropertyChanged("ClassificacaoPeriodicidade");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=45)]
        public string Guid {
            get {
                return this.guidField;
            }
            set {
                this.guidField = value;
                this.RaisePropertyChanged("Guid");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=46)]
        public string ChaveAcesso {
            get {
                return this.chaveAcessoField;
            }
            set {
                this.chaveAcessoField = value;
                this.RaisePropertyChanged("ChaveAcesso");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=47)]
        public TarefaProdutosApp[] TarefaProdutos {
            get {
                return this.tarefaProdutosField;
            }
            set {
                this.tarefaProdutosField = value;
                this.RaisePropertyChanged("TarefaProdutos");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=48)]
        public TarefaServicosApp[] TarefaServicos {
            get {
                return this.tarefaServicosField;
            }
            set {
                this.tarefaServicosField = value;
                this.RaisePropertyChanged("TarefaServicos");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=49)]
        public TarefaCustosAdicionaisApp[] TarefaCustosAdicionais {
            get {
                return this.tarefaCustosAdicionaisField;
            }
            set {
                this.tarefaCustosAdicionaisField = value;
                this.RaisePropertyChanged("TarefaCustosAdicionais");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=50)]
        public int TipoDesconto {
            get {
                return this.tipoDescontoField;
            }
            set {
                this.tipoDescontoField = value;
                this.RaisePropertyChanged("TipoDesconto");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=51)]
        public decimal Desconto {
            get {
                return this.descontoField;
            }
            set {
                this.descontoField = value;
                this.RaisePropertyChanged("Desconto");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=52)]
        public FaturaApp[] Faturas {
            get {
                return this.faturasField;
            }
            set {
                this.faturasField = value;
                this.RaisePropertyChanged("Faturas");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=53)]
        public string CodigoExterno {
            get {
                return this.codigoExternoField;
            }
            set {
                this.codigoExternoField = value;
                this.RaisePropertyChanged("CodigoExterno");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=54)]
        public string TelefoneCliente {
            get {
                return this.telefoneClienteField;
            }
            set {
                this.telefoneClienteField = value;
                this.RaisePropertyChanged("TelefoneCliente");
            }
        }

        [System.Xml.Serialization.XmlElement(Order = 55)]
        public System.Guid CategoriaFinanceira
        {
            get
            {
                return this.CategoriaFinanceiraIdField;
            }
            set
            {
                this.CategoriaFinanceiraIdField = value;
                this.RaisePropertyChanged("CategoriaFinanceira");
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
