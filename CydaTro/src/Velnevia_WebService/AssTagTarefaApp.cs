namespace CydaTro.Velnevia_WebService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4161.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class AssTagTarefaApp : object, System.ComponentModel.INotifyPropertyChanged {
        
        private long codigoTagField;
        
        private long codigoTarefaField;
        
        private long codigoUserField;
        
        private System.DateTime dataField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public long CodigoTag {
            get {
                return this.codigoTagField;
            }
            set {
                this.codigoTagField = value;
                this.RaisePropertyChanged("CodigoTag");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public long CodigoTarefa {
            get {
                return this.codigoTarefaField;
            }
            set {
                this.codigoTarefaField = value;
                this.RaisePropertyChanged("CodigoTarefa");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public long CodigoUser {
            get {
                return this.codigoUserField;
            }
            set {
                this.codigoUserField = value;
                this.RaisePropertyChanged("CodigoUser");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public System.DateTime Data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
                this.RaisePropertyChanged("Data");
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
