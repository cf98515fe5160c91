/*
 * Renders a bindable sequence of TagGenerica as wrapped chips and rebuilds every chip whenever the
 * source raises a collection change. OnItemsSourceChanged moves one shared handler from the old
 * collection to the new one and then fires a synthetic Reset so the current items appear at once.
 * Tapping a chip runs SelectTagCommand with that tag. Tags with HabilitaEdicao also get a close
 * icon that removes their chip and then runs ExcludeTagCommand. Chip frames and text come from the
 * base class helpers.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Util;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;
using QuaroTro.Recursos;

namespace QuaroTro.Telas.Componentes.Forms
{
	public class VelneviaTag : VelneviaTagGenerica
	{
		/// <summary>
		/// Binds two-way by default. Rendering happens only when the assigned value raises
		/// collection changes, so a plain list leaves the chips unchanged.
		/// </summary>
		public static readonly BindableProperty ItensSourceProperty = BindableProperty.Create(nameof(ItensSource), typeof(IEnumerable<TagGenerica>), typeof(VelneviaTag), defaultValue: null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnItemsSourceChanged);

		public static readonly BindableProperty SelectTagCommandProperty = BindableProperty.Create(nameof(SelectTagCommand), typeof(System.Windows.Input.ICommand), typeof(VelneviaTag), defaultBindingMode: BindingMode.OneWay);

		public static readonly BindableProperty ExcludeTagCommandProperty = BindableProperty.Create(nameof(ExcludeTagCommand), typeof(System.Windows.Input.ICommand), typeof(VelneviaTag), defaultBindingMode: BindingMode.OneWay);

		public static readonly BindableProperty TagBackgroundColorProperty = BindableProperty.Create(nameof(TagBackgroundColor), typeof(Color), typeof(VelneviaTag), (Color)Application.Current.Resources["CinzaSeparador"], BindingMode.OneWay);

		public IEnumerable<TagGenerica> ItensSource { get => (IEnumerable<TagGenerica>)GetValue(ItensSourceProperty); set => SetValue(ItensSourceProperty, value); }
		public System.Windows.Input.ICommand SelectTagCommand { get => (System.Windows.Input.ICommand)GetValue(SelectTagCommandProperty); set => SetValue(SelectTagCommandProperty, value); }
		public System.Windows.Input.ICommand ExcludeTagCommand { get => (System.Windows.Input.ICommand)GetValue(ExcludeTagCommandProperty); set => SetValue(ExcludeTagCommandProperty, value); }
		public Color TagBackgroundColor { get => (Color)GetValue(TagBackgroundColorProperty); set => SetValue(TagBackgroundColorProperty, value); }

		/// <summary>
		/// Created once per control and reused, so the exact delegate subscribed to one collection
		/// can later be unsubscribed from it.
		/// </summary>
		private NotifyCollectionChangedEventHandler _colecaoHandler;

		/// <summary>
		/// Builds the close glyph for editable tags, 25 wide and 50 high with a 10-unit left gap.
		/// It is passed last to CrieFrameTag, so its SizeChanged drives the frame width
		/// calculation.
		/// </summary>
		private Label CrieIconeFechar()
		{
			var LFechar = new Label
			{
				Text = FontAwesome.FATimes,
				Style = Application.Current.Resources["LabelFA"] as Style,
				FontSize = 12,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(10, 0, 0, 0),
				HeightRequest = 50,
				WidthRequest = 25,
				BackgroundColor = (Color)Application.Current.Resources["CinzaSeparador"],
			};

			return LFechar;
		}

		private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
		{
			if (bindable is VelneviaTag parent)
			{
				// The old collection is detached first, so a replaced source no longer triggers
				// rebuilds of this control.
				if (oldValue is INotifyCollectionChanged oldCollection && parent._colecaoHandler != null)
					oldCollection.CollectionChanged -= parent._colecaoHandler;

				if (parent.ItensSource is INotifyCollectionChanged observableCollection &&
						newValue is IEnumerable<TagGenerica>)
				{
					// One handler per control, so removal matches and handlers do not stack.
					if (parent._colecaoHandler == null)
						parent._colecaoHandler = (s, e) => ItemsSourceCollectionChanged(s, e, parent);
					// Removing before adding keeps the handler to a single subscription when the
					// same collection is assigned again.
					observableCollection.CollectionChanged -= parent._colecaoHandler;
					observableCollection.CollectionChanged += parent._colecaoHandler;
					// Collections only report later changes, so this Reset draws the items already
					// present.
					ItemsSourceCollectionChanged(observableCollection, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset), parent);
				}
			}
		}
		/// <summary>
		/// Ignores the event action and always clears and recreates every chip from the full
		/// sequence. An add, a remove and a reset all cost the same full rebuild.
		/// </summary>
		private static void ItemsSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e, VelneviaTag parent)
		{
			// Senders that are not a TagGenerica sequence are ignored and leave the current chips
			// in place.
			if (sender is IEnumerable<TagGenerica> newList)
			{

				try
				{
					parent.Children.Clear();


					foreach (var tag in newList)
					{

						// Passing false gives the label a 10-unit left margin, the spacing for a
						// chip without a leading icon.
						var scrollText = parent.CrieScrollTextTag(false);

						(scrollText.Content as Label).Text = tag.Descricao;

						// Each foreach iteration gets its own tag variable, so every chip's
						// command receives its own tag. A null SelectTagCommand makes the tap do
						// nothing.
						scrollText.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => parent.SelectTagCommand?.Execute(tag)) });

						if (tag.HabilitaEdicao)
						{
							// Replaces the Zero margin from CrieScrollTextTag to leave a gap
							// before the text.
							scrollText.Margin = new Thickness(10, 0, 0, 0);

							FlexLayout.SetAlignSelf(scrollText, FlexAlignSelf.Start);

							var LFechar = parent.CrieIconeFechar();

							var frame = parent.CrieFrameTag(scrollText, LFechar);
							parent.Children.Add(frame);

							LFechar.GestureRecognizers.Add(new TapGestureRecognizer
							{
								Command = new Command(() =>
								{
									// The chip is removed before the command runs, so it
									// disappears even when ExcludeTagCommand is null. If the
									// command edits the bound collection, the rebuild that follows
									// redraws everything anyway.
									parent.Children.Remove(frame);
									parent.ExcludeTagCommand?.Execute(tag);
								})
							});
						}
						else
						{
							var frame = parent.CrieFrameTag(scrollText);
							// Only chips without the close icon take TagBackgroundColor; editable
							// chips keep the frame's white background.
							frame.BackgroundColor = parent.TagBackgroundColor;
							parent.Children.Add(frame);
						}
					}

					// Requests one layout pass after the whole batch instead of one per added
					// chip.
					parent.UpdateChildrenLayout();

				}
				catch (Exception ex)
				{
					// Passes the error to TrateExcessao; chips added before the failure stay on
					// screen.
					ex.TrateExcessao();
				}
			}
		}
	}
}
