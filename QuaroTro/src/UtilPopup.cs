/*
 * Static helpers that show modal popup pages on the Rg.Plugins.Popup stack and hand the user's
 * answer back as a Task. Most Show methods create a TaskCompletionSource and build the page. On
 * the main thread they subscribe to a view-model event, clear the popup stack through
 * LimpeAntesAsync and push the page. When the event fires, the page is removed, the task is
 * completed with the event's value and the shared _processando flag is reset. Push and remove
 * failures are swallowed, while setup failures are shown through UtilEx.MostreExTela and complete
 * the task with null or false.
 */
using Acr.UserDialogs;
using QuaroTro.Telas.Componentes.Popup;
using QuaroTro.Telas.ViewModels.ViewModelComponente;
using QuaroTro.Util;
using CydaTro.ObjetosJSON;
using CydaTro.Objetos;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

public static class UtilPopup
{
    /// <summary>
    /// Longest time LimpeAntesAsync waits for AcessoAPilha before going on to pop the stack.
    /// </summary>
    private static readonly TimeSpan AcessoAPilhaTimeout = TimeSpan.FromMinutes(1);
    /// <summary>
    /// Initial count 1, so only one LimpeAntesAsync call at a time pops the popup stack.
    /// </summary>
    private static readonly System.Threading.SemaphoreSlim AcessoAPilha = new System.Threading.SemaphoreSlim(1);

    /// <summary>
    /// Set to true by ShowAsync when it opens a list dialog and reset to false by each dialog's
    /// answer handler; ShowAsync clears the stack an extra time when it finds the flag still set.
    /// </summary>
    private static bool _processando;

    /// <summary>
    /// Task of the last list dialog opened by ShowAsync. Used only on the main thread.
    /// </summary>
    private static TaskCompletionSource<ItemPopup> _pendente;

    /// <summary>
    /// Pushes a popup page and discards any exception from the push, so the caller's task keeps
    /// waiting for the view model's event instead of failing.
    /// </summary>
    private static async Task PushAsyncSafe(Rg.Plugins.Popup.Pages.PopupPage page)
    {
        try
        {
            await PopupNavigation.Instance.PushAsync(page);
        }
        catch (Exception)
        {
            
        }
    }

