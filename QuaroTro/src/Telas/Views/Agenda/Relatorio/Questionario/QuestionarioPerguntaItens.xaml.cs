/*
 * Shows one multiple-choice question with its chosen item codes and lets the user change them on a
 * separate screen. When editing is allowed, a tap opens the item picker with the question and the
 * current answer. The picker sends its selection back to UpdateRespostaAsync, which builds a
 * comma-separated code string, refreshes the label and reports the string through the
 * constructor's callback. RespostaAtual keeps the latest string for the next time the picker
 * opens.
 */
using QuaroTro.Telas.ViewModels.Agenda.Relatorio.Questionario;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CydaTro.Objetos;
using QuaroTro.Util;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda.Relatorio.Questionario
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionarioPerguntaItens : ContentView
    {
        static readonly TimeSpan lockRepostaTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Static, so one slot is shared by every instance of this view: answer updates from all
        /// item questions run one at a time, each waiting up to the one-minute timeout above.
        /// </summary>
        static readonly SemaphoreSlim lockReposta = new SemaphoreSlim(1);

        Pergunta Pergunta { get; set; }
        int TipoResposta { get; set; }
        Action<long, string, bool> ActionResposta { get; set; }
        /// <summary>
        /// Latest comma-separated answer; it is handed to the picker each time it opens and
        /// replaced on each update.
        /// </summary>
        string RespostaAtual { get; set; }
        public QuestionarioPerguntaItens(Pergunta pergunta, int tiporesposta, bool PodeEditar, Action<long, string, bool> ActResposta, string resposta = "")
        {
            InitializeComponent();
            Pergunta = pergunta;
            TipoResposta = tiporesposta;
            ActionResposta = ActResposta;
            RespostaAtual = resposta;
            lblDescPergunta.Text = pergunta.DescricaoFormatada;
            lblSubDescPergunta.Text = pergunta.SubDescricao;
            lblSubDescPergunta.IsVisible = !String.IsNullOrWhiteSpace(pergunta.SubDescricao);
            txtChevron.IsVisible = PodeEditar;
            // The tap recognizer is attached only when editing is allowed, so a read-only question
            // never opens the picker.
            if (PodeEditar)
                ConfigueToqueEscolha();
            MostreResposta(resposta);
        }

        async void EscolhaItem()
        {
            var telaEscolhaItens = VelneviaNavegacao.ObtenhaView<QuestionarioPesquisaItemViewModel, QuestionarioPesquisaItem>(Pergunta, RespostaAtual);
            // The picker's selection comes back through this delegate, which runs the locked
            // update below.
            telaEscolhaItens.ViewModel.UpdateResposta = async (respostas, id) => await UpdateRespostaAsync(respostas, id);
            await VelneviaNavegacao.PushNavegacao(telaEscolhaItens, true);
        }

        void MostreResposta(String Resposta)
        {
            // The stored string is converted for display; an empty or null result shows the
            // placeholder instead.
            var respostaNaLista = UtilString.ObtenhaRespostaItensQuestionario(Resposta);
            if (string.IsNullOrEmpty(respostaNaLista))
                SetPlaceHolder();
            else
                SetResposta(respostaNaLista);
        }

        void SetResposta(String R)
        {
            lblResposta.TextColor = (Color)Application.Current.Resources["CorPadraoEntryTxt"];
            lblResposta.Text = R;
        }

        void SetPlaceHolder()
        {
            lblResposta.TextColor = (Color)Application.Current.Resources["CorPadraoEntryPlaceHolder"];
            lblResposta.Text = "Escolher";

        }

        async Task UpdateRespostaAsync(List<ItemResposta> Itens, long codPergunta = 0)
        {
            await lockReposta.WaitAsync(lockRepostaTimeout);
            try
            {
                String Resposta = "";
                // Item codes are joined in list order: codes 3 and 8 give "3,8". An empty list
                // leaves "", which shows the placeholder and reports an empty answer.
                if (Itens.Count > 0)
                {
                    List<String> listaRetorno = new List<String>();
                    foreach (var item in Itens)
                        listaRetorno.Add(item.CodigoItem.ToString());
                    Resposta = string.Join(",",listaRetorno);
                }

                // The label, the stored answer and the callback are touched on the main thread.
                // BeginInvokeOnMainThread only queues the work, so it may run after the lock below
                // is released.
                Device.BeginInvokeOnMainThread(() =>
                {
                    RespostaAtual = Resposta;
                    MostreResposta(Resposta);
                    ActionResposta?.Invoke(Pergunta.Codigo, Resposta, false);
                });
            }
            catch (Exception e)
            {
                UtilExcessao.TrateExcessao(e, false);
            }
            finally
            {
                lockReposta.Release();
            }
        }

        void ConfigueToqueEscolha()
        {
            var toque = new TapGestureRecognizer();
            toque.Tapped += CliqueEscolha_Clicked;
            GestureRecognizers.Add(toque);
        }

        void CliqueEscolha_Clicked(object s, EventArgs e)
        {
            EscolhaItem();
        }
    }
}
