/*
 * Lets the user view and change a task's mileage. PosConstrutor must run after Navegacao is set.
 * It rounds the stored value to one decimal place for display, sets editability from PodeEditar,
 * and connects the save button to SalveFake. SalveFake starts UpdateQuilometragemAsync, confirms
 * success and navigates back. Updates go through a static semaphore shared by every instance, and
 * they write only when the value differs from the stored one.
 */
using QuaroTro.Telas.ViewModels.Interfaces;
using CydaTro.Objetos;
using CydaTro.Servicos;
using QuaroTro;
using System;
using Xamarin.Forms;
using System.Threading;
using System.Threading.Tasks;
using QuaroTro.Util;

namespace QuaroTro.Telas.ViewModels.Agenda.Relatorio
{
    public class TarefaRelatorioQuilometragemViewModel : BaseViewModel, INavegacaoView
    {
        #region |   Atributos    |
        private decimal _quilometragem = 0;
        private bool _PodeEditar;
        /// <summary>
        /// Fetches the task service on every access instead of keeping a reference.
        /// </summary>
        private ServicoDeTarefa Servico { get { return ServicoDeTarefa.ObtenhaServico(); } }
        /// <summary>
        /// Set before the check runs, so the not-started validation is shown at most once per view
        /// model, whatever its outcome.
        /// </summary>
        private bool _ValidouTaskNaoIniciada;
        private Tarefa TarefaRelatorio { get; set; }
        private static readonly TimeSpan LockUpdateTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// A single slot shared by every instance, so only one mileage update runs at a time. The
        /// wait for it is bounded at one minute.
        /// </summary>
        private static readonly SemaphoreSlim LockUpdate = new SemaphoreSlim(1);
        #endregion

        #region |   Construtor   |
        public TarefaRelatorioQuilometragemViewModel(Tarefa tarefa)
        {
            this.TarefaRelatorio = tarefa;
        }
        #endregion

        #region |   Propriedades   |
        public NavegacaoViewModel Navegacao { get; set; }
        public decimal Quilometragem
        {
            get
            {
                return _quilometragem;
            }
            set
            {
                SetProperty(ref _quilometragem, value);
            }
        }

        public bool PodeEditar
        {
            get
            {
                return _PodeEditar;
            }
            set
            {
                SetProperty(ref _PodeEditar, value);
            }
        }
        #endregion

        #region   |   Public Métodos    |

        public void PosConstrutor()
        {
            try
            {
                this.Navegacao.TextoSegundoBotao = "Salvar";
                this.Navegacao.SegundoBotao = new Command(this.SalveFake);
                // Formatting with "N1" and parsing the string back rounds to one decimal place.
                // Example: a stored 12.36 becomes "12.4" and then 12.4.
                string Value = (this.TarefaRelatorio.Quilometragem).ToString("N1");
                this.Quilometragem = Convert.ToDecimal(Value);
                this.PodeEditar = TarefaRelatorio.PodeEditar == Enumeradores.EdicaoTarefa.Ok;
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex);
                // The error is handled first and then rethrown, so the caller also sees it.
                throw;
            }
        }

        /// <summary>
        /// Starts the update without awaiting it and then shows the success message. It goes back
        /// after a 500 ms delay on a separate task.
        /// </summary>
        private async void SalveFake()
        {
            UpdateQuilometragemAsync();
            await UtilDisplayAlert.DisplayAlertOk("Informações salvas com sucesso", false);

            await Task.Factory.StartNew(async () =>
            {
                await Task.Delay(500);
                VelneviaNavegacao.Voltar(true);
            });
        }

        private async void ValideTarefaNaoIniciada()
        {
            if (this._ValidouTaskNaoIniciada == false)
            {
                this._ValidouTaskNaoIniciada = true;
                await UtilTarefa.Instancia.ValideInsercaoDeDadosTarefaNaoIniciada(this.TarefaRelatorio.Reload(false));
            }
        }

        /// <summary>
        /// Compares the screen value, converted to double, with the mileage of a freshly reloaded
        /// task. When they are equal nothing is written. Otherwise the value is written to the held
        /// task, local storage and the server, the task screen reloads, and the task's pendency is
        /// updated. The semaphore is released in the finally block even when a step throws.
        /// </summary>
        public async Task UpdateQuilometragemAsync()
        {
            await LockUpdate.WaitAsync(LockUpdateTimeout);
            try
            {
                double novoValor = Convert.ToDouble(Quilometragem);
                if (novoValor != this.TarefaRelatorio.Reload(false).Quilometragem)
                {
                    // ValideTarefaNaoIniciada is async void, so the update continues without
                    // waiting for the validation's answer.
                    ValideTarefaNaoIniciada();
                    this.TarefaRelatorio.Quilometragem = novoValor;
                    Servico.AtualizeKmTarefa(this.TarefaRelatorio.CodigoInterno, novoValor);
                    Servico.AtualizeKmTarefaToServer(this.TarefaRelatorio.CodigoInterno, novoValor);
                    VelneviaNavegacao.Reload(Enumeradores.Reload.Tarefa, this.TarefaRelatorio);
                    UtilTrace.Instancia.TraceAcao("Tarefa/Quilometragem/Salva quilometragem");
                    ServicoDeTarefa.ObtenhaServico().AtualizePendenciaTarefa(true, this.TarefaRelatorio.CodigoTarefa);
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
            finally
            {
                LockUpdate.Release();
            }
        }

        #endregion

        #region Interfaces

        /// <summary>
        /// Required by INavegacaoView. It is empty, so reload requests sent to this screen do
        /// nothing here.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {
        }
        #endregion
    }
}
