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
    public class ContatoClienteApp : INotifyPropertyChanged
    {
        private long codigoAbsolutoField;

        private System.Guid idField;

        private long codigoClienteField;

        private long codigoAdminField;

        private string nomeField;

        private string emailField;

        private string telefoneField;

        private string cargoField;

        [XmlElement(Order = 0)]
        public long CodigoAbsoluto
        {
            get
            {
                return codigoAbsolutoField;
            }
            set
            {
                codigoAbsolutoField = value;
                RaisePropertyChanged("CodigoAbsoluto");
            }
        }

        [XmlElement(Order = 1)]
        public System.Guid Id
        {
            get
            {
                return idField;
            }
            set
            {
                idField = value;
                RaisePropertyChanged("Id");
            }
        }

        [XmlElement(Order = 2)]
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

        [XmlElement(Order = 3)]
        public long CodigoAdmin
        {
            get
            {
                return codigoAdminField;
            }
            set
            {
                codigoAdminField = value;
                RaisePropertyChanged("CodigoAdmin");
            }
        }

        [XmlElement(Order = 4)]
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

        [XmlElement(Order = 5)]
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

        [XmlElement(Order = 6)]
        public string Telefone
        {
            get
            {
                return telefoneField;
            }
            set
            {
                telefoneField = value;
                RaisePropertyChanged("Telefone");
            }
        }

        [XmlElement(Order = 7)]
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
