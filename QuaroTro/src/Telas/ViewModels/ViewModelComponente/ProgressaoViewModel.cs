/*
 * Holds the state of a progress overlay: visibility, container background, indicator colour and
 * message text. Both constructors make it visible, and the one taking text also styles it through
 * MudeTexto. MudeTexto picks colours by whether the text is blank: blank gives a transparent
 * container with a white indicator, and any other text gives a white container with the indicator
 * coloured by the application resource CorBaseVelnevia.
 */
using System;
using Xamarin.Forms;

namespace QuaroTro.Telas.ViewModels.ViewModelComponente
{
    public class ProgressaoViewModel : BaseViewModel
    {
        private bool _visibilidadeProgressao;
        private Color _containerBackground;
        private Color _corIndicador;
        private string _texto;

        public ProgressaoViewModel()
        {
            VisibilidadeProgressao = true;
        }

        public ProgressaoViewModel(string texto) : this()
        {
            MudeTexto(texto);
        }

        public bool VisibilidadeProgressao
        {
            get { return _visibilidadeProgressao; }
            set { SetProperty(ref _visibilidadeProgressao, value); }
        }

        public Color ContainerBackground
        {
            get { return _containerBackground; }
            set { SetProperty(ref _containerBackground, value); }
        }

        public Color CorIndicador
        {
            get { return _corIndicador; }
            set { SetProperty(ref _corIndicador, value); }
        }

        public string Texto
        {
            get { return _texto; }
            set { SetProperty(ref _texto, value); }
        }

        public void MudeTexto(string texto)
        {
            try
            {
                // Null, empty and whitespace-only text all count as blank here.
                ContainerBackground = string.IsNullOrWhiteSpace(texto) ? Color.Transparent : Color.White;
                // Throws if the "CorBaseVelnevia" resource is missing; the catch below handles it
                // and the text is then not set.
                CorIndicador = string.IsNullOrWhiteSpace(texto) ? Color.White : (Color)Application.Current.Resources["CorBaseVelnevia"];
                // Set after the colours, so when the resource lookup throws, the background may
                // already have changed while Texto keeps its old value.
                Texto = texto;
            }
            catch (Exception e)
            {
                // Errors are handed to UtilExcessao.TrateExcessao instead of propagating to the
                // caller or constructor.
                UtilExcessao.TrateExcessao(e);
            }
        }
    }
}
