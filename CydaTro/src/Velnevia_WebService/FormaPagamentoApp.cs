    namespace CydaTro.Velnevia_WebService
    {
        using System.Xml.Serialization;


        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4161.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
        public class FormaPagamentoApp : object, System.ComponentModel.INotifyPropertyChanged {
    
            private System.Guid idField;

            private string descricaoField;

            private bool ativoField;

            private System.Guid modalidadePagamentoIdField;

            private int quantidadeMaxParcelasField;

            private bool padraoField;

            private bool removidoField;

            [System.Xml.Serialization.XmlElementAttribute(Order=0)]
            public System.Guid Id {
                get {
                    return this.idField;
                }
                set {
                    this.idField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=1)]
            public string Descricao {
                get {
                    return this.descricaoField;
                }
                set {
                    this.descricaoField = value;
                    this.RaisePropertyChanged("Descricao");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=2)]
            public bool Ativo {
                get {
                    return this.ativoField;
                }
                set {
                    this.ativoField = value;
                    this.RaisePropertyChanged("Ativo");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=3)]
            public System.Guid ModalidadePagamentoId {
                get {
                    return this.modalidadePagamentoIdField;
                }
                set {
                    this.modalidadePagamentoIdField = value;
                    this.RaisePropertyChanged("ModalidadePagamentoId");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=4)]
            public int QuantidadeMaxParcelas {
                get {
                    return this.quantidadeMaxParcelasField;
                }
                set {
                    this.quantidadeMaxParcelasField = value;
                    this.RaisePropertyChanged("QuantidadeMaxParcelas");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=5)]
            public bool Padrao {
                get {
                    return this.padraoField;
                }
                set {
                    this.padraoField = value;
                    this.RaisePropertyChanged("Padrao");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=6)]
            public bool Removido {
                get {
                    return this.removidoField;
                }
                set {
                    this.removidoField = value;
                    this.RaisePropertyChanged("Removido");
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
