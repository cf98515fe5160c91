/*
 * Opens the shared generic search page to show one client's event history and returns a task that
 * completes when the user leaves the page. The page is pushed, its search callback wired and its
 * labels set, and then a background load starts. The history is fetched once from the task service
 * for CodigoExternoCliente, turned into cells and kept in memory, so every later refresh shows
 * that same list. Errors are shown on screen and the search yields null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Pesquisa;
using QuaroTro.Telas.Views.Pesquisa;
using CydaTro.Objetos;
using CydaTro.Servicos;
using Xamarin.Forms;

namespace QuaroTro.Util.Pesquisa
{
    public class PesquisaDeHistoricoEvento
    {
        /// <summary>
        /// Each read builds a new instance, so View and the cached list belong to a single search
        /// and are never shared between calls.
        /// </summary>
        public static PesquisaDeHistoricoEvento Instancia { get { return new PesquisaDeHistoricoEvento(); } }

        PesquisaGenericaView View { get; set; }

        /// <summary>
        /// Null until the first fetch. After that it is returned unchanged, and nothing in the
        /// class resets it.
        /// </summary>
        List<CelulaGenericaViewModel> ListaEmMemoria;

        public string CodigoExternoCliente { get; set; }
        public async Task<HistoricoEvento> Pesquise(string codigoExternoCliente)
        {
            try
            {
                // Must be set before IniciePesquisaGenerica, because the load it starts reads this
                // property.
                this.CodigoExternoCliente = codigoExternoCliente;
                await IniciePesquisaGenerica();
                return await AguardeCallBack();
            }
            catch (Exception ex)
            {
                ex.MostreExTela();
                return null;
            }
        }

        /// <summary>
        /// Only ClickVoltar is wired here, so the returned task completes when the user goes back,
        /// and its value is always null. TrySetResult ignores any later presses.
        /// </summary>
        private Task<HistoricoEvento> AguardeCallBack()
        {
            var Result = new TaskCompletionSource<HistoricoEvento>();

            View.ViewModel.ClickVoltar = () =>
            {
                Result.TrySetResult(null);
            };

            return Result.Task;
        }

        private async Task IniciePesquisaGenerica()
        {
            View = VelneviaNavegacao.ObtenhaView<PesquisaGenericaViewModel, PesquisaGenericaView>();
            await VelneviaNavegacao.PushNavegacao<PesquisaGenericaView>(View);
            View.ViewModel.PesquiseOuLimpe = (s) =>
            {
                PesquiseOuLimpe(s);
            };
            // The search field is disabled. PesquiseOuLimpe never applies the text: any non-empty
            // value just reloads the same cached list.
            View.ViewModel.HabilitaCampoBusca = false;
            View.ViewModel.PlaceHolderPesquisa = "Descrição";
            View.ViewModel.Titulo = "Histórico de Eventos";
            View.ViewModel.ShowInfo = false;
            MostreHistorico();
        }

        private void PesquiseOuLimpe(string TextoFiltro)
        {
            if (string.IsNullOrEmpty(TextoFiltro))
            {
                Limpe();
                return;
            }
            MostreHistorico();
        }

        private void Limpe()
        {
            View.ViewModel.ShowInfo = false;
            View.ViewModel.TextoPesquisa = "";
            MostreHistorico();
        }

        private void MostreHistorico()
        {
            View.ViewModel.IsRefreshView = true;

            // Loading runs off the UI thread. The list changes are sent back through
            // BeginInvokeOnMainThread because ItensView belongs to the page.
            Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(1000);
                   var Lista = await ObtenhaHistoricoEvento();
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await View.ViewModel.ItensView.ClearSafeAsync();
                        if (Lista.Count > 0)
                        {
                            View.ViewModel.ItensView.AddRangeSafe(Lista);
                        }
                        else
                        {
                            // An empty history shows the info panel instead of rows.
                            View.ViewModel.ShowInfo = true;
                        }
                    });
                }
                catch (System.Exception ex)
                {
                    ex.MostreExTela();
                }
                finally
                {
                    View.ViewModel.IsRefreshView = false;
                }
            });
        }

        private async Task<List<CelulaGenericaViewModel>> ObtenhaHistoricoEvento()
        {
            if (ListaEmMemoria == null) {
                // ConfigureAwait(false) is harmless here, since the caller already runs inside
                // Task.Run.
                var historico = await ServicoDeTarefa.ObtenhaServico().ObtenhaHistoricoEventosApresentacao(CodigoExternoCliente).ConfigureAwait(false);
                ListaEmMemoria = UtilCelula.Instancia.HistoricoToListCell(historico);
            }
             return ListaEmMemoria;
        }
    }
}
