using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using CydaTro.Velnevia_WebService;
namespace CydaTro.Velnevia_WebService
{
    [GeneratedCode("System.Xml", "4.8.4161.0")]
    [DebuggerStepThrough]
    [XmlType(Namespace = "http://tempuri.org/")]
    public class ClienteApp : INotifyPropertyChanged
    {
        private long codigoField;

        private string nomeField;

        private string enderecoField;

        private double latitudeField;

        private double longitudeField;

        private string contatoField;

        private string emailField;

        private bool meuClienteField;

        private string cPFouCNPJField;

        private long codigoSegmentoField;

        private string falarComField;

        private string cargoField;

        private string observacaoField;

        private string complementoField;

        private string grupoClienteField;

        private AnexoClienteApp[] anexosField;

        private OrcamentoApp[] orcamentosField;

        private ContatoClienteApp[] contatosClienteField;

        private string codigoExternoField;

        [XmlElement(Order = 0)]
        public long Codigo
        {
            get
            {
                return codigoField;
            }
            set
            {
                codigoField = value;
                RaisePropertyChanged("Codigo");
            }
        }

        [XmlElement(Order = 1)]
        public string Nome
        {
            get
            {
                return nomeField;
            }
            set
            {
                nomeField = value;
                RaisePropertyChanged("Nome");
            }
        }

        [XmlElement(Order = 2)]
        public string Endereco
        {
            get
            {
                return enderecoField;
            }
            set
            {
                enderecoField = value;
                RaisePropertyChanged("Endereco");
            }
        }

        [XmlElement(Order = 3)]
        public double Latitude
        {
            get
            {
                return latitudeField;
            }
            set
            {
                latitudeField = value;
                RaisePropertyChanged("Latitude");
            }
        }

        [XmlElement(Order = 4)]
        public double Longitude
        {
            get
            {
                return longitudeField;
            }
            set
            {
                longitudeField = value;
                RaisePropertyChanged("Longitude");
            }
        }

        [XmlElement(Order = 5)]
        public string Contato
        {
            get
            {
                return contatoField;
            }
            set
            {
                contatoField = value;
                RaisePropertyChanged("Contato");
            }
        }

        [XmlElement(Order = 6)]
        public string Email
        {
            get
            {
                return emailField;
            }
            set
            {
                emailField = value;
                RaisePropertyChanged("Email");
            }
        }

        [XmlElement(Order = 7)]
        public bool MeuCliente
        {
            get
            {
                return meuClienteField;
            }
            set
            {
                meuClienteField = value;
                RaisePropertyChanged("MeuCliente");
            }
        }

        [XmlElement(Order = 8)]
        public string CPFouCNPJ
        {
            get
            {
                return cPFouCNPJField;
            }
            set
            {
                cPFouCNPJField = value;
                RaisePropertyChanged("CPFouCNPJ");
            }
        }

        [XmlElement(Order = 9)]
        public long CodigoSegmento
        {
            get
            {
                return codigoSegmentoField;
            }
            set
            {
                codigoSegmentoField = value;
                RaisePropertyChanged("CodigoSegmento");
            }
        }

        [XmlElement(Order = 10)]
        public string FalarCom
        {
            get
            {
                return falarComField;
            }
            set
            {
                falarComField = value;
                RaisePropertyChanged("FalarCom");
            }
        }

        [XmlElement(Order = 11)]
        public string Cargo
        {
            get
            {
                return cargoField;
            }
            set
            {
                cargoField = value;
                RaisePropertyChanged("Cargo");
            }
        }

        [XmlElement(Order = 12)]
        public string Observacao
        {
            get
            {
                return observacaoField;
            }
            set
            {
                observacaoField = value;
                RaisePropertyChanged("Observacao");
            }
        }

        [XmlElement(Order = 13)]
        public string Complemento
        {
            get
            {
                return complementoField;
            }
            set
            {
                complementoField = value;
                RaisePropertyChanged("Complemento");
            }
        }

        [XmlElement(Order = 14)]
        public string GrupoCliente
        {
            get
            {
                return grupoClienteField;
            }
            set
            {
                grupoClienteField = value;
                RaisePropertyChanged("GrupoCliente");
            }
        }

        [XmlArray(Order = 15)]
        public AnexoClienteApp[] Anexos
        {
            get
            {
                return anexosField;
            }
            set
            {
                anexosField = value;
                RaisePropertyChanged("Anexos");
            }
        }

        [XmlArray(Order = 16)]
        public OrcamentoApp[] Orcamentos
        {
            get
            {
                return orcamentosField;
            }
            set
            {
                orcamentosField = value;
                RaisePropertyChanged("Orcamentos");
            }
        }

        [XmlArray(Order = 17)]
        public ContatoClienteApp[] ContatosCliente
        {
            get
            {
                return contatosClienteField;
            }
            set
            {
                contatosClienteField = value;
                RaisePropertyChanged("ContatosCliente");
            }
        }

        [XmlElement(Order = 18)]
        public string CodigoExterno
        {
            get
            {
                return codigoExternoField;
            }
            set
            {
                codigoExternoField = value;
                RaisePropertyChanged("CodigoExterno");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;

            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
