// Stand-in for the phone's touch screen, keyboard and back key: acts on the numbered elements of the screen
// as a finger would, through the same element calls the Android renderers make.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Aparelho
{
    public static class Dedo
    {
        // Returns null when done, or what the phone says back. A disabled control (button, switch, box) takes the touch
        // and does nothing; any other disabled element lets it through to the enclosing element that handles it.
        public static string Toque(Alvo a)
        {
            var e = a.Elemento;
            if (e is VisualElement ve && !ve.IsEnabled && (e is Button || e is Switch || e is CheckBox || e is RadioButton || e is InputView))
                return "inativo";
            switch (e)
            {
                case Button b:
                    var bc = (IButtonController)b;
                    bc.SendPressed();
                    bc.SendReleased();
                    bc.SendClicked();
                    return null;
                case Switch sw:
                    Defina(sw, Switch.IsToggledProperty, !sw.IsToggled);
                    return null;
                case CheckBox cb:
                    Defina(cb, CheckBox.IsCheckedProperty, !cb.IsChecked);
                    return null;
                case RadioButton rb:
                    Defina(rb, RadioButton.IsCheckedProperty, true);
                    return null;
                case SwitchCell sc:
                    sc.On = !sc.On;
                    return null;
                case MenuItem mi:
                    if (!mi.IsEnabled)
                        return "inativo";
                    ((IMenuItemController)mi).Activate();
                    return null;
            }

            foreach (var c in a.Caminho)
            {
                if (c is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                {
                    if (!v.IsEnabled)
                        return "inativo";
                    foreach (var g in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        g.SendTapped(v);
                    return null;
                }
                if (c is ItemDeLista item)
                    return ToqueItem(item);
            }
            return "nada acontece";
        }

        static string ToqueItem(ItemDeLista item)
        {
            if (item.Lista is ListView lv)
            {
                if (!item.Celula.IsEnabled)
                    return "inativo";
                if (item.Grupo >= 0)
                    lv.NotifyRowTapped(item.Grupo, item.Indice, item.Celula);
                else
                    lv.NotifyRowTapped(item.Indice, item.Celula);
                return null;
            }
            var sv = item.Lista as SelectableItemsView;
            if (sv == null || sv.SelectionMode == SelectionMode.None)
                return "nada acontece";
            if (sv.SelectionMode == SelectionMode.Single)
                sv.SelectedItem = item.Item;
            else if (sv.SelectedItems.Contains(item.Item))
                sv.SelectedItems.Remove(item.Item);
            else
                sv.SelectedItems.Add(item.Item);
            return null;
        }

        // Focus, the text as typed (a picker's date or time, as its dialog sets it), the keyboard's action key, and focus
        // gone, as the renderers send them.
        public static string Digite(Alvo a, string texto)
        {
            var e = a.Elemento;
            if (e is VisualElement ve && !ve.IsEnabled || e is InputView iv && iv.IsReadOnly)
                return "inativo";
            switch (e)
            {
                case Entry en:
                    Foque(en, true);
                    Defina(en, Entry.TextProperty, texto);
                    en.SendCompleted();
                    Foque(en, false);
                    return null;
                case Editor ed:
                    Foque(ed, true);
                    Defina(ed, Editor.TextProperty, texto);
                    Foque(ed, false);
                    ed.SendCompleted();
                    return null;
                case SearchBar sb:
                    Foque(sb, true);
                    Defina(sb, SearchBar.TextProperty, texto);
                    sb.OnSearchButtonPressed();
                    Foque(sb, false);
                    return null;
                case EntryCell ec:
                    ec.Text = texto;
                    return null;
                case TimePicker tp:
                    Foque(tp, true);
                    Defina(tp, TimePicker.TimeProperty, TimeSpan.Parse(texto, CultureInfo.InvariantCulture));
                    Foque(tp, false);
                    return null;
                case DatePicker dp:
                    Foque(dp, true);
                    Defina(dp, DatePicker.DateProperty, DateTime.Parse(texto, CultureInfo.InvariantCulture));
                    Foque(dp, false);
                    return null;
            }
            return "não é um campo";
        }

        public static string Escolha(Alvo a, int indice)
        {
            if (!(a.Elemento is Picker pk))
                return "não é uma lista";
            if (!pk.IsEnabled)
                return "inativo";
            if (indice < 0 || indice >= pk.Items.Count)
                return "não há a opção " + indice;
            Defina(pk, Picker.SelectedIndexProperty, indice);
            return null;
        }

        static readonly ConditionalWeakTable<VisualElement, Android.Views.View> _renderizadores = new ConditionalWeakTable<VisualElement, Android.Views.View>();

        // A finger across the element, 600 px in 100 ms: its touches go to the nearest element, itself or enclosing, with a
        // custom renderer the app registers (made once per element), else the swipe recognizers of the nearest that has them.
        public static string Deslize(Alvo a, bool esquerda)
        {
            foreach (var ve in a.Caminho.OfType<VisualElement>())
            {
                if (!_renderizadores.TryGetValue(ve, out var r))
                {
                    r = Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(ve, Android.Hospedeiro.AtividadeCorrente);
                    if (r == null)
                        continue;
                    _renderizadores.Add(ve, r);
                }
                long t = Environment.TickCount64;
                float x = esquerda ? 800 : 200, passo = esquerda ? -60 : 60;
                r.DispatchTouchEvent(new Android.Views.MotionEvent { Action = Android.Views.MotionEventActions.Down, RawX = x, RawY = 600, EventTime = t });
                for (int i = 1; i <= 10; i++)
                    r.DispatchTouchEvent(new Android.Views.MotionEvent { Action = Android.Views.MotionEventActions.Move, RawX = x + i * passo, RawY = 600, EventTime = t + i * 10 });
                r.DispatchTouchEvent(new Android.Views.MotionEvent { Action = Android.Views.MotionEventActions.Up, RawX = x + 10 * passo, RawY = 600, EventTime = t + 100 });
                return null;
            }
            foreach (var v in a.Caminho.OfType<View>())
            {
                var gestos = v.GestureRecognizers.OfType<SwipeGestureRecognizer>().ToList();
                if (gestos.Count == 0)
                    continue;
                foreach (var g in gestos)
                {
                    ((ISwipeGestureController)g).SendSwipe(v, esquerda ? -600 : 600, 0);
                    ((ISwipeGestureController)g).DetectSwipe(v, g.Direction);
                }
                return null;
            }
            return "nada acontece";
        }

        // A drawing element (the signature pad) takes strokes through its Desenhe(IEnumerable<Point>).
        public static bool Desenhavel(Element e)
        {
            return e.GetType().GetMethod("Desenhe", new[] { typeof(IEnumerable<Point>) }) != null;
        }

        public static string Desenhe(Alvo a)
        {
            if (!Desenhavel(a.Elemento))
                return "não é um desenho";
            var traco = Enumerable.Range(0, 20).Select(i => new Point(10 + i * 10, 40 + 20 * Math.Sin(i / 3.0))).ToList();
            a.Elemento.GetType().GetMethod("Desenhe", new[] { typeof(IEnumerable<Point>) }).Invoke(a.Elemento, new object[] { traco });
            return null;
        }

        // The back key: the popup on top, else the page on top (a navigation page pops itself), else the modal.
        public static string Volte()
        {
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                if (!popups.Last().SendBackButtonPressed())
                    PopupNavigation.Instance.RemovePageAsync(popups.Last());
                return null;
            }
            var raiz = Application.Current?.MainPage;
            if (raiz == null)
                return "nada a fechar";
            var modais = raiz.Navigation.ModalStack;
            var topo = modais.LastOrDefault() ?? raiz;
            if (topo.SendBackButtonPressed())
                return null;
            if (modais.Count > 0)
            {
                raiz.Navigation.PopModalAsync();
                return null;
            }
            return "nada a fechar";
        }

        // The open alert, action sheet or dialog that offers this answer (or, for a prompt, takes it as text).
        public static string Responda(string texto)
        {
            lock (Tela.Alertas)
            {
                for (int i = Tela.Alertas.Count - 1; i >= 0; i--)
                {
                    if (Tela.Alertas[i] is AlertArguments al && (Igual(al.Accept, texto) || Igual(al.Cancel, texto)))
                    {
                        Tela.Alertas.RemoveAt(i);
                        al.SetResult(Igual(al.Accept, texto));
                        return null;
                    }
                    if (Tela.Alertas[i] is ActionSheetArguments f)
                    {
                        var opcao = f.Buttons.Concat(new[] { f.Destruction, f.Cancel }).FirstOrDefault(o => Igual(o, texto));
                        if (opcao != null)
                        {
                            Tela.Alertas.RemoveAt(i);
                            f.SetResult(opcao);
                            return null;
                        }
                    }
                }
            }
            var dialogos = Pacotes.Telefone.Dialogos.ToList();
            var d = dialogos.LastOrDefault(x => x.Opcoes?.Any(o => Igual(o, texto)) == true) ?? dialogos.LastOrDefault(x => x.PedeTexto);
            if (d == null)
                return "nenhum alerta oferece " + texto;
            d.Responda(d.Opcoes?.FirstOrDefault(o => Igual(o, texto)) ?? texto);
            return null;
        }

        static bool Igual(string a, string b)
        {
            return a != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        static void Defina(Element e, BindableProperty p, object valor)
        {
            ((IElementController)e).SetValueFromRenderer(p, valor);
        }

        static void Foque(VisualElement e, bool foco)
        {
            ((IElementController)e).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, foco);
        }
    }
}
