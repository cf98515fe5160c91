/*
 * List cell whose tap handler reads the tapped Frame's CelulaOrcamentoViewModel, casts its Objeto
 * to Produto and converts its Quantidade to a 16-bit integer.
 */
using QuaroTro.Telas.Models;
using CydaTro.Objetos.Produtos;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CelulaOrcamentoViewCell : ViewCell
    {
        public CelulaOrcamentoViewCell()
        {
            InitializeComponent();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var celulaProduto = ((Frame)sender).BindingContext as CelulaOrcamentoViewModel;
            var produto = (Produto)celulaProduto.Objeto;
            // Convert.ToInt16 throws OverflowException for values outside -32768 to 32767.
            var quantidade = Convert.ToInt16(celulaProduto.Quantidade);
        }
    }
}
