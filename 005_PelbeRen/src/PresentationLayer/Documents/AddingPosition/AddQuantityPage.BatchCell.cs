/*
 * Builds the row template for a list of batch items: each cell is a framed stack holding a
 * four-column grid, with three read-only labels bound to Val1, Val2 and Val2b and a numeric entry
 * bound to Val3. Finishing an edit in the entry raises OnAddBatchItemQuantity. The frame style is
 * looked up in the page's resources first, then the application's.
 */
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Documents.AddingPosition {
	public partial class AddQuantityPage : ContentPage {
		/// <summary>
		/// Builds a new, independent cell on every call, and its bindings resolve against whatever
		/// BindingContext the cell is given.
		/// </summary>
		private ViewCell CreateBatchItemCell() {
			var stackLayout = new StackLayout {
				Spacing = -2d,
				Margin = new Thickness(0d),
				Style = (Style)LookUpStaticResource("FrameStyle")
			};

			var grid = new Grid {
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness(0d)
			};
			// Both Auto columns size to their content (the first label and the entry), and the two
			// Star columns split the remaining width equally.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			var val1Label = new Label {
				VerticalOptions = LayoutOptions.Center,
				TextColor = Color.Black,
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
			};
			Grid.SetColumn(val1Label, 0);
			val1Label.SetBinding(Label.TextProperty, "Val1");
			grid.Children.Add(val1Label);

			var val2Label = new Label {
				VerticalOptions = LayoutOptions.Center,
				TextColor = Color.Black,
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetColumn(val2Label, 1);
			val2Label.SetBinding(Label.TextProperty, "Val2");
			grid.Children.Add(val2Label);

			var val2bLabel = new Label {
				VerticalOptions = LayoutOptions.Center,
				TextColor = Color.Black,
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
			};
			Grid.SetColumn(val2bLabel, 2);
			val2bLabel.SetBinding(Label.TextProperty, "Val2b");
			grid.Children.Add(val2bLabel);

			var quantityEntry = new Entry {
				Margin = new Thickness(-6d, -6d, 5d, -6d),
				Keyboard = Keyboard.Numeric,
				VerticalOptions = LayoutOptions.Center,
				TextColor = Color.Orange,
				FontAttributes = FontAttributes.Bold,
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Entry)),
				HorizontalOptions = LayoutOptions.End
			};
			Grid.SetColumn(quantityEntry, 3);
			// Every cell's entry attaches this same handler, which fires when the user finishes
			// editing rather than on each keystroke.
			quantityEntry.Completed += OnAddBatchItemQuantity;
			quantityEntry.SetBinding(Entry.TextProperty, "Val3");
			grid.Children.Add(quantityEntry);

			stackLayout.Children.Add(grid);
			return new ViewCell { View = stackLayout };
		}

		/// <summary>
		/// Page resources win when both dictionaries define the key, and a key found in neither
		/// returns null, so the Style cast gives a null style instead of throwing.
		/// </summary>
		private object LookUpStaticResource(string key) {
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
