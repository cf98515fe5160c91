/*
 * Popup page built from its XAML that shows a warning-triangle icon above a caller-supplied title
 * and message.
 */
using System;

using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;
using QuaroTro.Recursos;

namespace QuaroTro.Telas.Componentes.Popup
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpTop : PopupPage
    {

        public PopUpTop(String titulo, String texto)
        {
            // This must run first so the labels declared in XAML exist before their Text is
            // assigned.
            InitializeComponent();
            LabelFA.Text = FontAwesome.FAExclamationTriangle;
            Titulo.Text = titulo;
            SubTitulo.Text = texto;
        }
    }
}
