/*
 * Code-behind whose XAML is compiled at build time and that only runs the generated
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Equipamento
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquipamentoShowView : ContentView
    {
        public EquipamentoShowView()
        {
            InitializeComponent();
        }
    }
}
