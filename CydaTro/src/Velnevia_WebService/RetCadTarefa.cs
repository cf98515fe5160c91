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
    public class RetCadTarefa : INotifyPropertyChanged
    {
        private long codigoTarefaField;

        private long codigoClienteField;

        private string enderecoField;

        private string guidField;

        private string chaveAcessoField;

        private bool clienteExisteField;

        private bool checkListExisteField;

        private long codigoAlteracaoClienteField;

        private long codigoAlteracaoTarefaField;

        [XmlElement(Order = 0)]
        public long CodigoTarefa
        {
            get
            {
                return codigoTarefaField;
            }
            set
            {
                codigoTarefaField = value;
                RaisePropertyChanged("CodigoTarefa");
            }
        }

        [XmlElement(Order = 1)]
        public long CodigoCliente
        {
            get
            {
                return codigoClienteField;
            }
            set
            {
                codigoClienteField = value;
                RaisePropertyChanged("CodigoCliente");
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
        public string Guid
        {
            get
            {
                return guidField;
            }
            set
            {
                guidField = value;
                RaisePropertyChanged("Guid");
            }
        }

        [XmlElement(Order = 4)]
        public string ChaveAcesso
        {
            get
            {
                return chaveAcessoField;
            }
            set
            {
                chaveAcessoField = value;
                RaisePropertyChanged("ChaveAcesso");
            }
        }

        [XmlElement(Order = 5)]
        public bool ClienteExiste
        {
            get
            {
                return clienteExisteField;
            }
            set
            {
                clienteExisteField = value;
                RaisePropertyChanged("ClienteExiste");
            }
        }

        [XmlElement(Order = 6)]
        public bool CheckListExiste
        {
            get
            {
                return checkListExisteField;
            }
            set
            {
                checkListExisteField = value;
                RaisePropertyChanged("CheckListExiste");
            }
        }

        [XmlElement(Order = 7)]
        public long CodigoAlteracaoCliente
        {
            get
            {
                return codigoAlteracaoClienteField;
            }
            set
            {
                codigoAlteracaoClienteField = value;
                RaisePropertyChanged("CodigoAlteracaoCliente");
            }
        }

        [XmlElement(Order = 8)]
        public long CodigoAlteracaoTarefa
        {
            get
            {
                return codigoAlteracaoTarefaField;
            }
            set
            {
                codigoAlteracaoTarefaField = value;
                RaisePropertyChanged("CodigoAlteracaoTarefa");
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
