/*
 * Builds the visual tree for each question row as a ViewCell. The row is a two-column grid holding
 * a hidden code label, a title, a subtitle link, an "include photos" button, a horizontal photo
 * strip and a separator. Values such as text, visibility and enabled state bind to the row item.
 * The three commands bind through the BindingContext of the element named listQuestionario. The
 * photo strip gets its own template loader, which receives root and an extended parentValues
 * array. Styles, fonts and colors come from Recurso, which checks root's resources before the
 * application's.
 */
using QuaroTro.Telas.Componentes.Forms;
using QuaroTro.Telas.ViewModels.Agenda.Relatorio.Questionario;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace QuaroTro.Telas.Views.Agenda.Relatorio.Questionario
{
    public partial class TarefaRelatorioResponderQuestionarioView : ContentView
    {
        private sealed partial class xo
        {
            /// <summary>
            /// Creates a new cell and control tree on every call, so no control instance is shared
            /// between rows; the returned object is the finished ViewCell.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The "BindingContext.EscolhaFoto" and "BindingContext.VerMaisFotosCommand"
                // bindings below use this element as their source, so they resolve against its
                // context rather than the row item.
                var listQuestionario = root.FindByName<object>("listQuestionario");

                var celula = new ViewCell();
                // Each cell gets its own name scope, so the same names ("lblCodigoPergunta",
                // "linkIncluirFoto", ...) can be registered once per row instead of colliding in
                // one shared scope.
                INameScope nomes = new NameScope();
                NameScope.SetNameScope(celula, nomes);

                // Column 0 is a fixed 2-unit strip that receives no child; all content goes into
                // the star-sized column 1.
                var grade = new Grid
                {
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(2) },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };

                // Tapping anywhere on the grid runs the same EscolhaFoto command as the "+ incluir
                // fotos" button, with the row's Codigo as the parameter.
                var toque = new TapGestureRecognizer();
                toque.SetBinding(Element.ClassIdProperty, new Binding("Codigo"));
                toque.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EscolhaFoto", source: listQuestionario));
                toque.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Codigo"));
                grade.GestureRecognizers.Add(toque);

                var conteudo = new StackLayout
                {
                    Margin = new Thickness(0d, 5d),
                    Padding = new Thickness(0d),
                    Spacing = 5d
                };
                // Index 1 places the content in the star column, leaving the 2-unit column empty.
                Grid.SetColumn(conteudo, 1);

                var lblCodigoPergunta = new Label
                {
                    StyleId = "lblCodigoPergunta",
                    IsVisible = false
                };
                // Hidden label; it only carries the row's Codigo as text and is reachable by name
                // inside this cell's scope.
                nomes.RegisterName("lblCodigoPergunta", lblCodigoPergunta);
                lblCodigoPergunta.SetBinding(Label.TextProperty, new Binding("Codigo"));
                conteudo.Children.Add(lblCodigoPergunta);

                var titulo = new Label();
                titulo.FontFamily = (string)Recurso("SemiBoldFont");
                titulo.FontSize = 16d;
                titulo.LineBreakMode = LineBreakMode.WordWrap;
                titulo.Style = (Style)Recurso("Titulo");
                titulo.SetBinding(Label.TextProperty, new Binding("DescricaoFormatada"));
                conteudo.Children.Add(titulo);

                var subTitulo = new VelneviaLabelLink();
                subTitulo.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                subTitulo.SetBinding(VisualElement.IsVisibleProperty, new Binding("SubDescricaoVisibilidade"));
                subTitulo.Style = (Style)Recurso("SubTitulo");
                subTitulo.SetBinding(Label.TextProperty, new Binding("SubDescricao"));
                subTitulo.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
                conteudo.Children.Add(subTitulo);

                var areaIncluirFoto = new StackLayout();
                var linkIncluirFoto = new Button
                {
                    StyleId = "linkIncluirFoto",
                    Padding = new Thickness(0d),
                    BackgroundColor = Color.White
                };
                nomes.RegisterName("linkIncluirFoto", linkIncluirFoto);
                linkIncluirFoto.SetBinding(Element.ClassIdProperty, new Binding("Codigo"));
                linkIncluirFoto.SetBinding(Button.CommandProperty, new Binding("BindingContext.EscolhaFoto", source: listQuestionario));
                linkIncluirFoto.SetBinding(Button.CommandParameterProperty, new Binding("Codigo"));
                linkIncluirFoto.FontFamily = (string)Recurso("NormalFont");
                linkIncluirFoto.FontSize = 15d;
                linkIncluirFoto.HeightRequest = 45d;
                linkIncluirFoto.HorizontalOptions = LayoutOptions.StartAndExpand;
                // The button is enabled only while NotBusy is true and shown only when
                // RespostaTempPergunta.PodeEditar is true.
                linkIncluirFoto.SetBinding(VisualElement.IsEnabledProperty, new Binding("NotBusy"));
                linkIncluirFoto.Text = "+ incluir fotos";
                linkIncluirFoto.TextColor = (Color)Recurso("CorAzul");
                linkIncluirFoto.SetBinding(VisualElement.IsVisibleProperty, new Binding("RespostaTempPergunta.PodeEditar"));
                areaIncluirFoto.Children.Add(linkIncluirFoto);
                conteudo.Children.Add(areaIncluirFoto);

                var rolagemFotos = new ScrollView
                {
                    Margin = new Thickness(0d, 5d, 0d, 10d),
                    HeightRequest = 60d,
                    Orientation = ScrollOrientation.Horizontal
                };
                // Scrolling through the photos is enabled by the same PodeEditar flag that shows
                // the add button.
                rolagemFotos.SetBinding(VisualElement.IsEnabledProperty, new Binding("RespostaTempPergunta.PodeEditar"));

                var areaFotos = new StackLayout { Orientation = StackOrientation.Horizontal };

                var listaFotos = new StackLayout();
                listaFotos.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ListaFotosView"));
                // Sets the strip's BindingContext explicitly to the row item, so ListaFotosView
                // resolves on the question.
                listaFotos.SetBinding(BindableObject.BindingContextProperty, new Binding("."));
                listaFotos.Orientation = StackOrientation.Horizontal;
                listaFotos.Spacing = 10d;

                var carregadorFoto = new xp { root = root };
                var modeloFoto = new DataTemplate(carregadorFoto.LoadDataTemplate);
                // Builds the loader's parentValues: the seven objects created here, innermost
                // first, at indexes 0–6, then the incoming parentValues shifted to start at 7.
                // Example: with 2 incoming entries the array has length 9, and those entries sit
                // at 7 and 8.
                object[] valoresPais = new object[parentValues.Length + 7];
                Array.Copy(parentValues, 0, valoresPais, 7, parentValues.Length);
                valoresPais[0] = modeloFoto;
                valoresPais[1] = listaFotos;
                valoresPais[2] = areaFotos;
                valoresPais[3] = rolagemFotos;
                valoresPais[4] = conteudo;
                valoresPais[5] = grade;
                valoresPais[6] = celula;
                carregadorFoto.parentValues = valoresPais;
                // parentValues is assigned before the template is attached, so the loader already
                // has it when the layout first creates photo items.
                BindableLayout.SetItemTemplate(listaFotos, modeloFoto);
                areaFotos.Children.Add(listaFotos);

                var carregarFotos = new Button
                {
                    StyleId = "carregarFotos",
                    Padding = new Thickness(0d),
                    BackgroundColor = Color.White
                };
                nomes.RegisterName("carregarFotos", carregarFotos);
                carregarFotos.SetBinding(Element.ClassIdProperty, new Binding("Codigo"));
                // Unlike the photo commands, "Ver mais" passes the whole row item (".") as its
                // parameter, not just Codigo.
                carregarFotos.SetBinding(Button.CommandProperty, new Binding("BindingContext.VerMaisFotosCommand", source: listQuestionario));
                carregarFotos.SetBinding(Button.CommandParameterProperty, new Binding("."));
                carregarFotos.FontFamily = (string)Recurso("NormalFont");
                carregarFotos.FontSize = 15d;
                carregarFotos.HeightRequest = 45d;
                carregarFotos.HorizontalOptions = LayoutOptions.End;
                carregarFotos.SetBinding(VisualElement.IsEnabledProperty, new Binding("NotBusy"));
                // Shown only while the row's ShowBotaoCarregarFotos is true; it sits after the
                // photo list inside the horizontal area.
                carregarFotos.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowBotaoCarregarFotos"));
                carregarFotos.Text = "Ver mais";
                carregarFotos.TextColor = (Color)Recurso("CorAzul");
                areaFotos.Children.Add(carregarFotos);

                // The photo list and the "Ver mais" button scroll together horizontally inside the
                // fixed 60-unit height.
                rolagemFotos.Content = areaFotos;
                conteudo.Children.Add(rolagemFotos);

                var linhaSeparadora = new BoxView
                {
                    StyleId = "linhaSeparadora",
                    HeightRequest = 1d,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.End
                };
                // Thin line closing the row, colored from the "CinzaSeparador" resource.
                nomes.RegisterName("linhaSeparadora", linhaSeparadora);
                linhaSeparadora.Color = (Color)Recurso("CinzaSeparador");
                conteudo.Children.Add(linhaSeparadora);

                grade.Children.Add(conteudo);
                // The grid becomes the cell's view only after the whole tree is built.
                celula.View = grade;
                return celula;
            }

            /// <summary>
            /// Returns the resource stored under chave. Callers cast the result to string, Style or
            /// Color, so a value of another type fails at that cast.
            /// </summary>
            private object Recurso(string chave)
            {
                // root.Resources may be null, so it is checked before the lookup; a key found
                // there takes precedence over the application-level one.
                if (root.Resources != null && root.Resources.TryGetValue(chave, out var valor))
                {
                    return valor;
                }
                // Fallback to application resources; a key missing here too is not caught by this
                // method.
                return Application.Current.Resources[chave];
            }
        }
    }
}
