/*
 * Opens a generic search page for picking a Checklist, optionally limited by the
 * ApenasParaEquipamento flag that every service query receives, and returns the choice or null.
 * Besides the text, not-found and back callbacks, it shows the sync button and wires it to
 * DownloadTodosQuestionariosPerguntas, a full download behind a connectivity check and a loading
 * dialog. Loads wait one second on a pool thread, then refill ItensView on the main thread; the
 * unfiltered list is cached in ListaEmMemoria and dropped after any successful download. The
 * not-found button downloads until one attempt succeeds and opens an explanation page after that.
 */
using Acr.UserDialogs;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.ViewModels.Pesquisa;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Pesquisa;
using CydaTro.Objetos;
using CydaTro.Servicos;
using static Enumeradores;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QuaroTro.Util.Pesquisa
{
    public class PesquisaQuestionarios
    {
        bool _BuscandoServer;
        int _QtdeTryBuscaServer;
        public static PesquisaQuestionarios Instancia
        {
            get
            {
                return new PesquisaQuestionarios();
            }
        }
        private PesquisaGenericaView View { get; set; }
        /// <summary>
        /// Stored by Pesquise before the first load, because ObtenhaQuestionarios reads it for both
        /// cached and filtered queries.
        /// </summary>
        private bool PesquisaApenasParaEquipamento { get; set; }

        public async Task<Checklist> Pesquise(bool ApenasParaEquipamento)
        {
            try
            {
                PesquisaApenasParaEquipamento = ApenasParaEquipamento;

                View = VelneviaNavegacao.ObtenhaView<PesquisaGenericaViewModel, PesquisaGenericaView>();
                await VelneviaNavegacao.PushNavegacao(View);
                View.ViewModel.PesquiseOuLimpe = new Action<string>((s) =>
                {
                    PesquiseOuLimpe(s);
                });
                View.ViewModel.ClickNaoEncontrou = new Action(() =>
                {
                    ClickNaoEncontrou();
                });

                // The Action returns at the first await inside this async lambda; errors from the
                // download body are handled by that method's own catch.
                View.ViewModel.ClickBotaoDownload = new Action(async () =>
                {
                    await DownloadTodosQuestionariosPerguntas();
                });

                View.ViewModel.PlaceHolderPesquisa = "Descrição";
                View.ViewModel.Titulo = "Questionários";
                View.ViewModel.ShowInfo = false;
                View.ViewModel.ShowBotaoSync = true;

                MostreQuestionarios();

                return await AguardeCallBack();
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }

            return null;
        }
        private Task<Checklist> AguardeCallBack()
        {
            var Result = new TaskCompletionSource<Checklist>();

            View.ViewModel.ClickVoltar = new Action(() =>
            {
                Result.TrySetResult(null);
            });

            // Picking an item pops the page and casts the object to Checklist; a later back call
            // finds the task already completed.
            View.ItemSelecionado = new Action<object>((t) =>
            {
                VelneviaNavegacao.Voltar();

                Result.TrySetResult((Checklist)t);
            });

            return Result.Task;
        }

        /// <summary>
        /// The refresh flag is raised on the calling thread; the background task lowers it when
        /// done.
        /// </summary>
        private void MostreQuestionarios(string TextoFiltro = "")
        {
            View.ViewModel.IsRefreshView = true;

            Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(1000);

                    var Lista = ObtenhaQuestionarios(TextoFiltro);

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
                    UtilEx.MostreExTela(ex);
                }
                finally
                {
                    View.ViewModel.IsRefreshView = false;
                }
            });
        }

        private void PesquiseOuLimpe(String TextoFiltro)
        {
            if(String.IsNullOrEmpty(TextoFiltro))
            {
                Limpe();

                return;
            }
            MostreQuestionarios(TextoFiltro);
        }

        private void Limpe()
        {
            View.ViewModel.TextoPesquisa = "";
            View.ViewModel.ShowInfo = false;

            MostreQuestionarios();
        }

        private void ClickNaoEncontrou()
        {
            if (_BuscandoServer)
                return;

            _BuscandoServer = true;

            // StartNew with an async lambda returns once the lambda reaches its first await;
            // nothing awaits it, so results and errors are handled inside.
            Task.Factory.StartNew(async () =>
            {
                try
                {
                    // Example: counter 0 and a download returning true gives counter 1 and a
                    // reload; a false return shows an alert and keeps 0, so the next tap downloads
                    // again.
                    if (_QtdeTryBuscaServer == 0)
                    {
                        // Limpe resets the text and starts its own load before the download
                        // begins.
                        Limpe();

                        View.ViewModel.IsRefreshView = true;

                        await Task.Delay(1000);

                        var refresh = await ServicoDeChecklist.ObtenhaServico().CarregueQuestionariosFromServerAsync(TimeSpan.FromMinutes(1));

                        if (refresh)
                        {
                            _QtdeTryBuscaServer += 1;

                            ListaEmMemoria = null;
                            MostreQuestionarios();

                            await UtilDisplayAlert.DisplayAlertOk("Ok, carregamos todos as informações, refaça a busca");

                            return;
                        }

                        await UtilDisplayAlert.DisplayAlertOk("Não encontramos nenhuma informação ou você está sem internet. Tente novamente mais tarde.");

                        return;
                    }

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await VelneviaNavegacao.Push(new ExplicacaoPage(Enumeradores.ExplicacaoApp.QuestionarioNaoEncontrado));
                    });
                }
                catch (Exception ex)
                {
                    UtilEx.MostreExTela(ex);
                }
                finally
                {
                    View.ViewModel.IsRefreshView = false;

                    _BuscandoServer = false;
                }
            });
        }
        private async Task DownloadTodosQuestionariosPerguntas()
        {
            try
            {            
                // Only NetworkAccess.Internet counts as online; any other state shows the alert
                // without calling the server.
                if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet)
                {
                    UserDialogs.Instance.ShowLoading("Buscando");

                    // The extra true argument sets this call apart from the not-found download,
                    // which passes only the timeout.
                    var downloadSucesso = await ServicoDeChecklist.ObtenhaServico().CarregueQuestionariosFromServerAsync(TimeSpan.FromMinutes(1), true);

                    // A false result shows no message; the finally block still hides the loading
                    // dialog and reloads.
                    if (downloadSucesso)
                    {
                        ListaEmMemoria = null;

                        MostreQuestionarios();

                        await UtilDisplayAlert.DisplayAlertOk("Questionários e perguntas atualizadas!");
                    }
                }
                else
                {
                    await UtilDisplayAlert.DisplayAlertOk("Não foi possível atualizar os questionários ou você está sem internet. Tente novamente mais tarde.");
                }

                return;
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);

                return;
            }
            finally
            {
                // Runs on every path, so HideLoading is called even when offline and ShowLoading
                // never ran, and Limpe resets the search text and reloads, which after a
                // successful download means a second reload follows the one above.
                UserDialogs.Instance.HideLoading();
                Limpe();
            }
        }
        /// <summary>
        /// Null until the first empty-filter load; both download paths set it back to null so fresh
        /// data is shown.
        /// </summary>
        private List<CelulaGenericaViewModel> ListaEmMemoria;
        private List<CelulaGenericaViewModel> ObtenhaQuestionarios(String TextoFiltro = "")
        {
            // The unfiltered list is built once per screen and rebuilt after a successful
            // download.
            if (string.IsNullOrEmpty(TextoFiltro))
            {
                if (ListaEmMemoria == null)
                {
                    var lista = ServicoDeChecklist.ObtenhaServico().ObtenhaQuestionariosSugestao("", PesquisaApenasParaEquipamento);
                    ListaEmMemoria = UtilCelula.Instancia.QuestionarioToListCell(lista);
                }

                return ListaEmMemoria;
            }
            // Filtered results are recomputed on each call with the same equipment flag and never
            // stored.
            var questionarios = ServicoDeChecklist.ObtenhaServico().ObtenhaQuestionariosSugestao(TextoFiltro, PesquisaApenasParaEquipamento);

            return UtilCelula.Instancia.QuestionarioToListCell(questionarios);
        }
    }
}
