/*
 * Renders a yes/no question as two tappable options whose state is shown by swapping circle
 * glyphs. A tap marks one option and reports "S" or "N" with the question code through the
 * caller's callback; the stored answer only sets the initial mark.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QuaroTro.Recursos;

namespace QuaroTro.Telas.Views.Agenda.Relatorio.Questionario
{
    public partial class QuestionarioPerguntaBool : ContentView
    {
        private Action<long, string, bool> ActionResposta { get; set; }
        private CydaTro.Objetos.Pergunta Pergunta { get; set; }
        public QuestionarioPerguntaBool (CydaTro.Objetos.Pergunta p, bool PodeEditar, Action<long, string, bool> act, string Resposta="")
        {
            InitializeComponent();
            Pergunta = p;
            ActionResposta = act;
            lblDescPergunta.Text = p.DescricaoFormatada;
            lblSubDescPergunta.Text = p.SubDescricao;
            lblSubDescPergunta.IsVisible = !string.IsNullOrWhiteSpace(p.SubDescricao);
            // Only a case-insensitive "s" marks yes; null, empty or any other text marks no. False
            // keeps this initial display from firing the callback.
            CheckResposta(string.Equals(Resposta?.ToLower(), "s"), false);

            @true.IsEnabled=PodeEditar;
            @false.IsEnabled=PodeEditar;

            ConfigureToqueSim();
            ConfigureToqueNao();
        }

        void ConfigureToqueSim()
        {
            var toque = new TapGestureRecognizer();
            toque.Tapped += Sim_Tapped;
            @true.GestureRecognizers.Add(toque);
        }

        void ConfigureToqueNao()
        {
            var toque = new TapGestureRecognizer();
            toque.Tapped += Nao_Tapped;
            @false.GestureRecognizers.Add(toque);
        }

        private void TrateSim() => CheckResposta(true);

        private void TrateNao() => CheckResposta(false);

        void CheckResposta(bool R, bool InvokeAcation = true)
        {
            // Both glyphs are reset first so exactly one option shows as selected.
            lblSim.Text = FontAwesome.FACircle;
            lblNao.Text = FontAwesome.FACircle;

            if (R)
                lblSim.Text = FontAwesome.FADotCircleO;
            else
                lblNao.Text = FontAwesome.FADotCircleO;

            if(InvokeAcation)
                ActionResposta?.Invoke(Pergunta.Codigo, R ? "S" : "N", false);
        }
        private void Sim_Tapped(object s, EventArgs e) => TrateSim();

        private void Nao_Tapped(object s, EventArgs e) => TrateNao();
    }
}
