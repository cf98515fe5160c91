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
    public class PerguntaChecklist : INotifyPropertyChanged
    {
        private long codigoChecklistField;

        private long codigoPerguntaField;

        private int ordemField;

        private bool obrigatoriaField;

        private int periodicidadeField;

        [XmlElement(Order = 0)]
        public long CodigoChecklist
        {
            get
            {
                return codigoChecklistField;
            }
            set
            {
                codigoChecklistField = value;
                RaisePropertyChanged("CodigoChecklist");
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

        [XmlElement(Order = 3)]
        public bool Obrigatoria
        {
            get
            {
                return obrigatoriaField;
            }
            set
            {
                obrigatoriaField = value;
                RaisePropertyChanged("Obrigatoria");
            }
        }

        [XmlElement(Order = 4)]
        public int Periodicidade
        {
            get
            {
                return periodicidadeField;
            }
            set
            {
                periodicidadeField = value;
                RaisePropertyChanged("Periodicidade");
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
