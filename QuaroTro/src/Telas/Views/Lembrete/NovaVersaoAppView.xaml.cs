/*
 * Code-behind for a view that only loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Lembrete
{
	public partial class NovaVersaoAppView : ContentView
	{
		public NovaVersaoAppView()
		{
			InitializeComponent();
		}
	}
}
