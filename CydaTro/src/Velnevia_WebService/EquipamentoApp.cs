namespace CydaTro.Velnevia_WebService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4161.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class EquipamentoApp : object, System.ComponentModel.INotifyPropertyChanged {
        
        private int codigoField;
        
        private int codigoEquipamentoPaiField;
        
        private int codigoClienteAssociadoField;
        
        private int codigoColaboradorAssociadoField;
        
        private string nomeField;
        
        private string descricaoField;
        
        private string identificadorField;
        
        private int categoriaField;
        
        private bool ativoField;
        
        private string urlImagemField;
        
        private string dataValidadeField;
        
        private EquipamentoEspecificacaoApp[] especificacoesField;
        
        private EquipamentoAnexoApp[] anexosField;
        
        private System.Nullable<System.DateTime> dataInicioGarantiaField;
        
        private System.Nullable<System.DateTime> dataFimGarantiaField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int Codigo {
            get {
                return this.codigoField;
            }
            set {
                this.codigoField = value;
                this.RaisePropertyChanged("Codigo");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int CodigoEquipamentoPai {
            get {
                return this.codigoEquipamentoPaiField;
            }
            set {
                this.codigoEquipamentoPaiField = value;
                this.RaisePropertyChanged("CodigoEquipamentoPai");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int CodigoClienteAssociado {
            get {
                return this.codigoClienteAssociadoField;
            }
            set {
                this.codigoClienteAssociadoField = value;
                this.RaisePropertyChanged("CodigoClienteAssociado");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int CodigoColaboradorAssociado {
            get {
                return this.codigoColaboradorAssociadoField;
            }
            set {
                this.codigoColaboradorAssociadoField = value;
                this.RaisePropertyChanged("CodigoColaboradorAssociado");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string Nome {
            get {
                return this.nomeField;
            }
            set {
                this.nomeField = value;
                this.RaisePropertyChanged("Nome");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string Descricao {
            get {
                return this.descricaoField;
            }
            set {
                this.descricaoField = value;
                this.RaisePropertyChanged("Descricao");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string Identificador {
            get {
                return this.identificadorField;
            }
            set {
                this.identificadorField = value;
                this.RaisePropertyChanged("Identificador");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int Categoria {
            get {
                return this.categoriaField;
            }
            set {
                this.categoriaField = value;
                this.RaisePropertyChanged("Categoria");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public bool Ativo {
            get {
                return this.ativoField;
            }
            set {
                this.ativoField = value;
                this.RaisePropertyChanged("Ativo");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string UrlImagem {
            get {
                return this.urlImagemField;
            }
            set {
                this.urlImagemField = value;
                this.RaisePropertyChanged("UrlImagem");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string DataValidade {
            get {
                return this.dataValidadeField;
            }
            set {
                this.dataValidadeField = value;
                this.RaisePropertyChanged("DataValidade");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=11)]
        public EquipamentoEspecificacaoApp[] Especificacoes {
            get {
                return this.especificacoesField;
            }
            set {
                this.especificacoesField = value;
                this.RaisePropertyChanged("Especificacoes");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=12)]
        public EquipamentoAnexoApp[] Anexos {
            get {
                return this.anexosField;
            }
            set {
                this.anexosField = value;
                this.RaisePropertyChanged("Anexos");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public System.Nullable<System.DateTime> DataInicioGarantia {
            get {
                return this.dataInicioGarantiaField;
            }
            set {
                this.dataInicioGarantiaField = value;
                this.RaisePropertyChanged("DataInicioGarantia");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public System.Nullable<System.DateTime> DataFimGarantia {
            get {
                return this.dataFimGarantiaField;
            }
            set {
                this.dataFimGarantiaField = value;
                this.RaisePropertyChanged("DataFimGarantia");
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
