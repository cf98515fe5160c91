/*
 * Code-behind for a content view whose only work is loading its compiled XAML layout at
 * construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Conversa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParticipantesView : ContentView
    {
        public ParticipantesView()
        {
            InitializeComponent();
        }
    }
}
