using QuaroTro.Telas.ViewModels.Mapa;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Mapa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapaGoogleView : ContentView
    {
        #region Propriedades
        private MapaGoogleViewModel ViewModel => BindingContext as MapaGoogleViewModel;
        #endregion

        public MapaGoogleView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Evento disparado quando o contexto de binding da view é alterado
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Runs on every binding context change. ViewModel is null here if the new context is
            // not a MapaGoogleViewModel.
            ViewModel.Mapa = Mapa;

            var latLngCentro = CydaTro.Objetos.Gps.GetLatLngCentro();
            // Each context change recentres the map on GetLatLngCentro.
            ViewModel.NaveguePara(latLngCentro.Latitude, latLngCentro.Longitude, 3d);
        }

        /// <summary>
        /// Evento disparado quando o texto da busca e alteado
        /// </summary>
        private void VelneviaSearch_TextChanged(object sender, TextChangedEventArgs e)
        {

            // Only clearing the box, whether null or empty, acts at once and resets the markers.
            // Typed text waits for the search button.
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                ViewModel.ResetMarkers();
            }
        }

        /// <summary>
        /// Evento disparado quando o botão de pesquisa é pressionado
        /// </summary>
        private void VelneviaSearch_SearchButtonPressed(object sender, EventArgs e)
        {
            ViewModel.PesquisePorNome();
        }
    }
}
