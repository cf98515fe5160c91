/*
 * An abstract left-aligned, wrapping row layout for tag chips, with two helpers that subclasses
 * combine. CrieScrollTextTag builds a single-line label inside a clipped scroll view and marks it
 * with a ClassId. CrieFrameTag finds that marked view among its children, so the scroll view must
 * be passed to it. When the last child gets its size, the frame sums the children's widths. If the
 * chip reaches 95% of the control's parent width, the label wraps and the chip grows taller.
 */
using QuaroTro.Telas.Models;
using QuaroTro.Util;
using Plugin.Media.Abstractions;
using System;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;

namespace QuaroTro.Telas.Componentes.Forms
{
	public abstract class VelneviaTagGenerica : FlexLayout
	{
		protected readonly Thickness Zero = new Thickness(0);
		/// <summary>
		/// The marker that lets CrieFrameTag find the text view among its children.
		/// </summary>
		private const string LabelTextClassId = "VelneviaCompTagText";
		public VelneviaTagGenerica()
		{
			Direction = FlexDirection.Row;
			Wrap = FlexWrap.Wrap;
			JustifyContent = FlexJustify.Start;
			AlignItems = FlexAlignItems.Start;
			AlignContent = FlexAlignContent.Start;
			HorizontalOptions = LayoutOptions.FillAndExpand;
			VerticalOptions = LayoutOptions.Start;

			// Every layout change forces another layout pass; any exception goes to TrateExcessao.
			LayoutChanged += (s, e) =>
			{
				try
				{
					ForceLayout();
				}
				catch (Exception ex)
				{
					ex.TrateExcessao();
				}
			};
		}

		protected Frame CrieFrameTag(params View[] children)
		{
			var frameTag = new Frame
			{
				BackgroundColor = Color.White,
				BorderColor = (Color)Application.Current.Resources["CinzaSeparador"],
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				HasShadow = false,
				CornerRadius = 5,
				HeightRequest = 25,
				Padding = Zero,
				Margin = new Thickness(0, 0, 5, 5),
			};

			var frameLayout = new FlexLayout()
			{
				Wrap = FlexWrap.NoWrap,
				JustifyContent = FlexJustify.Start,
				AlignItems = FlexAlignItems.Stretch,
				AlignContent = FlexAlignContent.Stretch,
				VerticalOptions = LayoutOptions.Center,
				Padding = Zero,
				Margin = Zero,
				IsClippedToBounds = true,
			};

			foreach (var child in children)
			{
				// Shrink 0 keeps each child at its natural width inside the no-wrap row, so the
				// width sum stays meaningful.
				FlexLayout.SetShrink(child, 0);
				FlexLayout.SetAlignSelf(child, FlexAlignSelf.Center);
			}

			// Content is read without a null check, so children without a view from
			// CrieScrollTextTag throw here.
			var scrollText = children.GetFirstOrDefault(v => v.ClassId == LabelTextClassId) as ScrollView;
			var labelTexto = scrollText.Content as Label;

			// Hooks the last child, which is measured after the others. With only the scroll view
			// passed, that is the scroll view itself.
			children.LastOrDefault().SizeChanged += (s, e) =>
			{
				// Example: a 100-wide label with a 10 left margin plus a 25-wide icon with a 10
				// left margin gives 145.
				var totalWidth = children.Sum(c => c.Width + c.Margin.HorizontalThickness);
				// Parent here is this control's parent, not the frame's, so the limit is the space
				// the whole tag area has.
				var parent = Parent as VisualElement;

				if (totalWidth >= (parent.Width * 0.95))
				{
					labelTexto.LineBreakMode = LineBreakMode.WordWrap;

					// Example: parent width 300, total 300 and label width 190 give 300 - 110 - 5
					// = 185, leaving room for the icon and the frame's right margin.
					labelTexto.WidthRequest = parent.Width - (totalWidth - labelTexto.Width) - frameTag.Margin.HorizontalThickness;
					scrollText.HeightRequest = 47;
					frameTag.HeightRequest = 50;
				}
				// Runs on every size change of the last child, whether or not the label wrapped.
				frameTag.WidthRequest = totalWidth;
			};

			frameLayout.Children.AddRange(children);

			frameTag.Content = frameLayout;

			return frameTag;
		}

		protected Xamarin.Forms.ScrollView CrieScrollTextTag(bool tagComIcone)
		{
			// A chip with a leading icon needs less left space, 5 instead of 10.
			var margemEsquerda = tagComIcone ? 5 : 10;

			var labelTexto = new Label
			{
				FontSize = 12,
				Style = Application.Current.Resources["SubTitulo"] as Style,
				MaxLines = 1,
				LineBreakMode = LineBreakMode.NoWrap,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center,
				Margin = Device.RuntimePlatform == "Android" ? new Thickness(margemEsquerda, 0, 10, -3) : new Thickness(margemEsquerda, 0),
				BackgroundColor = Xamarin.Forms.Color.Transparent
			};

			// Hosts the label with a hidden scrollbar and a 22 height, which CrieFrameTag raises
			// to 47 when the label wraps.
			var scrollText = new Xamarin.Forms.ScrollView
			{
				BackgroundColor = Xamarin.Forms.Color.Transparent,
				IsEnabled = true,
				VerticalScrollBarVisibility = ScrollBarVisibility.Never,
				Orientation = Xamarin.Forms.ScrollOrientation.Vertical,
				Content = labelTexto,
				Margin = Zero,
				Padding = Zero,
				HeightRequest = 22,
				ClassId = LabelTextClassId,
				IsClippedToBounds = true
			};

			return scrollText;
		}
	}
}
