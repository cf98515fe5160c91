/*
 * Lets the user pick a keyword (Tag) from the locally held tag list, using the shared generic
 * search page. Pesquise pushes the page, wires the search, not-found and back callbacks, starts a
 * background load and then awaits a task that selection or back completes. Typed text filters
 * through ServicoDeTag, and clearing the text reloads the full list. The not-found button first
 * downloads the tag list from the server and reloads it. Once a download has succeeded, further
 * presses open an explanation page instead.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Pesquisa;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Pesquisa;
using CydaTro.Objetos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Util.Pesquisa
{
    public class PesquisaDePalavraChave
    {
        /// <summary>
        /// Each read creates a new instance, so the busy flag and retry counter start from zero for
        /// every search.
        /// </summary>
        public static PesquisaDePalavraChave Instancia { get { return new PesquisaDePalavraChave(); } }

        PesquisaGenericaView View { get; set; }
        public async Task<Tag> Pesquise()
        {
            try
            {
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
                View.ViewModel.PlaceHolderPesquisa = "Descrição";
                View.ViewModel.Titulo = "Palavras chave";
                View.ViewModel.ShowInfo = false;
                MostrePalavresChave();
                // AguardeCallBack runs only after the first load has started, so the back and
                // selection handlers are attached at this point.
                return await AguardeCallBack();
            }
            catch (Exception ex)
            {
                ex.MostreExTela();
                return null;
            }
        }

        private Task<Tag> AguardeCallBack()
        {
            var Result = new TaskCompletionSource<Tag>();

            View.ViewModel.ClickVoltar = () =>
            {
                Result.TrySetResult(null);
            };

            // Selection pops the page before completing the task. The item is cast to Tag, so any
            // other type would throw inside the handler. TrySetResult keeps the first outcome.
            View.ItemSelecionado = (t) =>
            {
                VelneviaNavegacao.Voltar(true);
                Result.TrySetResult((Tag)t);
            };
            return Result.Task;
        }

        /// <summary>
        /// Set while a not-found request runs, so repeated presses don't start a second one. It is
        /// cleared in the finally.
        /// </summary>
        bool _buscandoServer = false;
        /// <summary>
        /// Counts successful downloads only. A failed download leaves it at 0, so the next press
        /// tries the server again.
        /// </summary>
        int _qtdeTryBuscaServer = 0;

        private void PesquiseOuLimpe(string TextoFiltro)
        {
            if (string.IsNullOrEmpty(TextoFiltro))
            {
                Limpe();
                return;
            }
            MostrePalavresChave(TextoFiltro);
        }

        private void Limpe()
        {
            View.ViewModel.TextoPesquisa = string.Empty;
            View.ViewModel.ShowInfo = false;
            MostrePalavresChave();
        }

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
                            // Clears the search text and reloads the list, then shows the busy
                            // indicator while the download runs.
                            Limpe();
                            View.ViewModel.IsRefreshView = true;
                            await Task.Delay(1000);
                            // On success, the counter moves to 1, the list is reloaded from the
                            // refreshed local data, and the user is told to search again. On
                            // failure, a no-internet alert is shown.
                            if (await ServicoDeTag.ObtenhaServico().DownloadListaTagFromServer())
                            {
                                _qtdeTryBuscaServer++;
                                MostrePalavresChave();
                                await UtilDisplayAlert.DisplayAlertOk("Ok, carregamos todos as informações, refaça a busca", false);
                            }
                            else {
                                UtilDisplayAlert.ShowAlertSemInternet();
                            }
                        }
                        else {
                            // Navigation is sent to the main thread because this code runs inside
                            // Task.Run.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await VelneviaNavegacao.Push<ExplicacaoPage>(new ExplicacaoPage(Enumeradores.ExplicacaoApp.TagNaoEncontrda), true);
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

        private void MostrePalavresChave(string TextoFiltro = "")
        {
            View.ViewModel.IsRefreshView = true;

            // Each call starts its own task. When calls overlap, each one clears and refills the
            // list, so the last to reach the main thread decides what is shown.
            Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(1000);
                    var Lista = ObtenhaPalavrasChave(TextoFiltro);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await View.ViewModel.ItensView.ClearSafeAsync();
                        // A non-empty result hides the info panel, and an empty one shows it, so
                        // the panel always matches the latest load.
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

        private List<CelulaGenericaViewModel> ObtenhaPalavrasChave(string TextoFiltro = "")
        {
            // A synchronous lookup; the empty default TextoFiltro is passed to the service as is.
            var tags = ServicoDeTag.ObtenhaServico().ObtenhaTagsEscolha(TextoFiltro);
            return UtilCelula.Instancia.TagToListCell(tags);
        }
    }
}
