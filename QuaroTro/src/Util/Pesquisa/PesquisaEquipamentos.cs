/*
 * Lets the user choose an equipment item on the shared generic search page, limited to the link
 * filters the caller passes in. Pesquise stores those filters, pushes the page, wires the search,
 * not-found and back callbacks, starts a delayed background load and awaits selection or back.
 * Each load asks ServicoDeEquipamento for items matching the filters and the typed text, then
 * turns them into cells. The not-found button downloads the equipment list once; after a
 * successful download, further presses open an explanation page. Errors are shown on screen and
 * the search returns null.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Pesquisa;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Pesquisa;
using CydaTro.Objetos.Equipamentos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Util.Pesquisa
{
    public class PesquisaEquipamentos
    {
        /// <summary>
        /// Each read is a new object, so Vinculos, the busy flag and the retry counter hold only
        /// the current search's state.
        /// </summary>
        public static PesquisaEquipamentos Instancia { get { return new PesquisaEquipamentos(); } }

        /// <summary>
        /// Filled from the caller's list at the start of Pesquise and sent with every query.
        /// </summary>
        readonly List<FiltroVinculoEquipamento> Vinculos = new List<FiltroVinculoEquipamento>();

        PesquisaGenericaView View { get; set; }
        public async Task<Equipamento> Pesquise(List<FiltroVinculoEquipamento> vinculos)
        {
            try
            {
                // A null list makes AddRange throw. The catch then shows the error, and the search
                // returns null.
                Vinculos.AddRange(vinculos);

                View = VelneviaNavegacao.ObtenhaView<PesquisaGenericaViewModel, PesquisaGenericaView>();
                await VelneviaNavegacao.PushNavegacao<PesquisaGenericaView>(View);
                View.ViewModel.PesquiseOuLimpe = (s) =>
                {
                    PesquiseOuLimpe(s);
                };
                View.ViewModel.ClickNaoEncontrou = () =>
                {
                    ClickNaoEncontrou();
                };
                View.ViewModel.PlaceHolderPesquisa = "Nome ou identificador";
                View.ViewModel.Titulo = "Equipamentos";
                View.ViewModel.ShowInfo = false;
                MostreEquipamentos();
                return await AguardeCallBack();
            }
            catch (Exception ex)
            {
                ex.MostreExTela();
                return null;
            }
        }

        /// <summary>
        /// Blocks a second not-found request while one is running. It is cleared in the finally.
        /// </summary>
        bool _buscandoServer = false;
        /// <summary>
        /// Rises only after a successful download. While it stays 0, each press retries the server.
        /// </summary>
        int _qtdeTryBuscaServer = 0;
        private void ClickNaoEncontrou()
        {
            if (!_buscandoServer) {
                _buscandoServer = true;
                Task.Run(async () =>
                {
                    try
                    {
                        if (_qtdeTryBuscaServer == 0)
                        {
                            // Resets the search text and reloads before the download, then shows
                            // the busy indicator while it runs.
                            Limpe();
                            View.ViewModel.IsRefreshView = true;
                            await Task.Delay(1000);
                            // On success, the list is reloaded from the downloaded data and the
                            // user is asked to search again. On failure, a no-internet alert
                            // appears and the counter stays 0.
                            if (await ServicoDeEquipamento.Instancia.DownloadListaDeEquipamentosAsync())
                            {
                                _qtdeTryBuscaServer++;
                                MostreEquipamentos();
                                await UtilDisplayAlert.DisplayAlertOk("Ok, carregamos todos as informações, refaça a busca", false);
                            }
                            else {
                                UtilDisplayAlert.ShowAlertSemInternet();
                            }
                        }
                        else
                        {
                            // Runs on the main thread because page navigation can't happen from
                            // the Task.Run worker.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await VelneviaNavegacao.Push<ExplicacaoPage>(new ExplicacaoPage(Enumeradores.ExplicacaoApp.EquipamentoNaoEncontrado), true);
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        ex.MostreExTela();
                    }
                    finally
                    {
                        View.ViewModel.IsRefreshView = false;
                        _buscandoServer = false;
                    }
                });
            }
        }

        private void PesquiseOuLimpe(string TextoFiltro)
        {
            if (string.IsNullOrEmpty(TextoFiltro))
            {
                Limpe();
                return;
            }
            // Non-empty text goes straight to the query. Empty or null text clears the field and
            // shows the unfiltered list.
            MostreEquipamentos(TextoFiltro);
        }

        private void Limpe()
        {
            View.ViewModel.TextoPesquisa = string.Empty;
            View.ViewModel.ShowInfo = false;
            MostreEquipamentos();
        }

        private Task<Equipamento> AguardeCallBack()
        {
            var Result = new TaskCompletionSource<Equipamento>();

            View.ViewModel.ClickVoltar = () =>
            {
                Result.TrySetResult(null);
            };

            // Pops the page and completes the task with the item cast to Equipamento. Any other
            // item type would throw here. A later back press finds the task already completed and
            // does nothing.
            View.ItemSelecionado = (t) =>
            {
                VelneviaNavegacao.Voltar(true);
                Result.TrySetResult((Equipamento)t);
            };
            return Result.Task;
        }

        private void MostreEquipamentos(string TextoFiltro = "")
        {
            View.ViewModel.IsRefreshView = true;
            // The one-second delay and the query run in the background. Only clearing and filling
            // the list is done on the main thread.
            Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(1000);
                    var Lista = ObtenhaEquipamentos(TextoFiltro);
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
                            // No matches shows the info panel in place of the list.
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

        private List<CelulaGenericaViewModel> ObtenhaEquipamentos(string TextoFiltro = "")
        {
            // Queries with the stored link filters and the typed text. The numeric arguments are
            // the same on every call.
            var equiapamentos = ServicoDeEquipamento.Instancia.GetEquipamentosPorVinculo(Vinculos,
                0,
                TextoFiltro,
                100,
                10);

            return UtilCelula.Instancia.EquipamentosToListCell(equiapamentos);
        }
    }
}
