/*
 * Code-behind for the task history views, each loading its XAML and, where it has a list, turning
 * a row tap into a call on its view model. Handlers read the view model from BindingContext, pass
 * on the tapped cell or its Objeto, then clear SelectedItem so the row does not stay highlighted.
 * The answered-questionnaire view instead fills stkItens whenever its context changes.
 */
using QuaroTro.Telas.Models;
using CydaTro.Objetos.Equipamentos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace QuaroTro.Telas.Views.Agenda.Historico
{
    public partial class TarefaHistoricoEnvioEmailView : ContentView
    {
        public TarefaHistoricoEnvioEmailView()
        {
            InitializeComponent();
        }


        #region Eventos de click
        /// <summary>
        /// Only clears the tap; the e-mail history list takes no other action on selection here.
        /// </summary>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                ((ListView)sender).SelectedItem = null;
            }
        }        
        #endregion Eventos de click
    }


    public partial class TarefaHistoricoEquipamentoView : ContentView
    {
        /// <summary>
        /// Read anew from BindingContext on each access, so it tracks context changes; it yields
        /// null when the context is unset or of another type.
        /// </summary>
        private ViewModels.Agenda.Historico.TarefaHistoricoEquipamentoViewModel ViewModel => BindingContext as ViewModels.Agenda.Historico.TarefaHistoricoEquipamentoViewModel;

        public TarefaHistoricoEquipamentoView()
        {
            InitializeComponent();
        }


        #region Eventos de click
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The is test also rules out null; only photo-with-tag cells are handled, and any
            // other selection is left as it is.
            if (e.SelectedItem != null && e.SelectedItem is CelulaFotoComTagViewModel)
            {
                var objeto = e.SelectedItem as CelulaFotoComTagViewModel;
                // The cell's Objeto must hold an EquipamentoFull here, since the direct cast
                // throws InvalidCastException for any other type.
                ViewModel.TrateEquipamentoEscolhido((EquipamentoFull)objeto.Objeto);
                ((ListView)sender).SelectedItem = null;
            }
        }        
        #endregion Eventos de click
    }


    public partial class TarefaHistoricoFotosView : ContentView
    {
        private ViewModels.Agenda.Historico.TarefaHistoricoFotosViewModel ViewModel => BindingContext as ViewModels.Agenda.Historico.TarefaHistoricoFotosViewModel;

        public TarefaHistoricoFotosView()
        {
            InitializeComponent();
        }

        #region Eventos de click
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var objeto = e.SelectedItem as CelulaImagemHistoricoViewModel;
                // Clearing the selection after handing over the cell lets the same photo be tapped
                // again, as the list raises ItemSelected only when the selection changes.
                ViewModel.TrateFotoEscolhida(objeto);
                ((ListView)sender).SelectedItem = null;
            }
        }
        #endregion Eventos de click  
    }


    public partial class TarefaHistoricoQuestionarioRespondidoView : ContentView
    {
        private ViewModels.Agenda.Historico.TarefaHistoricoQuestionarioRespondidoViewModel ViewModel => BindingContext as ViewModels.Agenda.Historico.TarefaHistoricoQuestionarioRespondidoViewModel;

        public TarefaHistoricoQuestionarioRespondidoView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This runs on every context change. When the context is the answered-questionnaire
        /// view model, the answers are rebuilt into stkItens each time.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The null-conditional call does nothing while the context is null or of another type.
            ViewModel?.MostreRespostas(stkItens);
        }
    }


    public partial class TarefaHistoricoQuestionarioView : ContentView
    {
        private ViewModels.Agenda.Historico.TarefaHistoricoQuestionarioViewModel ViewModel => BindingContext as ViewModels.Agenda.Historico.TarefaHistoricoQuestionarioViewModel;

        public TarefaHistoricoQuestionarioView()
        {
            InitializeComponent();
        }

        #region Eventos de click
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                var objeto = e.SelectedItem as CelulaGenericaViewModel;
                // The view model receives the text from ToString on the cell's Objeto, not the
                // object itself.
                ViewModel.MostreRespostas(objeto.Objeto.ToString());
                ((ListView)sender).SelectedItem = null;
            }
        }
        #endregion Eventos de click
    }


    public partial class TarefaHistoricoVisualizacaoView : ContentView
    {
        public TarefaHistoricoVisualizacaoView()
        {
            InitializeComponent();
        }
    }
}
