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
    public class RetCadAnexoTarefa : INotifyPropertyChanged
    {
        private long codigoAnexoField;

        private bool operacoOkField;

        private bool tarefaExisteField;

        private string urlField;

        [XmlElement(Order = 0)]
        public long CodigoAnexo
        {
            get
            {
                return codigoAnexoField;
            }
            set
            {
                codigoAnexoField = value;
                RaisePropertyChanged("CodigoAnexo");
            }
        }

        [XmlElement(Order = 1)]
        public bool OperacoOk
        {
            get
            {
                return operacoOkField;
            }
            set
            {
                operacoOkField = value;
                RaisePropertyChanged("OperacoOk");
            }
        }

        [XmlElement(Order = 2)]
        public bool TarefaExiste
        {
            get
            {
                return tarefaExisteField;
            }
            set
            {
                tarefaExisteField = value;
                RaisePropertyChanged("TarefaExiste");
            }
        }

        [XmlElement(Order = 3)]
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
