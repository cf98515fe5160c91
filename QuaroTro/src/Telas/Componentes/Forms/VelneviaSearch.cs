/*
 * A search bar with two bindable settings, a border color and a rounded-border flag; it stores
 * them but does not use them itself.
 */
using Xamarin.Forms;

namespace QuaroTro.Telas.Componentes.Forms
{
	public class VelneviaSearch : SearchBar
	{
		/// <summary>
		/// The default color is read from the application resources when the static fields
		/// initialize, so Application.Current and that resource key must exist by the first use of
		/// this type.
		/// </summary>
		public static readonly BindableProperty CorDaBordaProperty = BindableProperty.Create(nameof(CorDaBorda), typeof(Color), typeof(VelneviaSearch), Application.Current.Resources["CorPadraoEntryPlaceHolder"], BindingMode.OneWay);

		public static readonly BindableProperty BordaArredondadaProperty = BindableProperty.Create(nameof(BordaArredondada), typeof(bool), typeof(VelneviaSearch), false, BindingMode.OneWay);

		public VelneviaSearch()
		{

		}

		#region Propriedades

		public Color CorDaBorda
		{
			get { return (Color)GetValue(CorDaBordaProperty); }
			set { SetValue(CorDaBordaProperty, value); }
		}

		public bool BordaArredondada
		{
			get { return (bool)GetValue(BordaArredondadaProperty); }
			set { SetValue(BordaArredondadaProperty, value); }
		}

		#endregion
	}
}
