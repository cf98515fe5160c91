/*
 * Shows product categories in a pushed search screen and returns the one the user taps, or null on
 * back or on a setup error. Pesquise wires the generic search view and awaits a
 * TaskCompletionSource that the back or selection handler set in AguardeCallBack completes. The
 * full list comes from ServicoDeProduto and is cached as cells. Filtered lists are built in memory
 * by a case-insensitive match on the description. "Not found" downloads the categories once with a
 * 30-second limit, drops the cache and reloads; later presses open an explanation page. Instancia
 * returns a new object each time, so the cache and counters start empty for each search.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Pesquisa;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using CydaTro.Servicos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Util.Pesquisa
{
    public class PesquisaCategoriaProduto
    {

        /// <summary>
        /// A factory, not a singleton: each read creates a separate instance with its own state.
        /// </summary>
        public static PesquisaCategoriaProduto Instancia
        {
            get
            {
                return new PesquisaCategoriaProduto();
            }
        }
        /// <summary>
        /// Assigned in Pesquise. The other methods use it without checking for null.
        /// </summary>
        PesquisaGenericaView View { get; set; }
        /// <summary>
        /// Cell cache for the unfiltered list. Null means it is rebuilt on next use.
        /// </summary>
        private List<CelulaGenericaViewModel> ListaEmMemoria { get; set; }
        /// <summary>
        /// Blocks overlapping downloads from repeated "not found" presses.
        /// </summary>
        bool _BuscandoServer { get; set; }
        /// <summary>
        /// Counts successful downloads. After the first one, "not found" shows the explanation
        /// instead of downloading.
        /// </summary>
        int _QtdeTryBuscaServer { get; set; }

        public async Task<ProdutoCategoria> Pesquise()
        {
            try
            {
                View = VelneviaNavegacao.ObtenhaView<Telas.ViewModels.Pesquisa.PesquisaGenericaViewModel, PesquisaGenericaView>();
                await VelneviaNavegacao.PushNavegacao(View, true);
                View.ViewModel.PesquiseOuLimpe = (s) => PesquiseOuLimpe(s);
                View.ViewModel.ClickNaoEncontrou = () => ClickNaoEncontrou();
                View.ViewModel.PlaceHolderPesquisa = "Descrição";
                View.ViewModel.Titulo = "Selecione a categoria";
                View.ViewModel.ShowInfo = false;
                // Starts the background load before the result handlers exist. AguardeCallBack
                // installs those next.
                MostreCategoriasProduto();

                return await AguardeCallBack();

            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
                return null;
            }
        }

        private Task<ProdutoCategoria> AguardeCallBack()
        {
            // Only the first completion counts, since TrySetResult ignores later ones.
            var Result = new TaskCompletionSource<ProdutoCategoria>();

            View.ViewModel.ClickVoltar = async () =>
            {
                Result.TrySetResult(null);
            };

            View.ItemSelecionado = (t) =>
            {
                // Asks navigation to go back, then returns the tapped item cast to
                // ProdutoCategoria.
                VelneviaNavegacao.Voltar(true);
                Result.TrySetResult((ProdutoCategoria)t);
            };

            return Result.Task;

        }

        private void PesquiseOuLimpe(string TextoFiltro)
        {

            // Null or empty text shows the cached full list. Other text filters it.
            if (String.IsNullOrEmpty(TextoFiltro))
                Limpe();
            else
                MostreCategoriasProduto(TextoFiltro);

        }

        private void Limpe()
        {
            // Resets the box and hides the empty-result message, then reloads all categories.
            View.ViewModel.TextoPesquisa = "";
            View.ViewModel.ShowInfo = false;
            MostreCategoriasProduto();
        }


        private void ClickNaoEncontrou()
        {

            if (!_BuscandoServer)
            {
                _BuscandoServer = true;
                Task.Run(async () =>
                {
                    try
                    {
                        // The first press downloads. A failure keeps the counter at 0, so the next
                        // press retries.
                        if (_QtdeTryBuscaServer == 0)
                        {

                            Limpe();
                            View.ViewModel.IsRefreshView = true;
                            await Task.Delay(1000);
                            // Category download with a 30-second timeout. A true result is treated
                            // as success.
                            var respServiceCategoria = await ServicoDeProduto.Instancia.CarregueCategoriasProdutoAsync(TimeSpan.FromSeconds(30));
                            if (respServiceCategoria)
                            {
                                _QtdeTryBuscaServer++;
                                // Clearing the cache makes MostreCategoriasProduto read the newly
                                // downloaded categories.
                                ListaEmMemoria = null;
                                MostreCategoriasProduto();
                                await UtilDisplayAlert.DisplayAlertOk("Ok, carregamos todos as informações, refaça a busca", false);
                            }
                            else
                            {
                                UtilDisplayAlert.ShowAlertSemInternet();

                            }
                        }
                        else
                        {
                            // This runs on a pool thread, so the page push goes through the main
                            // thread.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await VelneviaNavegacao.Push(new ExplicacaoPage(Enumeradores.ExplicacaoApp.CategoriaProdutoNaoEncontrado));

                            });

                        }
                    }
                    catch (Exception ex)
                    {
                        UtilEx.MostreExTela(ex);
                    }
                    finally
                    {
                        // Reached on every outcome. It ends the spinner and releases the press
                        // guard.
                        View.ViewModel.IsRefreshView = false;
                        _BuscandoServer = false;
                    }

                });
            }
        }

        private void MostreCategoriasProduto(string TextoFiltro = "")
        {


            // Turns the spinner on. The finally below turns it off once the UI update is queued,
            // not when it finishes.
            View.ViewModel.IsRefreshView = true;
            Task.Run(async () =>
               {
                   try
                   {
                       await Task.Delay(1000);
                       var Lista = ObtenhaCategoriasProduto(TextoFiltro);

                       Device.BeginInvokeOnMainThread(async () =>
                       {
                           // Clears the list on the main thread before adding the new cells.
                           await View.ViewModel.ItensView.ClearSafeAsync();

                           if (Lista.Count > 0)
                           {
                               View.ViewModel.ShowInfo = false;
                               View.ViewModel.ItensView.AddRangeSafe(Lista, false);

                           }
                           else
                           {

                               // With no matches, the list is left empty and the info message
                               // appears.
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


        /// <summary>
        /// The unfiltered result is cached until a successful server download.
        /// </summary>
        private List<CelulaGenericaViewModel> ObtenhaCategoriasProduto(string TextoFiltro = "")
        {
            if (string.IsNullOrEmpty(TextoFiltro))
            {
                // Unfiltered requests fill the cache on first use and reuse it afterwards.
                if (this.ListaEmMemoria == null)
                {
                    var Lista = ServicoDeProduto.Instancia.ObtenhaCategoriasProduto();
                    this.ListaEmMemoria = UtilCelula.Instancia.CategoriasProdutoToListCell(Lista);
                }

                return ListaEmMemoria;
            }
            else
            {
                // Filters locally on a fresh read from the service, not on the cache. A category
                // matches when its description contains the text, ignoring case. A null
                // description gives a null index and never matches. For example, "limp" matches
                // "Limpeza" but not "Bebidas".
                var Lista = ServicoDeProduto.Instancia.ObtenhaCategoriasProduto()
                    .Where(c => c.Descricao?.IndexOf(TextoFiltro, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
                
                return UtilCelula.Instancia.CategoriasProdutoToListCell(Lista);
            }
        }


    }
}
