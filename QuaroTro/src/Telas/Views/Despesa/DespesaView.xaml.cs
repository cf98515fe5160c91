/*
 * Code-behind for a list of CelulaDespesaViewModel rows: tapping a row either opens the view
 * model's message screen for its grouped item or runs the row's edit command, and swipes on the
 * list are passed to VelneviaNavegacao.
 */
using QuaroTro.Telas.Componentes.Forms;
using QuaroTro.Telas.ViewModels;
using CydaTro.Objetos;
using QuaroTro.Telas.Models;
using QuaroTro.Util;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Despesa
{
    public partial class DespesaView : ContentView
    {
        DespesaViewModel ViewModel => BindingContext as DespesaViewModel;

        public DespesaView()
        {
            InitializeComponent();
        }
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var despesa = e.SelectedItem as CelulaDespesaViewModel;

            // Rows of any other type are ignored; for a matching row the selection is cleared
            // afterwards, which raises ItemSelected again with null and lets the same row be
            // tapped again.
            if (despesa != null)
            {
                var despesaAgrupada = despesa.DespesaAgrupada;

                // A row carrying a DespesaAgrupada goes to CarregaTelaDeMensagensPorTipo;
                // otherwise EditaDespesa runs only if it is set.
                if (despesaAgrupada != null)
                {
                    this.ViewModel.CarregaTelaDeMensagensPorTipo(despesaAgrupada);
                }
                else
                {
                    despesa.EditaDespesa?.Execute(null);
                }

                ((ListView)sender).SelectedItem = null;
            }
        }
        private void lstAgenda_SwipeRight(object sender, EventArgs e)
        {
            VelneviaNavegacao.SlideDireita();
        }
        private void lstAgenda_SwipeLeft(object sender, EventArgs e)
        {
            VelneviaNavegacao.SlideEsquerda();
        }
    }
}
