using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using CydaTro.Velnevia_WebService;
namespace CydaTro.Velnevia_WebService
{
    [GeneratedCode("System.Xml", "4.8.4161.0")]
    [DebuggerStepThrough]
    [XmlType(TypeName = "ItemRespostaApp", Namespace = "http://tempuri.org/")]
    public class ItemRespostaApp : INotifyPropertyChanged
    {
        private int codigoField;

        private long codigoPerguntaField;

        private string descricaoField;

        private int ordemField;

        [XmlElement(Order = 0)]
        public int Codigo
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
        public long CodigoPergunta
        {
            get
            {
                return codigoPerguntaField;
            }
            set
            {
                codigoPerguntaField = value;
                RaisePropertyChanged("CodigoPergunta");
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
        public int Ordem
        {
            get
            {
                return ordemField;
            }
            set
            {
                ordemField = value;
                RaisePropertyChanged("Ordem");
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
