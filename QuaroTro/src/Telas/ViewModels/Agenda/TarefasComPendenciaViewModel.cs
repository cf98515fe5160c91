/*
 * Lists the tasks that still have open issues, one cell per task. The constructor stores the list,
 * publishes Recarregue through the static Reload so that other code can report a changed task, and
 * fills the cells on a background task. Tapping a cell opens that task's report screen. When the
 * user navigates back, Finalizou reports whether the list of tasks given to the constructor is
 * empty.
 */
using System;
using QuaroTro.Telas.ViewModels.Interfaces;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using CydaTro;
using CydaTro.Objetos;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using System.Linq;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.Views.Agenda.Relatorio;
using QuaroTro.Util;
using FenraVex.Utilidades;

namespace QuaroTro.Telas.ViewModels.Agenda
{
    public class TarefasComPendenciaViewModel : BaseViewModel, INavegacaoView
    {
        #region actions
        /// <summary>
        /// Called on back navigation with whether TarefasPendentes holds no entries.
        /// </summary>
        public Action<bool> Finalizou { get; set; }
        /// <summary>
        /// Raised after a reported task is found to have no open issues.
        /// </summary>
        public Action Update { get; set; }
        #endregion

        #region propriedades

        /// <summary>
        /// The list given to the constructor. Recarregue removes cells from itensTarefa but never
        /// changes this list.
        /// </summary>
        List<Tarefa> TarefasPendentes = new List<Tarefa>();

        public ObservableCollection<CelulaTarefaExecucaoViewModel> itensTarefa { get; set; }

        /// <summary>
        /// Static, so each construction overwrites it. Only the most recently built instance
        /// receives reports.
        /// </summary>
        public static Action<Tarefa> Reload { get; set; }

        #endregion

        #region construtor

        public TarefasComPendenciaViewModel(List<Tarefa> L)
        {
            TarefasPendentes = L;
            itensTarefa = new ObservableCollection<CelulaTarefaExecucaoViewModel>();
            Reload = Recarregue;
            // Filling starts in the constructor, before Navegacao is assigned.
            MostreItens();
        }

        public void PosConstrutor()
        {
            // Each call adds another handler, so PosConstrutor is meant to run once per instance.
            Navegacao.AcaoVoltar += o =>
            {
                Finalizou?.Invoke(TarefasPendentes.Count.Equals(0));
            };
        }

        #endregion

        #region navegação
        public NavegacaoViewModel Navegacao { get; set; }
        #endregion

        #region Métodos
        /// <summary>
        /// Runs on the main thread and only drops a task once it has no more open issues.
        /// </summary>
        void Recarregue(Tarefa T)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // A task that still has issues is ignored. Update is raised whenever it has none,
                // even if no cell matched.
                if (T.TemPendencias is false)
                {
                    // Cells are matched by CodigoInterno rather than by reference, because T may
                    // be a different copy of the same task.
                    CelulaTarefaExecucaoViewModel itemTarefa = itensTarefa.GetFirstOrDefault(t => t.Tarefa.CodigoInterno == T.CodigoInterno);
                    if (itemTarefa != null)
                    {
                        itensTarefa.Remove(itemTarefa);
                    }
                    Update?.Invoke();
                }
            });
        }

        private void MostreItens()
        {
            // Clears the cells and then adds one per pending task in list order on a worker
            // thread. Any exception is shown through UtilEx instead of being lost with the task.
            Task.Run(async () =>
            {
                try
                {
                    await itensTarefa.ClearSafeAsync();
                    foreach (var tarefaPendente in TarefasPendentes)
                    {

                        await itensTarefa.AddSafeAsync(new CelulaTarefaExecucaoViewModel(tarefaPendente));

                    }
                }
                catch (Exception EX)
                {
                    UtilEx.MostreExTela(EX);
                }
            });
        }


        #endregion
        #region métodos da view

        //Tapa na célula
        [ExcludeFromCodeCoverage]
        public async void TrateItemEscolhido(CelulaTarefaExecucaoViewModel Item)
        {
            try
            {
                // Builds the report view for the tapped cell's task and pushes it onto navigation.
                TarefaRelatorioView viewModel = VelneviaNavegacao.ObtenhaView<TarefaRelatorioViewModel, TarefaRelatorioView>(Item.Tarefa);
                await VelneviaNavegacao.PushNavegacao<TarefaRelatorioView>(viewModel);
            }
            catch (Exception EX)
            {
                UtilEx.MostreExTela(EX);
            }
        }

        //Verifica se a finalizacao da pendencia liberou a finalizacao da tarefa
        async void ValideFinalizacaoDePendencia(CelulaTarefaExecucaoViewModel Item)
        {
            try
            {
                Tarefa tarefa = Item.Tarefa.Reload(false);
                if (tarefa != null && tarefa.TemPendencias is false)
                {
                    if (itensTarefa.Contains(Item))
                    {
                        itensTarefa.Remove(Item);
                    }

                    if (itensTarefa.Count.Equals(0))
                    {
                        await UtilDisplayAlert.DisplayAlertOk("Todas as pendências foram resolvidas, parabéns!", false);
                        VelneviaNavegacao.Voltar();
                        Finalizou?.Invoke(true);
                    }
                }
            }
            catch (Exception EX)
            {
                UtilEx.MostreExTela(EX);
            }

        }
        #endregion

        /// <summary>
        /// Implemented explicitly because the static property Reload already uses that name in this
        /// class.
        /// </summary>
        void INavegacaoView.Reload(Enumeradores.Reload r, object o)
        {
        }
    }
}
