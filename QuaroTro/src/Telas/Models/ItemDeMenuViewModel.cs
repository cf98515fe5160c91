/*
 * A bindable menu cell for ICelulaListView lists. The title and icon notify the view, while Objeto
 * holds an untyped payload without notification.
 */
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.ViewModels.Interfaces;

namespace QuaroTro.Telas.Models
{
    public class ItemDeMenuViewModel : BaseViewModel, ICelulaListView
    {
        private string _titulo;
        private string _iconeFa;

        public ItemDeMenuViewModel() { }

        public object Objeto { get; set; }

        public string iconeFa
        {
            get { return _iconeFa; }
            set { this.SetProperty(ref _iconeFa, value); }
        }

        public string Titulo
        {
            get { return _titulo; }
            set { SetProperty(ref _titulo, value); }
        }
    }
}
