/*
 * Provides a question-answering view: the question text, answer, answer type and option list are
 * bindable properties, while the size, index, identifiers and flags are plain properties set from
 * code. The static constructor registers the four bindable properties once and wires them all to
 * the same change callback. IsValid returns true on both paths and refreshes the local repository
 * only when ObrigatorioObj is set.
 */
using QuaroTro.Telas.Entidade.QuestionarioEntidade;
using QuaroTro.Telas.Repositorio;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda.Relatorio.Questionario
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaRelatorioResponderQuestionarioView : ContentView
    {
        public string Pergunta { get => (string)GetValue(PerguntaProperty); set => SetValue(PerguntaProperty, value); }
        public string Resposta { get => (string)GetValue(RespostaProperty); set => SetValue(RespostaProperty, value); }
        public string TipoResposta { get => (string)GetValue(TipoRespostaProperty); set => SetValue(TipoRespostaProperty, value); }
        /// <summary>
        /// These plain CLR properties can be assigned, but they cannot be binding targets because
        /// they have no BindableProperty behind them.
        /// </summary>
        public bool KeepNull { get; set; }
        public int Tamanho { get; set; }
        public string Required { get; set; }
        /// <summary>
        /// The value is cast to object so that the SetValue call is bound at compile time instead
        /// of being dispatched dynamically.
        /// </summary>
        public dynamic Opcoes { get => GetValue(OpcoesProperty); set => SetValue(OpcoesProperty, (object)value); }
        public int Indice { get; set; }
        public string ValorCampo { get; set; }
        public string IdResposta { get; set; }
        public string IdQuestionario { get; set; }
        public bool RespostaCompleta { get; set; } = false;
        public string Prefixo { get; set; }
        public bool RequerAutenticacao { get; set; }
        public bool RequerJustificativa { get; set; }

        /// <summary>
        /// This runs once, before the first instance exists, so every BindableProperty is
        /// registered before InitializeComponent applies any XAML bindings.
        /// </summary>
        static TarefaRelatorioResponderQuestionarioView()
        {
            PerguntaProperty = BindableProperty.Create(
                propertyName: nameof(Pergunta),
                returnType: typeof(string),
                declaringType: typeof(TarefaRelatorioResponderQuestionarioView),
                defaultValue: null,
                propertyChanged: OnValuePropertyChanged);

            // TwoWay pushes answers edited in the view back to the bound source, and with no
            // defaultValue given it starts as null.
            RespostaProperty = BindableProperty.Create(
                propertyName: nameof(Resposta),
                returnType: typeof(string),
                declaringType: typeof(TarefaRelatorioResponderQuestionarioView),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnValuePropertyChanged);

            TipoRespostaProperty = BindableProperty.Create(
                propertyName: nameof(TipoResposta),
                returnType: typeof(string),
                declaringType: typeof(TarefaRelatorioResponderQuestionarioView),
                defaultValue: null,
                propertyChanged: OnValuePropertyChanged);

            OpcoesProperty = BindableProperty.Create(
                propertyName: nameof(Opcoes),
                returnType: typeof(object),
                declaringType: typeof(TarefaRelatorioResponderQuestionarioView),
                defaultValue: null,
                propertyChanged: OnValuePropertyChanged);
        }

        public TarefaRelatorioResponderQuestionarioView()
        {
            InitializeComponent();
        }

        public bool IsValid()
        {
            if (ObrigatorioObj == null)
                return true;

            RepositorioLocal.AtualizarBancoLocal();
            return true;
        }

    }
}
