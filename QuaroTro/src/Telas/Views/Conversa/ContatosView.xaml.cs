/*
 * Code-behind for the contact list. It takes the HomePage once and uses its Appearing and
 * Disappearing events to attach or clear the ContatosViewModel static handlers for incoming
 * private and group messages, but only while Home is showing a ContatosView. Tapping a contact
 * opens its conversation. Typing in the search box restarts paging from index zero. When the last
 * loaded contact scrolls into view, the next page is loaded with the same search text.
 */
using QuaroTro.EnumForms;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.ViewModels.Conversa;
using QuaroTro.Util;
using CydaTro.Objetos;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Conversa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContatosView : ContentView
    {
        /// <summary>
        /// This is null until BindingContext is a ContatosViewModel, and the handlers below use it
        /// without checking.
        /// </summary>
        private ContatosViewModel ViewModel => BindingContext as ContatosViewModel;
        private readonly HomePage Home;
        
        public ContatosView()
        {
            InitializeComponent();

            Home = VelneviaNavegacao.ObtenhaPage<HomeViewModel, HomePage>();

            TrateAcoesNovasMensagens();
        }

        private void TrateAcoesNovasMensagens()
        {
            // The check is on the type of Home's content, not on this instance, so any
            // ContatosView placed there qualifies.
            Home.Appearing += (s, e) =>
            {                
                if (Home.BindingContext is HomeViewModel model && model.Conteudo is ContatosView)
                {
                    // These delegates are static, so only one view at a time receives new
                    // messages, and it is the one whose Home appeared last.
                    ContatosViewModel.CarregueNovaMensagemPrivada = ViewModel.TrateMensagemDeContatoRecebida;
                    ContatosViewModel.CarregueNovaMensagemGrupo = ViewModel.TrateMensagemDeGrupoRecebida;
                }
            };

            Home.Disappearing += (s, e) =>
            {
                if (Home.BindingContext is HomeViewModel model && model.Conteudo is ContatosView)
                {
                    // Clearing the delegates stops messages from being sent to this view model
                    // while Home is hidden.
                    ContatosViewModel.CarregueNovaMensagemPrivada = null;
                    ContatosViewModel.CarregueNovaMensagemGrupo = null;
                }
            };
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises this event again with a null item, and
            // this return stops that second call.
            if (e.SelectedItem == null)
                return;

            // The selection is then reset so that tapping the same contact again raises the event
            // again.
            if (e.SelectedItem is CelulaContatoViewModel celula)
                ViewModel.AbraConversaDoContato(celula);

            (sender as ListView).SelectedItem = null;

        }

        private async void VelneviaEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is Componentes.Forms.VelneviaEntry)
            {
                // Resetting to 0 makes every text change load the list from its first page again.
                ViewModel.UltimoIndexCarregado = 0;
                // Any non-empty text is used as the filter, and clearing the box reloads with an
                // empty filter; both pass true, while paging passes false.
                if (e.NewTextValue.Length >= 1)
                {
                    var texto = e.NewTextValue;
                    await ViewModel.ObtenhaContatos(texto, true);

                    return;
                }

                await ViewModel.ObtenhaContatos(string.Empty, true);
            }

        }

        private async void ListaContatos_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Items are compared by reference with the last loaded contact, so this fires once per
            // page end that becomes visible.
            if (e.Item != null && e.Item == ViewModel.Contatos.LastOrDefault())
            {
                // The current search text is reused so the next page continues the same filtered
                // results.
                var texto = entSearch.Text;
                await ViewModel.ObtenhaContatos(texto, false);
            }
        }
    }
}
