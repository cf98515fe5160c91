/*
 * Shows a rounded, purple, shadowless filter pill that forwards taps to a bound command. Its Label
 * content mirrors the Texto, TextoCor and TamanhoTexto bindable properties through shared static
 * callbacks. Text set straight on the label is copied back into Texto. Once the label is measured,
 * the frame widens itself to fit unless a width was requested.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Forms
{
	public partial class VelneviaBotaoFiltro : Frame
	{
		public VelneviaBotaoFiltro()
		{
			// Both private members are created before ConfigureFrame and CrieLabel run, since
			// CrieLabel configures LblTexto and the command callbacks write into AcaoDoToque.
			AcaoDoToque = new TapGestureRecognizer();
			LblTexto = new Label();

			GestureRecognizers.Add(AcaoDoToque);
			ConfigureFrame();
			CrieLabel();
		}

		#region Atributos
		private TapGestureRecognizer AcaoDoToque;
		private Label LblTexto;
		#endregion

		#region Bindable properties
		/// <summary>
		/// Texto, TextoCor and TamanhoTexto share OnPropertyChanged, which tells them apart only by
		/// the runtime type of the new value.
		/// </summary>
		public static readonly BindableProperty TextoProperty = BindableProperty.Create(nameof(Texto), typeof(string), typeof(VelneviaBotaoFiltro),
															propertyChanged: OnPropertyChanged, defaultBindingMode: BindingMode.TwoWay);

		public static readonly BindableProperty TextoCorProperty = BindableProperty.Create(nameof(TextoCor), typeof(Color), typeof(VelneviaBotaoFiltro),
															propertyChanged: OnPropertyChanged, defaultBindingMode: BindingMode.TwoWay);

		/// <summary>
		/// The 16 default is what CrieLabel copies into the label's font size at construction.
		/// </summary>
		public static readonly BindableProperty TamanhoTextoProperty = BindableProperty.Create(nameof(TamanhoTexto), typeof(double), typeof(VelneviaBotaoFiltro),
															defaultValue: 16d, propertyChanged: OnPropertyChanged, defaultBindingMode: BindingMode.TwoWay);

		/// <summary>
		/// These two properties are declared with VelneviaClique as declaring type, not this class.
		/// </summary>
		public static readonly BindableProperty ComandoToqueProperty = BindableProperty.Create(nameof(ComandoToque), typeof(Command), typeof(VelneviaClique),
															propertyChanged: OnComandoToque);

		public static readonly BindableProperty ParametroComandoToqueProperty = BindableProperty.Create(nameof(ParametroComandoToque), typeof(object), typeof(VelneviaClique),
															propertyChanged: OnParametroComandoToque);
		#endregion

		#region Propriedades
		public string Texto
		{
			get => (string)GetValue(TextoProperty);
			set => SetValue(TextoProperty, value);
		}

		public Color TextoCor
		{
			get => (Color)GetValue(TextoCorProperty);
			set => SetValue(TextoCorProperty, value);
		}

		public double TamanhoTexto
		{
			get => (double)GetValue(TamanhoTextoProperty);
			set => SetValue(TamanhoTextoProperty, value);
		}

		public Command ComandoToque
		{
			get => (Command)GetValue(ComandoToqueProperty);
			set => SetValue(ComandoToqueProperty, value);
		}

		public object ParametroComandoToque
		{
			get => GetValue(ParametroComandoToqueProperty);
			set => SetValue(ParametroComandoToqueProperty, value);
		}
		#endregion

		#region Metodos Privados
		/// <summary>
		/// Monta o label do texto como conteúdo do frame
		/// </summary>
		private void CrieLabel()
		{
			// TamanhoTexto still holds its default here, so a later value reaches the label only
			// through OnPropertyChanged; the label starts white whatever TextoCor holds.
			LblTexto.FontSize = TamanhoTexto;
			LblTexto.FontFamily = Recursos.ComponenteForms.SemiBoldFont;
			LblTexto.TextColor = Color.White;
			LblTexto.HorizontalOptions = LayoutOptions.Center;
			LblTexto.VerticalOptions = LayoutOptions.Center;
			LblTexto.PropertyChanged += LabelTextPropertyChanged;
			LblTexto.SizeChanged += LabelTextSizeChanged;
			// Making the label the frame's Content also makes this frame its Parent, which
			// LabelTextSizeChanged relies on when it casts.
			Content = LblTexto;
		}

		private void ConfigureFrame()
		{
			// The indexer needs Application.Current set and a RoxoBotao color in its resources; a
			// missing key throws.
			BackgroundColor = (Color)Application.Current.Resources["RoxoBotao"];
			VerticalOptions = LayoutOptions.Center;
			HorizontalOptions = LayoutOptions.Start;
			CornerRadius = Device.RuntimePlatform == Device.Android ? 30 : 20;
			// Five units on the left and right and eight on top and bottom; the horizontal ten
			// feeds the width sum in LabelTextSizeChanged.
			Padding = new Thickness(5, 8);
			HasShadow = false;
		}

		private void LabelTextPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == Label.TextProperty.PropertyName)
			{
				// Copies text set straight on the label back into Texto, whose TwoWay default can
				// carry it on to a bound source.
				Texto = ((Label)sender).Text;
			}
		}

		private void LabelTextSizeChanged(object sender, EventArgs e)
		{
			// Runs only while no positive width was requested; once it assigns WidthRequest this
			// check fails and the frame stops resizing itself.
			if (WidthRequest <= 0)
			{
				Label lblTexto = (Label)sender;
				VelneviaBotaoFiltro auvBotaoFiltro = (VelneviaBotaoFiltro)lblTexto.Parent;

				var espacamentoInterno = auvBotaoFiltro.Padding.HorizontalThickness;
				var espacamentoRightLabelIcone = Device.RuntimePlatform == Device.Android ? 35 : 25;
				// Example on Android with zero label margin: a label 80 wide, plus padding 10,
				// plus 35 gives 125, so a frame narrower than 125 gets WidthRequest 125.
				var comprimeLabelComMargem = lblTexto.Width + lblTexto.Margin.HorizontalThickness + espacamentoInterno + espacamentoRightLabelIcone;
				if (comprimeLabelComMargem > auvBotaoFiltro.Width)
					WidthRequest = comprimeLabelComMargem;
			}
		}
		#endregion

		#region EventosBindable
		private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable is VelneviaBotaoFiltro auvBotaoFiltro && oldValue != newValue)
			{
				// A null new value is treated as text, so clearing Texto empties the label.
				if (newValue is string || newValue == null)
					auvBotaoFiltro.LblTexto.Text = (string)newValue;
				else if (newValue is Color corTexto)
					auvBotaoFiltro.LblTexto.TextColor = corTexto;
				else if (newValue is double tamanhoTexto)
					auvBotaoFiltro.LblTexto.FontSize = tamanhoTexto;
			}
		}

		private static void OnComandoToque(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable is VelneviaBotaoFiltro auvBotaoFiltro)
			{
				// A null command detaches the previous command from the gesture.
				if (newValue is Command || newValue == null)
					auvBotaoFiltro.AcaoDoToque.Command = newValue as Command;
			}
		}

		private static void OnParametroComandoToque(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable is VelneviaBotaoFiltro auvBotaoFiltro)
				auvBotaoFiltro.AcaoDoToque.CommandParameter = newValue;
		}
		#endregion
	}
}
