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
    public class RetornosDeConsultaDeResilienciaDeAnexo : INotifyPropertyChanged
    {
        private int intervaloDaProximaConsultaEmSegundosField;

        private int faixaDeHorasLimiteDeHorasParaListagemDeTarefasField;

        private RetornoDeConsultaDeResilienciaDeAnexo[] retornosField;

        [XmlElement(Order = 0)]
        public int IntervaloDaProximaConsultaEmSegundos
        {
            get
            {
                return intervaloDaProximaConsultaEmSegundosField;
            }
            set
            {
                intervaloDaProximaConsultaEmSegundosField = value;
                RaisePropertyChanged("IntervaloDaProximaConsultaEmSegundos");
            }
        }

        [XmlElement(Order = 1)]
        public int FaixaDeHorasLimiteDeHorasParaListagemDeTarefas
        {
            get
            {
                return faixaDeHorasLimiteDeHorasParaListagemDeTarefasField;
            }
            set
            {
                faixaDeHorasLimiteDeHorasParaListagemDeTarefasField = value;
                RaisePropertyChanged("FaixaDeHorasLimiteDeHorasParaListagemDeTarefas");
            }
        }

        [XmlArray(Order = 2)]
        public RetornoDeConsultaDeResilienciaDeAnexo[] Retornos
        {
            get
            {
                return retornosField;
            }
            set
            {
                retornosField = value;
                RaisePropertyChanged("Retornos");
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
