/*
 * Displays a popup page whose rows are built in code from ItemPopup entries and appended to the
 * lstItens layout. The entries come from a ListaItens path on the binding context, bound anew each
 * time that context changes. The property callback renders the current items and subscribes to
 * later additions. Tapping a row passes its ItemPopup to the PopupViewModel's ItemSelecionado,
 * while back-button and background dismissals pass null.
 */
using QuaroTro.Telas.ViewModels.ViewModelComponente;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using QuaroTro.Recursos;

namespace QuaroTro.Telas.Componentes.Popup
{
	public partial class PopupView : PopupPage
	{
		/// <summary>
		/// Rows are built for the items the bound collection already holds and for those it adds
		/// later through CollectionChanged; a plain list shows no rows from here.
		/// </summary>
		public static readonly BindableProperty ListaItemPopupProperty = BindableProperty.Create("ListaItemPopup", typeof(IEnumerable<ItemPopup>), typeof(PopupView), default(IEnumerable<ItemPopup>), BindingMode.OneWay, propertyChanged: OnItemsSourceChanged);

		/// <summary>
		/// Null when the binding context is not a PopupViewModel, which the dismissal handlers
		/// guard with the null-conditional operator.
		/// </summary>
		private PopupViewModel ViewModel => BindingContext as PopupViewModel;

		public PopupView()
		{
			InitializeComponent();
			// Gives the close icon's tap command this page as its parameter.
			auvIconeFechar.ParametroComandoToque = this;
		}

		protected override void OnBindingContextChanged()
		{
			// Rebinding on every context change points ListaItemPopup at the new context's
			// ListaItens before the base handling runs.
			this.SetBinding(ListaItemPopupProperty, "ListaItens");
			base.OnBindingContextChanged();
		}

		public IEnumerable<ItemPopup> ListaItemPopup
		{
			get => (IEnumerable<ItemPopup>)GetValue(ListaItemPopupProperty);
			set => SetValue(ListaItemPopupProperty, value);
		}

		protected override bool OnBackButtonPressed()
		{
			// Reports the dismissal as a null selection before the base handling decides the
			// return value.
			ViewModel?.ItemSelecionado?.Invoke(null);
			return base.OnBackButtonPressed();
		}

		protected override bool OnBackgroundClicked()
		{
			ViewModel?.ItemSelecionado?.Invoke(null);
			return base.OnBackgroundClicked();
		}

		private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var parent = bindable as PopupView;
			if (parent is null)
				return;

			// Unsubscribing from the old collection stops its later additions from still adding
			// rows to this page.
			if (oldValue is INotifyCollectionChanged colecaoAnterior)
				colecaoAnterior.CollectionChanged -= parent.AoMudarColecao;

			// Inside this callback ListaItemPopup already returns newValue, so a new value that
			// does not raise CollectionChanged gets no rows and no subscription.
			if (parent.ListaItemPopup is INotifyCollectionChanged notifyCollection)
			{
				if (newValue is IEnumerable<ItemPopup> collection)
				{
					// Removing before adding keeps at most one subscription of this handler on the
					// collection, even if the callback fires again for it.
					notifyCollection.CollectionChanged -= parent.AoMudarColecao;
					notifyCollection.CollectionChanged += parent.AoMudarColecao;

					foreach (var item in collection)
						parent.lstItens.Children.Add(CrieNovoItemDePopup(item, parent));
				}
			}
		}

		/// <summary>
		/// An instance method yields delegates that compare equal each time, which lets the -=
		/// calls above find and remove it.
		/// </summary>
		private void AoMudarColecao(object s, NotifyCollectionChangedEventArgs e) => ItemsSourceCollectionChanged(s, e, this);

