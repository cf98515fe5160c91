/*
 * Builds in code the row template for a yes/no question list. Each row is a ViewCell whose grid
 * holds a hidden question code, the question text, an optional subtitle and two checkboxes
 * labelled "Sim" and "Não". Every value is bound to the row's binding context, and the checkboxes
 * show the stored answer through data triggers on RespostaTempPergunta.DescricaoResposta. User
 * changes go to handlers on root, with the question code passed through ClassId. Fonts, styles and
 * colours are read from Application.Current.Resources, so those keys must exist before the
 * template is loaded.
 */
using CydaTro.Objetos;
using QuaroTro.Telas.ViewModels.Agenda.Relatorio.Questionario;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace QuaroTro.Telas.Views.Agenda.Relatorio.Questionario
{
    public partial class TarefaRelatorioResponderQuestionarioView : ContentView
    {
        private sealed partial class xl
        {
            /// <summary>
            /// Each call builds a new control tree, so every row gets its own instances. It returns
            /// object, which matches the Func&lt;object&gt; form a DataTemplate accepts.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var lblCodigoPergunta = new Label()
                {
                    IsVisible = false,
                    StyleId = "lblCodigoPergunta",
                };
                // Hidden, yet bound to Codigo so the row's question code stays in the view tree
                // and can be found through the name scope registered at the end.
                lblCodigoPergunta.SetBinding(Label.TextProperty, "Codigo");

                var lblDescricaoPergunta = new Label()
                {
                    FontFamily = (string)Application.Current.Resources["SemiBoldFont"],
                    FontSize = 16,
                    LineBreakMode = LineBreakMode.WordWrap, //para o texto ser quebrado em nova linha
                    Style = (Style)Application.Current.Resources["Titulo"],
                };
                // Binds the formatted text rather than a raw description; word wrap lets long
                // questions grow the row in height.
                lblDescricaoPergunta.SetBinding(Label.TextProperty, "DescricaoFormatada");

                var lblSubDescPergunta = new QuaroTro.Telas.Componentes.Forms.VelneviaLabelLink()
                {
                    StyleId = "lblSubDescPergunta",
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start, //para o texto se iniciado pela esquerda
                    Style = (Style)Application.Current.Resources["SubTitulo"],
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center, // para o texto ficar ao meio verticalmente
                };
                // Visibility comes from SubDescricaoVisibilidade, so a question without a subtitle
                // takes no vertical space.
                lblSubDescPergunta.SetBinding(VisualElement.IsVisibleProperty, "SubDescricaoVisibilidade");
                lblSubDescPergunta.SetBinding(Label.TextProperty, "SubDescricao");

                // The trigger sets IsChecked to true only while the answer is "S". When the value
                // stops matching, the trigger restores the earlier value. With "N" the "Não" box
                // is ticked instead, and any other value leaves both unticked by the triggers.
                var rb_boolSim = new CheckBox()
                {
                    StyleId = "rb_boolSim",
                    Triggers =
                    {
                        new DataTrigger(typeof(CheckBox))
                        {
                            // The path is resolved against each row's binding context, so the item
                            // must expose RespostaTempPergunta with a DescricaoResposta member.
                            Binding = new Binding("RespostaTempPergunta.DescricaoResposta"),
                            Value = "S",
                            Setters =
                            {
                                new Setter()
                                {
                                    Property = CheckBox.IsCheckedProperty,
                                    Value = true
                                }
                            }
                        },
                    },
                };
                // Editing is gated per question by PodeEditar. The same flag is also bound on the
                // answer row that contains both checkboxes.
                rb_boolSim.SetBinding(VisualElement.IsEnabledProperty, "RespostaTempPergunta.PodeEditar");
                // Spans both the 30-unit column and the star column, so the checkbox's cell covers
                // the label's area as well.
                Grid.SetColumnSpan(rb_boolSim, 2);
                // Subscribed once per created cell. CheckedChanged also fires when the data
                // trigger changes IsChecked, not only when the user taps.
                rb_boolSim.CheckedChanged += root.TipoBoolSim_CheckedChanged;
                // ClassId carries the question code, so the shared handler can tell which question
                // raised the event.
                rb_boolSim.SetBinding(Element.ClassIdProperty, "Codigo");

                var lblSim = new Label()
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start, //para o texto se iniciado pela esquerda
                    Style = (Style)Application.Current.Resources["SubTitulo"],
                    Text = "Sim",
                    TextColor = (Xamarin.Forms.Color)Application.Current.Resources["CorPadraoTitulo"],
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center, // para o texto ficar ao meio verticalmente
                };
                Grid.SetColumn(lblSim, 1);
                // Gives the "Sim" label the same question code as its checkbox.
                lblSim.SetBinding(Element.ClassIdProperty, "Codigo");

                // The first column is a fixed 30-unit slot for the checkbox, and the star column
                // gives the rest of the width to the label.
                var gridSim = new Grid()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } },
                    Children =
                    {
                        rb_boolSim,
                        lblSim
                    }
                };

                var rb_boolNao = new CheckBox()
                {
                    StyleId = "rb_boolNao",
                    Triggers =
                    {
                        new DataTrigger(typeof(CheckBox))
                        {
                            // Mirrors the "Sim" trigger, but matches "N".
                            Binding = new Binding("RespostaTempPergunta.DescricaoResposta"),
                            Value = "N",
                            Setters =
                            {
                                new Setter()
                                {
                                    Property = CheckBox.IsCheckedProperty,
                                    Value = true
                                }
                            }
                        },
                    },
                };
                rb_boolNao.SetBinding(VisualElement.IsEnabledProperty, "RespostaTempPergunta.PodeEditar");
                Grid.SetColumnSpan(rb_boolNao, 2);
                // Uses a separate handler from "Sim", so each box reports its own answer.
                rb_boolNao.CheckedChanged += root.TipoBoolNao_CheckedChanged;
                rb_boolNao.SetBinding(Element.ClassIdProperty, "Codigo");

                var lblNao = new Label()
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start, // para o texto se iniciado pela esquerda
                    Style = (Style)Application.Current.Resources["SubTitulo"],
                    Text = "Não",
                    TextColor = (Xamarin.Forms.Color)Application.Current.Resources["CorPadraoTitulo"],
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center, // para o texto ficar ao meio verticalmente
                };
                // Placed in the star column, over the area that the spanned checkbox also covers.
                Grid.SetColumn(lblNao, 1);

                var gridNao = new Grid()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(30, GridUnitType.Absolute) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } },
                    Children =
                    {
                        rb_boolNao,
                        lblNao
                    }
                };

                // The horizontal layout puts the two answer grids side by side. Because both
                // expand, they share the row's width.
                var stackRespostas = new StackLayout()
                {
                    Margin = new Thickness(0, 10),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = Xamarin.Forms.StackOrientation.Horizontal,
                    Spacing = 5,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        gridSim,
                        gridNao
                    }
                };
                // Disables the whole answer row when PodeEditar is false, in addition to the
                // per-checkbox binding.
                stackRespostas.SetBinding(VisualElement.IsEnabledProperty, "RespostaTempPergunta.PodeEditar");

                // The order of the children sets the vertical order: hidden code, question text,
                // subtitle, then answers.
                var stackPergunta = new StackLayout()
                {
                    Margin = new Thickness(0, 5),
                    Padding = new Thickness(0),
                    Spacing = 0,
                    Children =
                    {
                        lblCodigoPergunta,
                        lblDescricaoPergunta,
                        lblSubDescPergunta,
                        stackRespostas
                    }
                };
                // Column 0 of the cell grid is a 2-unit strip that is left empty, which shifts the
                // content slightly to the right.
                Grid.SetColumn(stackPergunta, 1);

                var cell = new ViewCell
                {
                    View = new Grid()
                    {
                        ColumnDefinitions = new ColumnDefinitionCollection { new ColumnDefinition { Width = new GridLength(2, GridUnitType.Absolute) }, new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) } },
                        Children =
                        {
                            stackPergunta
                        }
                    },
                };

                // Each cell gets its own scope, so the same four names can repeat on every row
                // without clashing. Only these four controls can be found by name; the description
                // and the "Sim"/"Não" labels cannot.
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);
                ((INameScope)nameScope).RegisterName("lblCodigoPergunta", lblCodigoPergunta);
                ((INameScope)nameScope).RegisterName("lblSubDescPergunta", lblSubDescPergunta);
                ((INameScope)nameScope).RegisterName("rb_boolSim", rb_boolSim);
                ((INameScope)nameScope).RegisterName("rb_boolNao", rb_boolNao);

                // The ViewCell is the template's root, so the list receives a cell for each item.
                return cell;
            }
        }
    }
}
