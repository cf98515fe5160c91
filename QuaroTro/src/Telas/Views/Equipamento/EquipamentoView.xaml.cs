/*
 * Code-behind for a searchable equipment list backed by EquipamentoViewModel. Clearing the search
 * entry reloads the list, the search button passes the typed text to Search, and tapping a row
 * runs ExecuteAcaoDoClique with the row's EquipamentoFull. When the last item in Equipamentos
 * scrolls into view, GetShowEquipamentosAsync is awaited with the current search text. These loads
 * go through a static semaphore that every instance of the view shares, so they are made one at a
 * time.
 */
using QuaroTro.Telas.Componentes.Forms;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Equipamento;
using CydaTro.Objetos.Equipamentos;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Equipamento
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquipamentoView : ContentView
    {
        private string txtBusca { get; set; }

        public EquipamentoViewModel ViewModel => BindingContext as EquipamentoViewModel;

        // Com agente desse alvo no ar, ninguem mais tera acesso a variavel. Espere finalizar.
        private static readonly TimeSpan LockAppearingTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Static with an initial count of 1, so a single permit is shared by every EquipamentoView
        /// and only one load holds it at a time.
        /// </summary>
        private static readonly SemaphoreSlim LockAppearing = new SemaphoreSlim(1);

        public EquipamentoView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }

        private void VelneviaEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only a null or empty new text triggers a reload; other edits wait for the search
            // button.
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                ViewModel.Reload(Enumeradores.Reload.Equipamento);
            }
        }
        private void OnSearchBarButtonPressed(object sender, EventArgs args)
        {
            var searchBar = entSearch as VelneviaSearch;
            var texto = searchBar.Text;
            ViewModel.Search(texto);
        }
        private void ListaEquipamentos_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var equipamento = e.SelectedItem as CelulaFotoComTagViewModel;

                if (equipamento != null)
                {
                    // If the cell's Objeto is not an EquipamentoFull, the `as` cast passes null to
                    // the view model.
                    ViewModel.ExecuteAcaoDoClique(equipamento.Objeto as EquipamentoFull);
                }

                ((ListView)sender).SelectedItem = null;
            }
        }

        /// <summary>
        /// The item is compared by reference with the last element of Equipamentos, so only the
        /// final row appearing starts a load.
        /// </summary>
        private async void ListaEquipamentos_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Tive o problema de abrir multiplas threads por esse método. Evite isso!
            if (e.Item != null && e.Item == ViewModel.Equipamentos.LastOrDefault())
            {
                // Passing false skips the 200 ms pause.
                await ShowEquipamentosAppearingOuBusca(false);
            }
        }

        private async Task ShowEquipamentosAppearingOuBusca(bool Espera)
        {
            // Waits up to LockAppearingTimeout for the shared permit before reading the search
            // text and loading.
            await LockAppearing.WaitAsync(LockAppearingTimeout);
            try
            {
                // With Espera true the text is read 200 ms later; no caller in this file passes
                // true.
                if (Espera)
                {
                    await Task.Delay(200);
                }

                var searchBar = entSearch as VelneviaSearch;
                var texto = searchBar.Text;

                await ViewModel.GetShowEquipamentosAsync(texto);
            }
            finally
            {
                // Released in finally so that an exception from the load does not leave the permit
                // taken and block every later load.
                LockAppearing.Release();
            }
        }
    }
}
