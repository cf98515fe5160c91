using QuaroTro.Telas.Models;
using CydaTro.Servicos;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Componentes.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaContentView : ContentView
    {
        public TarefaContentView()
        {
            InitializeComponent();
            PropertyChanged += TarefaContentView_PropertyChanged;
        }

        private void TarefaContentView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "BindingContext")
            {
                var viewmodel = BindingContext as CelulaTarefaViewModel;

                if (viewmodel != null)
                {
                    try
                    {
                        var tarefa = viewmodel.Tarefa.Reload();

                        if (!tarefa.DataVisualizacao.DataEhValida())
                        {
                            ServicoDeTarefa.ObtenhaServico().AtualizeTarefaVisualizada(tarefa.CodigoInterno, UtilData.Now());
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.TrateExcessao();
                    }
                }
            }
        }
    }
}
