/*
 * Lays out an icon label and a text label side by side, using the Orientation and Children
 * inherited from VelneviaClique. Icone and Texto are bindable strings, and both flow through one
 * change callback into the matching label. The text label hides itself when Texto is assigned a
 * blank value through its property setter.
 */
using QuaroTro.Util;
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Forms
{
	public class VelneviaBotaoIcone : VelneviaClique
	{
		public static readonly BindableProperty IconeProperty =
			BindableProperty.Create(nameof(Icone),
									typeof(string),
									typeof(VelneviaBotaoIcone),
									string.Empty,
									BindingMode.OneWay,
									propertyChanged: OnPropertyChanged);

		public static readonly BindableProperty TextoProperty =
		BindableProperty.Create(nameof(Texto),
								typeof(string),
								typeof(VelneviaBotaoIcone),
								string.Empty,
								BindingMode.OneWay,
								propertyChanged: OnPropertyChanged);

		private Label LabelIcone { get; set; }

		private Label LabelTexto { get; set; }

		public VelneviaBotaoIcone()
		{
			Orientation = StackOrientation.Horizontal;

			// The icon label takes the LabelFA style and the text label the SubTitulo style; both
			// labels start with no text until a property is set.
			LabelIcone = new Label
			{
				Style = (Style)Application.Current.Resources["LabelFA"],
				FontSize = 14,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center
			};

			LabelTexto = new Label
			{
				Style = (Style)Application.Current.Resources["SubTitulo"],
				FontSize = 14,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center
			};

			// On Android the text label sits 4 units lower. On iOS both labels are nested in a row
			// FlexLayout instead, and the icon gets a small top and right margin.
			if (Device.RuntimePlatform == "Android")
				LabelTexto.Margin = new Thickness(0, 4, 0, 0);

			if (Device.RuntimePlatform == "iOS")
			{
				var content = new FlexLayout
				{
					Direction = FlexDirection.Row,
					AlignItems = FlexAlignItems.Start,
					AlignContent = FlexAlignContent.Center,
					JustifyContent = FlexJustify.Start,
				};
				LabelIcone.Margin = new Thickness(0, 2, 3, 0);

				content.Children.Add(LabelIcone);
				content.Children.Add(LabelTexto);
				Children.Add(content);
			}
			else
			{
				Children.AddRange(new View[] { LabelIcone, LabelTexto });
			}
		}

		public string Icone
		{
			get => (string)GetValue(IconeProperty);
			set => SetValue(IconeProperty, value);
		}

		public string Texto
		{
			get => (string)GetValue(TextoProperty);
			set
			{
				SetValue(TextoProperty, value);
				// Hides the label for a blank value and shows it again for a non-blank one;
				// values arriving through a binding skip this setter.
				if (string.IsNullOrWhiteSpace(value))
					LabelTexto.IsVisible = false;
				else
					LabelTexto.IsVisible = true;
			}
		}

		private static void OnPropertyChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable is VelneviaBotaoIcone componente)
			{
				// The callback is not told which property changed, so it matches newValue against
				// each current value; the new value is already stored, so the changed property
				// always matches. If Icone and Texto hold equal strings, both labels are
				// rewritten: setting Icone to "a" and then Texto to "a" sets both labels to "a".
				if (Equals(componente.Icone, newValue))
					componente.LabelIcone.Text = newValue?.ToString();

				if (Equals(componente.Texto, newValue))
					componente.LabelTexto.Text = newValue?.ToString();
			}
		}
	}
}
