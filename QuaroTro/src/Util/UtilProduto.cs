/*
 * Turns the app's selection screens into awaitable calls. Each Get method builds a view through
 * VelneviaNavegacao.ObtenhaView, links a completion delegate on its view model to a
 * TaskCompletionSource, and pushes the view on the main thread. It then returns the task, which
 * finishes only when the view model invokes that delegate with the chosen list of products,
 * services, additional costs or attachments for a quote, task or invoice. The two MostreDetalhes
 * methods instead push a details screen and give the caller nothing to await. All calls share one
 * lazily created instance.
 */
using QuaroTro.Telas.ViewModels.Agenda;
using QuaroTro.Telas.ViewModels.Produto;
using QuaroTro.Telas.ViewModels.Servicos;
using QuaroTro.Telas.Views.Fatura;
using QuaroTro.Telas.Views.Produto;
using QuaroTro.Telas.Views.Servicos;
using CydaTro.Objetos;
using CydaTro.Objetos.Produtos;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QuaroTro.Util
{

    public class UtilProduto
    {

        /// <summary>
        /// Backing field for Instancia; it stays null until the first read of Instancia.
        /// </summary>
        private static UtilProduto _Instancia;
        /// <summary>
        /// Created on first access and then reused for the rest of the process.
        /// </summary>
        public static UtilProduto Instancia
        {
            get
            {

                if (_Instancia == null)
                {
                    _Instancia = new UtilProduto();
                }
                return _Instancia;
            }
        }

        public Task<List<ProdutoAssociadoOrcamento>> GetItensParaOrcamento(List<ProdutoAssociadoOrcamento> sugestoes, bool movimentaEstoque = false)
        {

            // The returned task depends only on this source; nothing here cancels it or sets a
            // timeout, so it stays pending until the view model calls FimEscolha.
            TaskCompletionSource<List<ProdutoAssociadoOrcamento>> Ret = new TaskCompletionSource<List<ProdutoAssociadoOrcamento>>();

            var View = VelneviaNavegacao.ObtenhaView<PesquisaProdutoToOrcamentoViewModel, PesquisaProdutoToOrcamentoView>(sugestoes, movimentaEstoque);
            // The view model's FimEscolha delegate is the bridge from the screen back to the
            // awaiting caller; the list it receives becomes the task's result.
            View.ViewModel.FimEscolha = delegate (List<ProdutoAssociadoOrcamento> l)
            {
                // TrySetResult, not SetResult, so a second call of the delegate is ignored instead
                // of throwing InvalidOperationException on an already completed task.
                Ret.TrySetResult(l);
            };

            // The push runs through the UI dispatcher, so the method returns the pending task at
            // once, before the view is shown. An exception thrown by the push stays inside this
            // lambda and does not reach the returned task.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await VelneviaNavegacao.PushNavegacao<PesquisaProdutoToOrcamentoView>(View, true);
            });

            return Ret.Task;
        }

        public Task<List<ProdutoCustoAdicional>> GetCustoAdicional(List<ProdutoCustoAdicional> Sugestoes)
        {

            // Same pattern as GetItensParaOrcamento, but with the additional-cost search view.
            TaskCompletionSource<List<ProdutoCustoAdicional>> Ret = new TaskCompletionSource<List<ProdutoCustoAdicional>>();

            var View = VelneviaNavegacao.ObtenhaView<PesquisaCustoAdicionalViewModel, PesquisaCustoAdicionalView>(Sugestoes);
            View.ViewModel.FimEscolha = delegate (List<ProdutoCustoAdicional> l)
            {
                Ret.TrySetResult(l);
            };
            Device.BeginInvokeOnMainThread(async () =>
            {
                await VelneviaNavegacao.PushNavegacao<PesquisaCustoAdicionalView>(View, true);
            });

            return Ret.Task;

        }

        public Task<List<ProdutoCustoAdicional>> GetCustoAdicionalParaTarefa(List<ProdutoCustoAdicional> Sugestoes, bool tarefaFinalizada = false)
        {
            TaskCompletionSource<List<ProdutoCustoAdicional>> Ret = new TaskCompletionSource<List<ProdutoCustoAdicional>>();

            // Same view as GetCustoAdicional, with tarefaFinalizada passed to ObtenhaView as an
            // extra argument; the two methods differ only in that argument.
            var View = VelneviaNavegacao.ObtenhaView<PesquisaCustoAdicionalViewModel, PesquisaCustoAdicionalView>(Sugestoes, tarefaFinalizada);
            View.ViewModel.FimEscolha = delegate (List<ProdutoCustoAdicional> l)
            {
                Ret.TrySetResult(l);
            };
            Device.BeginInvokeOnMainThread(async () =>
            {
                await VelneviaNavegacao.PushNavegacao<PesquisaCustoAdicionalView>(View, true);
            });

            return Ret.Task;
        }

        /// <summary>
        /// Being async void, this returns to the caller at the first incomplete await and hands
        /// back no task, so the caller cannot await the screen or catch its exceptions.
        /// </summary>
        public async void MostreDetalhesProduto(Produto Produto, bool HabilitaAreaOrcamento = false, decimal CountOrcamento = 0, Func<decimal, Produto, bool> addCarrinho = null, Action FimEscolha = null, bool habilitaDesconto = true, bool desabilitaEdicaoValor = false, bool movimentaEstoque = false, bool ehNovoEditeProduto = false)
        {
            // The arguments are forwarded positionally to the view model, so their order here must
            // match what ProdutoDetalhesViewModel expects. The call is made directly, not through
            // Device.BeginInvokeOnMainThread as in the Get methods.
            await VelneviaNavegacao.PushNavegacao<ProdutoDetalhesViewModel, ProdutoDetalhesView>(true, Produto, HabilitaAreaOrcamento, CountOrcamento, addCarrinho, FimEscolha, habilitaDesconto, desabilitaEdicaoValor, movimentaEstoque, ehNovoEditeProduto);

        }

        /// <summary>
        /// Mirrors MostreDetalhesProduto for services, but CountOrcamento and the addCarrinho
        /// quantity are int here rather than decimal.
        /// </summary>
        public async void MostreDetalhesServico(Servicos Servico, bool HabilitaAreaOrcamento = false, int CountOrcamento = 0, Func<int, Servicos, bool> addCarrinho = null, Action FimEscolha = null, bool habilitaDesconto = true, bool ehNovoEditeServico = false)
        {

            // Positional forwarding again; the parameter order must match
            // ServicoDetalhesViewModel.
            await VelneviaNavegacao.PushNavegacao<ServicoDetalhesViewModel, ServicoDetalhesView>(true, Servico, HabilitaAreaOrcamento, CountOrcamento, addCarrinho, FimEscolha, habilitaDesconto, ehNovoEditeServico);

        }

        public Task<List<ServicoAssociadoOrcamento>> GetServicosParaOrcamento(List<ServicoAssociadoOrcamento> sugestoes)
        {
            TaskCompletionSource<List<ServicoAssociadoOrcamento>> Ret = new TaskCompletionSource<List<ServicoAssociadoOrcamento>>();

            var View = VelneviaNavegacao.ObtenhaView<PesquisaServicosToOrcamentoViewModel, PesquisaServicoToOrcamentoView>(sugestoes);
            View.ViewModel.FimEscolha = delegate (List<ServicoAssociadoOrcamento> l)
            {
                Ret.TrySetResult(l);
            };

            Device.BeginInvokeOnMainThread(async () =>
            {
                await VelneviaNavegacao.PushNavegacao<PesquisaServicoToOrcamentoView>(View, true);
            });

            return Ret.Task;
        }

        public Task<List<ProdutoAssociadoTarefa>> GetProdutosParaTarefa(List<ProdutoAssociadoTarefa> sugestoes, bool tarefaFinalizada = false, Enumeradores.ContextoCriacaoTarefa contexto = Enumeradores.ContextoCriacaoTarefa.Nenhum, bool movimentaEstoque = false)
        {
            TaskCompletionSource<List<ProdutoAssociadoTarefa>> Ret = new TaskCompletionSource<List<ProdutoAssociadoTarefa>>();

            // Reuses the product search view from the quote flow, with the task flag, creation
            // context and stock flag passed along.
            var View = VelneviaNavegacao.ObtenhaView<PesquisaProdutoToOrcamentoViewModel, PesquisaProdutoToOrcamentoView>(sugestoes, tarefaFinalizada, contexto, movimentaEstoque);
            // Only TarefaFimEscolha is hooked here, so the task completes only when the view model
            // reports through that delegate, not through FimEscolha.
            View.ViewModel.TarefaFimEscolha = delegate (List<ProdutoAssociadoTarefa> l)
            {
                Ret.TrySetResult(l);
            };

            Device.BeginInvokeOnMainThread(async () =>
            {
                await VelneviaNavegacao.PushNavegacao<PesquisaProdutoToOrcamentoView>(View, true);
            });

            return Ret.Task;
        }

        public Task<List<ServicoAssociadoTarefa>> GetServicosParaTarefa(List<ServicoAssociadoTarefa> sugestoes, bool tarefaFinalizada = false)
        {
            TaskCompletionSource<List<ServicoAssociadoTarefa>> Ret = new TaskCompletionSource<List<ServicoAssociadoTarefa>>();

            // Reuses the service search view from GetServicosParaOrcamento, with tarefaFinalizada
            // added.
            var View = VelneviaNavegacao.ObtenhaView<PesquisaServicosToOrcamentoViewModel, PesquisaServicoToOrcamentoView>(sugestoes, tarefaFinalizada);
            // The result arrives as ServicoAssociadoTarefa items through TarefaFimEscolha.
            View.ViewModel.TarefaFimEscolha = delegate (List<ServicoAssociadoTarefa> l)
            {
                Ret.TrySetResult(l);
            };

            Device.BeginInvokeOnMainThread(async () =>
            {
                await VelneviaNavegacao.PushNavegacao<PesquisaServicoToOrcamentoView>(View, true);
            });

            return Ret.Task;
        }

        public Task<List<ProdutoAssociadoFatura>> GetProdutosParaFatura(List<ProdutoAssociadoFatura> sugestoes, bool movimentaEstoque = false)
        {
            TaskCompletionSource<List<ProdutoAssociadoFatura>> Ret = new TaskCompletionSource<List<ProdutoAssociadoFatura>>();

            // Same product search view and arguments as GetItensParaOrcamento. The difference is
            // the delegate hooked below, which yields ProdutoAssociadoFatura items.
            var View = VelneviaNavegacao.ObtenhaView<PesquisaProdutoToOrcamentoViewModel, PesquisaProdutoToOrcamentoView>(sugestoes, movimentaEstoque);
            // The task completes only when FaturaFimEscolha is invoked.
            View.ViewModel.FaturaFimEscolha = delegate (List<ProdutoAssociadoFatura> l)
            {
                Ret.TrySetResult(l);
            };

            Device.BeginInvokeOnMainThread(async () =>
            {
                await VelneviaNavegacao.PushNavegacao<PesquisaProdutoToOrcamentoView>(View, true);
            });

            return Ret.Task;
        }

        public Task<List<ServicoAssociadoFatura>> GetServicosParaFatura(List<ServicoAssociadoFatura> sugestoes)
        {
            TaskCompletionSource<List<ServicoAssociadoFatura>> Ret = new TaskCompletionSource<List<ServicoAssociadoFatura>>();

            // Service search view again; it completes through FaturaFimEscolha with
            // ServicoAssociadoFatura items.
            var View = VelneviaNavegacao.ObtenhaView<PesquisaServicosToOrcamentoViewModel, PesquisaServicoToOrcamentoView>(sugestoes);
            View.ViewModel.FaturaFimEscolha = delegate (List<ServicoAssociadoFatura> l)
            {
                Ret.TrySetResult(l);
            };

            Device.BeginInvokeOnMainThread(async () =>
            {
                await VelneviaNavegacao.PushNavegacao<PesquisaServicoToOrcamentoView>(View, true);
            });

            return Ret.Task;
        }

        public Task<List<AnexoFatura>> GetAnexosParaFatura(List<AnexoFatura> sugestoes, bool movimentaEstoque = false)
        {
            TaskCompletionSource<List<AnexoFatura>> Ret = new TaskCompletionSource<List<AnexoFatura>>();


            // Opens the invoice attachments view with the given list; only sugestoes is passed to
            // ObtenhaView.
            var View = VelneviaNavegacao.ObtenhaView<FaturaAnexosViewModel, FaturaAnexosView>(sugestoes);
            // The attachment screen reports through its own FaturaAnexoFimEscolha delegate, which
            // completes the returned task.
            View.ViewModel.FaturaAnexoFimEscolha = delegate (List<AnexoFatura> l)
            {
                Ret.TrySetResult(l);
            };

            // As in the other Get methods, the push is queued on the UI thread and the pending
            // task is returned immediately.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await VelneviaNavegacao.PushNavegacao<FaturaAnexosView>(View, true);
            });

            return Ret.Task;
        }
    }
}