    /// <summary>
    /// Removes the page only when the popup stack is not empty and discards any exception; public
    /// so other screens can close a page through the same guarded path.
    /// </summary>
    public static async Task RemoveAsyncSafe(Rg.Plugins.Popup.Pages.PopupPage page)
    {
        try
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                await PopupNavigation.Instance.RemovePageAsync(page);
        }
        catch (Exception)
        {
            
        }
    }

    /// <summary>
    /// Unlike the TaskCompletionSource dialogs, this completes as soon as the GPS summary page is
    /// pushed, without waiting for the user to close it.
    /// </summary>
    public static async Task ShowDetalhesGpsUserAsync(ResumoGpsAppGestor resumo)
    {
        try
        {
            var TelaPopup = new PopupResumoGps(resumo);
            await LimpeAntesAsync();
            await PushAsyncSafe(TelaPopup);
        }
        catch (Exception ex)
        {
            UtilEx.MostreExTela(ex);
        }
    }

    /// <summary>
    /// Returns at once with a task that completes with the text raised by the view model's
    /// Justificativa event; it gets null only when setup throws before the main-thread dispatch.
    /// </summary>
    public static Task<string> ShowJustificativaPausaTarefa()
    {
        var Result = new TaskCompletionSource<string>();
        try
        {
            var TelaPopup = new PopupJustificaPausaTarefa();

            // Subscription, stack clearing and push run on the main thread; exceptions thrown
            // inside this async lambda are not caught by the surrounding try.
            Device.BeginInvokeOnMainThread(async () =>
            {
                var vm = TelaPopup.BindingContext as PopupJustificaPausaTarefaViewModel;
                // The handler is attached before the push so no answer can arrive unsubscribed; it
                // dispatches to the main thread again before touching the popup stack.
                vm.Justificativa += (jus) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await RemoveAsyncSafe(TelaPopup);
                        // TrySetResult ignores any later answer if the event fires more than once.
                        Result.TrySetResult(jus);
                        _processando = false;
                    });
                };
                await LimpeAntesAsync();
                await PushAsyncSafe(TelaPopup);
            });
        }
        catch (Exception ex)
        {
            UtilEx.MostreExTela(ex);
            Result.TrySetResult(null);
        }
        return Result.Task;


    }

    /// <summary>
    /// Same flow as ShowJustificativaPausaTarefa, completing with the Assinatura raised by
    /// ComplementoAssinatura.
    /// </summary>
    public static Task<Assinatura> ShowQuemEstaAssinando()
    {
        var Result = new TaskCompletionSource<Assinatura>();
        try
        {
            var TelaPopup = new PopupComplementoAssinaturaView();

            Device.BeginInvokeOnMainThread(async () =>
            {
                var vm = TelaPopup.BindingContext as PopupComplementoAssinaturaViewModel;
                vm.ComplementoAssinatura += (Item) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await RemoveAsyncSafe(TelaPopup);
                        Result.TrySetResult(Item);
                        _processando = false;
                        return;
                    });
                };
                await LimpeAntesAsync();
                await PushAsyncSafe(TelaPopup);
            });
        }
        catch (Exception ex)
        {
            UtilEx.MostreExTela(ex);
            Result.TrySetResult(null);
        }
        return Result.Task;
    }


    /// <summary>
    /// Same flow, completing with the string raised by the view model's Complemento event.
    /// </summary>
    public static Task<string> ShowComplementoEndereco()
    {
        var Result = new TaskCompletionSource<string>();
        try
        {
            var TelaPopup = new PopupComplementoEnderecoView();

            Device.BeginInvokeOnMainThread(async () =>
            {
                var vm = TelaPopup.BindingContext as PopupComplementoEnderecoViewModel;
                vm.Complemento += (Item) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await RemoveAsyncSafe(TelaPopup);
                        Result.TrySetResult(Item);
                        _processando = false;
                        return;
                    });
                };
                await LimpeAntesAsync();
                await PushAsyncSafe(TelaPopup);
            });
        }
        catch (Exception ex)
        {
            UtilEx.MostreExTela(ex);
            Result.TrySetResult(null);
        }
        return Result.Task;
    }

    /// <summary>
    /// Same flow for the equipment identifier page, whose view model also exposes a Complemento
    /// event.
    /// </summary>
    public static Task<string> ShowIdentificadorEquipamento()
    {
        var Result = new TaskCompletionSource<string>();
        try
        {
            var TelaPopup = new PopupIdentificadorEquipamentoView();

            Device.BeginInvokeOnMainThread(async () =>
            {
                var vm = TelaPopup.BindingContext as PopupIdentificadorEquipamentoViewModel;
                vm.Complemento += (Item) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await RemoveAsyncSafe(TelaPopup);
                        Result.TrySetResult(Item);
                        _processando = false;
                        return;
                    });
                };
                await LimpeAntesAsync();
                await PushAsyncSafe(TelaPopup);
            });
        }
        catch (Exception ex)
        {
            UtilEx.MostreExTela(ex);
            Result.TrySetResult(null);
        }
        return Result.Task;
    }

    /// <summary>
    /// Completes with the bool raised by Retorno, or with false rather than null when setup throws.
    /// </summary>
    public static Task<bool> ShowMensagemIndiqueGanhe()
    {
        var Result = new TaskCompletionSource<bool>();
        try
        {
            var TelaPopup = new PopupMensagemIndiqueGanhe();

            Device.BeginInvokeOnMainThread(async () =>
            {
                var vm = TelaPopup.BindingContext as PopupMensagemIndiqueGanheViewModel;
                vm.Retorno += (Item) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await RemoveAsyncSafe(TelaPopup);
                        Result.TrySetResult(Item);
                        _processando = false;
                        return;
                    });
                };
                await LimpeAntesAsync();
                await PushAsyncSafe(TelaPopup);
            });
        }
        catch (Exception ex)
        {
            UtilEx.MostreExTela(ex);
            Result.TrySetResult(false);
        }
        return Result.Task;
    }

    /// <summary>
    /// Pops every popup while holding the semaphore, so concurrent dialogs do not pop the stack at
    /// the same time. Each Show method calls it just before pushing, so only the newest dialog
    /// stays visible. Errors are shown on screen and not rethrown, and the caller goes on to push
    /// anyway.
    /// </summary>
    static async Task LimpeAntesAsync()
    {
        await AcessoAPilha.WaitAsync(AcessoAPilhaTimeout);
        try
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                await PopupNavigation.Instance.PopAllAsync();
            return;
        }
        catch (Exception ex)
        {
            UtilEx.MostreExTela(ex);
        }
        finally { AcessoAPilha.Release (); }
    }

    /// <summary>
    /// Shows the items under an optional title and completes with the chosen ItemPopup. It
    /// completes with null when the view model reports a null selection, when a newer list dialog
    /// replaces it, or when setup throws.
    /// </summary>
    public static Task<ItemPopup> ShowAsync(List<ItemPopup> Itens, string titulo = "")
    {
        var Result = new TaskCompletionSource<ItemPopup>();
        try
        {
            var TelaPopup = new PopupView();

            var ViewModel = new PopupViewModel(titulo);

            Device.BeginInvokeOnMainThread(async () =>
            {
                // An earlier list dialog that is still pending is answered with null and cleared
                // first.
                _pendente?.TrySetResult(null);
                _pendente = Result;
                // A previous dialog still marked in progress causes an extra clear here, besides
                // the one just before the push.
                if (_processando)
                {
                    await LimpeAntesAsync();
                }

                _processando = true;

                TelaPopup.BindingContext = ViewModel;

                // Items are loaded before ItemSelecionado is subscribed and before the page is
                // pushed.
                await ViewModel.ListaItens.AddRangeAsync(Itens);
                ViewModel.ItemSelecionado += async (ItemPopup Item) =>
                {
                    // A null selection completes the task with null but does not remove the page
                    // here.
                    if (Item != null)
                    {
                        await RemoveAsyncSafe(TelaPopup);
                        Result.TrySetResult(Item);
                        _processando = false;
                    }
                    else
                    {
                        Result.TrySetResult(null);
                        _processando = false;
                    }
                };
                await LimpeAntesAsync();
                await PushAsyncSafe(TelaPopup);
                // On iOS the dispatched lambda lingers 300 ms after the push; the returned task
                // does not wait for it.
                if (Xamarin.Forms.Device.RuntimePlatform == Device.iOS)
                    await Task.Delay(300);
            });
        }
        catch (Exception ex)
        {
            UtilEx.MostreExTela(ex);
            Result.TrySetResult(null);
        }
        return Result.Task;
    }

    /// <summary>
    /// Pushes a PopUpTop banner directly, without clearing the stack, and returns the page so the
    /// caller can remove it; push errors are rethrown to the caller.
    /// </summary>
    public static async Task<PopUpTop> PopupTop(string Titulo, string SubTitulo)
    {
        try
        {
            PopUpTop Page = new PopUpTop(Titulo, SubTitulo);
            await PopupNavigation.Instance.PushAsync(Page);

            return Page;
        }
        catch(Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// Shows the no-connection banner, waits 2000 ms on a thread-pool task, then removes it; the
    /// returned task completes only after this removal attempt, whose errors are discarded.
    /// </summary>
    public static async Task PopUpSemConexaoAsync()
    {
        try
        {
            PopUpTop Page = await PopupTop("Sem conexão", "Sua conexão com a internet está ruim");
            await Task.Run(async () =>
            {
                try
                {
                    await Task.Delay(2000);
                    await PopupNavigation.Instance.RemovePageAsync(Page);
                }
                catch (Exception)
                {
                    
                }
                return;
            });
        }
        catch(Exception)
        {
            throw;
        }
    }
    /// <summary>
    /// The view model is built from the payment and edit flag inside the main-thread dispatch, and
    /// the task completes with the Pagamento raised by PagamentoAction.
    /// </summary>
    public static Task<Pagamento> ShowPopupRecebimentoFatura(Pagamento pagamento, bool ehEdicao)
    {
        var Result = new TaskCompletionSource<Pagamento>();
        try
        {
            var TelaPopup = new PopupRecebimentoView();

            Device.BeginInvokeOnMainThread(async () =>
            {
                var vm = new PopupRecebimentoFaturaViewModel(pagamento, ehEdicao);

                TelaPopup.BindingContext = vm;

                vm.PagamentoAction += (Pagamento Item) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await RemoveAsyncSafe(TelaPopup);
                        Result.TrySetResult(Item);
                        _processando = false;
                        return;
                    });
                };
                await LimpeAntesAsync();
                await PushAsyncSafe(TelaPopup);
            });
        }
        catch (Exception ex)
        {
            UtilEx.MostreExTela(ex);
            Result.TrySetResult(null);
        }
        return Result.Task;
    }

    /// <summary>
    /// Completes with the FaturaObjeto raised by FaturaSelecionada on a view model built from the
    /// given list.
    /// </summary>
    public static Task<FaturaObjeto> ShowPopupSelecaoFatura(List<FaturaObjeto> faturas)
    {
        var Result = new TaskCompletionSource<FaturaObjeto>();
        try
        {
            var TelaPopup = new PopupSelecaoFatura();

            Device.BeginInvokeOnMainThread(async () =>
            {
                var vm = new PopupSelecaoFaturaViewModel(faturas);

                TelaPopup.BindingContext = vm;

                vm.FaturaSelecionada += (FaturaObjeto Item) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await RemoveAsyncSafe(TelaPopup);
                        Result.TrySetResult(Item);
                        _processando = false;
                        return;
                    });
                };
                await LimpeAntesAsync();
                await PushAsyncSafe(TelaPopup);
            });
        }
        catch (Exception ex)
        {
            UtilEx.MostreExTela(ex);
            Result.TrySetResult(null);
        }
        return Result.Task;
    }
}
