/*
 * Builds one questionnaire question as a view tree and returns it: a hidden label with the
 * question code, the description, an optional sub-description, and a row with two check boxes
 * labelled "Sim" and "Não". Every value comes from bindings on the item the view is bound to,
 * mainly Codigo and the RespostaTempPergunta path. Data triggers tick a box when the stored answer
 * is "S" or "N". Changes in a box go to handlers on root. Styles, fonts and colors come from
 * ObterRecurso, which looks through parentValues and then the application resources.
 */
using System.Collections.Generic;
using QuaroTro.Telas.Componentes.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda.Relatorio.Questionario
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaRelatorioResponderQuestionarioIOSView : ContentView
    {
        public TarefaRelatorioResponderQuestionarioIOSView() => InitializeComponent();

        private sealed partial class xa
        {
            /// <summary>
            /// Each call creates a new tree with its own name scope, so the names registered below,
            /// such as rb_boolSim, stay unique within one question even when many questions are
            /// built from this method.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var layoutPergunta = new StackLayout
                {
                    Margin = new Thickness(0, 5),
                    Padding = new Thickness(0),
                    Spacing = 0
                };
                // Without this scope the RegisterName calls would have nowhere to record the named
                // controls of this question.
                INameScope escopo = new NameScope();
                NameScope.SetNameScope(layoutPergunta, escopo);

                // The label is never shown; it only holds the question's Codigo under a registered
                // name.
                var lblCodigoPergunta = new Label { StyleId = "lblCodigoPergunta", IsVisible = false };
                escopo.RegisterName("lblCodigoPergunta", lblCodigoPergunta);
                lblCodigoPergunta.SetBinding(Label.TextProperty, "Codigo");
                layoutPergunta.Children.Add(lblCodigoPergunta);

                var lblDescricao = new Label();
                // If "SemiBoldFont" is found nowhere, ObterRecurso throws and the question is not
                // built; the same holds for every later lookup.
                lblDescricao.FontFamily = (string)ObterRecurso("SemiBoldFont");
                lblDescricao.FontSize = 16;
                lblDescricao.LineBreakMode = LineBreakMode.WordWrap;
                // The style is applied after FontFamily and FontSize, but values set directly on
                // the label take precedence over style setters, so the 16 and the font stay in
                // effect.
                lblDescricao.Style = (Style)ObterRecurso("Titulo");
                lblDescricao.SetBinding(Label.TextProperty, "DescricaoFormatada");
                layoutPergunta.Children.Add(lblDescricao);

                var lblSubDescPergunta = new VelneviaLabelLink { StyleId = "lblSubDescPergunta" };
                escopo.RegisterName("lblSubDescPergunta", lblSubDescPergunta);
                lblSubDescPergunta.HorizontalTextAlignment = TextAlignment.Start;
                lblSubDescPergunta.SetBinding(VisualElement.IsVisibleProperty, "SubDescricaoVisibilidade");
                lblSubDescPergunta.Style = (Style)ObterRecurso("SubTitulo");
                lblSubDescPergunta.SetBinding(Label.TextProperty, "SubDescricao");
                lblSubDescPergunta.VerticalTextAlignment = TextAlignment.Center;
                layoutPergunta.Children.Add(lblSubDescPergunta);

                var layoutRespostas = new StackLayout
                {
                    Margin = new Thickness(0, 10),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Editing is gated twice, here on the whole row and again on each check box below,
                // both by RespostaTempPergunta.PodeEditar.
                layoutRespostas.SetBinding(VisualElement.IsEnabledProperty, "RespostaTempPergunta.PodeEditar");

                // The first column is fixed at 30 units and the second takes the remaining width;
                // the box spans both columns, and the label sits in the second.
                var gridSim = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(30) },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var rb_boolSim = new CheckBox { StyleId = "rb_boolSim" };
                escopo.RegisterName("rb_boolSim", rb_boolSim);
                rb_boolSim.SetBinding(VisualElement.IsEnabledProperty, "RespostaTempPergunta.PodeEditar");
                Grid.SetColumnSpan(rb_boolSim, 2);
                // The box carries the question's Codigo in ClassId, and its CheckedChanged goes to
                // root's handler for the "Sim" answer.
                rb_boolSim.CheckedChanged += root.TipoBoolSim_CheckedChanged;
                rb_boolSim.SetBinding(Element.ClassIdProperty, "Codigo");
                // When DescricaoResposta equals "S" the trigger sets IsChecked to true, and it
                // restores the earlier value once the answer no longer matches. Changing IsChecked
                // through the trigger also raises CheckedChanged, so the handler runs for answers
                // that were already stored.
                rb_boolSim.Triggers.Add(new DataTrigger(typeof(CheckBox))
                {
                    Binding = new Binding("RespostaTempPergunta.DescricaoResposta"),
                    Value = "S",
                    Setters = { new Setter { Property = CheckBox.IsCheckedProperty, Value = true } }
                });
                gridSim.Children.Add(rb_boolSim);

                var lblSim = new Label();
                Grid.SetColumn(lblSim, 1);
                lblSim.SetBinding(Element.ClassIdProperty, "Codigo");
                lblSim.HorizontalOptions = LayoutOptions.StartAndExpand;
                lblSim.HorizontalTextAlignment = TextAlignment.Start;
                lblSim.Style = (Style)ObterRecurso("SubTitulo");
                lblSim.Text = "Sim";
                lblSim.TextColor = (Color)ObterRecurso("CorPadraoTitulo");
                lblSim.VerticalOptions = LayoutOptions.FillAndExpand;
                lblSim.VerticalTextAlignment = TextAlignment.Center;
                gridSim.Children.Add(lblSim);
                layoutRespostas.Children.Add(gridSim);

                var gridNao = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(30) },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var rb_boolNao = new CheckBox { StyleId = "rb_boolNao" };
                escopo.RegisterName("rb_boolNao", rb_boolNao);
                rb_boolNao.SetBinding(VisualElement.IsEnabledProperty, "RespostaTempPergunta.PodeEditar");
                Grid.SetColumnSpan(rb_boolNao, 2);
                // Mirrors the "Sim" box, but its changes go to root's "Não" handler.
                rb_boolNao.CheckedChanged += root.TipoBoolNao_CheckedChanged;
                rb_boolNao.SetBinding(Element.ClassIdProperty, "Codigo");
                // Checked only when DescricaoResposta equals "N"; any other value, null included,
                // leaves both triggers inactive.
                rb_boolNao.Triggers.Add(new DataTrigger(typeof(CheckBox))
                {
                    Binding = new Binding("RespostaTempPergunta.DescricaoResposta"),
                    Value = "N",
                    Setters = { new Setter { Property = CheckBox.IsCheckedProperty, Value = true } }
                });
                gridNao.Children.Add(rb_boolNao);

                var lblNao = new Label();
                Grid.SetColumn(lblNao, 1);
                lblNao.HorizontalOptions = LayoutOptions.StartAndExpand;
                lblNao.HorizontalTextAlignment = TextAlignment.Start;
                lblNao.Style = (Style)ObterRecurso("SubTitulo");
                lblNao.Text = "Não";
                lblNao.TextColor = (Color)ObterRecurso("CorPadraoTitulo");
                lblNao.VerticalOptions = LayoutOptions.FillAndExpand;
                lblNao.VerticalTextAlignment = TextAlignment.Center;
                gridNao.Children.Add(lblNao);
                layoutRespostas.Children.Add(gridNao);

                layoutPergunta.Children.Add(layoutRespostas);
                return layoutPergunta;
            }

            /// <summary>
            /// Returns the first resource found under the key. Elements in parentValues are
            /// searched in order, then the application resources, so a key defined in a nearer
            /// element hides the one defined in the application.
            /// </summary>
            private object ObterRecurso(string chave)
            {
                foreach (var pai in parentValues)
                {
                    // Entries that are not VisualElements, or that have no resource dictionary,
                    // are skipped.
                    if (pai is VisualElement elemento && elemento.Resources != null && elemento.Resources.TryGetValue(chave, out var valor))
                        return valor;
                }

                // Checked only when no element in parentValues defines the key and an application
                // instance exists.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(chave, out var valorApp))
                    return valorApp;

                // A missing key throws instead of returning null, so a wrong key surfaces while
                // the question is being built rather than as a failed cast later.
                throw new KeyNotFoundException($"Recurso '{chave}' não encontrado.");
            }
        }
    }
}
