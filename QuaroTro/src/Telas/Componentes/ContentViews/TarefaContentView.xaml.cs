using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaContentView : ContentView
    {
        public TarefaContentView()
        {
            InitializeComponent();
            PropertyChanged += TarefaContentView_PropertyChanged;
        }

        private void TarefaContentView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "BindingContext")
            {
                ViewCells.TarefaViewCell.MarqueVisualizada(BindingContext);
            }
        }
    }
}
