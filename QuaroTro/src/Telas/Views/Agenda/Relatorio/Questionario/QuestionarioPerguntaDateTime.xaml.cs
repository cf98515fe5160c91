/*
 * Shows a date or time question with one picker field and reports the picked value back.
 * TipoResposta 5 means date; any other value configures the field for time, though a stored answer
 * is only displayed for 5 or 8. Picks are converted to text and passed with the question code to
 * the caller's callback.
 */
using QuaroTro.Recursos;
using QuaroTro.Telas.Componentes.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda.Relatorio.Questionario
{
    public partial class QuestionarioPerguntaDateTime : ContentView
    {
        private CydaTro.Objetos.Pergunta Pergunta { get; set; }
        private Action<long, string, bool> ActionResposta { get; set; }
        public QuestionarioPerguntaDateTime (CydaTro.Objetos.Pergunta pergunta,int TipoResposta, bool PodeEditar, Action<long, string, bool> ActResposta, string resposta="")
        {
            InitializeComponent();
            Pergunta = pergunta;
            ActionResposta = ActResposta;
            lblDescPergunta.Text = pergunta.DescricaoFormatada;
            lblSubDescPergunta.Text = pergunta.SubDescricao;
            lblSubDescPergunta.IsVisible = !string.IsNullOrWhiteSpace(pergunta.SubDescricao);
            MostraResposta(resposta, TipoResposta);
            txtResposta.IsEnabled = PodeEditar;

            txtResposta.TipoCampo = TipoResposta == 5 ? VelneviaEntryData.EnumTipoCampo.Data : VelneviaEntryData.EnumTipoCampo.Hora;
        }

        void MostraResposta(string resposta, int TipoResposta)
        {
            if (!string.IsNullOrEmpty(resposta))
            {
                if (TipoResposta == 5)//data
                {
                    var dataConvertida = UtilData.ObtenhaData(resposta);
                    txtResposta.Text = UtilString.FormataData(dataConvertida);
                }
                else if (TipoResposta == 8)//tempo
                {
                    // Expects text Convert.ToDateTime can parse under the current culture,
                    // otherwise FormatException; only hours and minutes are shown.
                    var tempoConvertido = Convert.ToDateTime(resposta);
                    txtResposta.Text = tempoConvertido.ToString("HH:mm");
                }
            }                             
        }

        private void txtResposta_OnDataSelecionada(object sender, OldNewChangedEventArgs e)
        {
            // A null NewObject means the date was cleared.
            TrateDataEscolhida((DateTime?)e.NewObject);
        }

        private void txtResposta_OnTempoSelecionado(object sender, OldNewChangedEventArgs e)
        {
            TrateHoraEscolhida((TimeSpan?)e.NewObject);
        }

        void TrateDataEscolhida(DateTime? Data)
        {
            // Sent as eight digits, year then month then day, with no separators; a cleared pick
            // sends an empty string.
            var sData = Data.HasValue ? Data.Value.ToString("yyyyMMdd") : "";
            ActionResposta?.Invoke(Pergunta.Codigo, sData, false);
        }
        void TrateHoraEscolhida(TimeSpan? Hora)
        {
            var sData = "";
            if (Hora.HasValue)
                sData = UtilData.DateToDateApi(new DateTime(UtilData.Now().Year, UtilData.Now().Month, UtilData.Now().Day, Hora.Value.Hours, Hora.Value.Minutes,0));

            ActionResposta?.Invoke(Pergunta.Codigo, sData, false);
        }
    }
}
