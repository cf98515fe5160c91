/*
 * Shows the user's pending reminders (GPS off, manual check-out pending, tasks with pending items,
 * paused tasks, new app version) as cells and routes a tapped reminder to whatever resolves it.
 * The constructor builds the cells through MostreLembretesResumido, which then calls
 * ShowQuantidade to fill task counts from three lazily loaded, cached task lists. The task
 * handlers push a child screen with a callback that removes the resolved kind from the shared
 * reminder list and clears the navigation stack once it is empty. Backing out, or picking a delay
 * in the popup, saves a new reminder due later.
 */
using QuaroTro.Telas.ViewModels.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using QuaroTro.Telas.Models;
using QuaroTro.Telas.Views.Agenda;
using QuaroTro.Telas.ViewModels.Agenda;
using Xamarin.Forms;
using QuaroTro.Util;
using CydaTro.Objetos;
using CydaTro.Servicos;

namespace QuaroTro.Telas.ViewModels.Lembrete
{
    public class LembreteViewModel : BaseViewModel, INavegacaoView
    {
        /// <summary>
        /// The list passed in is stored by reference, not copied, so reminders removed here also
        /// disappear from the caller's list. The collection must exist before
        /// MostreLembretesResumido runs, because that method clears and refills it.
        /// </summary>
        public LembreteViewModel(List<Enumeradores.Lembretes> L)
        {
            itensLembrete = new ObservableCollection<CelulaGenericaViewModel>();
            Lembretes     = L;
            MostreLembretesResumido();
        }

        /// <summary>
        /// Must run after Navegacao is assigned. Backing out of the screen saves a reminder due 30
        /// minutes from now, and the second toolbar button is hidden by clearing its text and
        /// action.
        /// </summary>
        public void PosConstrutor()
        {
            Navegacao.AcaoVoltar += (a) =>
            {
                ReagendeLembrete(UtilData.Now().AddMinutes(30));
            };
            Navegacao.TextoSegundoBotao = string.Empty;
            Navegacao.SegundoBotao      = null;
        }

        private string _SubTitulo;

        private List<Enumeradores.Lembretes> Lembretes { get; set; }
        public ObservableCollection<CelulaGenericaViewModel> itensLembrete { get; set; }

        /// <summary>
        /// A new Command is created on every read; it opens the delay popup.
        /// </summary>
        public Command Reagende => new Command(ReagendeLembrete);

        public string SubTitulo
        {
            get { return _SubTitulo; }
            set { SetProperty(ref _SubTitulo, value); }
        }


