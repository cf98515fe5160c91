/*
 * Lists the tasks that are currently running and checks them out, either all at once through
 * FinalizarTarefas or one at a time when a cell is tapped. PosConstrutor hooks back navigation and
 * builds the cells. Both paths get the GPS position once and keep it in Posicao, then call
 * FinalizeTasks. FinalizeTasks asks for confirmation and, behind a progress indicator, checks out
 * each eligible task, removes its cell and reports the outcome. When no cells remain, the screen
 * goes back. A task is eligible when the user may check out with pending issues or the task has
 * none.
 */
using System;
using QuaroTro.Telas.ViewModels.Interfaces;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using QuaroTro.Telas.Models;
using CydaTro;
using CydaTro.Objetos;
using QuaroTro.Util;
using FenraVex.Utilidades;
using Xamarin.Forms;


namespace QuaroTro.Telas.ViewModels.Agenda
{
    public class TarefasEmExecucaoViewModel : BaseViewModel, INavegacaoView
    {
        #region atributos

        /// <summary>
        /// Used only to build the cells in PosConstrutor.
        /// </summary>
        private List<Tarefa> _tarefasEmExecucao;

        #endregion

        #region action

        /// <summary>
        /// Receives true after a check-out empties the list; on back navigation it receives whether
        /// the list is empty at that moment.
        /// </summary>
        public Action<bool> Finalizou { get; set; }

        #endregion

        #region construtor

        public TarefasEmExecucaoViewModel(List<Tarefa> tarefasEmExecucao)
        {
            _tarefasEmExecucao = tarefasEmExecucao;
            // Stays empty until PosConstrutor runs.
            TarefasEmExecucao = new System.Collections.ObjectModel.ObservableCollection<CelulaTarefaExecucaoViewModel>();
            FinalizarTarefas = new Command(AcaoFinalizarTarefas);
        }

        public void PosConstrutor()
        {
            try
            {
                // Each call adds another handler to AcaoVoltar.
                Navegacao.AcaoVoltar += o =>
                {
                    Finalizou?.Invoke(TarefasEmExecucao.Count.Equals(0));
                };


                List<CelulaTarefaExecucaoViewModel> CelulasTarefa = _tarefasEmExecucao.Select(task => new CelulaTarefaExecucaoViewModel(task)).ToList();
                TarefasEmExecucao.AddRangeSafe(CelulasTarefa);
            }
            catch (Exception EX)
            {
                UtilEx.MostreExTela(EX);
            }
        }

        #endregion

        #region métodos

        //Command responsável pela finalização das tarefas listadas.
        private async void AcaoFinalizarTarefas()
        {
            try
            {
                // The position is fetched on the first check-out and reused afterwards. If the
                // lookup yields null, the next check-out asks again.
                Posicao = Posicao ?? await GpsForms.Instancia.GetPosicaoAtual(false, true, true);

                // ToList passes a snapshot of the cells. FinalizeTasks is not awaited, so this
                // catch covers the position lookup and only the start of that call.
                FinalizeTasks("A ação valerá para todas as tarefas listadas. Deseja realizar o check-out?", TarefasEmExecucao.ToList(), Posicao);
            }
            catch (Exception EX)
            {
                UtilEx.MostreExTela(EX);
                UtilNewRelic.RecordBreadCrumb($"Class TarefasEmExecucaoViewModel.cs | Method AcaoFinalizarTarefas | Exception : {EX.InnerException} ");
            }

        }

