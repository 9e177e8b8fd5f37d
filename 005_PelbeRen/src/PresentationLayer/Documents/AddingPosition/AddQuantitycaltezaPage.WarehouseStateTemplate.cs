/*
 * Builds in code the list-row template that shows one warehouse's stock state: a vertical stack of
 * three framed two-column rows, each pairing a left label with a right-aligned label bound to
 * properties of the row's binding context. The quantity row is always shown, while the min/max row
 * and the sales row show or hide through bound flags. The stack and every frame use a shared
 * style, looked up first in page resources and then in application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Documents.AddingPosition
{
	public partial class AddQuantitycaltezaPage : ContentPage
	{
		private const string FrameStyleKey = "FrameStyle";

		private DataTemplate CreateWarehouseStateTemplate()
		{
			// The factory lambda runs for each cell created, so every row gets its own controls
			// and bindings.
			return new DataTemplate(() =>
			{
				var rows = new StackLayout
				{
					Spacing = -2d,
					Margin = new Thickness(0),
					Style = FindFrameStyle()
				};

				var quantityFrame = new Frame
				{
					Style = FindFrameStyle(),
					Padding = new Thickness(0, 0, 0, 2),
					Margin = new Thickness(0),
					BorderColor = Color.Transparent,
					Content = CreateTwoColumnGrid(
						CreateStateLabel("NameWarehouse", Color.Black, NamedSize.Medium, false),
						CreateStateLabel("QuantityState", Color.Black, NamedSize.Medium, true))
				};
				rows.Children.Add(quantityFrame);

				var minMaxFrame = new Frame
				{
					Style = FindFrameStyle(),
					Padding = new Thickness(0, 0, 0, 2),
					Margin = new Thickness(0),
					Content = CreateTwoColumnGrid(
						CreateStateLabel("MinState", Color.Black, NamedSize.Small, false),
						CreateStateLabel("MaxState", Color.Black, NamedSize.Small, true))
				};
				// A hidden child takes no space in the stack, so the cell shrinks when the bound
				// flag is false.
				minMaxFrame.SetBinding(VisualElement.IsVisibleProperty, "ShowMinMaxState");
				rows.Children.Add(minMaxFrame);

				var salesFrame = new Frame
				{
					Style = FindFrameStyle(),
					Padding = new Thickness(0, 0, 0, 2),
					Margin = new Thickness(0),
					Content = CreateTwoColumnGrid(
						CreateStateLabel("Day7Quantity", Color.Blue, NamedSize.Small, false),
						CreateStateLabel("Evg1DayQuantity", Color.Blue, NamedSize.Small, true))
				};
				salesFrame.SetBinding(VisualElement.IsVisibleProperty, "IsKastomizacja");
				rows.Children.Add(salesFrame);

				return new ViewCell { View = rows };
			});
		}

		private static Grid CreateTwoColumnGrid(Label left, Label right)
		{
			var grid = new Grid
			{
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness(0)
			};
			// The left column sizes to its label, and the right column takes the remaining width,
			// where End alignment pushes its label to the right edge.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			Grid.SetColumn(left, 0);
			grid.Children.Add(left);
			Grid.SetColumn(right, 1);
			grid.Children.Add(right);
			return grid;
		}

		private static Label CreateStateLabel(string path, Color textColor, NamedSize fontSize, bool alignEnd)
		{
			var label = new Label
			{
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(0),
				TextColor = textColor,
				FontSize = Device.GetNamedSize(fontSize, typeof(Label))
			};
			if (alignEnd)
				label.HorizontalOptions = LayoutOptions.End;
			label.SetBinding(Label.TextProperty, path);
			return label;
		}

		/// <summary>
		/// Page resources win over application resources. Returns null if neither holds the key or
		/// the value is not a Style, which leaves the default style in place.
		/// </summary>
		private Style FindFrameStyle()
		{
			if (Resources != null && Resources.TryGetValue(FrameStyleKey, out var pageValue))
				return pageValue as Style;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(FrameStyleKey, out var appValue))
				return appValue as Style;
			return null;
		}
	}
}
