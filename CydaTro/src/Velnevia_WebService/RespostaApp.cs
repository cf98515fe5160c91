namespace CydaTro.Velnevia_WebService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4161.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class RespostaApp : object, System.ComponentModel.INotifyPropertyChanged {
        
        private long codigoTarefaField;
        
        private long codigoChecklistField;
        
        private long codigoPerguntaField;
        
        private long codigoRespostaField;
        
        private string respostaField;
        
        private System.DateTime dataField;
        
        private string itemIDField;
        
        private string observacaoField;
        
        private long codigoEquipamentoField;
        
        private int rotacaoField;
        
        private bool excluidaField;
        
        private bool foiEditadaField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public long CodigoTarefa {
            get {
                return this.codigoTarefaField;
            }
            set {
                this.codigoTarefaField = value;
                this.RaisePropertyChanged("CodigoTarefa");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public long CodigoChecklist {
            get {
                return this.codigoChecklistField;
            }
            set {
                this.codigoChecklistField = value;
                this.RaisePropertyChanged("CodigoChecklist");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public long CodigoPergunta {
            get {
                return this.codigoPerguntaField;
            }
            set {
                this.codigoPerguntaField = value;
                this.RaisePropertyChanged("CodigoPergunta");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public long CodigoResposta {
            get {
                return this.codigoRespostaField;
            }
            set {
                this.codigoRespostaField = value;
                this.RaisePropertyChanged("CodigoResposta");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string Resposta {
            get {
                return this.respostaField;
            }
            set {
                this.respostaField = value;
                this.RaisePropertyChanged("Resposta");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public System.DateTime Data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
                this.RaisePropertyChanged("Data");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string ItemID {
            get {
                return this.itemIDField;
            }
            set {
                this.itemIDField = value;
                this.RaisePropertyChanged("ItemID");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string Observacao {
            get {
                return this.observacaoField;
            }
            set {
                this.observacaoField = value;
                this.RaisePropertyChanged("Observacao");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public long CodigoEquipamento {
            get {
                return this.codigoEquipamentoField;
            }
            set {
                this.codigoEquipamentoField = value;
                this.RaisePropertyChanged("CodigoEquipamento");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public int Rotacao {
            get {
                return this.rotacaoField;
            }
            set {
                this.rotacaoField = value;
                this.RaisePropertyChanged("Rotacao");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public bool Excluida {
            get {
                return this.excluidaField;
            }
            set {
                this.excluidaField = value;
                this.RaisePropertyChanged("Excluida");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public bool FoiEditada {
            get {
                return this.foiEditadaField;
            }
            set {
                this.foiEditadaField = value;
                this.RaisePropertyChanged("FoiEditada");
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