        public async void TrateTarefaSelecionada(CelulaTarefaExecucaoViewModel tarefaCell)
        {
            try
            {
                // Eligibility is tested before the GPS lookup, so a blocked task gets its message
                // without waiting for a position.
                if (PodeFinalizarTarefaManual(tarefaCell.Tarefa))
                {
                    Posicao = Posicao ?? await GpsForms.Instancia.GetPosicaoAtual(false, true, true);

                    FinalizeTasks($"A ação valerá para a tarefa #{tarefaCell.Tarefa.CodigoTarefa}. Deseja realizar o check-out?", new List<CelulaTarefaExecucaoViewModel>() { tarefaCell }, Posicao);
                }
                else
                {
                    await UtilDisplayAlert.DisplayAlertOk("Esta tarefa não pode ser finalizada, ela possui pendências", false);
                }
            }
            catch (Exception EX)
            {
                UtilEx.MostreExTela(EX);
                UtilNewRelic.RecordBreadCrumb($"Class TarefasEmExecucaoViewModel.cs | Method TrateTarefaSelecionada | Exception : {EX.InnerException} ");
            }
        }

        private async void FinalizeTasks(string Msg, List<CelulaTarefaExecucaoViewModel> Tasks, Gps Posicao)
        {
            if (!await UtilDisplayAlert.DisplayAlertYesNo(Msg, "Velnevia", "Sim", "Não"))
            {
                return;
            }
            await UtilProgressao.InvokeShowAsync(async () =>
             {
                 await Task.CompletedTask;
                 bool tarefaSemCheckout = false;
                 // Every task is tested again; an ineligible one keeps its cell and sets
                 // tarefaSemCheckout for the final message.
                 foreach (CelulaTarefaExecucaoViewModel tarefaCell in Tasks.ToList())
                 {
                     if (PodeFinalizarTarefaManual(tarefaCell.Tarefa))
                     {
                         Tarefa Task = tarefaCell.Tarefa;

                         // The check-out runs inside the loop, while removing the cell is posted
                         // to the main thread.
                         FacaCheckout(Task, Posicao);

                         Device.BeginInvokeOnMainThread(() => TarefasEmExecucao.Remove(tarefaCell));
                     }
                     else
                     {
                         tarefaSemCheckout = true;
                     }
                 }
                 if (tarefaSemCheckout)
                 {
                     await UtilDisplayAlert.DisplayAlertOk("Ação finalizada com sucesso. Algumas tarefas não foram finalizadas, pois possuem pendências.", false);
                 }
                 else
                 {
                     await UtilDisplayAlert.DisplayAlertOk("Ação finalizada com sucesso.", false);
                 }
                 // Once every cell is gone, the screen closes and callers get true.
                 if (TarefasEmExecucao.Count.Equals(0))
                 {
                     VelneviaNavegacao.Voltar();
                     Finalizou?.Invoke(true);
                 }
             });
        }

        private bool PodeFinalizarTarefaManual(Tarefa tarefa)
        {
            // True when the user's flag allows a check-out with issues, or when the task has none.
            // For example, with the flag off and TemPendencias true, the result is false.
            return (UtilAmbiente.UserLogado.FazCheckoutManualComPendencias || !tarefa.TemPendencias) ? true : false;
        }

        private void FacaCheckout(Tarefa Task, Gps Posicao)
        {
            // The distance is 0 when there is no position; otherwise it is measured from the
            // task's coordinates to the current position. The int cast below truncates it, so
            // 152.9 becomes 152.
            double Distancia = Posicao == null
                ? 0
                : UtilGps.DistanciaEntre(Task.Latitude, Task.Longitude, Posicao.Latitude, Posicao.Longitude);

            // Passes the current time, true, the GPS operation mode as an int, and null.
            UtilCheckinCheckout.FacaCheckOut(Task, (int)Distancia, UtilData.Now(), true, (int)GpsForms.Instancia.GpsOperacao, null);
        }
        #endregion
        #region propriedades

        public NavegacaoViewModel Navegacao { get; set; }

        public System.Collections.ObjectModel.ObservableCollection<CelulaTarefaExecucaoViewModel> TarefasEmExecucao { get; set; }
        /// <summary>
        /// Position cached by the first check-out on this screen.
        /// </summary>
        private CydaTro.Objetos.Gps Posicao { get; set; }
        public Command FinalizarTarefas { get; }

        #endregion

        public void Reload(Enumeradores.Reload r, object o)
        {
        }
    }
}
