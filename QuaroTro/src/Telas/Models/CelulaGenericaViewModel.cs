/*
 * Backs a general-purpose list cell for objects such as clients, events or services, with an
 * optional leading icon, a title, a subtitle, extra notes and a trailing action glyph. Setting
 * Icone or Subtitulo recomputes the visibility flags and the title container's margin. Setting
 * Indicador picks the trailing Font Awesome glyph and its colour from application resources. The
 * ShowDadosCliente and ShowDadosEventos getters test the runtime type of Objeto and, as a side
 * effect, write TxtInfoSubTitulo and ShowCodigoExternoCliente. ObjToServico gives typed access to
 * Objeto.
 */
using System;
using CydaTro.Objetos;
using QuaroTro.Telas.ViewModels;
using QuaroTro.Telas.ViewModels.Interfaces;
using QuaroTro.Util;
using Xamarin.Forms;
using QuaroTro.Recursos;

namespace QuaroTro.Telas.Models
{
    public class CelulaGenericaViewModel : BaseViewModel, ICelulaListView
    {
        private string _icone;
        private bool _ShowProgressao;
        private bool _showIcone;
        private string _titulo;
        private bool _showSubtitulo;
        private string _iconeAcao;
        private Color _corIconeAcao;
        private bool _ShowIconeAcao;
        private Thickness _margemContainerTitulo;
        private string _subtitulo;
        private string _obsAdicional;
        private bool _showCodigoExternoCliente;
        private Enumeradores.IndicadorCellView _indicador;

        #region Construtor
        /// <summary>
        /// Starts with the icon margin and a visible action glyph in the default colour. The
        /// CorPadraoIconeFA key must exist in Application.Current.Resources, or the lookup throws.
        /// </summary>
        public CelulaGenericaViewModel()
        {
            MargemContainerTitulo = MargemComIcone;
            ShowIconeAcao = true;
            CorIconeAcao = (Color)Application.Current.Resources["CorPadraoIconeFA"];
        }
        #endregion

        #region Propriedades
        public object Objeto { get; set; }

        public string Icone
        {
            get => _icone;
            set
            {
                if (SetProperty(ref _icone, value))
                {
                    // An empty or whitespace icon is hidden and the left margin dropped:
                    // Thickness(10, 0) gives 10 on the left and right, while Thickness(0, 0, 10,
                    // 0) gives 10 only on the right.
                    ShowIcone = !string.IsNullOrWhiteSpace(value);
                    if (!ShowIcone)
                    {
                        MargemContainerTitulo = MargemSemIcone;
                    }
                    else
                    {
                        MargemContainerTitulo = MargemComIcone;
                    }
                }
            }
        }

        public bool ShowProgressao
        {
            get => _ShowProgressao;
            set => SetProperty(ref _ShowProgressao, value);
        }

        public bool ShowIcone
        {
            get => _showIcone;
            set => SetProperty(ref _showIcone, value);
        }

        public string Titulo
        {
            get => _titulo;
            set => SetProperty(ref _titulo, value);
        }

        public bool ShowSubtitulo
        {
            get => _showSubtitulo;
            set => SetProperty(ref _showSubtitulo, value);
        }

        /// <summary>
        /// IconeAcao, CorIconeAcao and ShowIconeAcao have private setters, so outside code changes
        /// them only through Indicador.
        /// </summary>
        public string IconeAcao
        {
            get => _iconeAcao;
            private set => SetProperty(ref _iconeAcao, value);
        }

        public Color CorIconeAcao
        {
            get => _corIconeAcao;
            private set => SetProperty(ref _corIconeAcao, value);
        }

        public bool ShowIconeAcao
        {
            get => _ShowIconeAcao;
            private set => SetProperty(ref _ShowIconeAcao, value);
        }

        public Thickness MargemContainerTitulo
        {
            get => _margemContainerTitulo;
            set => SetProperty(ref _margemContainerTitulo, value);
        }

        /// <summary>
        /// A plain property with no change notification, written by the ShowDadosCliente and
        /// ShowDadosEventos getters.
        /// </summary>
        public string TxtInfoSubTitulo { get; set; }

        public string Subtitulo
        {
            get => _subtitulo;
            set
            {
                if (SetProperty(ref _subtitulo, value))
                {
                    // On an empty subtitle the margin is worked out again from ShowIcone, matching
                    // what the Icone setter would choose. A non-empty subtitle leaves the margin
                    // alone.
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        ShowSubtitulo = false;
                        if (!ShowIcone){
                            MargemContainerTitulo = MargemSemIcone;
                        }
                        else{
                            MargemContainerTitulo = MargemComIcone;
                        }
                    }
                    else
                    {
                        ShowSubtitulo = true;
                    }
                }
            }
        }

