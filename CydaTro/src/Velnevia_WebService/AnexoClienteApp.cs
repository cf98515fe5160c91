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
    public class AnexoClienteApp : INotifyPropertyChanged
    {
        private long codigoField;

        private long codigoClienteField;

        private string descricaoField;

        private long codigoDonoField;

        private string nomeField;

        private string urlField;

        private string extensaoField;

        private System.DateTime dataField;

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
        public string Descricao
        {
            get
            {
                return descricaoField;
            }
            set
            {
                descricaoField = value;
                RaisePropertyChanged("Descricao");
            }
        }

        [XmlElement(Order = 3)]
        public long CodigoDono
        {
            get
            {
                return codigoDonoField;
            }
            set
            {
                codigoDonoField = value;
                RaisePropertyChanged("CodigoDono");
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
        public string Url
        {
            get
            {
                return urlField;
            }
            set
            {
                urlField = value;
                RaisePropertyChanged("Url");
            }
        }

        [XmlElement(Order = 6)]
        public string Extensao
        {
            get
            {
                return extensaoField;
            }
            set
            {
                extensaoField = value;
                RaisePropertyChanged("Extensao");
            }
        }

        [XmlElement(Order = 7)]
        public System.DateTime Data
        {
            get
            {
                return dataField;
            }
            set
            {
                dataField = value;
                RaisePropertyChanged("Data");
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
