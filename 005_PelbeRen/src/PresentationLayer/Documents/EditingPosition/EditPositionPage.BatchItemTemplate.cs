/*
 * Builds in code the list cell for one batch item: a ViewCell holding a styled StackLayout that
 * wraps a four-column grid of three bound labels and a numeric quantity entry. LoadDataTemplate
 * creates a new cell each time it runs. It depends on the root field being set first, because the
 * entry's Completed handler comes from the page and FindStyle searches the page's resources before
 * the application's.
 */
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Documents.EditingPosition
{
    public partial class EditPositionPage
    {
        private sealed partial class BatchItemTemplate
        {
            internal EditPositionPage root;

            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                // FindStyle may return null, in which case the layout keeps its default style; the
                // negative spacing pulls stacked children slightly closer together.
                var container = new StackLayout
                {
                    Spacing = -2d,
                    Margin = new Thickness(0d),
                    Style = FindStyle("FrameStyle")
                };

                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0d)
                };
                // Auto columns size to their content, and the two Star columns split the remaining
                // width equally, so the entry keeps its natural width at the far end.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var firstValueLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.Black,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                };
                Grid.SetColumn(firstValueLabel, 0);
                // Binding paths resolve against each row's BindingContext, so every cell shows the
                // properties of its own item.
                firstValueLabel.SetBinding(Label.TextProperty, "Val1");
                grid.Children.Add(firstValueLabel);

                var secondValueLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.Black,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(secondValueLabel, 1);
                secondValueLabel.SetBinding(Label.TextProperty, "Val2");
                grid.Children.Add(secondValueLabel);

                var secondValueDetailLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.Black,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                };
                Grid.SetColumn(secondValueDetailLabel, 2);
                secondValueDetailLabel.SetBinding(Label.TextProperty, "Val2b");
                grid.Children.Add(secondValueDetailLabel);

                // Negative left, top and bottom margins let the entry spread past its grid cell,
                // while the 5-unit right margin keeps a gap at the cell edge.
                var quantityEntry = new Entry
                {
                    Margin = new Thickness(-6d, -6d, 5d, -6d),
                    Keyboard = Keyboard.Numeric,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.Orange,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Entry)),
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(quantityEntry, 3);
                // The same page handler serves every cell; the entry that completed arrives as the
                // event sender.
                quantityEntry.Completed += root.OnAddBatchItemQuantity;
                // Entry.Text binds two-way by default, so typed quantities flow back into the
                // item's Val3.
                quantityEntry.SetBinding(Entry.TextProperty, "Val3");
                grid.Children.Add(quantityEntry);

                container.Children.Add(grid);
                cell.View = container;
                return cell;
            }

            /// <summary>
            /// Looks in the page's resources first, then the application's, and returns null if
            /// neither has the key or the stored value is not a Style.
            /// </summary>
            private Style FindStyle(string key)
            {
                object value;
                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out value))
                {
                    return value as Style;
                }

                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                {
                    return value as Style;
                }

                return null;
            }
        }
    }
}
