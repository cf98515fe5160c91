    namespace CydaTro.Velnevia_WebService
    {
        using System.Xml.Serialization;


        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4161.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
        public class RetornoEnvieFatura : object, System.ComponentModel.INotifyPropertyChanged {
    
            private System.Guid idFaturaField;

            private int statusFaturaField;

            private string[] errosField;

            [System.Xml.Serialization.XmlElementAttribute(Order=0)]
            public System.Guid IdFatura {
                get {
                    return this.idFaturaField;
                }
                set {
                    this.idFaturaField = value;
                    this.RaisePropertyChanged("IdFatura");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=1)]
            public int StatusFatura {
                get {
                    return this.statusFaturaField;
                }
                set {
                    this.statusFaturaField = value;
                    this.RaisePropertyChanged("StatusFatura");
                }
            }
    
            [System.Xml.Serialization.XmlArrayAttribute(Order=2)]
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
