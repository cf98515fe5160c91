/*
 * Rebuilds the Label's content as tappable spans whenever Text changes. The text is split into
 * words on spaces and semicolons, and each word's start and end positions are recorded. Each word
 * becomes a web-link span, an e-mail span, or plain text that merges into the previous plain span.
 * Link and e-mail spans take the CorAzul colour and a ClassId marker, so plain text never merges
 * into them. Tapping an e-mail opens a popup to send or copy it; tapping a link opens it with
 * Launcher after adjusting its scheme.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;
using QuaroTro.Recursos;

namespace QuaroTro.Telas.Componentes.Forms
{
    public class VelneviaLabelLink : Label
    {
        /// <summary>
        /// ClassId marker for link and e-mail spans. CrieSpanSemLink checks it so that it never
        /// appends plain words to a link span.
        /// </summary>
        private const string IdLink = "spanLink";
        /// <summary>
        /// The match is not anchored and needs at least one http, https or www prefix, and no
        /// case-ignoring option is used, so the letters must be lowercase. Regex.Match later pulls
        /// out only the matched part of the word.
        /// </summary>
        private const string LinkPatternUrl = @"(http://www\.|https://www\.|http://|https://|www\.)+?[a-z0-9]+([\-\.]{1}[a-z0-9]+)*\.[a-z]{2,5}(:[0-9]{1,5})?(/.[^,]*)?";
        /// <summary>
        /// Anchored with \A and \Z, so the whole word must be an address, unlike the URL test.
        /// </summary>
        private const string PatternEmail = @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z";
        private readonly string[] caracteresSeparacao = new string[] { " ", "; ", ";" };
        /// <summary>
        /// Each split word paired with its inclusive start and end index in Text.
        /// </summary>
        private readonly List<KeyValuePair<string, Tuple<int, int>>> Palavras = new List<KeyValuePair<string, Tuple<int, int>>>();
        private FormattedString LinkFormatter;
        /// <summary>
        /// Never cleared when Text changes, so it holds every distinct address seen since this
        /// label was created. The copy-all option in CliqueEmail uses it.
        /// </summary>
        private List<string> Emails { get; set; } = new List<string>();

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == TextProperty.PropertyName)
            {
                // When Text turns blank and spans were already built, the previous spans are
                // reapplied instead of rebuilt.
                if (string.IsNullOrWhiteSpace(Text) && LinkFormatter != null)
                {
                    FormattedText = LinkFormatter;
                    return;
                }
                LinkFormatter = new FormattedString();
                Palavras.Clear();

                // Each newline becomes a word of its own. For example, "a\nb" turns into "a \n;b",
                // which splits into "a", "\n" and "b".
                foreach (string palavraDividida in Text?.Replace("\n", " \n;").Split(caracteresSeparacao, StringSplitOptions.RemoveEmptyEntries))
                {
                    // IndexOf returns the first occurrence, so a repeated word gets the indices of
                    // its first appearance. For example, "ab ab" records (0,1) twice.
                    int indIni = Text.IndexOf(palavraDividida);
                    // The end index is inclusive. For example, "x.com" starting at 4 gives 4 + 5 -
                    // 1 = 8.
                    int indFim = (indIni + palavraDividida.Count()) - 1;
                    Palavras.Add(new KeyValuePair<string, Tuple<int, int>>(palavraDividida, Tuple.Create(indIni, indFim)));
                }

                if (!Palavras.Any())
                { return; }

                foreach (var palavra in Palavras)
                {
                    // The URL test runs first, so a word that matches both patterns becomes a web
                    // link.
                    if (Regex.IsMatch(palavra.Key, LinkPatternUrl))
                        CrieSpanComLink(palavra);
                    else if (Regex.IsMatch(palavra.Key, PatternEmail))
                    {
                        CrieSpanEmailClicavel(palavra);
                        if (!Emails.Contains(palavra.Key))
                            Emails.Add(palavra.Key);
                    }
                    else
                        CrieSpanSemLink(palavra.Key);
                }
                FormattedText = LinkFormatter;
            }
        }

        private void CrieSpanEmailClicavel(KeyValuePair<string, Tuple<int, int>> palavra)
        {
            string regex = Regex.Match(palavra.Key, PatternEmail).Value;

            Span spanLink = new Span
            {
                TextColor = (Color)Application.Current.Resources["CorAzul"],
                ClassId = IdLink
            };

            bool equalsCount = (palavra.Value.Item2 == Text.Count() || (palavra.Value.Item2 + 1 == Text.Count()));
            // These branches choose the padding around the matched text. A lone word, or a first
            // word followed by a separator, stays bare. A first word without a separator gets a
            // trailing space. A later word without a separator gets spaces on both sides. A later
            // word at the end or before a separator gets only a leading space.
            if (Palavras.Count == 1 || ((palavra.Value.Item1 == 0) && ContemSeparador(palavra)))
                spanLink.Text = regex ?? "";
            else if ((palavra.Value.Item1 == 0) && !ContemSeparador(palavra))
                spanLink.Text = regex + " ";
            else if (LinkFormatter.Spans.Any() && !ContemSeparador(palavra))
                spanLink.Text = " " + regex + " ";
            else if (LinkFormatter.Spans.Any() && (equalsCount || ContemSeparador(palavra)))
                spanLink.Text = " " + regex;

            spanLink.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command<string>(CliqueEmail),
                CommandParameter = regex
            });

            LinkFormatter.Spans.Add(spanLink);
            // The single character right after the word, such as ';', is appended as plain text so
            // the separator still shows.
            if (ContemSeparador(palavra)) CrieSpanSemLink(Text.ElementAt(palavra.Value.Item2 + 1).ToString());
        }

        private void CrieSpanComLink(KeyValuePair<string, Tuple<int, int>> palavra)
        {
            string regex = Regex.Match(palavra.Key, LinkPatternUrl).Value;

            Span spanLink = new Span
            {
                TextColor = (Color)Application.Current.Resources["CorAzul"],
                ClassId = IdLink
            };

            bool equalsCount = (palavra.Value.Item2 == Text.Count() || (palavra.Value.Item2 + 1 == Text.Count()));
            if (Palavras.Count == 1 || ((palavra.Value.Item1 == 0) && ContemSeparador(palavra)))
                spanLink.Text = regex ?? "";
            else if ((palavra.Value.Item1 == 0) && !ContemSeparador(palavra))
                spanLink.Text = regex + " ";
            else if (LinkFormatter.Spans.Any() && !ContemSeparador(palavra))
                spanLink.Text = " " + regex + " ";
            else if (LinkFormatter.Spans.Any() && (equalsCount || ContemSeparador(palavra)))
                spanLink.Text = " " + regex;

            spanLink.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command<string>(CliqueLink),
                CommandParameter = regex
            });

            LinkFormatter.Spans.Add(spanLink);
            if (ContemSeparador(palavra)) CrieSpanSemLink(Text.ElementAt(palavra.Value.Item2 + 1).ToString());
        }

        private bool ContemSeparador(KeyValuePair<string, Tuple<int, int>> palavra)
        {
            // Builds a window that starts 5 characters before the word and is the word's length
            // plus 10 long. Skip with a negative count keeps everything, so words near the start
            // use a window from index 0. For example, "x.com" in "ver x.com; y" gives a window of
            // the whole text, which contains "x.com;".
            string palavraComProximoCaracter = string.Concat(Text.Skip(palavra.Value.Item1 - 5));
            palavraComProximoCaracter = string.Concat(palavraComProximoCaracter.Take(palavra.Key.Count() + 10));

            foreach (string caracter in caracteresSeparacao)
                if (palavraComProximoCaracter.Contains(palavra.Key + caracter))
                    return true;
            return false;
        }

        private void CrieSpanSemLink(string palavra)
        {
            // If the last span is plain text, the word is joined to it with a space. Otherwise, or
            // when there are no spans yet, a new span is started.
            if (LinkFormatter.Spans.Any() && LinkFormatter.Spans.LastOrDefault().ClassId != IdLink)
            {
                var spanAnterior = LinkFormatter.Spans.LastOrDefault();
                spanAnterior.Text += " " + palavra;
                return;
            }

            var span = new Span { Text = palavra };
            LinkFormatter.Spans.Add(span);
        }

        private async void CliqueEmail(string palavra)
        {
            try
            {
                string toCopy = "";
                var popups = new List<ItemPopup> { new ItemPopup(0, FontAwesome.FAEnvelope, "Enviar e-mail", "", Enumeradores.IndicadorCellView.Nenhum, null),
                        new ItemPopup(1, FontAwesome.FAFile, "Copiar este e-mail", "", Enumeradores.IndicadorCellView.Nenhum, null) };
                // The copy-all option, index 2, is offered only when more than one distinct
                // address has been seen.
                if (Emails.Count > 1)
                    popups.Add(new ItemPopup(2, FontAwesome.FACopyright, "Copiar todos e-mails", "", Enumeradores.IndicadorCellView.Nenhum, null));

                var opcao = await UtilPopup.ShowAsync(popups, "O que você deseja?");
                // A null choice means the popup closed without a selection, so nothing is shared
                // or copied.
                if (opcao == null)
                    return;
                switch (opcao.Index)
                {
                    case 0:
                        UtilPick.Instancia.ShareEmail(palavra);
                        break;
                    case 1:
                        toCopy = palavra;
                        break;
                    case 2:
                        toCopy = string.Join(",", Emails);
                        break;
                    default:
                        break;
                }

                // Only the two copy options set toCopy; sending leaves it empty and skips the
                // clipboard step.
                if (!string.IsNullOrEmpty(toCopy))
                {
                    await Clipboard.SetTextAsync(toCopy);
                    await UtilDisplayAlert.DisplayAlertOk("Copiado com sucesso para a área de transferência", false);
                }
            }
            catch (Exception ex)
            { UtilEx.MostreExTela(ex); }
        }

        async void CliqueLink(string link)
        {
            try
            {
                if (!Uri.IsWellFormedUriString(link, UriKind.Absolute))
                {
                    if (!link.StartsWith("http") && !link.StartsWith("https"))
                        link = "http://" + link;

                    try
                    {
                        HttpWebRequest request = WebRequest.CreateHttp(link);
                        request.Method = "GET";

                        // Blocking request run on a background thread; only success or an exception
                        // matters, so the response is disposed at once.
                        await Task.Run(() => request.GetResponse().Dispose());
                    }
                    catch (Exception)
                    {
                        link = link.Replace("http://", "https://");
                    }
                }

                Launcher.OpenAsync(new Uri(link));
            }
            catch (Exception ex)
            { UtilEx.MostreExTela(ex); }
        }
    }
}
