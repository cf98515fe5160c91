using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Equipamento
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquipamentoEspecificacaoView : ContentView
    {
        public EquipamentoEspecificacaoView()
        {
            InitializeComponent();
        }
    }
}
