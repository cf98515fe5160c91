/*
 * List cell that records its task as viewed whenever its BindingContext changes. The constructor
 * subscribes to the cell's own PropertyChanged, which routes a new context to MarqueVisualizada.
 * That method reloads the task and stamps the current time through ServicoDeTarefa only when no
 * valid viewing date is stored yet.
 */
using QuaroTro.Telas.Models;
using CydaTro.Servicos;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaViewCell : ViewCell
    {
        public TarefaViewCell()
        {
            InitializeComponent();
            PropertyChanged += TarefaViewCell_PropertyChanged;
        }

        private void TarefaViewCell_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any other property change of the cell is ignored.
            if (e.PropertyName == "BindingContext")
            {
                MarqueVisualizada(BindingContext);
            }
        }

        /// <summary>Stamps the task of a cell's new context as viewed (the agenda's TarefaContentView too).</summary>
        internal static void MarqueVisualizada(object bindingContext)
        {
            var viewmodel = bindingContext as CelulaTarefaViewModel;

            // Contexts of any other type are skipped without error.
            if (viewmodel != null)
            {
                try
                {
                    var tarefa = viewmodel.Tarefa.Reload();

                    // An existing valid DataVisualizacao is kept, so an earlier stamp is not
                    // overwritten.
                    if (!tarefa.DataVisualizacao.DataEhValida())
                    {                        
                        ServicoDeTarefa.ObtenhaServico().AtualizeTarefaVisualizada(tarefa.CodigoInterno, UtilData.Now());
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from reloading or updating is caught here and handed to
                    // TrateExcessao.
                    ex.TrateExcessao();
                }
            }
        }
    }
}
