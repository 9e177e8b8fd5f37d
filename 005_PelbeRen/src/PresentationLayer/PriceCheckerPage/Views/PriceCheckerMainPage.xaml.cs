/*
 * Builds in code a list cell holding six stacked rows, each a framed two-column grid with a left
 * and a right label. LoadDataTemplate creates the cell and loops over the item numbers,
 * CreateItemFrame builds each row, and CreateItemLabel makes its labels. Each row binds its
 * visibility and both texts to properties named after its item number, so the bound object decides
 * which rows appear and what they show.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.PriceCheckerPage.Views
{
    public partial class PriceCheckerMainPage : CarouselPage
    {
        private sealed partial class ItemRowsTemplate
        {
            private const int ItemCount = 6;

            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                // Negative spacing draws the rows 2 units closer together than touching.
                var rows = new StackLayout
                {
                    Spacing = -2,
                    Margin = new Thickness(0)
                };
                rows.SetDynamicResource(VisualElement.StyleProperty, "FrameStyle");

                // Numbering starts at 1, so the binding paths run from "IsItem1" to "IsItem6".
                for (int item = 1; item <= ItemCount; item++)
                {
                    rows.Children.Add(CreateItemFrame(item));
                }

                cell.View = rows;
                return cell;
            }

            private static Frame CreateItemFrame(int item)
            {
                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0)
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                // For item 3 the label paths are "Item3left" and "Item3right".
                var left = CreateItemLabel("Item" + item + "left");
                Grid.SetColumn(left, 0);
                grid.Children.Add(left);

                var right = CreateItemLabel("Item" + item + "right");
                Grid.SetColumn(right, 1);
                // The Auto column fits the left label, the Star column takes the remaining width,
                // and End pushes this label to the far edge.
                right.HorizontalOptions = LayoutOptions.End;
                grid.Children.Add(right);

                var frame = new Frame
                {
                    Padding = new Thickness(0, 0, 0, 2),
                    Margin = new Thickness(0),
                    BorderColor = Color.Transparent,
                    Content = grid
                };
                frame.SetDynamicResource(VisualElement.StyleProperty, "FrameStyle");
                // A false value on, for example, "IsItem2" hides that row alone.
                frame.SetBinding(VisualElement.IsVisibleProperty, "IsItem" + item);
                return frame;
            }

            private static Label CreateItemLabel(string textPath)
            {
                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.Black,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                };
                // textPath is a binding path resolved against the cell's binding context, not
                // literal text.
                label.SetBinding(Label.TextProperty, textPath);
                return label;
            }
        }
    }
}