        public string ObservacoesAdicionais
        {
            get => _obsAdicional;
            set => SetProperty(ref _obsAdicional, value);
        }

        public bool ShowCodigoExternoCliente
        {
            get => _showCodigoExternoCliente;
            set => SetProperty(ref _showCodigoExternoCliente, value);
        }

        Thickness MargemSemIcone => new Thickness(0, 0, 10, 0);
        Thickness MargemComIcone => new Thickness(10, 0);

        public bool ShowDadosCliente
        {
            get
            {
                if (Objeto == null){
                    return false;
                }

                // Matches on the simple type name, so any type named Cliente passes before the
                // cast. For a client the label becomes "Endereço: ", and the external code shows
                // only if the client has one.
                if (Objeto.GetType().Name == "Cliente"){
                    var cliente = (Cliente)Objeto;
                    TxtInfoSubTitulo = "Endereço: ";
                    ShowCodigoExternoCliente = !string.IsNullOrWhiteSpace(cliente?.CodigoExterno);
                    return true;
                }
                TxtInfoSubTitulo = string.Empty;
                return false;
            }
        }

        public bool ShowDadosEventos
        {
            get
            {
                if (Objeto == null){
                    return false;
                }

                // Returns true for a HistoricoEvento without changing TxtInfoSubTitulo. Any other
                // type clears that field, which is the same field ShowDadosCliente writes.
                if (Objeto.GetType().Name == "HistoricoEvento"){
                    var evento = (HistoricoEvento)Objeto;
                    return true;
                }
                else
                {
                    TxtInfoSubTitulo = string.Empty;
                    return false;
                }
            }
        }

        public bool ShowObservacoesAdicionais
        {
            get
            {
                // True only when ObservacoesAdicionais holds non-whitespace text, worked out again
                // on each read.
                if (string.IsNullOrWhiteSpace(ObservacoesAdicionais)){
                    return false;
                }

                return true;
            }
        }

        public Enumeradores.IndicadorCellView Indicador
        {
            get => _indicador;
            set
            {
                // Compares with Equals instead of using SetProperty, so no change is raised for
                // Indicador itself. Assigning the value already held, including the enum's default
                // on a fresh cell, does not run FaByIndicador.
                if (!Equals(_indicador, value))
                {
                    _indicador = value;
                    FaByIndicador(value);
                }
            }
        }
        #endregion

        #region Metodos
        private void FaByIndicador(Enumeradores.IndicadorCellView Indicador)
        {
            // The colour is reset first so a cell that moves from Inconsistencia or Check to
            // another indicator loses its red or green.
            CorIconeAcao = (Color)Application.Current.Resources["CorPadraoIconeFA"];
            switch (Indicador)
            {
                case Enumeradores.IndicadorCellView.Go:
                    IconeAcao = FontAwesome.FAChevronRight;
                    break;

                case Enumeradores.IndicadorCellView.Info:
                    IconeAcao = FontAwesome.FAInfoCircle;
                    break;

                case Enumeradores.IndicadorCellView.Download:
                    IconeAcao = FontAwesome.FADownload;
                    break;

                case Enumeradores.IndicadorCellView.Upload:
                    IconeAcao = FontAwesome.FAUpload;
                    break;

                case Enumeradores.IndicadorCellView.Online:
                    IconeAcao = FontAwesome.FADotCircleO;
                    break;
                case Enumeradores.IndicadorCellView.Close:
                    IconeAcao = FontAwesome.FATimes;
                    break;

                // Only this case hides the glyph. No case sets ShowIconeAcao back to true; only
                // the constructor does.
                case Enumeradores.IndicadorCellView.Nenhum:
                    ShowIconeAcao = false;
                    IconeAcao = string.Empty;
                    break;

                case Enumeradores.IndicadorCellView.Inconsistencia:
                    CorIconeAcao = (Color)Application.Current.Resources["AlertaVermelho"];
                    IconeAcao = FontAwesome.FAExclamation;
                    break;

                case Enumeradores.IndicadorCellView.Check:
                    CorIconeAcao = (Color)Application.Current.Resources["CheckVerde"];
                    IconeAcao = FontAwesome.FACheck;
                    break;

                // Any enum value not listed throws, so a new IndicadorCellView member needs a case
                // here.
                default:
                    throw new ApplicationException("Indicador não implementado.");
            }
        }
        #endregion

        public CydaTro.Objetos.Servicos ObjToServico
        {
            get
            {
                // Throws ApplicationException rather than returning null when Objeto is not a
                // CydaTro.Objetos.Servicos.
                return Objeto is CydaTro.Objetos.Servicos servico ? servico : throw new ApplicationException("Cast de objeto inválido");
            }
        }
    }
}
