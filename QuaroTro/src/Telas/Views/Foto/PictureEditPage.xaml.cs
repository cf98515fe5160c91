/*
 * Handles the back button on the photo editing page. Unless the save button is hidden, the user
 * must confirm; then the selection is finalized, an empty image list is returned through the view
 * model, and the status bar is shown again.
 */
using QuaroTro.Telas.ViewModels;
using CydaTro.Objetos;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QuaroTro.Telas.Views.Foto
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EdicaoFotoPage : ContentPage
	{
		private FotoViewModel ViewModel => BindingContext as FotoViewModel;
		/// <summary>
		/// Cleared after the first confirmed exit, so later presses do nothing.
		/// </summary>
		private bool _backButtonPressed = true;

		public EdicaoFotoPage()
		{
			InitializeComponent();
		}

		protected override bool OnBackButtonPressed()
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				if (_backButtonPressed && (!ViewModel.ShowBotaoSalvar || await UtilDisplayAlert.DisplayAlertYesNo("Deseja realmente fechar a seleção atual?", "Velnevia", "Sim", "Não")))

				{
					ViewModel?.FinalizeSelecao(true);
					ViewModel?.Retorno.Invoke(new List<AppImagem>());
					Util.VelneviaNavegacao.MostrarBarraDeStatus(true);
					SendBackButtonPressed();
					_backButtonPressed = false;
				}
			});
			// Returning true blocks the default back navigation. SendBackButtonPressed then
			// performs it once the confirmation finishes.
			return true;
		}
	}
}
