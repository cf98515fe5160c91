/*
 * Lists the paused tasks and lets the user resume one. The constructor starts MostreTarefas, which
 * rebuilds the cells from the task service on a worker thread, keeps ShowRefresh on while it runs,
 * and navigates back when no paused task remains. Choosing a task reloads it first. If it is still
 * paused and the user confirms, it is resumed through the service, Update is raised, a reload is
 * broadcast and the list is rebuilt. If it was already resumed, the user is told so and the list
 * is refreshed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Interfaces;
using CydaTro.Objetos;
using CydaTro.Servicos;
using QuaroTro.Util;
using CydaTro;
using FenraVex.Utilidades;

namespace QuaroTro.Telas.ViewModels.Agenda
{
    public class TarefasEmPausaViewModel : BaseViewModel
    {
        #region actions

        /// <summary>
        /// Raised after a task is resumed.
        /// </summary>
        public Action Update { get; set; }

        #endregion

        #region Propriedades

        #region obervable

        public ObservableCollection<CelulaTarefaExecucaoViewModel> itensTarefa { get; set; }

        #endregion

        private bool _ShowRefresh;
        public bool ShowRefresh
        {
            get => _ShowRefresh;
            set => SetProperty(ref _ShowRefresh, value);
        }

        #endregion

        #region Construtor

        public TarefasEmPausaViewModel()
        {
            itensTarefa = new ObservableCollection<CelulaTarefaExecucaoViewModel>();
            MostreTarefas();
        }

        #endregion

        #region métodos para a view

        public async void TrateTarefaEscolhida(Tarefa tarefa)
        {

            // Reloaded so that a task resumed elsewhere is seen as no longer paused.
            Tarefa Task = tarefa.Reload(false);

            if (Task.EmPausa)
            {
                if (await UtilDisplayAlert.DisplayAlertYesNo("Deseja reiniciar a tarefa em pausa?", "Velnevia", "Sim", "Não"))
                {
                    // The service receives the object passed in, while the broadcast below sends
                    // the copy reloaded at the start of this method.
                    ServicoDeTarefa.ObtenhaServico().PauseContinueTask(tarefa, Enumeradores.AcaoPausaTarefa.Continue, null);
                    Update?.Invoke();
                    VelneviaNavegacao.Reload(Enumeradores.Reload.Tarefa, Task);
                    // Rebuilding the list navigates back when the resumed task was the last one
                    // paused.
                    MostreTarefas();
                }
            }
            else
            {
                await UtilDisplayAlert.DisplayAlertOk("Esta tarefa já foi reiniciada", false);
                MostreTarefas();
            }
        }
        #endregion

        #region métodos
        private void MostreTarefas()
        {
            // Turned on before the background work starts and turned off in the finally block,
            // even after an exception.
            ShowRefresh = true;
            Task.Run(async () =>
                {
                    // The old cells are cleared before the service is asked for the current paused
                    // tasks.
                    await itensTarefa.ClearSafeAsync();
                    try
                    {
                        List<Tarefa> Tarefas = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasEmPausa();

                        foreach (Tarefa tarefa in Tarefas)
                        {
                            await itensTarefa.AddSafeAsync(new CelulaTarefaExecucaoViewModel(tarefa));
                            UtilNewRelic.RecordBreadCrumb($"Class TarefasEmPausaViewModel.cs | Method MostreTarefas | CodigoTarefa : {tarefa.CodigoTarefa}");
                        }

                        // An empty result closes the screen, so opening it with no paused tasks
                        // goes straight back.
                        if (Tarefas.Count.Equals(0))
                        {
                            VelneviaNavegacao.Voltar();
                        }
                    }
                    catch (Exception EX)
                    {
                        UtilEx.MostreExTela(EX);
                    }
                    finally
                    {
                        ShowRefresh = false;
                    }
                }
            );
        }
        #endregion
    }
}
