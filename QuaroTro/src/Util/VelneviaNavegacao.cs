/*
 * Static navigation hub for a Xamarin.Forms app. It builds a content view or page from a
 * view-model/view type pair, then either places it inside the shared home page or wraps it in a
 * NavegacaoPage pushed as a modal, and it pops modals back off. Busy indicator, banner text,
 * status bar and a questionnaire flag kept through UtilAmbiente are fanned out to the home view
 * model and to each NavegacaoViewModel found on the modal stack. Static flags
 * (ProcessandoNavegacao, ProcessandoHome, IsBusyNav) make overlapping navigation requests return
 * early instead of queueing, while semaphores run reloads one at a time. For Android recreation,
 * CacheViewsToOnCreateAndroid snapshots modal contents and RelanceViesPosOnCreateAndroid later
 * pushes them again.
 */
using QuaroTro.Controladores;
using QuaroTro.Telas.Views;
using QuaroTro.Telas.Views.Despesa;
using QuaroTro.Telas.Views.Foto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using CydaTro;
using ViewModels = QuaroTro.Telas.ViewModels;

namespace QuaroTro.Util
{
    /// <summary>
    /// All state and members are static. An instance exists only for Dispose, which clears
    /// IsBusyNav for every caller.
    /// </summary>
    public class VelneviaNavegacao : IDisposable
    {
        /// <summary>
        /// Read on each access, so it follows the root page after CarregueHome replaces
        /// Application.Current.MainPage.
        /// </summary>
        private static Page MainPage => Application.Current.MainPage;
        private static readonly SemaphoreSlim lockSwipe = new SemaphoreSlim(1);
        /// <summary>
        /// True while a Push or PushNavegacao call is awaiting its modal. A second call made during
        /// that time returns without navigating, so a double tap opens one screen.
        /// </summary>
        public static bool ProcessandoNavegacao { get; set; }
        /// <summary>
        /// Snapshot of the Conteudo of each NavegacaoViewModel modal, bottom to top. It is filled
        /// by CacheViewsToOnCreateAndroid and read and cleared by RelanceViesPosOnCreateAndroid.
        /// </summary>
        public static List<ContentView> ViewsNoMomento = new List<ContentView>();
        /// <summary>
        /// Set by Volte while a back pop is queued or running. Back requests made while it is set
        /// are dropped, not queued.
        /// </summary>
        public static bool IsBusyNav { get; set; }
        /// <summary>
        /// Blocks a second CarregueHome until the first has finished its main-thread work.
        /// </summary>
        private static bool ProcessandoHome { get; set; }
        /// <summary>
        /// Reload waits at most one minute for LockReload.
        /// </summary>
        private static readonly TimeSpan LockReloadTimeout = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Page types that ObtenhaPage never adds to GerenciadorDeCache.Paginas. A cache miss for
        /// them builds a new page and view model each time. The expression body builds a new set on
        /// every read.
        /// </summary>
        private static HashSet<Type> NoCache => new HashSet<Type>()
        {
            typeof(NavegacaoPage),
            typeof(EdicaoFotoPage),
        };

