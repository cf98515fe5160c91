    namespace CydaTro.Velnevia_WebService
    {
        using System.Xml.Serialization;


        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4161.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
        public class RetornoSalvaFatura : object, System.ComponentModel.INotifyPropertyChanged {
    
            private System.Guid idFormaPagamentoField;

            private System.Guid idField;

            private FaturaRecebimentosApp[] recebimentosField;

            private long codigoPublicoField;

            private string[] errosField;

            [System.Xml.Serialization.XmlElementAttribute(Order=0)]
            public System.Guid IdFormaPagamento {
                get {
                    return this.idFormaPagamentoField;
                }
                set {
                    this.idFormaPagamentoField = value;
                    this.RaisePropertyChanged("IdFormaPagamento");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=1)]
            public System.Guid Id {
                get {
                    return this.idField;
                }
                set {
                    this.idField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
    
            [System.Xml.Serialization.XmlArrayAttribute(Order=2)]
            public FaturaRecebimentosApp[] Recebimentos {
                get {
                    return this.recebimentosField;
                }
                set {
                    this.recebimentosField = value;
                    this.RaisePropertyChanged("Recebimentos");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=3)]
            public long CodigoPublico {
                get {
                    return this.codigoPublicoField;
                }
                set {
                    this.codigoPublicoField = value;
                    this.RaisePropertyChanged("CodigoPublico");
                }
            }
    
            [System.Xml.Serialization.XmlArrayAttribute(Order=4)]
            public string[] Erros {
                get {
                    return this.errosField;
                }
                set {
                    this.errosField = value;
                    this.RaisePropertyChanged("Erros");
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
