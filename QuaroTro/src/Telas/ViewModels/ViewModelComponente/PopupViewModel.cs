/*
 * Backs a titled popup listing ItemPopup entries through ListaItens. FecharPopup first calls
 * ItemSelecionado with null, so listeners learn that no item was chosen, then removes the page
 * given as the command parameter from the popup stack.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.ViewModelComponente
{
    public class PopupViewModel : BaseViewModel
    {
        public Action<ItemPopup> ItemSelecionado { get; set; }
        public ObservableCollection<ItemPopup> ListaItens { get; set; }
        public Command FecharPopup { get; set; }

        private string _titulo;
        public string Titulo
        {
            get { return _titulo; }
            set { SetProperty(ref _titulo, value); }
        }

        public PopupViewModel(string titulo)
        {
            FecharPopup = new Command((obj) =>
            {
                ItemSelecionado?.Invoke(null);
                // The command parameter must be the PopupView itself; the removal task is not
                // awaited.
                PopupNavigation.Instance.RemovePageAsync(obj as QuaroTro.Telas.Componentes.Popup.PopupView);
            });
            ListaItens = new ObservableCollection<ItemPopup>();
            this.Titulo = titulo;

        }
    }
}