        /// <summary>
        /// Single-slot semaphore so Reload calls reach the home content one at a time.
        /// </summary>
        private static readonly SemaphoreSlim LockReload = new SemaphoreSlim(1);
        /// <summary>
        /// Replaces the root page with the home page whose Conteudo is a new TView bound to a new
        /// TViewModel built from args. Pages are built on a thread-pool task. The main thread then
        /// clears the modal stack, installs home, runs Voltar, and finally calls the content's
        /// PosConstrutorAsync and PosConstrutor hooks.
        /// </summary>
        public static void CarregueHome<TViewModel, TView>(params object[] args)
            where TViewModel : ViewModels.BaseViewModel
            where TView : ContentView
        {
            // A call made while a previous one is still in progress is dropped, not deferred.
            if (ProcessandoHome)
            {
                return;
            }

            // Clears any busy indicator and banner on the screens being left before the switch
            // starts.
            Busy(false, "");
            SetBanner("");

            Task.Run(() =>
            {
                try
                {
                    ProcessandoHome = true;
                    UtilTrace.Instancia.Trace($"Navegando para: {typeof(TView)}");
                    FenraVex.Utilidades.UtilNewRelic.RecordBreadCrumb($"Navegando para: {typeof(TView)}");
                    // Goes through the page cache, so an existing HomePage and its HomeViewModel
                    // are reused and only the Conteudo changes.
                    var home = ObtenhaPage<ViewModels.HomeViewModel, HomePage>();
                    ViewModels.HomeViewModel viewModel = home.BindingContext as ViewModels.HomeViewModel;
                    viewModel.Conteudo = ObtenhaView<TViewModel, TView>(args);

                    // Stack changes and MainPage assignment must happen on the UI thread, so they
                    // are queued there after the background build.
                    Device.BeginInvokeOnMainThread(async () =>
                    {

                        try
                        {
                            // Pops modals first, following the rules of LimpaPilhaDeNavegacao, so
                            // old screens do not stay above the new home.
                            await LimpaPilhaDeNavegacao();

                            Application.Current.MainPage = home;

                            // Runs the full back sequence against the new root: back button,
                            // notification close, queued pop, status bar, questionnaire flag and
                            // service start.
                            Voltar();
                            MostrarBarraDeStatus(true);

                            // The hooks run after home is visible. Unlike PushNavegacaoVelnevia,
                            // no Navegacao wrapper is assigned to the content here.
                            if (viewModel.Conteudo?.BindingContext is ViewModels.Interfaces.INavegacaoView itemNavegavel)
                            {
                                await itemNavegavel.PosConstrutorAsync();
                                itemNavegavel.PosConstrutor();
                            }
                        }
                        catch (Exception ex)
                        {
                            UtilEx.MostreExTela(ex);
                        }
                        finally
                        {
                            // Released only after all UI work, including the hooks, completes or
                            // fails.
                            ProcessandoHome = false;
                            UtilTrace.Instancia.Trace($"Navegou para: {typeof(TView)}");
                        }

                    });

                }
                catch (Exception ex)
                {
                    // Covers failures while building pages on the background task. The flag is
                    // cleared here because the main-thread block that normally clears it was never
                    // queued.
                    ProcessandoHome = false;
                    FenraVex.Utilidades.UtilNewRelic.RecordBreadCrumb("VelneviaNavegacao | catch : " +
                        ex.Message + " - " + ex.InnerException, null);
                    UtilEx.MostreExTela(ex);
                }
            });
        }

