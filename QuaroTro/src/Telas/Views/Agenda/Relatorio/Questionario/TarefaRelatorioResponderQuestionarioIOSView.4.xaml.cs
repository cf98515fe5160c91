/*
 * Builds, in code, the layout for one photo question inside a questionnaire list whose rows are
 * bound to question items. BuscarRecurso resolves styles, fonts and colours, first from this
 * view's resources and then from the application's resources. CriarPerguntaFotoView stacks the
 * question's labels, an add-photo button, a horizontal strip of photo thumbnails with a "see more"
 * button, and a separator. Its buttons bind their commands through listQuestionario's
 * BindingContext rather than the row's, so each tap reaches the list's model together with the
 * row's question.
 */
using QuaroTro.Telas.Componentes.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Agenda.Relatorio.Questionario
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TarefaRelatorioResponderQuestionarioIOSView : ContentView
	{
		public TarefaRelatorioResponderQuestionarioIOSView ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// The local dictionary wins when both define the key; otherwise the lookup falls back to
		/// the application's dictionary, whose indexer throws if the key is absent there too.
		/// </summary>
		private object BuscarRecurso (string chave)
		{
			if (Resources != null && Resources.TryGetValue (chave, out var valor))
				return valor;
			return Application.Current.Resources[chave];
		}

		private View CriarPerguntaFotoView ()
		{
			var layout = new StackLayout
			{
				Margin = new Thickness (0, 5),
				Padding = new Thickness (0),
				Spacing = 5
			};

			// Hidden, but it keeps the question's Codigo on the row next to its other controls.
			var lblCodigoPergunta = new Label
			{
				StyleId = "lblCodigoPergunta",
				IsVisible = false
			};
			lblCodigoPergunta.SetBinding (Label.TextProperty, "Codigo");
			layout.Children.Add (lblCodigoPergunta);

			var lblDescricao = new Label
			{
				FontFamily = (string)BuscarRecurso ("SemiBoldFont"),
				FontSize = 16,
				LineBreakMode = LineBreakMode.WordWrap,
				Style = (Style)BuscarRecurso ("Titulo")
			};
			lblDescricao.SetBinding (Label.TextProperty, "DescricaoFormatada");
			layout.Children.Add (lblDescricao);

			var linkSubDescricao = new VelneviaLabelLink
			{
				HorizontalTextAlignment = TextAlignment.Start
			};
			linkSubDescricao.SetBinding (VisualElement.IsVisibleProperty, "SubDescricaoVisibilidade");
			linkSubDescricao.Style = (Style)BuscarRecurso ("SubTitulo");
			linkSubDescricao.SetBinding (Label.TextProperty, "SubDescricao");
			linkSubDescricao.VerticalTextAlignment = TextAlignment.Center;
			layout.Children.Add (linkSubDescricao);

			var layoutIncluirFoto = new StackLayout ();
			var linkIncluirFoto = new Button
			{
				StyleId = "linkIncluirFoto",
				Padding = new Thickness (0),
				BackgroundColor = Color.White
			};
			linkIncluirFoto.SetBinding (Element.ClassIdProperty, "Codigo");
			// The row's BindingContext is the question item, so the command is taken from
			// listQuestionario's context instead; Codigo is sent as the parameter so the handler
			// knows which question the photo is for.
			linkIncluirFoto.SetBinding (Button.CommandProperty, new Binding ("BindingContext.EscolhaFoto", source: listQuestionario));
			linkIncluirFoto.SetBinding (Button.CommandParameterProperty, "Codigo");
			linkIncluirFoto.FontFamily = (string)BuscarRecurso ("NormalFont");
			linkIncluirFoto.FontSize = 15;
			linkIncluirFoto.HeightRequest = 45;
			linkIncluirFoto.HorizontalOptions = LayoutOptions.StartAndExpand;
			linkIncluirFoto.SetBinding (VisualElement.IsEnabledProperty, "NotBusy");
			linkIncluirFoto.Text = "+ incluir fotos";
			linkIncluirFoto.TextColor = (Color)BuscarRecurso ("CorAzul");
			// Only shown while the question's temporary answer allows editing; the photo strip
			// below follows the same flag through IsEnabled.
			linkIncluirFoto.SetBinding (VisualElement.IsVisibleProperty, "RespostaTempPergunta.PodeEditar");
			layoutIncluirFoto.Children.Add (linkIncluirFoto);
			layout.Children.Add (layoutIncluirFoto);

			var scrollFotos = new ScrollView
			{
				Margin = new Thickness (0, 5, 0, 10),
				HeightRequest = 60,
				Orientation = ScrollOrientation.Horizontal
			};
			scrollFotos.SetBinding (VisualElement.IsEnabledProperty, "RespostaTempPergunta.PodeEditar");

			var layoutFotos = new StackLayout
			{
				Orientation = StackOrientation.Horizontal
			};

			var listaFotos = new StackLayout ();
			// Each entry in ListaFotosView becomes one thumbnail built by CriarFotoView, laid out
			// horizontally 10 units apart.
			listaFotos.SetBinding (BindableLayout.ItemsSourceProperty, "ListaFotosView");
			listaFotos.SetBinding (BindableObject.BindingContextProperty, ".");
			listaFotos.Orientation = StackOrientation.Horizontal;
			listaFotos.Spacing = 10;
			BindableLayout.SetItemTemplate (listaFotos, new DataTemplate (CriarFotoView));
			layoutFotos.Children.Add (listaFotos);

			var carregarFotos = new Button
			{
				StyleId = "carregarFotos",
				Padding = new Thickness (0),
				BackgroundColor = Color.White
			};
			carregarFotos.SetBinding (Element.ClassIdProperty, "Codigo");
			// Unlike the add-photo button, this passes the whole question item rather than its
			// Codigo.
			carregarFotos.SetBinding (Button.CommandProperty, new Binding ("BindingContext.VerMaisFotosCommand", source: listQuestionario));
			carregarFotos.SetBinding (Button.CommandParameterProperty, ".");
			carregarFotos.FontFamily = (string)BuscarRecurso ("NormalFont");
			carregarFotos.FontSize = 15;
			carregarFotos.HeightRequest = 45;
			carregarFotos.HorizontalOptions = LayoutOptions.End;
			carregarFotos.SetBinding (VisualElement.IsEnabledProperty, "NotBusy");
			// Sits after the thumbnails inside the horizontal scroll, so it appears at the end of
			// the strip.
			carregarFotos.SetBinding (VisualElement.IsVisibleProperty, "ShowBotaoCarregarFotos");
			carregarFotos.Text = "Ver mais";
			carregarFotos.TextColor = (Color)BuscarRecurso ("CorAzul");
			layoutFotos.Children.Add (carregarFotos);

			scrollFotos.Content = layoutFotos;
			layout.Children.Add (scrollFotos);

			// VerticalOptions End keeps the one-unit rule at the bottom of the question block.
			var linhaSeparadora = new BoxView
			{
				StyleId = "linhaSeparadora",
				HeightRequest = 1,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.End,
				Color = (Color)BuscarRecurso ("CinzaSeparador")
			};
			layout.Children.Add (linhaSeparadora);

			return layout;
		}
	}
}
