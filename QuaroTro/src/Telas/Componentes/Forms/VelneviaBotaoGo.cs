/*
 * Renders a pill-shaped Frame button whose only content is a centered label. Text, text color and
 * font size are bindable properties that all feed one shared change callback into the label. Taps
 * go through a single TapGestureRecognizer whose command and parameter follow two more bindable
 * properties. Until a WidthRequest is set, label size changes widen the frame to fit the label
 * plus platform padding.
 */
using QuaroTro.Util;
using System;
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Forms
{
	public partial class VelneviaBotaoGo : Frame
	{
		/// <summary>
		/// Texto, TextoCor and TamanhoTexto all share OnPropertyChanged, which tells them apart
		/// only by the runtime type of the new value.
		/// </summary>
		public static readonly BindableProperty TextoProperty =
			BindableProperty.Create(nameof(Texto),
									typeof(string),
									typeof(VelneviaBotaoGo),
									default(string),
									BindingMode.TwoWay,
									propertyChanged: OnPropertyChanged);

		public static readonly BindableProperty TextoCorProperty =
			BindableProperty.Create(nameof(TextoCor),
									typeof(Color),
									typeof(VelneviaBotaoGo),
									default(Color),
									BindingMode.TwoWay,
									propertyChanged: OnPropertyChanged);

		public static readonly BindableProperty TamanhoTextoProperty =
			BindableProperty.Create(nameof(TamanhoTexto),
									typeof(double),
									typeof(VelneviaBotaoGo),
									16d,
									BindingMode.TwoWay,
									propertyChanged: OnPropertyChanged);

		public static readonly BindableProperty ComandoToqueProperty =
			BindableProperty.Create(nameof(ComandoToque),
									typeof(Command),
									typeof(VelneviaClique),
									default(Command),
									BindingMode.OneWay,
									propertyChanged: OnComandoToque);

		public static readonly BindableProperty ParametroComandoToqueProperty =
			BindableProperty.Create(nameof(ParametroComandoToque),
									typeof(object),
									typeof(VelneviaClique),
									default(object),
									BindingMode.OneWay,
									propertyChanged: OnParametroComandoToque);
		/// <summary>
		/// A single recognizer is registered once in the constructor; OnComandoToque and
		/// OnParametroComandoToque replace its Command and CommandParameter in place.
		/// </summary>
		readonly TapGestureRecognizer AcaoDoToque = new TapGestureRecognizer();
		readonly Label LblTexto = new Label();

		public VelneviaBotaoGo()
		{
			GestureRecognizers.Add(AcaoDoToque);
			ConfigureFrame();
			// CrieLabel reads TamanhoTexto here, so the label starts at the property's default of
			// 16 until the property is set.
			CrieLabel();
		}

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

		/// <summary>
		/// Monta o label do texto como conteúdo do frame
		/// </summary>
		private void CrieLabel()
		{
			LblTexto.FontSize = TamanhoTexto;
			LblTexto.FontFamily = Recursos.ComponenteForms.SemiBoldFont;
			LblTexto.TextColor = Color.White;
			LblTexto.HorizontalOptions = LayoutOptions.Center;
			LblTexto.VerticalOptions = LayoutOptions.Center;
			// Label text changes are copied back into Texto, which pushes into the label again
			// through OnPropertyChanged; the round ends once Texto already holds the label's text.
			LblTexto.PropertyChanged += LabelTextPropertyChanged;
			LblTexto.SizeChanged += LabelTextSizeChanged;
			Content = LblTexto;
		}

		private void ConfigureFrame()
		{
			// The cast expects the RoxoBotao color resource to exist in the application's
			// resources when the button is constructed.
			BackgroundColor = (Color)Application.Current.Resources["RoxoBotao"];
			VerticalOptions = LayoutOptions.Center;
			HorizontalOptions = LayoutOptions.Start;
			// The corner radius is 30 on Android and 20 elsewhere, against a fixed height of 40.
			CornerRadius = Device.RuntimePlatform == "Android" ? 30 : 20;
			HeightRequest = 40;
			Padding = 0;
			HasShadow = false;
		}

		private void LabelTextPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == Label.TextProperty.PropertyName)
				Texto = ((Label)sender).Text;
		}

		private void LabelTextSizeChanged(object sender, EventArgs e)
		{
			// Auto-width applies only while no positive WidthRequest exists, so it runs until the
			// first assignment below and then stops adjusting; the frame never shrinks back.
			if (WidthRequest <= 0)
			{
				var label = (Label)sender;
				var frame = (VelneviaBotaoGo)label.Parent;
				var padding = frame.Padding.HorizontalThickness;
				var margin = Device.RuntimePlatform == "Android" ? 35 : 25;
				// Example on Android with zero label margin and zero frame padding: a 100-wide
				// label gives 100 + 0 + 0 + 35 = 135, applied only if the frame is currently
				// narrower than that.
				var width = label.Width + label.Margin.HorizontalThickness + padding + margin;
				if (width > frame.Width)
				{
					WidthRequest = width;
				}
			}
		}

		private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable is VelneviaBotaoGo frame)
			{
				// This is a reference comparison of the boxed values, so it returns early in cases
				// such as both values being null.
				if (oldValue == newValue)
					return;

				// Null is treated as text and clears the label; Color and double are structs and
				// never arrive as null.
				if (newValue is string || newValue == null)
					frame.LblTexto.Text = (string)newValue;

				if (newValue is Color)
					frame.LblTexto.TextColor = (Color)newValue;

				if (newValue is double)
					frame.LblTexto.FontSize = (double)newValue;
			}
		}

		private static void OnComandoToque(BindableObject bindable, object oldValue, object newValue)
		{
			var clique = bindable as VelneviaBotaoGo;

			if (clique != null)
			{
				// A null command detaches the previous command from the tap.
				if (newValue is Command || newValue == null)
					clique.AcaoDoToque.Command = newValue as Command;
			}
		}

		private static void OnParametroComandoToque(BindableObject bindable, object oldValue, object newValue)
		{
			var clique = bindable as VelneviaBotaoGo;

			if (clique != null)
			{
				// Any object, including null, is forwarded unchanged to the recognizer.
				clique.AcaoDoToque.CommandParameter = newValue;
			}
		}
	}
}
