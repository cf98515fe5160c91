// Stand-in for the phone's screen and renderers: shows the pages as a renderer would (platform-enabled,
// appearing and disappearing) and writes the page on top as text, each visible element numbered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Aparelho
{
    // A numbered element and where it sits: itself first, then its ancestors and the list items it is in.
    public class Alvo
    {
        public Element Elemento;
        public List<object> Caminho;
    }

    // A row of a ListView or an item of a CollectionView.
    public class ItemDeLista
    {
        public Element Lista;
        public object Item;
        public Cell Celula;
        public int Grupo = -1;
        public int Indice;
    }

    public static class Tela
    {
        public static readonly List<object> Alertas = new List<object>();
        public static List<Alvo> Alvos = new List<Alvo>();

        static List<Page> _aparentes = new List<Page>();
        static readonly ConditionalWeakTable<Cell, object> _celulasVistas = new ConditionalWeakTable<Cell, object>();
        static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> _itens = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();

        static StringBuilder _texto;
        static List<Alvo> _alvos;
        static readonly List<object> _caminho = new List<object>();
        static int _nivel;
        static Application _app;

        public static void Assine()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(Alertas, "Xamarin.SendAlert", (p, a) => { lock (Alertas) Alertas.Add(a); Program.PecaVerificacao(); });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Alertas, "Xamarin.ShowActionSheet", (p, a) => { lock (Alertas) Alertas.Add(a); Program.PecaVerificacao(); });
        }

        // The screen as text, or null while no page is shown. Runs on the UI loop.
        public static string Desenhe()
        {
            if (Application.Current != null && Application.Current != _app)
            {
                // As Android's platform does when the root page is set, the modals over the old root go.
                _app = Application.Current;
                _app.PropertyChanging += (s, e) =>
                {
                    var nav = e.PropertyName == nameof(Application.MainPage) ? _app.MainPage?.Navigation : null;
                    while (nav != null && nav.ModalStack.Count > 0)
                        nav.PopModalAsync(false);
                };
            }
            var raiz = Application.Current?.MainPage;
            if (raiz == null)
                return null;

            var modais = raiz.Navigation.ModalStack.ToList();
            var popups = PopupNavigation.Instance.PopupStack.ToList();
            foreach (var p in new[] { raiz }.Concat(modais).Concat(popups))
                Habilite(p);

            var baixo = modais.LastOrDefault() ?? raiz;
            var cadeias = new[] { baixo }.Concat(popups).Select(Cadeia).ToList();
            Mostre(cadeias.SelectMany(c => c).ToList());

            var cadeia = cadeias.Last();
            var pagina = cadeia.Last();
            _texto = new StringBuilder();
            _alvos = new List<Alvo>();
            _caminho.Clear();
            _nivel = 0;

            var titulo = cadeia.Select(p => p.Title).LastOrDefault(t => !string.IsNullOrEmpty(t));
            _texto.Append("== ").Append(titulo ?? "").Append(" [").Append(pagina.GetType().Name).Append(']');
            if (popups.Count > 0)
                _texto.Append(" sobre [").Append(Cadeia(baixo).Last().GetType().Name).Append(']');
            if (cadeia.Any(p => p.IsBusy))
                _texto.Append(" (ocupado)");
            _texto.AppendLine();

            Percorra(pagina);
            foreach (var item in cadeia.SelectMany(p => p.ToolbarItems))
                Linha(item, "menu " + Aspas(item.Text));

            lock (Alertas)
            {
                foreach (var a in Alertas)
                {
                    if (a is AlertArguments al)
                        Texto("alerta " + Aspas(al.Title) + " " + Uma(al.Message) + " [" + string.Join(" | ", new[] { al.Accept, al.Cancel }.Where(o => o != null)) + "]");
                    else if (a is ActionSheetArguments f)
                        Texto("opções " + Aspas(f.Title) + " [" + string.Join(" | ", f.Buttons.Concat(new[] { f.Destruction, f.Cancel }).Where(o => o != null)) + "]");
                }
            }
            foreach (var d in Pacotes.Telefone.Dialogos.ToList())
                Texto(d.Tipo + " " + Aspas(d.Titulo) + " " + Uma(d.Mensagem) + (d.Opcoes?.Length > 0 ? " [" + string.Join(" | ", d.Opcoes) + "]" : "") + (d.PedeTexto ? " (texto)" : ""));
            foreach (var a in Pacotes.Telefone.Avisos.ToList())
                Texto("aviso: " + Uma(a));

            Alvos = _alvos;
            return _texto.ToString();
        }

        // A renderer exists for every page in the stacks, so each one is platform-enabled.
        static void Habilite(Page p)
        {
            p.IsPlatformEnabled = true;
            if (p is NavigationPage np)
                foreach (var q in np.Navigation.NavigationStack)
                    Habilite(q);
            else if (p is IPageContainer<Page> c && c.CurrentPage != null && c.CurrentPage != p)
                Habilite(c.CurrentPage);
        }

        static List<Page> Cadeia(Page p)
        {
            var cadeia = new List<Page>();
            for (; p != null && !cadeia.Contains(p); p = (p as IPageContainer<Page>)?.CurrentPage)
                cadeia.Add(p);
            return cadeia;
        }

        // Pages that leave the screen disappear and pages that come on it appear, as Android sends them.
        static void Mostre(List<Page> visiveis)
        {
            var antes = _aparentes;
            _aparentes = visiveis;
            foreach (var p in Enumerable.Reverse(antes).Where(p => !visiveis.Contains(p)))
                p.SendDisappearing();
            foreach (var p in visiveis.Where(p => !antes.Contains(p)))
                p.SendAppearing();
        }

        static void Percorra(Element e)
        {
            if (e == null || (e is VisualElement ve && !ve.IsVisible))
                return;

            _caminho.Insert(0, e);
            switch (e)
            {
                case Label l:
                    var texto = l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;
                    if (!string.IsNullOrWhiteSpace(texto))
                        Linha(l, Aspas(texto));
                    break;
                case Button b:
                    Linha(b, "botão " + Aspas(b.Text ?? (b.ImageSource as FileImageSource)?.File));
                    break;
                case Entry en:
                    Linha(en, "campo " + Aspas(en.Placeholder) + ": " + Aspas(en.IsPassword ? new string('•', en.Text?.Length ?? 0) : en.Text));
                    break;
                case Editor ed:
                    Linha(ed, "texto " + Aspas(ed.Placeholder) + ": " + Aspas(ed.Text));
                    break;
                case SearchBar sb:
                    Linha(sb, "busca " + Aspas(sb.Placeholder) + ": " + Aspas(sb.Text));
                    break;
                case Switch sw:
                    Linha(sw, "chave [" + (sw.IsToggled ? "sim" : "não") + "]");
                    break;
                case CheckBox cb:
                    Linha(cb, "marca [" + (cb.IsChecked ? "x" : " ") + "]");
                    break;
                case RadioButton rb:
                    Linha(rb, "opção (" + (rb.IsChecked ? "•" : " ") + ") " + Aspas(rb.Content?.ToString()));
                    break;
                case Picker pk:
                    Linha(pk, "lista " + Aspas(pk.Title) + ": " + Aspas(pk.SelectedIndex >= 0 && pk.SelectedIndex < pk.Items.Count ? pk.Items[pk.SelectedIndex] : null)
                        + " (" + string.Join(", ", pk.Items.Take(12).Select((s, i) => i + " " + s)) + (pk.Items.Count > 12 ? ", …" : "") + ")");
                    break;
                case TimePicker tp:
                    Linha(tp, "hora " + tp.Time.ToString(@"hh\:mm"));
                    break;
                case DatePicker dp:
                    Linha(dp, "data " + dp.Date.ToString("yyyy-MM-dd"));
                    break;
                case ActivityIndicator ai:
                    if (ai.IsRunning)
                        Texto("(carregando)");
                    break;
                case ListView lv:
                    PercorraLista(lv);
                    break;
                case ItemsView iv:
                    PercorraItens(iv);
                    break;
                default:
                    if (Dedo.Desenhavel(e))
                    {
                        Linha(e, "desenho (draw)");
                        break;
                    }
                    var antes = _alvos.Count;
                    foreach (var filho in ((IElementController)e).LogicalChildren.ToList())
                        Percorra(filho);
                    if (_alvos.Count == antes && e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                        Linha(e, "toque " + ((e as Image)?.Source as FileImageSource)?.File);
                    break;
            }
            _caminho.RemoveAt(0);
        }

        static void PercorraLista(ListView lv)
        {
            Percorra(lv.HeaderElement);
            var itens = (ITemplatedItemsList<Cell>)lv.TemplatedItems;
            if (lv.IsGroupingEnabled)
            {
                for (int g = 0; g < itens.Count; g++)
                {
                    var grupo = itens.GetGroup(g);
                    Celula(grupo.HeaderContent, null);
                    for (int i = 0; i < grupo.Count; i++)
                        Celula(grupo[i], new ItemDeLista { Lista = lv, Grupo = g, Indice = i });
                }
            }
            else
            {
                for (int i = 0; i < itens.Count; i++)
                    Celula(itens[i], new ItemDeLista { Lista = lv, Indice = i });
            }
            Percorra(lv.FooterElement);
        }

        static void Celula(Cell c, ItemDeLista item)
        {
            if (c == null)
                return;
            if (item != null)
            {
                item.Celula = c;
                item.Item = c.BindingContext;
                _caminho.Insert(0, item);
                if (!_celulasVistas.TryGetValue(c, out _))
                {
                    _celulasVistas.Add(c, null);
                    ((ListView)item.Lista).SendCellAppearing(c);
                }
            }
            _nivel++;
            var antes = _alvos.Count;
            switch (c)
            {
                case TextCell tc:
                    Linha(tc, Aspas(tc.Text) + (string.IsNullOrEmpty(tc.Detail) ? "" : " " + Aspas(tc.Detail)));
                    break;
                case SwitchCell sc:
                    Linha(sc, Aspas(sc.Text) + " chave [" + (sc.On ? "sim" : "não") + "]");
                    break;
                case EntryCell ec:
                    Linha(ec, "campo " + Aspas(ec.Label) + ": " + Aspas(ec.Text));
                    break;
                case ViewCell vc:
                    Percorra(vc.View);
                    break;
            }
            if (item != null && _alvos.Count == antes)
                Linha(c, "item");
            foreach (var acao in c.ContextActions)
                Linha(acao, "ação " + Aspas(acao.Text));
            _nivel--;
            if (item != null)
                _caminho.RemoveAt(0);
        }

        // A CollectionView's items, built from its template once per item as its renderer would.
        static void PercorraItens(ItemsView iv)
        {
            var structured = iv as StructuredItemsView;
            Percorra(structured?.Header as View);
            var lista = iv.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            if ((iv as GroupableItemsView)?.IsGrouped == true)
                lista = lista.SelectMany(g => new[] { g }.Concat((g as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>())).ToList();
            if (lista.Count == 0)
            {
                if (iv.EmptyView is View vazio)
                    Percorra(vazio);
                else if (iv.EmptyView != null)
                    Texto(Aspas(iv.EmptyView.ToString()));
                else
                    Linha(iv, "lista vazia");
            }

            var antigos = _itens.GetValue(iv, k => new Dictionary<object, View>());
            var novos = new Dictionary<object, View>();
            for (int i = 0; i < lista.Count; i++)
            {
                var obj = lista[i];
                if (novos.ContainsKey(obj))
                    continue;
                if (!antigos.TryGetValue(obj, out var vista))
                {
                    vista = iv.ItemTemplate?.SelectDataTemplate(obj, iv).CreateContent() as View ?? new Label { Text = obj?.ToString() };
                    vista.BindingContext = obj;
                    vista.Parent = iv;
                }
                novos[obj] = vista;

                _caminho.Insert(0, new ItemDeLista { Lista = iv, Item = obj, Indice = i });
                _nivel++;
                var antes = _alvos.Count;
                Percorra(vista);
                if (_alvos.Count == antes)
                    Linha(vista, "item");
                _nivel--;
                _caminho.RemoveAt(0);
            }
            _itens.AddOrUpdate(iv, novos);
            Percorra(structured?.Footer as View);
        }

        static void Linha(Element e, string descricao)
        {
            if (e is VisualElement ve && !ve.IsEnabled || e is Cell c && !c.IsEnabled || e is MenuItem mi && !mi.IsEnabled)
                descricao += " (inativo)";
            var caminho = new List<object>(_caminho);
            if (caminho.FirstOrDefault() != e)
                caminho.Insert(0, e);
            _alvos.Add(new Alvo { Elemento = e, Caminho = caminho });
            _texto.Append(new string(' ', 2 * _nivel)).Append(_alvos.Count.ToString().PadLeft(3)).Append(' ').AppendLine(descricao);
        }

        static void Texto(string texto)
        {
            _texto.Append(new string(' ', 2 * _nivel)).Append("    ").AppendLine(texto);
        }

        static string Aspas(string s)
        {
            return "\"" + Uma(s) + "\"";
        }

        // One line of text; icon-font glyphs (private use area) read as "ícone".
        static string Uma(string s)
        {
            if (s == null)
                return "";
            var sb = new StringBuilder();
            foreach (var ch in s)
                sb.Append(ch >= '\uE000' && ch <= '\uF8FF' ? "ícone" : ch == '\n' ? " / " : ch == '\r' ? "" : ch.ToString());
            var t = sb.ToString().Trim();
            return t.Length > 120 ? t.Substring(0, 117) + "…" : t;
        }
    }
}
