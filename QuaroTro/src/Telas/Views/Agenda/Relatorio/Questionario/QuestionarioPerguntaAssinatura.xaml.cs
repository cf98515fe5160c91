/*
 * Displays and records a signature answer for one question. The existing answer loads on a
 * background task, from its local image file if present or else downloaded by the key in
 * DescricaoResposta. When editable, a tap offers sign or clear. Each choice builds a new Resposta,
 * passes it with the question code to the caller's callback, and redraws on the main thread.
 */
using CydaTro;
using CydaTro.Objetos;
using CydaTro.Servicos;
using QuaroTro.Telas.Componentes.Forms;
using QuaroTro.UtilUx;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QuaroTro.Recursos;

namespace QuaroTro.Telas.Views.Agenda.Relatorio.Questionario
{
    public partial class QuestionarioPerguntaAssinatura : ContentView
    {
        private Resposta RespostaAtual { get; set; }
        private Pergunta Pergunta { get; set; }
        private Action<Resposta, long> ActionResposta { get; set; }
        /// <summary>
        /// With PodeEditar false the hint is hidden and no tap handler is attached, leaving the
        /// view read-only.
        /// </summary>
        public QuestionarioPerguntaAssinatura (Pergunta pergunta, bool PodeEditar, Action<Resposta, long> act, Resposta resposta = null)
        {
            InitializeComponent();
            RespostaAtual = resposta;
            Pergunta = pergunta;
            ActionResposta = act;

            lblDescPergunta.Text = pergunta.DescricaoFormatada;
            lblSubDescPergunta.Text = pergunta.SubDescricao;
            lblSubDescPergunta.IsVisible = !string.IsNullOrWhiteSpace(pergunta.SubDescricao);

            txtToque.IsVisible = PodeEditar;

            MostreAssinatura();

            if (PodeEditar)
                ConfigueToqueAssinatura();
        }

        void MostreAssinatura()
        {
            // Runs off the UI thread since it may download; any exception goes to
            // UtilExcessao.TrateExcessao.
            Task.Run(async () => {
                try
                {
                    if (RespostaAtual == null)
                        return;

                    // An existing local file wins; downloading happens only when PathFoto is blank
                    // or the file is missing.
                    var filePath = string.IsNullOrWhiteSpace(RespostaAtual.PathFoto) ? null : new FileInfo(RespostaAtual.PathFoto);
                    if (filePath != null && filePath.Exists)
                    {
                        MostreAssinatura(filePath.FullName);
                        return;
                    }

                    if (!string.IsNullOrWhiteSpace(RespostaAtual.DescricaoResposta))
                    {
                        var rDownload = await UtilAwsS3.Download(RespostaAtual.DescricaoResposta, "");
                        // Any result other than Ok leaves the answer and display unchanged.
                        if (rDownload.Retorno == Enumeradores.RetornoDownload.Ok)
                        {
                            RespostaAtual.PathFoto = rDownload.Arquivo;
                            MostreAssinatura(rDownload.Arquivo);
                            // Persisting the new path lets later loads use the local file and skip
                            // the download.
                            ServicoDeChecklist.ObtenhaServico().AtualizePathFoto(RespostaAtual, rDownload.Arquivo);
                        }
                    }


                } catch (Exception e)
                {
                    UtilExcessao.TrateExcessao(e);
                }
            });
            
        }

        void ConfigueToqueAssinatura()
        {
            var toque = new TapGestureRecognizer();
            toque.Tapped += CliqueAssinatura_Tapped;
            GestureRecognizers.Add(toque);
        }

        private void CliqueAssinatura_Tapped(object s, EventArgs e) => AssineOuLimpe();


        void MostreAssinatura(string Path="")
        {
            Device.BeginInvokeOnMainThread(() => {
                // Falls back to the prompt when there is no answer, no signature from it, or a
                // blank name.
                var txt = RespostaAtual?.toAssinatura()?.NomeDocumentoFormatado ?? "Toque para assinar";
                txtToque.Text = string.IsNullOrWhiteSpace(txt) ? "Toque para assinar" : txt;

                imgAss.Source = string.IsNullOrWhiteSpace(Path) ? null : ImageSource.FromFile(Path);
            });
        }

        async void AssineOuLimpe()
        {
            var Op = await GetOpcaoLimparOuAssinar();
            if (Op == null)
                return;

            // Cases match the ItemPopup ids built below: 0 signs, 1 clears.
            switch (Op.Index)
            {
                case 0: Assine(); break;
                case 1: Limpe(); break;
            }
        }
        async void Assine()
        {
            var a = await UtilPadAssinatura.Instancia.GetAssinatura();
            if (a == null)
                return;

            RespondaPath(a);
        }
        void Limpe()
        {
            txtToque.Text = "Toque para assinar";
            RespondaPath(null);
        }

        void RespondaPath(Assinatura assinatura = null)
        {
            // DescricaoResposta is always emptied, dropping any earlier remote key; a clear sends
            // empty PathFoto and Observacao, and the redraw below removes the image.
            var r = new Resposta() { Data = UtilData.Now(), PathFoto = assinatura?.Path ?? "", DescricaoResposta = "", Observacao = assinatura?.toJson() ?? "" };
            ActionResposta?.Invoke(r, Pergunta.Codigo);
            // Replaced after the callback so the next tap's menu reflects this answer.
            RespostaAtual = r;

            MostreAssinatura(assinatura?.Path ?? "" );
        }
        async Task<ItemPopup> GetOpcaoLimparOuAssinar()
        {
            var op1 = new ItemPopup(0, FontAwesome.FAPencil, "Assinar", "", Enumeradores.IndicadorCellView.Nenhum);
            var op2 = new ItemPopup(1, FontAwesome.FATrash, "Limpar", "", Enumeradores.IndicadorCellView.Nenhum);

            if (RespostaAtual != null)
            {
                // The menu appears only when the answer has a remote key or a local path;
                // otherwise a tap goes straight to signing.
                if (!string.IsNullOrWhiteSpace(RespostaAtual.DescricaoResposta) || !string.IsNullOrWhiteSpace(RespostaAtual.PathFoto))
                    return await UtilPopup.ShowAsync(new System.Collections.Generic.List<ItemPopup> { op1, op2 }, "O que você deseja?");
            }

            return op1;

        }
    }
}
