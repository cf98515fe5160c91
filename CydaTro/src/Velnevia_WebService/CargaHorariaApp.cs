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
    public class CargaHorariaApp : INotifyPropertyChanged
    {
        private long codigoField;

        private System.DateTime inicioField;

        private System.DateTime fimField;

        private System.DateTime inicioIntervaloField;

        private System.DateTime fimIntervaloField;

        private int[] diasDaSemanaField;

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
        public System.DateTime Inicio
        {
            get
            {
                return inicioField;
            }
            set
            {
                inicioField = value;
                RaisePropertyChanged("Inicio");
            }
        }

        [XmlElement(Order = 2)]
        public System.DateTime Fim
        {
            get
            {
                return fimField;
            }
            set
            {
                fimField = value;
                RaisePropertyChanged("Fim");
            }
        }

        [XmlElement(Order = 3)]
        public System.DateTime InicioIntervalo
        {
            get
            {
                return inicioIntervaloField;
            }
            set
            {
                inicioIntervaloField = value;
                RaisePropertyChanged("InicioIntervalo");
            }
        }

        [XmlElement(Order = 4)]
        public System.DateTime FimIntervalo
        {
            get
            {
                return fimIntervaloField;
            }
            set
            {
                fimIntervaloField = value;
                RaisePropertyChanged("FimIntervalo");
            }
        }

        [XmlArray(Order = 5)]
        public int[] DiasDaSemana
        {
            get
            {
                return diasDaSemanaField;
            }
            set
            {
                diasDaSemanaField = value;
                RaisePropertyChanged("DiasDaSemana");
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
