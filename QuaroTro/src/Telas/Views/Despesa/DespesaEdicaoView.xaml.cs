/*
 * Code-behind for the expense edit form. It wires a tap on the receipt image to a ShowComprovante
 * command and moves focus from the value field to the date field.
 */
using QuaroTro.Telas.ViewModels;
using System;
using Xamarin.Forms;

namespace QuaroTro.Telas.Views.Despesa
{
    public partial class DespesaEdicaoView : ContentView
    {
        public DespesaViewModel ViewModel
        {
            get => BindingContext as DespesaViewModel;
        }

        public DespesaEdicaoView()
        {
            InitializeComponent();

            var tapImagemComprovante = new TapGestureRecognizer();
            // The path is resolved against the binding context the recognizer inherits from the
            // image.
            tapImagemComprovante.SetBinding(TapGestureRecognizer.CommandProperty, "ShowComprovante");
            imagemComprovante.GestureRecognizers.Add(tapImagemComprovante);
        }

        private void CampoFormPreenchido(object sender, EventArgs e)
        {
            // Only the value field moves focus on; events from any other field are ignored.
            if (Equals(sender, campoValor))
                campoData.Focus();
        }
    }
}
