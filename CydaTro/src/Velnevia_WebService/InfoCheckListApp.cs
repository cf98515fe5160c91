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
    public class InfoCheckListApp : INotifyPropertyChanged
    {
        private long codigoField;

        private string descricaoField;

        private string cabecalhoField;

        private string rodapeField;

        private PerguntaChecklist[] perguntasField;

        private bool vinculadoEquipamentoField;

        private bool equipamentoObrigatorioField;

        private bool ehPmocField;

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
        public string Cabecalho
        {
            get
            {
                return cabecalhoField;
            }
            set
            {
                cabecalhoField = value;
                RaisePropertyChanged("Cabecalho");
            }
        }

        [XmlElement(Order = 3)]
        public string Rodape
        {
            get
            {
                return rodapeField;
            }
            set
            {
                rodapeField = value;
                RaisePropertyChanged("Rodape");
            }
        }

        [XmlArray(Order = 4)]
        public PerguntaChecklist[] Perguntas
        {
            get
            {
                return perguntasField;
            }
            set
            {
                perguntasField = value;
                RaisePropertyChanged("Perguntas");
            }
        }

        [XmlElement(Order = 5)]
        public bool VinculadoEquipamento
        {
            get
            {
                return vinculadoEquipamentoField;
            }
            set
            {
                vinculadoEquipamentoField = value;
                RaisePropertyChanged("VinculadoEquipamento");
            }
        }

        [XmlElement(Order = 6)]
        public bool EquipamentoObrigatorio
        {
            get
            {
                return equipamentoObrigatorioField;
            }
            set
            {
                equipamentoObrigatorioField = value;
                RaisePropertyChanged("EquipamentoObrigatorio");
            }
        }

        [XmlElement(Order = 7)]
        public bool EhPmoc
        {
            get
            {
                return ehPmocField;
            }
            set
            {
                ehPmocField = value;
                RaisePropertyChanged("EhPmoc");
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
