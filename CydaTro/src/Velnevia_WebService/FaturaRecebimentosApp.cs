    namespace CydaTro.Velnevia_WebService
    {
        using System.Xml.Serialization;


        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4161.0")]
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
        public class FaturaRecebimentosApp : object, System.ComponentModel.INotifyPropertyChanged {
    
            private System.Guid idField;

            private System.Guid formaPagamentoIdField;

            private int numeroParcelaField;

            private int statusPagamentoField;

            private System.DateTime dataVencimentoField;

            private System.DateTime dataRecebimentoField;

            private decimal valorPagamentoField;

            private decimal valorPagamentoRecebidoField;

            private string observacaoPagamentoField;

            private bool recebidoField;

            private System.Guid faturaIdField;

            private decimal acrescimoField;

            private decimal descontoField;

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
            public System.Guid FormaPagamentoId {
                get {
                    return this.formaPagamentoIdField;
                }
                set {
                    this.formaPagamentoIdField = value;
                    this.RaisePropertyChanged("FormaPagamentoId");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=2)]
            public int NumeroParcela {
                get {
                    return this.numeroParcelaField;
                }
                set {
                    this.numeroParcelaField = value;
                    this.RaisePropertyChanged("NumeroParcela");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=3)]
            public int StatusPagamento {
                get {
                    return this.statusPagamentoField;
                }
                set {
                    this.statusPagamentoField = value;
                    this.RaisePropertyChanged("StatusPagamento");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=4)]
            public System.DateTime DataVencimento {
                get {
                    return this.dataVencimentoField;
                }
                set {
                    this.dataVencimentoField = value;
                    this.RaisePropertyChanged("DataVencimento");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=5)]
            public System.DateTime DataRecebimento {
                get {
                    return this.dataRecebimentoField;
                }
                set {
                    this.dataRecebimentoField = value;
                    this.RaisePropertyChanged("DataRecebimento");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=6)]
            public decimal ValorPagamento {
                get {
                    return this.valorPagamentoField;
                }
                set {
                    this.valorPagamentoField = value;
                    this.RaisePropertyChanged("ValorPagamento");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=7)]
            public decimal ValorPagamentoRecebido {
                get {
                    return this.valorPagamentoRecebidoField;
                }
                set {
                    this.valorPagamentoRecebidoField = value;
                    this.RaisePropertyChanged("ValorPagamentoRecebido");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=8)]
            public string ObservacaoPagamento {
                get {
                    return this.observacaoPagamentoField;
                }
                set {
                    this.observacaoPagamentoField = value;
                    this.RaisePropertyChanged("ObservacaoPagamento");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=9)]
            public bool Recebido {
                get {
                    return this.recebidoField;
                }
                set {
                    this.recebidoField = value;
                    this.RaisePropertyChanged("Recebido");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=10)]
            public System.Guid FaturaId {
                get {
                    return this.faturaIdField;
                }
                set {
                    this.faturaIdField = value;
                    this.RaisePropertyChanged("FaturaId");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=11)]
            public decimal Acrescimo {
                get {
                    return this.acrescimoField;
                }
                set {
                    this.acrescimoField = value;
                    this.RaisePropertyChanged("Acrescimo");
                }
            }
    
            [System.Xml.Serialization.XmlElementAttribute(Order=12)]
            public decimal Desconto {
                get {
                    return this.descontoField;
                }
                set {
                    this.descontoField = value;
                    this.RaisePropertyChanged("Desconto");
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
