/*
 * Code-behind that fills an empty warranty start or end date with the current local date and time
 * when its field gets focus. Dates that are already set stay as they are.
 */
using QuaroTro.Telas.ViewModels.Equipamento;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Equipamento
{
    public partial class NovoEquipamentoView : ContentView
    {
        public NovoEquipamentoViewModel ViewModel => BindingContext as NovoEquipamentoViewModel;

        public NovoEquipamentoView()
        {
            InitializeComponent();
        }
        private void VelneviaDataPlaceholderFimGarantia_Focused(object sender, FocusEventArgs e)
        {
            // HasValue shows the date is nullable; DateTime.Now also carries the time of day, not
            // only the date.
            if (!ViewModel.DataFimGarantia.HasValue)
            {
                ViewModel.DataFimGarantia = DateTime.Now;
            }
        }
        private void VelneviaDataPlaceholderInicioGarantia_Focused(object sender, FocusEventArgs e)
        {
            if (!ViewModel.DataInicioGarantia.HasValue)
            {
                ViewModel.DataInicioGarantia = DateTime.Now;
            }
        }
    }
}