		private static void ItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e, PopupView parent)
		{
			// Only notifications that carry NewItems, such as Add or Replace, build a row, and
			// only index 0 of NewItems becomes one; Remove and Reset leave lstItens as it is.
			if (sender is IEnumerable<ItemPopup> collection && e.NewItems != null && e.NewItems.SyncRoot != null)
			{
				// NewItems is read by index: on .NET its SyncRoot is not an object array.
				var novoItem = CrieNovoItemDePopup(e.NewItems[0] as ItemPopup, parent);
				parent.lstItens.Children.Add(novoItem);
			}
		}

		private static Grid CrieNovoItemDePopup(ItemPopup novoItem, PopupView parent)
		{
			var grid = new Grid
			{
				ColumnSpacing = 0,
				RowSpacing = 0,
				Padding = new Thickness(0),
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				RowDefinitions = new RowDefinitionCollection(),
				ColumnDefinitions = new ColumnDefinitionCollection()
			};

			// Row 0 holds the content and row 1 the separator; the columns are icon, text and
			// chevron, and the auto icon column takes no width when no icon is added.
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			if (!string.IsNullOrWhiteSpace(novoItem.IconeFA))
			{
				var lblIconeFA = new Label
				{
					Text = novoItem.IconeFA,
					Style = (Style)Application.Current.Resources["LabelFA"],
					VerticalOptions = LayoutOptions.FillAndExpand,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Center,
					Margin = new Thickness(0, 7, 10, 10)
				};
				grid.Children.Add(lblIconeFA, 0, 0);
			}

			var stackLayoutInformacoesItem = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				Padding = new Thickness(0),
				Spacing = 0,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(0, 7, 5, 10)
			};

			var lblTitulo = new Label
			{
				Text = novoItem.Titulo,
				Style = (Style)Application.Current.Resources["TituloCelula"],
				LineBreakMode = LineBreakMode.WordWrap,
				VerticalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Start
			};

			if (Device.RuntimePlatform == Device.Android)
				lblTitulo.Margin = new Thickness(0, 3, 0, 0);

			stackLayoutInformacoesItem.Children.Add(lblTitulo);

			if (!string.IsNullOrWhiteSpace(novoItem.SubTitulo))
			{
				var lblSubTitulo = new Label
				{
					Text = novoItem.SubTitulo,
					Style = (Style)Application.Current.Resources["SubTitulo"],
					VerticalOptions = LayoutOptions.FillAndExpand,
					VerticalTextAlignment = TextAlignment.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					HorizontalTextAlignment = TextAlignment.Start,
					Margin = Device.RuntimePlatform == Device.Android ? new Thickness(0, -3, 0, 0) : new Thickness(0, 3, 0, 5),
				};

				stackLayoutInformacoesItem.Children.Add(lblSubTitulo);
			}

			grid.Children.Add(stackLayoutInformacoesItem, 1, 0);

			var imgAbrir = new Label
			{
				Text = FontAwesome.FAChevronRight,
				Style = (Style)Application.Current.Resources["LabelFA"],
				TextColor = (Color)Application.Current.Resources["CorPadraoIconeFA"],
				FontSize = 20,
				Margin = new Thickness(10, 7, 0, 10),
				VerticalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HorizontalTextAlignment = TextAlignment.Center
			};
			grid.Children.Add(imgAbrir, 2, 0);

			BoxView boxViewLinhaSeparadora = new BoxView()
			{
				HeightRequest = 1,
				Color = (Color)Application.Current.Resources["CinzaSeparador"],
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(0),
			};
			// Spans columns 0 to 2 in row 1, drawing the line under the whole row.
			grid.Children.Add(boxViewLinhaSeparadora, 0, 3, 1, 2);

			// The item is passed as CommandParameter, so the command lambda receives it as its
			// argument.
			grid.GestureRecognizers.Add(new TapGestureRecognizer()
			{
				Command = new Command(item => { OnItemSelected(item, parent); }),
				CommandParameter = novoItem
			});

			return grid;
		}

		private static void OnItemSelected(object item, PopupView parent)
		{
			// Unlike the dismissal handlers, this dereferences ViewModel and ItemSelecionado
			// without null checks, so it expects a PopupViewModel context with a handler assigned.
			if (item is ItemPopup itemPopupSelecionado)
				parent.ViewModel.ItemSelecionado.Invoke(itemPopupSelecionado);
		}
	}
}