        public NavegacaoViewModel Navegacao { get; set; }
        /// <summary>
        /// Each popup item's Index doubles as its number of hours, so picking "em 2 horas"
        /// schedules for now plus 2 hours. A null result, when the popup is dismissed, saves
        /// nothing and leaves the screen open.
        /// </summary>
        private async void ReagendeLembrete()
        {
            ItemPopup i1 = new ItemPopup(1, string.Empty, "em 1 hora", string.Empty);
            ItemPopup i2 = new ItemPopup(2, string.Empty, "em 2 horas", string.Empty);
            ItemPopup i4 = new ItemPopup(4, string.Empty, "em 4 horas", string.Empty);

            List<ItemPopup> LItens = new List<ItemPopup>() {i1, i2, i4};
            ItemPopup i = await UtilPopup.ShowAsync(LItens, "Lembrar novamente");
            if (i != null)
            {
                ReagendeLembrete(UtilData.Now().AddHours(i.Index));
                VelneviaNavegacao.Voltar();
            }
        }
        /// <summary>
        /// Persists one new reminder due at Data, stamped with the current time. A failure is shown
        /// on screen, not rethrown, so callers carry on either way.
        /// </summary>
        private void ReagendeLembrete(DateTime Data)
        {
            try
            {
                ServicoDeLembrete.Instancia.Salve(new CydaTro.Objetos.Lembrete()
                {
                    AgendadoPara = Data,
                    DataCadastro = UtilData.Now()
                });
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }
        }
        /// <summary>
        /// async void, so callers cannot await it. The try still catches exceptions from each
        /// awaited handler because they resume inside it. Kinds without a case are ignored, and the
        /// new-version reminder only opens the store without leaving the list.
        /// </summary>
        public async void TrateLembrete(Enumeradores.Lembretes L)
        {
            try
            {
                switch (L)
                {
                    case Enumeradores.Lembretes.GpsInativo:
                        await TrateClickGpsInativo();
                        break;
                    case Enumeradores.Lembretes.CheckoutManualPendente:
                        await TrateCliqueCheckoutManualPendente();
                        break;

                    case Enumeradores.Lembretes.TarefaComPendencia:
                        await TrateCliqueTarefasPendentes();
                        break;
                    case Enumeradores.Lembretes.TarefaEmPausa:
                        await TrateCliqueTarefasEmPausa();
                        break;


                    case Enumeradores.Lembretes.NovaVersaoApp:
                        AmbienteForms.Instancia.AbraLojaToUpdate();
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }

        }

        private async Task TrateClickGpsInativo()
        {
            await GpsForms.Instancia.AbraConfiguracaoGps();
            // The GPS reminder is removed only when GPS is back in high precision after the
            // settings screen returns.
            if (GpsForms.Instancia.GpsOperacao == Enumeradores.OperacaoGps.AltaPrecisao)
            {
                if (Lembretes.Contains(Enumeradores.Lembretes.GpsInativo))
                {
                    Lembretes.Remove(Enumeradores.Lembretes.GpsInativo);
                }

                // With the last reminder resolved the screen closes; otherwise cells and subtitle
                // are rebuilt from the shorter list.
                if (Lembretes.Count.Equals(0))
                {
                    VelneviaNavegacao.Voltar();
                }
                else
                {
                    MostreLembretesResumido();
                }
            }
        }
        private async Task TrateCliqueTarefasEmPausa()
        {
            // Unlike the other two task handlers, no task list is loaded or passed to the child
            // here; TarefasEmPausa is first filled by ShowQuantidade or by this callback.
            TarefasEmPausaView v = VelneviaNavegacao.ObtenhaView<TarefasEmPausaViewModel, TarefasEmPausaView>();
            // Update runs when the child screen reports a change; reloading the cache first gives
            // ShowQuantidade fresh counts, and the check below, even when no paused-task cell is
            // still listed or an earlier section returned first.
            v.ViewModel.Update = new Action(async () =>
            {
                TarefasEmPausa = ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasEmPausa();
                ShowQuantidade();
                // When the reload finds no paused tasks this reminder is dropped, and if it was
                // the last one the whole navigation stack is cleared, not just this screen.
                if (TarefasEmPausa.Count.Equals(0))
                {
                    if (Lembretes.Contains(Enumeradores.Lembretes.TarefaEmPausa))
                    {
                        Lembretes.Remove(Enumeradores.Lembretes.TarefaEmPausa);
                    }

                    if (Lembretes.Count.Equals(0))
                    {
                        await VelneviaNavegacao.LimpaPilhaDeNavegacao();
                    }
                }
            });
            await VelneviaNavegacao.PushNavegacao(v, true);
        }

        private async Task TrateCliqueTarefasPendentes()
        {
            // Reuses the list if ShowQuantidade already loaded it, and hands that same list to the
            // child screen.
            TarefasComPendencia = TarefasComPendencia ?? ServicoDeTarefa.ObtenhaServico().GetTarefasComPendenciaLembrete();

            TarefasComPendenciaView v = VelneviaNavegacao.ObtenhaView<TarefasComPendenciaViewModel, TarefasComPendenciaView>(TarefasComPendencia);
            v.ViewModel.Update = new Action(async () =>
            {
                // Reloaded here as in the paused-task callback, not left to ShowQuantidade.
                TarefasComPendencia = ServicoDeTarefa.ObtenhaServico().GetTarefasComPendenciaLembrete();
                ShowQuantidade();
                // Same rule as for paused tasks: an empty reload drops this reminder and, if it
                // was the last, clears the navigation stack.
                if (TarefasComPendencia.Count.Equals(0))
                {
                    if (Lembretes.Contains(Enumeradores.Lembretes.TarefaComPendencia))
                    {
                        Lembretes.Remove(Enumeradores.Lembretes.TarefaComPendencia);
                    }
                    if (Lembretes.Count.Equals(0))
                    {
                        await VelneviaNavegacao.LimpaPilhaDeNavegacao();
                    }
                }
            });
            await VelneviaNavegacao.PushNavegacao(v, true);
        }
        private async Task TrateCliqueCheckoutManualPendente()
        {
            // Loads the pending check-out tasks only when not yet cached, then gives that list to
            // the child screen.
            TarefasComCheckoutManualPendente = TarefasComCheckoutManualPendente ?? ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasEmExecucaoCheckoutPendente(null);

            TarefasEmExecucaoView v = VelneviaNavegacao.ObtenhaView<TarefasEmExecucaoViewModel, TarefasEmExecucaoView>(TarefasComCheckoutManualPendente);
            v.ViewModel.Finalizou = new Action<bool>(async (b) =>
            {
                // Only a true result resolves the reminder; false leaves the list and the cells
                // unchanged.
                if (b)
                {
                    if (Lembretes.Contains(Enumeradores.Lembretes.CheckoutManualPendente))
                    {
                        Lembretes.Remove(Enumeradores.Lembretes.CheckoutManualPendente);
                    }

                    if (Lembretes.Count.Equals(0))
                    {
                        await VelneviaNavegacao.LimpaPilhaDeNavegacao();
                    }
                    else
                    {
                        // Clearing rather than nulling leaves the cache empty but non-null, so
                        // later ShowQuantidade calls would not reload it; the check-out cell is
                        // not rebuilt anyway, since its reminder was just removed.
                        TarefasComCheckoutManualPendente.Clear();
                        MostreLembretesResumido();
                    }

                }
            });
            await VelneviaNavegacao.PushNavegacao(v, true);
        }

        /// <summary>
        /// Rebuilds every cell from Lembretes in list order. With GpsInativo and TarefaEmPausa the
        /// subtitle reads "Você possui 2 lembretes"; with one reminder it reads "1 lembrete", and
        /// zero is singular too, because only a count above 1 takes the plural.
        /// </summary>
        private void MostreLembretesResumido()
        {
            try
            {
                var Subt = "lembrete";
                if (Lembretes.Count > 1)
                {
                    Subt = "lembretes";
                }

                SubTitulo = $"Você possui {Lembretes.Count} {Subt}";

                List<CelulaGenericaViewModel> lItensLembrete = new List<CelulaGenericaViewModel>();
                // Each cell stores its enum in Objeto, which ShowQuantidade casts back to locate
                // the task cells; kinds without a case get no cell.
                foreach (var L in Lembretes)
                {
                    switch (L)
                    {

                        case Enumeradores.Lembretes.GpsInativo:
                            lItensLembrete.Add(UtilCelula.Instancia.CrieCelulaGenerica(string.Empty, "GPS", "Inativo", L));
                            break;
                        case Enumeradores.Lembretes.NovaVersaoApp:
                            lItensLembrete.Add(UtilCelula.Instancia.CrieCelulaGenerica(string.Empty, "Nova versão do app", "Toque para atualizar", L));
                            break;
                        case Enumeradores.Lembretes.CheckoutManualPendente:
                            lItensLembrete.Add(UtilCelula.Instancia.CrieCelulaGenerica(string.Empty, "Check-out manual pendente",string.Empty, L));
                            break;
                        case Enumeradores.Lembretes.TarefaComPendencia:
                            lItensLembrete.Add(UtilCelula.Instancia.CrieCelulaGenerica(string.Empty, "Tarefas com pendências", string.Empty, L));
                            break;
                        case Enumeradores.Lembretes.TarefaEmPausa:
                            lItensLembrete.Add(UtilCelula.Instancia.CrieCelulaGenerica(string.Empty, "Tarefas em pausa", string.Empty, L));
                            break;
                    }
                }

                // Clearing first keeps repeated rebuilds from duplicating cells; task counts are
                // added only afterwards by ShowQuantidade.
                itensLembrete.Clear();
                itensLembrete.AddRangeAsync(lItensLembrete);
                ShowQuantidade();

            }
            catch (Exception ex)
            {
                UtilEx.MostreExTela(ex);
            }

        }

        /// <summary>
        /// Cached task lists, one per reminder kind. Null means not loaded yet; each is fetched
        /// from the task service on first need and then reused until a callback reloads it.
        /// </summary>
        private List<Tarefa> TarefasComCheckoutManualPendente { get; set; }
        private List<Tarefa> TarefasComPendencia { get; set; }
        private List<Tarefa> TarefasEmPausa { get; set; }
        /// <summary>
        /// Sets the count subtitle of the three task cells in a fixed order: check-out, pending,
        /// paused. An absent cell is skipped. When a cell's task list is empty, that cell is
        /// removed and the method returns, so the sections after it are not updated in that call.
        /// Example: 3 tasks give "3 tarefas", 1 gives "1 tarefa".
        /// </summary>
        private void ShowQuantidade()
        {
            try
            {

                var cCheckout = itensLembrete.GetFirstOrDefault(i => (Enumeradores.Lembretes)i.Objeto == Enumeradores.Lembretes.CheckoutManualPendente);
                // IndexOf runs before the null check and yields -1 for a missing cell, but the
                // position is used only inside the branch where the cell exists.
                var posCheckout = itensLembrete.IndexOf(cCheckout);
                if (cCheckout != null)
                {
                    cCheckout.ShowProgressao = true;

                    TarefasComCheckoutManualPendente = TarefasComCheckoutManualPendente ?? ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasEmExecucaoCheckoutPendente(null);
                    if (TarefasComCheckoutManualPendente.Count > 0)
                    {
                        var texto = TarefasComCheckoutManualPendente.Count > 1 ? "tarefas" : "tarefa";
                        cCheckout.Subtitulo = string.Format("{0} {1}", TarefasComCheckoutManualPendente.Count, texto);
                    }
                    else
                    {
                        itensLembrete.RemoveAt(posCheckout);
                        return;
                    }

                    cCheckout.ShowProgressao = false;
                    // Writing the same object back through the indexer makes the
                    // ObservableCollection raise a Replace change, so the bound list redraws the
                    // cell with its new subtitle.
                    itensLembrete[posCheckout] = cCheckout;

                }

                var cTarefaPendencia = itensLembrete.GetFirstOrDefault(i => (Enumeradores.Lembretes)i.Objeto == Enumeradores.Lembretes.TarefaComPendencia);
                var posTarefaPendencia = itensLembrete.IndexOf(cTarefaPendencia);
                if (cTarefaPendencia != null)
                {
                    cTarefaPendencia.ShowProgressao = true;
                    TarefasComPendencia = TarefasComPendencia ?? ServicoDeTarefa.ObtenhaServico().GetTarefasComPendenciaLembrete();
                    if (TarefasComPendencia.Count > 0)
                    {
                        var texto = TarefasComPendencia.Count > 1 ? "tarefas" : "tarefa";
                        cTarefaPendencia.Subtitulo = string.Format("{0} {1}", TarefasComPendencia.Count, texto);
                    }
                    else
                    {
                        itensLembrete.RemoveAt(posTarefaPendencia);
                        return;
                    }

                    cTarefaPendencia.ShowProgressao = false;
                    itensLembrete[posTarefaPendencia] = cTarefaPendencia;

                }

                var cTarefaEmPausa = itensLembrete.GetFirstOrDefault(i => (Enumeradores.Lembretes)i.Objeto == Enumeradores.Lembretes.TarefaEmPausa);
                var posTarefaEmPausa = itensLembrete.IndexOf(cTarefaEmPausa);
                if (cTarefaEmPausa != null)
                {
                    cTarefaEmPausa.ShowProgressao = true;
                    TarefasEmPausa = TarefasEmPausa ?? ServicoDeTarefa.ObtenhaServico().ObtenhaTarefasEmPausa();
                    if (TarefasEmPausa.Count > 0)
                    {
                        var texto = TarefasEmPausa.Count > 1 ? "tarefas" : "tarefa";
                        cTarefaEmPausa.Subtitulo = string.Format("{0} {1}", TarefasEmPausa.Count, texto);
                    }
                    else
                    {
                        itensLembrete.RemoveAt(posTarefaEmPausa);
                        return;
                    }

                    cTarefaEmPausa.ShowProgressao = false;
                    itensLembrete[posTarefaEmPausa] = cTarefaEmPausa;

                }
            }
            catch (Exception ex)
            {
                // Errors here go to UtilExcessao.TrateExcessao, not to the on-screen handler the
                // other methods use.
                UtilExcessao.TrateExcessao(ex);
            }
        }

        /// <summary>
        /// Reload notifications are accepted and ignored on this screen.
        /// </summary>
        public void Reload(Enumeradores.Reload r, object o)
        {
            
        }
    }
}
