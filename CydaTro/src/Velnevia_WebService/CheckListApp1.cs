using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using CydaTro.Velnevia_WebService;
namespace CydaTro.Velnevia_WebService
{
    [GeneratedCode("System.Xml", "4.8.4161.0")]
    [DebuggerStepThrough]
    [XmlType(TypeName = "CheckListApp", Namespace = "http://tempuri.org/")]
    public class CheckListApp1 : INotifyPropertyChanged
    {
        private PerguntaApp1[] todasPerguntasField;

        private InfoCheckListApp[] todosCheckListsField;

        private ItemRespostaApp[] itensRespostaField;

        [XmlArray(Order = 0)]
        public PerguntaApp1[] TodasPerguntas
        {
            get
            {
                return todasPerguntasField;
            }
            set
            {
                todasPerguntasField = value;
                RaisePropertyChanged("TodasPerguntas");
            }
        }

        [XmlArray(Order = 1)]
        public InfoCheckListApp[] TodosCheckLists
        {
            get
            {
                return todosCheckListsField;
            }
            set
            {
                todosCheckListsField = value;
                RaisePropertyChanged("TodosCheckLists");
            }
        }

        [XmlArray(Order = 2)]
        public ItemRespostaApp[] ItensResposta
        {
            get
            {
                return itensRespostaField;
            }
            set
            {
                itensRespostaField = value;
                RaisePropertyChanged("ItensResposta");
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