        /// <summary>
        /// Builds the page, or reuses a cached one, and pushes it as a modal. The
        /// ProcessandoNavegacao guard drops concurrent calls. Unlike the page-instance overload, it
        /// does not clear busy state or the banner.
        /// </summary>
        public static async Task Push<TViewModel, TPage>(bool mostrarBarraDeStatus = true, params object[] args)
            where TViewModel : ViewModels.BaseViewModel
            where TPage : Page
        {
            try
            {
                if (ProcessandoNavegacao)
                {
                    return;
                }

                ProcessandoNavegacao = true;
                // TPage is only known to be a Page, so the Page overload of ShowModal is used. Its
                // bool result is not checked.
                await ShowModal(ObtenhaPage<TViewModel, TPage>(args), mostrarBarraDeStatus);
                ProcessandoNavegacao = false;
            }
            catch (Exception ex)
            {
                ProcessandoNavegacao = false;
                FenraVex.Utilidades.UtilNewRelic.RecordBreadCrumb("Class VelneviaNavegacao | Method Push | catch : " + ex.Message + " - " + ex.InnerException, null);
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Pushes a page the caller already built. Busy state and the banner are cleared before the
        /// guard check, so they are cleared even when the push itself is dropped.
        /// </summary>
        public static async Task Push<TPage>(TPage page, bool mostrarBarraDeStatus = true) where TPage : Page
        {
            try
            {
                Busy(false, "");
                SetBanner("");

                if (ProcessandoNavegacao)
                {
                    return;
                }

                ProcessandoNavegacao = true;
                // The generic argument binds to the Page overload of ShowModal even when the
                // runtime type is NavegacaoPage.
                await ShowModal(page, mostrarBarraDeStatus);
                ProcessandoNavegacao = false;
            }
            catch (Exception ex)
            {
                ProcessandoNavegacao = false;
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Wraps an existing content view in a NavegacaoPage modal, dropping the request if another
        /// navigation is running.
        /// </summary>
        public static async Task PushNavegacao<TView>(TView view, bool mostrarBarraDeStatus = true)
          where TView : ContentView
        {
            try
            {
                if (ProcessandoNavegacao)
                {
                    return;
                }

                ProcessandoNavegacao = true;
                await PushNavegacaoVelnevia(view, mostrarBarraDeStatus);
                ProcessandoNavegacao = false;
            }
            catch (Exception ex)
            {
                ProcessandoNavegacao = false;
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Builds a new TView bound to a new TViewModel from args, then wraps and pushes it like
        /// the view overload.
        /// </summary>
        public static async Task PushNavegacao<TViewModel, TView>(bool mostrarBarraDeStatus = true, params object[] args)
            where TViewModel : ViewModels.BaseViewModel
            where TView : ContentView
        {
            try
            {
                if (ProcessandoNavegacao)
                {
                    return;
                }

                ProcessandoNavegacao = true;
                await PushNavegacaoVelnevia(ObtenhaView<TViewModel, TView>(args), mostrarBarraDeStatus);
                ProcessandoNavegacao = false;
            }
            catch (Exception ex)
            {
                ProcessandoNavegacao = false;
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// Shared wrap-and-push path used by both PushNavegacao overloads and by the Android
        /// replay. It has no ProcessandoNavegacao check of its own, so the replay can push several
        /// views one after another.
        /// </summary>
        private static async Task PushNavegacaoVelnevia(ContentView view, bool mostrarBarraDeStatus = true)
        {
            UtilTrace.Instancia.Trace($"Navegando para: {view.GetType()}");
            FenraVex.Utilidades.UtilNewRelic.RecordBreadCrumb("Class VelneviaNavegacao | Method PushNavegacaoVelnevia | Navegando para: " + view.GetType(), null);
            Busy(false, "");
            SetBanner("");
            // The wrapper is built and the content's hooks are awaited on a background task, so
            // the content has its data before the page is shown. The awaited value is typed
            // NavegacaoPage, which selects the ShowModal overload that awaits the push itself.
            await ShowModal(await Task.Run(async () =>
            {
                // NavegacaoPage is in NoCache, so each push gets its own wrapper page and view
                // model, and several wrappers can be stacked.
                var navegacao = ObtenhaPage<ViewModels.NavegacaoViewModel, NavegacaoPage>();
                ViewModels.NavegacaoViewModel viewModel = navegacao.BindingContext as ViewModels.NavegacaoViewModel;
                viewModel.Conteudo = view;
                // Stored on the wrapper's view model as well as applied by ShowModal when the page
                // is pushed.
                viewModel.MostrarBarraDeStatus = mostrarBarraDeStatus;

                if (view.BindingContext is ViewModels.Interfaces.INavegacaoView itemNavegavel)
                {
                    // Assigned before the hooks run so that they can reach their wrapper, for
                    // example to change busy state or the banner.
                    itemNavegavel.Navegacao = viewModel;
                    await itemNavegavel.PosConstrutorAsync();
                    itemNavegavel.PosConstrutor();
                }

                return navegacao;
            }), mostrarBarraDeStatus);
            UtilTrace.Instancia.Trace($"Navegou para: {view.GetType()}");
            FenraVex.Utilidades.UtilNewRelic.RecordBreadCrumb("Class VelneviaNavegacao | Method PushNavegacaoVelnevia | Navegando para: " + view.GetType(), null);
        }
        /// <summary>
        /// Queues the push on the main thread and returns a TaskCompletionSource task. The task
        /// becomes true once PushModalAsync has finished, or false after the exception has been
        /// shown.
        /// </summary>
        private static Task<bool> ShowModal(Page page, bool mostrarBarraDeStatus = true)
        {
            UtilTrace.Instancia.Trace($"Abrindo modal: {page.GetType()}");
            FenraVex.Utilidades.UtilNewRelic.RecordBreadCrumb("Class VelneviaNavegacao | Method ShowModal | Abrindo modal: " + page.GetType(), null);
            var Retorno = new TaskCompletionSource<bool>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (MainPage != null)
                    {
                        // A page from the page cache may still carry a parent from an earlier
                        // display. It is detached before being pushed again.
                        page.Parent = null;
                        AmbienteForms.Instancia.FecheNotificacoesVelnevia();
                        MostrarBarraDeStatus(mostrarBarraDeStatus);
                        await MainPage.Navigation.PushModalAsync(page);
                        Retorno.TrySetResult(true);
                    }
                }
                catch (Exception ex)
                {
                    Retorno.TrySetResult(false);
                    UtilEx.MostreExTela(ex);
                }
            });
            // These lines run right after the push is queued, before it has happened on the main
            // thread.
            UtilTrace.Instancia.Trace($"Abriu modal: {page.GetType()}");
            FenraVex.Utilidades.UtilNewRelic.RecordBreadCrumb("Class VelneviaNavegacao | Method ShowModal | abriu modal: " + page.GetType(), null);
            return Retorno.Task;
        }

        /// <summary>
        /// Same steps as the Page overload, but the work is awaited through
        /// MainThread.InvokeOnMainThreadAsync, so the caller resumes after the push. Errors are
        /// shown, not rethrown.
        /// </summary>
        private static async Task ShowModal(NavegacaoPage page, bool mostrarBarraDeStatus = true) =>
            await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(async () =>
                       {
                           try
                           {
                               if (MainPage != null)
                               {
                                   page.Parent = null;
                                   AmbienteForms.Instancia.FecheNotificacoesVelnevia();
                                   MostrarBarraDeStatus(mostrarBarraDeStatus);
                                   await MainPage.Navigation.PushModalAsync(page);
                               }
                           }
                           catch (Exception ex)
                           {
                               UtilEx.MostreExTela(ex);
                           }
                       });

        /// <summary>
        /// Pops the top modal and restores the status bar. Unlike Voltar, it sends no back button,
        /// reloads nothing and leaves the questionnaire flag alone.
        /// </summary>
        public static async Task HideModal() =>
            await Xamarin.Essentials.MainThread.InvokeOnMainThreadAsync(async () =>
                       {
                           try
                           {
                               if (MainPage != null)
                               {
                                   MostrarBarraDeStatus(true);
                                   await MainPage.Navigation.PopModalAsync();
                               }
                           }
                           catch (Exception ex)
                           {
                               UtilEx.MostreExTela(ex);
                           }
                       });

        /// <summary>
        /// Forwards a right swipe to the home content and then to the content of each NavegacaoPage
        /// on the modal stack, bottom to top. Every layer implementing IGestureRecognizeVelnevia
        /// receives it, not only the visible one.
        /// </summary>
        public static void SlideDireita()
        {
            try
            {
                var home = Application.Current.MainPage.BindingContext as ViewModels.HomeViewModel;

                if (home != null)
                {
                    if (home?.Conteudo?.BindingContext is ViewModels.Interfaces.IGestureRecognizeVelnevia vm)
                    {
                        vm.SlideDireita();
                    }
                }

                foreach (Page page in MainPage.Navigation.ModalStack)
                {
                    if ((page.BindingContext as ViewModels.NavegacaoViewModel)?.Conteudo?.BindingContext is ViewModels.Interfaces.IGestureRecognizeVelnevia vm)
                    {
                        vm.SlideDireita();
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Trims the modal stack, with errors silently ignored. With [A, B, C] it pops C and B,
        /// leaving A. With [MenuPrincipalPage, X, Y] it pops only Y and stops. A null or empty
        /// stack returns at once.
        /// </summary>
        public static async Task LimpaPilhaDeNavegacao()
        {
            try
            {
                if (MainPage?.Navigation?.ModalStack == null || MainPage?.Navigation?.ModalStack.Count == 0)
                    return;
                if (MainPage.Navigation.ModalStack[0] is MenuPrincipalPage)
                {
                    await MainPage?.Navigation?.PopModalAsync();
                    return;
                }
                // The earlier guard ensures at least one modal exists, so this loop ends with
                // exactly one left.
                while (MainPage.Navigation.ModalStack.Count != 1)
                {
                    await MainPage.Navigation.PopModalAsync();
                }
            }
            catch { }
        }

        /// <summary>
        /// Same as LimpaPilhaDeNavegacao except when MenuPrincipalPage is at the bottom. Then every
        /// modal, the menu included, is popped: [MenuPrincipalPage, X] pops X and then the menu,
        /// leaving an empty stack.
        /// </summary>
        public static async Task LimpaPilhaDeNavegacaoFluxoSync()
        {
            try
            {
                if (MainPage?.Navigation?.ModalStack == null || MainPage?.Navigation?.ModalStack.Count == 0)
                    return;
                if (MainPage.Navigation.ModalStack[0] is MenuPrincipalPage)
                {
                    if (MainPage?.Navigation?.ModalStack.Count > 0)
                    {
                        while (MainPage.Navigation.ModalStack.Count > 0)
                        {
                            await MainPage.Navigation.PopModalAsync();
                        }
                    }
                    return;
                }
                while (MainPage.Navigation.ModalStack.Count != 1)
                {
                    await MainPage.Navigation.PopModalAsync();
                }
            }
            catch { }
        }

        /// <summary>
        /// Mirror of SlideDireita for left swipes, with the same layering and order.
        /// </summary>
        public static void SlideEsquerda()
        {
            try
            {
                var home = Application.Current.MainPage.BindingContext as ViewModels.HomeViewModel;

                if (home != null)
                {
                    if (home?.Conteudo?.BindingContext is ViewModels.Interfaces.IGestureRecognizeVelnevia vm)
                    {
                        vm.SlideEsquerda();
                    }
                }

                foreach (Page page in MainPage.Navigation.ModalStack)
                {
                    if (((page.BindingContext as ViewModels.NavegacaoViewModel)?.Conteudo?.BindingContext as ViewModels.Interfaces.IGestureRecognizeVelnevia) is ViewModels.Interfaces.IGestureRecognizeVelnevia vm)
                    {
                        vm.SlideEsquerda();
                    }
                }
            }
            catch (Exception ex)
            {
                UtilExcessao.TrateExcessao(ex, false);
            }
        }

        /// <summary>
        /// Returns the ToString of the topmost known content. The home content is collected first,
        /// then each NavegacaoPage content bottom to top, and the last one wins. With home X and
        /// modals [Nav(Y), other page, Nav(Z)], Z is returned. It gives an empty string when there
        /// is no root page, nothing was collected, or any step throws, such as a null Conteudo.
        /// </summary>
        public static string GetUltimaTelaCorrente()
        {
            try
            {
                List<string> Telas = new List<string>();
                if (Application.Current?.MainPage == null)
                {
                    return "";
                }
                var home = Application.Current.MainPage.BindingContext as ViewModels.HomeViewModel;

                if (home != null)
                {
                    Telas.Add(home.Conteudo.ToString());
                }

                foreach (Page page in MainPage.Navigation.ModalStack)
                {
                    if ((page.BindingContext as ViewModels.NavegacaoViewModel) is ViewModels.NavegacaoViewModel vmNavegavel)
                    {
                        Telas.Add(vmNavegavel.Conteudo.ToString());
                    }
                }

                return Telas.Any() ? Telas.Last() : "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Rebuilds the ViewsNoMomento snapshot from the NavegacaoPage modals, bottom to top,
        /// dropping the previous one. Errors are ignored, so a failure mid-loop leaves a partial
        /// list.
        /// </summary>
        public static void CacheViewsToOnCreateAndroid()
        {
            try
            {
                ViewsNoMomento.Clear();
                foreach (Page page in MainPage.Navigation.ModalStack)
                {
                    if ((page.BindingContext as ViewModels.NavegacaoViewModel) is ViewModels.NavegacaoViewModel vmNavegavel)
                    {
                        ViewsNoMomento.Add(vmNavegavel.Conteudo);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Processa views que não possuem OnForegroundLostAsync executado (está schedulado depois do ShowsProgressBar)
        /// </summary>
        public static async void RelanceViesPosOnCreateAndroid()
        {
            try
            {
                // The whole snapshot is replayed only when it holds one of the view types checked
                // by LancaViewsOnCreateOk, and the user is then told the request failed. Otherwise
                // the snapshot is discarded. Because the method is async void, callers cannot
                // await it, and its errors end in the empty catch.
                if (LancaViewsOnCreateOk())
                {
                    await RelanceViesPosOnCreateAndroidAsync();
                    // Cleared after the replay so a later call cannot push the same views again.
                    ViewsNoMomento.Clear();
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("Não conseguimos processar a solicitação");
                    sb.AppendLine("");
                    sb.AppendLine("Dica: Feche todos os aplicativos não utilizados no momento e tente novamente");
                    await UtilDisplayAlert.DisplayAlertOk(sb.ToString(), false);
                }
                else
                {
                    ViewsNoMomento.Clear();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Processa views que não possuem OnForegroundLostAsync executado (está schedulado posteriormente ao ShowsProgressBar)
        /// </summary>
        private static bool LancaViewsOnCreateOk()
        {
            // Returns true on the first snapshot view of one of the four listed types. An empty
            // snapshot returns false.
            foreach (var view in ViewsNoMomento)
            {
                if (view is Telas.Views.Agenda.Relatorio.TarefaRelatorioFotoView ||
                    view is Telas.Views.Agenda.Relatorio.Questionario.TarefaRelatorioResponderQuestionarioView ||
                    view is DespesaView || // Nesta tela não a conseguimos implementar o OnForegroundLostAsync de forma que não tem como frear o primeiro evento de lost
                    view is DespesaEdicaoView) // Nesta tela não a conseguimos implementar o OnForegroundLostAsync de forma que não tem como frear o primeiro evento de lost
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Pushes each snapshot view again, in order, inside a new wrapper. The reused views keep
        /// their view models, and the PosConstrutor hooks run on them a second time. The result is
        /// always true.
        /// </summary>
        private static async Task<bool> RelanceViesPosOnCreateAndroidAsync()
        {
            foreach (var view in ViewsNoMomento)
            {
                if (view is Telas.Views.Agenda.Relatorio.TarefaRelatorioFotoView tarefaRelatorioFotoView)
                {
                    // The photo report view gets its add-photo option turned back on before it is
                    // shown again.
                    tarefaRelatorioFotoView.ViewModel.EnableAddFoto = true;
                }

                await PushNavegacaoVelnevia(view);
            }

            return true;
        }

        /// <summary>
        /// Navega para a tela anterior
        /// </summary>
        public static void Voltar(bool mostrarBarraDeStatus = true)
        {
            // Goes back one screen. The questionnaire flag and the service start run right away,
            // before the queued pop has happened.
            try
            {
                // Order matters: the back button is sent, notifications are closed and the modal
                // pop is queued first. The questionnaire flag is worked out again from the stack
                // left over once the queued pop completes.
                MainPage.SendBackButtonPressed();
                AmbienteForms.Instancia.FecheNotificacoesVelnevia();
                Volte();
                MostrarBarraDeStatus(mostrarBarraDeStatus);
                ValidEstadoSincronizacaoSubida();
                // Started on the thread pool and not awaited. Volte may start it again when the
                // back lands on the home page.
                Task.Run(() => InicieServico()).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }

        /// <summary>
        /// If no back is in progress, sets IsBusyNav and queues main-thread work: pop the top
        /// modal, refresh the questionnaire flag, reload the screen now on top, and log it. Two
        /// quick back presses pop once, because the second arrives while the flag is still set.
        /// With no modal present it only runs the reload.
        /// </summary>
        private static void Volte()
        {
            if (!IsBusyNav)
            {
                IsBusyNav = true;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        var modalStack = MainPage.Navigation.ModalStack;
                        if (modalStack.Count > 0)
                        {
                            await MainPage.Navigation.PopModalAsync();
                            ValidEstadoSincronizacaoSubida();

                            // Cleared right after the pop, before the reload, so a further back
                            // press can be accepted while ReloadTarefasByBack runs.
                            IsBusyNav = false;

                            View view = null;
                            await ReloadTarefasByBack();
                            // If the new top modal is a NavegacaoPage, its content is logged.
                            // Otherwise, including when no modal is left, a HomePage root supplies
                            // the content and the service is started again.
                            var modal = modalStack?.LastOrDefault()?.BindingContext;

                            if (modal is ViewModels.NavegacaoViewModel nav)
                            {
                                view = nav.Conteudo;
                                IsBusyNav = false;
                            }
                            else if (Application.Current.MainPage.BindingContext is ViewModels.HomeViewModel home)
                            {
                                view = home.Conteudo;
                                IsBusyNav = false;
                                Task.Run(() => InicieServico()).ConfigureAwait(false);
                            }

                            IsBusyNav = false;
                            UtilTrace.Instancia.Trace($"Voltou para: {view}");
                            FenraVex.Utilidades.UtilNewRelic.RecordBreadCrumb($"Class VelneviaNavegacao | Method Volte | Voltou para: {view}", null);
                        }
                        else
                        {
                            await ReloadTarefasByBack();
                        }
                        IsBusyNav = false;

                    }
                    catch (Exception ex)
                    {
                        IsBusyNav = false;
                        UtilExcessao.TrateExcessao(ex, false);
                    }
                });
            }
        }

        /// <summary>
        /// Requests notification permission through IControladorPermissoes, then starts the service
        /// environment only when UtilDependencyService.Instancia.isSafe is true.
        /// </summary>
        private static void InicieServico()
        {
            DependencyService.Get<IControladorPermissoes>().SolicitePermissaoNotificacaoTeste();
            if (UtilDependencyService.Instancia.isSafe)
            {
                DependencyService.Get<IControladorDeAmbiente>().InicieAmbienteDeServico();
            }
        }

        /// <summary>
        /// Fire-and-forget. On the thread pool it waits up to LockReloadTimeout, then passes Item
        /// and o to the home content's INavegacaoView.Reload. Modal screens are not reached, and
        /// errors are swallowed.
        /// </summary>
        public static void Reload(Enumeradores.Reload Item, object o = null)
        {
            Task.Run(async () =>
            {
                await LockReload.WaitAsync(LockReloadTimeout);
                try
                {
                    // Returning inside the try still runs the finally, so the semaphore is
                    // released.
                    if (Application.Current.MainPage == null)
                        return;
                    var home = Application.Current.MainPage.BindingContext as ViewModels.HomeViewModel;

                    if (home != null)
                    {
                        if (home?.Conteudo?.BindingContext is ViewModels.Interfaces.INavegacaoView vm)
                        {
                            vm.Reload(Item, o);
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    LockReload.Release();
                }
            });
        }


        private static readonly TimeSpan LockReloadTaskTimeout = TimeSpan.FromMinutes(1);
        private static readonly SemaphoreSlim LockReloadTask = new SemaphoreSlim(1);
        /// <summary>
        /// After a back, picks the view model of the top modal's content and asks it to reload with
        /// its current data. It also sets the questionnaire flag: true for
        /// TarefaRelatorioViewModel, and false for the other matched types, an empty stack, or an
        /// error. TarefaShowViewModel and unmatched types leave the flag as it was. LockReloadTask
        /// runs overlapping calls one at a time.
        /// </summary>
        public static async Task ReloadTarefasByBack()
        {
            await LockReloadTask.WaitAsync(LockReloadTaskTimeout);
            try
            {
                if (MainPage.Navigation.ModalStack.Count > 0)
                {
                    var Page = MainPage.Navigation.ModalStack.Last();
                    // Only NavegacaoPage modals have a Conteudo to inspect. For any other page vm
                    // is null and no branch matches.
                    var vm = ((Page?.BindingContext as ViewModels.NavegacaoViewModel)?.Conteudo?.BindingContext);

                    if (vm is ViewModels.Agenda.TarefaRelatorioViewModel tarefaRelatorio)
                    {
                        UtilAmbiente.DefinirEstaEmQuestionario(true);
                        tarefaRelatorio.Reload(Enumeradores.Reload.Tarefa, tarefaRelatorio.TarefaRelatorio);
                    }
                    else if (vm is ViewModels.Agenda.TarefaShowViewModel tarefaShow)
                    {
                        tarefaShow.Reload(Enumeradores.Reload.Tarefa, tarefaShow.Tarefa);
                    }
                    else if (vm is ViewModels.Agenda.Relatorio.Questionario.QuestionarioShowHistoricoViewModel tarefaRelatorio1)
                    {
                        UtilAmbiente.DefinirEstaEmQuestionario(false);
                        tarefaRelatorio1.Reload(Enumeradores.Reload.Tarefa, tarefaRelatorio1.Tarefa, null);
                    }
                    else if (vm is ViewModels.Agenda.Relatorio.TarefaRelatorioQuestionarioViewModel tarefaRelatorio2)
                    {
                        UtilAmbiente.DefinirEstaEmQuestionario(false);
                        tarefaRelatorio2.Reload(Enumeradores.Reload.Tarefa, tarefaRelatorio2.Tarefa);
                    }
                    else if (vm is ViewModels.Agenda.AgendaEquipeShowTarefasViewModel agendaEquipe)
                    {
                        UtilAmbiente.DefinirEstaEmQuestionario(false);
                        agendaEquipe.Reload(Enumeradores.Reload.AgendaGestor, null);
                    }
                    else if (vm is ViewModels.Agenda.AgendaEquipeViewModel agendaEquipe2)
                    {
                        UtilAmbiente.DefinirEstaEmQuestionario(false);
                        agendaEquipe2.Reload(Enumeradores.Reload.AgendaGestor, null);
                    }
                    else if (vm is ViewModels.Agenda.TarefaEquipamentosViewModel equipamentos)
                    {
                        UtilAmbiente.DefinirEstaEmQuestionario(false);
                        equipamentos.Reload(Enumeradores.Reload.Equipamento, null);
                    }
                    else if (vm is ViewModels.Produto.ProdutoOrcamentoHomeViewModel orcamento)
                    {
                        UtilAmbiente.DefinirEstaEmQuestionario(false);
                        orcamento.Reload(Enumeradores.Reload.Orcamento, null);
                    }
                    else if (vm is ViewModels.Equipamento.EquipamentoShowViewModel equipamento)
                    {
                        UtilAmbiente.DefinirEstaEmQuestionario(false);
                        equipamento.Reload(Enumeradores.Reload.Equipamento, equipamento.EquipamentoFull);
                    }
                }
                else
                {
                    UtilAmbiente.DefinirEstaEmQuestionario(false);
                }
            }
            catch (Exception)
            {
                UtilAmbiente.DefinirEstaEmQuestionario(false);
            }
            finally
            {
                LockReloadTask.Release();
            }
        }

        /// <summary>
        /// Sets the busy state and text on the home view model and on every NavegacaoViewModel in
        /// the modal stack, so whichever screen is visible shows it. Navigation methods call it
        /// with false and an empty text to clear leftovers. Errors are swallowed.
        /// </summary>
        public static void Busy(bool isBusy, string Texto = "")
        {
            try
            {
                if (MainPage == null)
                    return;

                var home = MainPage.BindingContext as ViewModels.HomeViewModel;

                if (home != null)
                {
                    home.SetBusy(isBusy, Texto);
                }

                foreach (Page page in MainPage.Navigation.ModalStack)
                {
                    if (((page.BindingContext as ViewModels.NavegacaoViewModel)) is ViewModels.NavegacaoViewModel vm)
                    {
                        vm.SetBusy(isBusy, Texto);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Auxilia o processo de verificação da situação do download da tarefa relatorio antes de salvar tarefa relatorio salva
        /// </summary>
        public static void ValidEstadoSincronizacaoSubida()
        {
            // True when any page in either the navigation stack or the modal stack is a
            // NavegacaoPage showing a TarefaRelatorioViewModel, even if that page is not on top.
            // For [Nav(TarefaRelatorio), Nav(Despesa)] the flag becomes true.
            UtilAmbiente.DefinirEstaEmQuestionario(VerificarNavegacaoStack(MainPage.Navigation.NavigationStack) || VerificarNavegacaoStack(MainPage.Navigation.ModalStack));
        }

        /// <summary>
        /// Stops at the first match. On a match it also writes true to the flag itself, so the flag
        /// is set twice.
        /// </summary>
        private static bool VerificarNavegacaoStack(IReadOnlyList<Page> navigationStack)
        {
            foreach (Page page in navigationStack)
            {
                if ((page.BindingContext as ViewModels.NavegacaoViewModel) is ViewModels.NavegacaoViewModel vmNavegavel)
                {
                    if (vmNavegavel.Conteudo?.BindingContext is ViewModels.Agenda.TarefaRelatorioViewModel)
                    {
                        UtilAmbiente.DefinirEstaEmQuestionario(true);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Refreshes the questionnaire flag, then sets the banner text on the home view model and
        /// every modal wrapper. An empty string is what navigation methods pass to clear it.
        /// </summary>
        public static void SetBanner(string Txt = "")
        {
            ValidEstadoSincronizacaoSubida();
            try
            {
                var home = Application.Current.MainPage.BindingContext as ViewModels.HomeViewModel;

                if (home != null)
                {
                    home.SetTxtBanner(Txt);
                }

                foreach (Page page in MainPage.Navigation.ModalStack)
                {
                    if (((page.BindingContext as ViewModels.NavegacaoViewModel)) is ViewModels.NavegacaoViewModel vm)
                    {
                        vm.SetTxtBanner(Txt);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Changes only the busy text on the same set of view models and leaves the busy on/off
        /// state untouched.
        /// </summary>
        public static void AltereTextoBusy(string txt)
        {
            try
            {
                var home = Application.Current.MainPage.BindingContext as ViewModels.HomeViewModel;

                if (home != null)
                {
                    home.SetTextBusy(txt);
                }

                foreach (Page page in MainPage.Navigation.ModalStack)
                {
                    if (((page.BindingContext as ViewModels.NavegacaoViewModel)) is ViewModels.NavegacaoViewModel vm)
                    {
                        vm.SetTextBusy(txt);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Always builds new instances and never uses the cache. Activator passes args to a
        /// TViewModel constructor matched by their runtime types, and no args uses the
        /// parameterless one. The view is built with its parameterless constructor and bound to
        /// that view model. On any failure the error is shown and null is returned.
        /// </summary>
        public static TView ObtenhaView<TViewModel, TView>(params object[] args)
            where TViewModel : ViewModels.BaseViewModel
            where TView : ContentView
        {
            try
            {
                var vm = Activator.CreateInstance(typeof(TViewModel), args);
                var view = Activator.CreateInstance(typeof(TView)) as TView;

                if (view != null)
                {
                    view.BindingContext = vm;
                }

                return view;
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
                return default;
            }
        }
        /// <summary>
        /// Checks the page cache first. On a hit, args are ignored and the cached page keeps its
        /// existing view model. On a miss it builds and binds a new pair, then caches the page
        /// unless its type is in NoCache. On failure the error is shown and null is returned.
        /// </summary>
        public static TPage ObtenhaPage<TViewModel, TPage>(params object[] args)
           where TViewModel : ViewModels.BaseViewModel
           where TPage : Page
        {
            try
            {
                var view = GerenciadorDeCache.Paginas.Obtenha<TPage>();
                if (view == default)
                {
                    var vm = Activator.CreateInstance(typeof(TViewModel), args);
                    view = Activator.CreateInstance(typeof(TPage)) as TPage;

                    if (view != null)
                    {
                        view.BindingContext = vm;
                    }

                    if (!NoCache.Contains(view.GetType()))
                    {
                        GerenciadorDeCache.Paginas.Adicione(view);
                    }
                }


                return view;
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
                return default;
            }
        }

        /// <summary>
        /// Passes the status bar visibility to AmbienteForms. Pushes apply the caller's choice, and
        /// pops restore it to shown.
        /// </summary>
        public static void MostrarBarraDeStatus(bool mostrar = true)
        {
            AmbienteForms.Instancia.ShowStatusBar(mostrar);
        }

        /// <summary>
        /// Because IsBusyNav is static, disposing any instance unblocks Volte for the whole app.
        /// </summary>
        public void Dispose()
        {
            IsBusyNav = false;
        }
    }
}
