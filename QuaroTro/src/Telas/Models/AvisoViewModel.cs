/*
 * Holds the bindable state of a notice cell shown in a list: a title, button text, a retry command
 * and an attached object. The button starts visible. Assigning a new title that is blank or
 * whitespace hides the button. A non-blank title never turns it back on.
 */
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.ViewModels.Interfaces;
using CydaTro.Objetos;
using CydaTro;
using Xamarin.Forms;

namespace QuaroTro.Telas.Models
{
    public class AvisoViewModel : BaseViewModel, ICelulaListView
    {
        public AvisoViewModel()
        {
            VisibilidadeBotao = true;
        }

        private string _titulo;
        private string _textoBotao;
        private bool _visibilidadeBotao;
        public Command TentarNovamente { get; set; }
        public object Objeto { get; set; }
        public string Titulo { get => _titulo;  
            set {
                // The blank check runs only when SetProperty returns true.
                if (SetProperty(ref _titulo, value))
                {
                    if (string.IsNullOrWhiteSpace(value))
                        VisibilidadeBotao = false;
                        
                }
            } 
        }

        public string TextoBotao
        {
            get => _textoBotao; set => SetProperty(ref _textoBotao, value);
        }

        public bool VisibilidadeBotao
        {
            get => _visibilidadeBotao; set => SetProperty(ref _visibilidadeBotao, value);
        }
    }
}
