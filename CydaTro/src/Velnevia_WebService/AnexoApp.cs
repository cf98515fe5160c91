namespace CydaTro.Velnevia_WebService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4161.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class AnexoApp : object, System.ComponentModel.INotifyPropertyChanged {
        
        private long codigoAnexoField;
        
        private int rotacaoField;
        
        private System.DateTime dataAnexoField;
        
        private string urlField;
        
        private string descricaoField;
        
        private int tipoAnexoField;
        
        private long codigoDonoField;
        
        private string extensaoField;
        
        private string nomeArquivoField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public long CodigoAnexo {
            get {
                return this.codigoAnexoField;
            }
            set {
                this.codigoAnexoField = value;
                this.RaisePropertyChanged("CodigoAnexo");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int Rotacao {
            get {
                return this.rotacaoField;
            }
            set {
                this.rotacaoField = value;
                this.RaisePropertyChanged("Rotacao");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public System.DateTime DataAnexo {
            get {
                return this.dataAnexoField;
            }
            set {
                this.dataAnexoField = value;
                this.RaisePropertyChanged("DataAnexo");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string Url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
                this.RaisePropertyChanged("Url");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string Descricao {
            get {
                return this.descricaoField;
            }
            set {
                this.descricaoField = value;
                this.RaisePropertyChanged("Descricao");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int TipoAnexo {
            get {
                return this.tipoAnexoField;
            }
            set {
                this.tipoAnexoField = value;
                this.RaisePropertyChanged("TipoAnexo");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public long CodigoDono {
            get {
                return this.codigoDonoField;
            }
            set {
                this.codigoDonoField = value;
                this.RaisePropertyChanged("CodigoDono");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string Extensao {
            get {
                return this.extensaoField;
            }
            set {
                this.extensaoField = value;
                this.RaisePropertyChanged("Extensao");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string NomeArquivo {
            get {
                return this.nomeArquivoField;
            }
            set {
                this.nomeArquivoField = value;
                this.RaisePropertyChanged("NomeArquivo");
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
