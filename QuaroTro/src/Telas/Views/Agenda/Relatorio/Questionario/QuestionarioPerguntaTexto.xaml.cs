/*
 * Shows a free-text question whose answer can be typed or dictated. The text is reported through
 * the constructor's callback each time the editor loses focus and after each non-empty dictation.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CydaTro.Objetos;
using QuaroTro.Telas.Componentes.Forms;
using Microsoft.AppCenter.Analytics;
using QuaroTro.Util;

namespace QuaroTro.Telas.Views.Agenda.Relatorio.Questionario
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionarioPerguntaTexto : Grid
    {
        #region Prop

        /// <summary>
        /// Reads and writes the editor's text directly, so typed and dictated answers share one
        /// value.
        /// </summary>
        public String Resposta { get => txtResposta.Text; set => txtResposta.Text = value; }

        Pergunta Pergunta { get; set; }
        Action<long, String, bool> ActionResposta { get; set; }

        #endregion Prop

        public QuestionarioPerguntaTexto(Pergunta pergunta, bool PodeEditar, Action<long, String, bool> ActResposta, string resposta = "")
        {
            InitializeComponent();

            Pergunta = pergunta;
            ActionResposta = ActResposta;

            lblDescPergunta.Text = pergunta.DescricaoFormatada;
            lblSubDescPergunta.Text = pergunta.SubDescricao;
            lblSubDescPergunta.IsVisible = !string.IsNullOrWhiteSpace(pergunta.SubDescricao);

            Resposta = resposta;
            txtResposta.IsEnabled = PodeEditar;
        }

        #region Actions


        void Gesture_Tapped(object sender, EventArgs e)
        {
            RespondaFalando();
        }

        async void RespondaFalando()
        {
            var resposta = await AmbienteForms.Instancia.FalaToText(1000, "Responda", Resposta);
            // An empty or null recognition result leaves the current text untouched and reports
            // nothing.
            if (!string.IsNullOrEmpty(resposta))
            {
                UtilTrace.Instancia.TraceAcao("Reconhecimento de voz/Resposta de questionário");
                Resposta = resposta;
                ActionResposta?.Invoke(Pergunta.Codigo, Resposta, false);
            }
        }

        private void VelneviaEditor_Unfocused(object sender, FocusEventArgs e)
        {
            // Reported on every loss of focus, even when the text did not change.
            ActionResposta?.Invoke(Pergunta.Codigo, Resposta, false);
        }

        #endregion
    }
}
