/*
 * Lets the user choose a payment method on the shared generic search page, optionally limited to
 * one team. Pesquise stores its options, pushes the page, wires the search callback, starts a
 * delayed background load and awaits selection or back. Each load asks the invoice service for
 * methods matching the typed text and turns them into cells; an empty result shows the info panel.
 * Errors are shown on screen and the search returns null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Pesquisa;
using QuaroTro.Telas.Views.Pesquisa;
using CydaTro.Objetos;
using CydaTro.ObjetosJSON;
using CydaTro.Servicos;
using Xamarin.Forms;

namespace QuaroTro.Util.Pesquisa
{
    public class PesquisaFormaPagamento
    {
        /// <summary>
        /// Each read creates a fresh object, so the stored options and View apply to one search
        /// only.
        /// </summary>
        public static PesquisaFormaPagamento Instancia { get { return new PesquisaFormaPagamento(); } }

        PesquisaGenericaView View { get; set; }
        bool AddUserLogado { get; set; }
        bool NomeToAgenda { get; set; }
        /// <summary>
        /// Null when the caller gives no team.
        /// </summary>
        EquipeApp EquipeFiltro { get; set; }

        public async Task<FormaPagamento> Pesquise(bool AddUserLogado, bool NomeToAgenda, EquipeApp equipeFiltro = null)
        {
            try
            {
                // Stored before the page is pushed because the first load reads EquipeFiltro.
                EquipeFiltro = equipeFiltro;
                this.AddUserLogado = AddUserLogado;
                this.NomeToAgenda = NomeToAgenda;
                View = VelneviaNavegacao.ObtenhaView<PesquisaGenericaViewModel, PesquisaGenericaView>();
                await VelneviaNavegacao.PushNavegacao<PesquisaGenericaView>(View);
                View.ViewModel.PesquiseOuLimpe = (s) =>
                {
                    PesquiseOuLimpe(s);
                };
                View.ViewModel.PlaceHolderPesquisa = "Forma de pagamento";
                View.ViewModel.Titulo = "Forma de pagamento";
                View.ViewModel.ShowInfo = false;
                MostreFormasDePagamento();
                return await AguardeCallBack();
            }
            catch (Exception ex)
            {
                ex.MostreExTela();
                return null;
            }
        }

        /// <summary>
        /// Empty or null text clears the field and reloads the full list. Any other text reloads
        /// the list filtered by that text.
        /// </summary>
        private void PesquiseOuLimpe(string TextoFiltro)
        {
            if (string.IsNullOrEmpty(TextoFiltro))
            {
                Limpe();
                return;
            }
            MostreFormasDePagamento(TextoFiltro);
        }

        private void Limpe()
        {
            View.ViewModel.TextoPesquisa = string.Empty;
            View.ViewModel.ShowInfo = false;
            MostreFormasDePagamento();
        }

        /// <summary>
        /// Back completes the task with null. Selection pops the page and completes it with the
        /// item cast to FormaPagamento. TrySetResult keeps only the first outcome.
        /// </summary>
        private Task<FormaPagamento> AguardeCallBack()
        {
            var Result = new TaskCompletionSource<FormaPagamento>();

            View.ViewModel.ClickVoltar = () =>
            {
                Result.TrySetResult(null);
            };

            View.ItemSelecionado = (t) =>
            {
                VelneviaNavegacao.Voltar(true);
                Result.TrySetResult((FormaPagamento)t);
            };
            return Result.Task;
        }

        private void MostreFormasDePagamento(string TextoFiltro = "")
        {
            View.ViewModel.IsRefreshView = true;
            // Each call runs its own task after a one-second delay. Overlapping calls each clear
            // and refill the list, so the last one to reach the main thread wins.
            Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(1000);
                    var Lista = ObtenhaFormasPagamento(TextoFiltro);
                    // List changes go through the main thread because ItensView belongs to the
                    // page.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await View.ViewModel.ItensView.ClearSafeAsync();
                        if (Lista.Count > 0)
                        {
                            View.ViewModel.ShowInfo = false;
                            View.ViewModel.ItensView.AddRangeSafe(Lista);
                        }
                        else
                        {
                            View.ViewModel.ShowInfo = true;
                        }
                    });
                }
                catch (Exception ex)
                {
                    ex.MostreExTela();
                }
                finally
                {
                    // Runs on the worker thread as soon as the UI update has been queued.
                    View.ViewModel.IsRefreshView = false;
                }
            });
        }

        private List<CelulaGenericaViewModel> ObtenhaFormasPagamento(string TextoFiltro = "")
        {
            // When EquipeFiltro is null, ?. skips ToFiltroIn and passes null as the team filter.
            // The other arguments are the same on every call.
            var formasPagamento =
                ServicoDeFatura.Instancia.ObtenhaFormasPagamentoFiltro(0, 25, TextoFiltro, true, EquipeFiltro?.ToFiltroIn());
            return UtilCelula.Instancia.FormaPagamentoToListCell(formasPagamento);
        }
    }
}
