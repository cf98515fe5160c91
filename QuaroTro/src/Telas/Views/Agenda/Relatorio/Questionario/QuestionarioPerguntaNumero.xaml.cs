/*
 * Shows a question answered by typing in an entry and reports the text when the entry loses focus.
 * For answer type 7 the text is reduced to digits and must form a valid 11-digit CPF or 14-digit
 * CNPJ before it is reported; answers of any other type are reported as typed. The entry is
 * enabled only when editing is allowed.
 */
using QuaroTro.Telas.ViewModels.Agenda.Relatorio.Questionario;
using QuaroTro.Util;
using CydaTro.Objetos;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda.Relatorio.Questionario
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuestionarioPerguntaNumero : ContentView
    {
        #region Prop
        Pergunta Pergunta { get; set; }
        Action<long, string, bool> ActionResposta { get; set; }
        int TipoReposta { get; set; }

        string _TextoFormatado { get; set; }

        bool EstaApagando()
        {
            return ((txtResposta.Text.Length < _TextoFormatado?.Length) && _TextoFormatado?.Length != null);
        }

        #endregion Prop

        public QuestionarioPerguntaNumero(Pergunta pergunta, int tipoResposta, bool PodeEditar, Action<long, string, bool> ActResposta, string resposta = "")
        {
            InitializeComponent();

            Pergunta = pergunta;
            TipoReposta = tipoResposta;
            ActionResposta = ActResposta;

            lblDescPergunta.Text = pergunta.DescricaoFormatada;
            lblSubDescPergunta.Text = pergunta.SubDescricao;
            lblSubDescPergunta.IsVisible = !string.IsNullOrWhiteSpace(pergunta.SubDescricao);

            txtResposta.Text = resposta;
            txtResposta.IsEnabled = PodeEditar;
        }

        private async void txtResposta_Unfocused(object sender, FocusEventArgs e)
        {
            String Resposta = TipoReposta == 7 ? UtilString.ApenasNumeros(txtResposta.Text) : txtResposta.Text;
            // A rejected answer skips the callback. The text stays in the entry, marked red, after
            // the alert is dismissed.
            if (await ValideResposta(Resposta))
            {
                ActionResposta?.Invoke(Pergunta.Codigo, Resposta, false);
            }
        }

        async Task<bool> ValideResposta(String Resposta)
        {
            // Only type 7 answers with content are checked; an empty answer or any other type
            // passes and is reported.
            if (TipoReposta == 7 && !String.IsNullOrEmpty(Resposta))
            {
                // Length decides the document kind: 11 digits go to the CPF check, 14 go to the
                // CNPJ check, and anything else, for example 13 digits, fails here.
                if (Resposta.Length != 14 && Resposta.Length != 11)
                {
                    txtResposta.TextColor = (Color)Application.Current.Resources["AlertaVermelho"];
                    await UtilDisplayAlert.DisplayAlertOk("CPF ou CNPJ inválido.");
                    return false;
                }

                if (Resposta.Length == 11)
                {
                    if (!UtilString.CpfEhValido(Resposta))
                    {
                        txtResposta.TextColor = (Color)Application.Current.Resources["AlertaVermelho"];
                        await UtilDisplayAlert.DisplayAlertOk("CPF inválido.");
                        return false;
                    }
                }
                else if (Resposta.Length == 14)
                {
                    if (!UtilString.CnpjEhValido(Resposta))
                    {
                        txtResposta.TextColor = (Color)Application.Current.Resources["AlertaVermelho"];
                        await UtilDisplayAlert.DisplayAlertOk("Cnpj inválido.");
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
