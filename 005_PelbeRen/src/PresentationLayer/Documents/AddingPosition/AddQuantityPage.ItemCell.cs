/*
 * Builds the list cell template for this page: one ViewCell holding a vertical stack of five fixed
 * rows. Each row is a frame with a left and a right label bound to its own pair of text
 * properties, and its visibility bound to its own flag property. All paths resolve against the
 * cell's binding context. CreateItemCell looks up the frame style once and shares it with the
 * stack and every row.
 */
namespace PelbeRen.PresentationLayer.Documents.AddingPosition
{
    using Xamarin.Forms;

    public partial class AddQuantityPage : ContentPage
    {
        private ViewCell CreateItemCell()
        {
            var frameStyle = FindStyle("FrameStyle");

            var stack = new StackLayout
            {
                Spacing = -2,
                Margin = new Thickness(0),
                Style = frameStyle
            };

            stack.Children.Add(CreateItemFrame(frameStyle, "IsItem1", "Item1left", "Item1right"));
            stack.Children.Add(CreateItemFrame(frameStyle, "IsItem2", "Item2left", "Item2right"));
            stack.Children.Add(CreateItemFrame(frameStyle, "IsItem3", "Item3left", "Item3right"));
            stack.Children.Add(CreateItemFrame(frameStyle, "IsItem4", "Item4left", "Item4right"));
            stack.Children.Add(CreateItemFrame(frameStyle, "IsItem5", "Item5left", "Item5right"));

            return new ViewCell { View = stack };
        }

        private static Frame CreateItemFrame(Style frameStyle, string visibilityPath, string leftPath, string rightPath)
        {
            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(0)
            };
            // The Auto column sizes to the left label, and the Star column takes the remaining
            // width; with End alignment, the right label sits flush at the far edge.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var leftLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };
            leftLabel.SetBinding(Label.TextProperty, leftPath);
            Grid.SetColumn(leftLabel, 0);
            grid.Children.Add(leftLabel);

            var rightLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.End
            };
            rightLabel.SetBinding(Label.TextProperty, rightPath);
            Grid.SetColumn(rightLabel, 1);
            grid.Children.Add(rightLabel);

            var frame = new Frame
            {
                Style = frameStyle,
                Padding = new Thickness(0, 0, 0, 2),
                Margin = new Thickness(0),
                BorderColor = Color.Transparent,
                Content = grid
            };
            frame.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);

            return frame;
        }

        /// <summary>
        /// Page resources are checked before application resources. If the page has the key but its
        /// value is not a Style, this returns null without trying the application. A null result
        /// leaves the default styling in place.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value as Style;
            }

            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out var appValue))
            {
                return appValue as Style;
            }

            return null;
        }
    }
}
