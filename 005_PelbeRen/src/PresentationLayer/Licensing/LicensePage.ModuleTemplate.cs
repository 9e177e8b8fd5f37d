/*
 * Builds the row template used to show license modules, as two small black labels side by side.
 * The left label binds to the item's Key and sits in an auto-width column, and the right label
 * binds to Info and fills the remaining width. The grid is wrapped in a frame and then a stack
 * that both take the shared "FrameStyle" resource, and the stack becomes the ViewCell's view.
 */
using PelbeRen.Licensing;
using PelbeRen.PresentationLayer.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Licensing
{
	public partial class LicensePage : ContentPage
	{
		private static DataTemplate CreateModuleTemplate()
		{
			// The factory lambda runs once per cell, so each row gets its own labels, grid, frame
			// and stack.
			return new DataTemplate(() =>
			{
				var keyLabel = new Label
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					Margin = new Thickness(0),
					TextColor = Color.Black,
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
				};
				// Binds by property name against each row's binding context, such as an LModules
				// item with Key and Info.
				keyLabel.SetBinding(Label.TextProperty, "Key");

				var infoLabel = new Label
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					Margin = new Thickness(0),
					TextColor = Color.Black,
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
				};
				infoLabel.SetBinding(Label.TextProperty, "Info");

				var grid = new Grid
				{
					VerticalOptions = LayoutOptions.Center,
					Padding = new Thickness(0),
					RowDefinitions =
					{
						new RowDefinition { Height = GridLength.Auto }
					},
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = GridLength.Star }
					}
				};
				// Column 0 is auto-sized to the key text, and column 1 is star-sized, so the info
				// label takes whatever width is left.
				grid.Children.Add(keyLabel, 0, 0);
				grid.Children.Add(infoLabel, 1, 0);

				var frame = new Frame
				{
					Padding = new Thickness(0, 0, 0, 2),
					Margin = new Thickness(-3),
					BorderColor = Color.Transparent,
					Content = grid
				};
				// A dynamic resource keeps the style linked to the resource entry, so a later
				// change to "FrameStyle" restyles existing rows.
				frame.SetDynamicResource(VisualElement.StyleProperty, "FrameStyle");

				var stack = new StackLayout
				{
					Spacing = -2,
					Margin = new Thickness(0)
				};
				stack.SetDynamicResource(VisualElement.StyleProperty, "FrameStyle");
				stack.Children.Add(frame);

				return new ViewCell { View = stack };
			});
		}
	}
}
