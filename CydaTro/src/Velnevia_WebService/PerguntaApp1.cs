using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using CydaTro.Velnevia_WebService;
namespace CydaTro.Velnevia_WebService
{
    [GeneratedCode("System.Xml", "4.8.4161.0")]
    [DebuggerStepThrough]
    [XmlType(TypeName = "PerguntaApp", Namespace = "http://tempuri.org/")]
    public class PerguntaApp1 : INotifyPropertyChanged
    {
        private long codigoField;

        private string descricaoField;

        private string subDescricaoField;

        private int tipoRespostaField;

        private int ordemField;

        private bool obrigatoriaField;

        private int periodicidadeField;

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

        [XmlElement(Order = 2)]
        public string SubDescricao
        {
            get
            {
                return subDescricaoField;
            }
            set
            {
                subDescricaoField = value;
                RaisePropertyChanged("SubDescricao");
            }
        }

        [XmlElement(Order = 3)]
        public int TipoResposta
        {
            get
            {
                return tipoRespostaField;
            }
            set
            {
                tipoRespostaField = value;
                RaisePropertyChanged("TipoResposta");
            }
        }

        [XmlElement(Order = 4)]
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

        [XmlElement(Order = 5)]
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

        [XmlElement(Order = 6)]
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
