/*
 * Shows the text given to the constructor in a label; the text is set once and never changed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda.Relatorio.Questionario
{
    public partial class QuestionarioCabecarioRodape : ContentView
    {
        public QuestionarioCabecarioRodape (string rodape)
        {
            InitializeComponent();
            lblCabecalhoRodape.Text = rodape;
        }
    }
}
