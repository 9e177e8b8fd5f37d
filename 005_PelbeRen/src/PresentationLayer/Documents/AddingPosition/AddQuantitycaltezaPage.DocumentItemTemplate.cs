/*
 * Builds, in code, the list-row layout for document items. The top row binds the date, document
 * number, price and quantity. The contractor name spans the second row. This grid sits in a frame
 * inside a stack layout, and the whole is returned as a ViewCell. LoadDataTemplate composes the
 * layout, CreateLabel makes each bound label, and FindStyle looks up shared styles in the
 * application resources.
 */
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Documents.AddingPosition
{
    public partial class AddQuantitycaltezaPage : ContentPage
    {
        private sealed partial class DocumentItemTemplate
        {
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0)
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                // Only the document-number column is Star, so it takes the leftover width while
                // date, price and quantity keep their natural width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                grid.Children.Add(CreateLabel("Date", LayoutOptions.Start), 0, 0);
                grid.Children.Add(CreateLabel("DocumentNr", LayoutOptions.End), 1, 0);
                grid.Children.Add(CreateLabel("Price", LayoutOptions.End), 2, 0);
                grid.Children.Add(CreateLabel("Quantity", LayoutOptions.End), 3, 0);

                var contractorLabel = CreateLabel("ContractorName", LayoutOptions.Start);
                // Each bound item's IsContrahentVisible decides whether its row shows the
                // contractor line.
                contractorLabel.SetBinding(VisualElement.IsVisibleProperty, "IsContrahentVisible");
                // Left 0 to right 4 and top 1 to bottom 2 place the label in row 1 across all four
                // columns, so the name can use the full width.
                grid.Children.Add(contractorLabel, 0, 4, 1, 2);

                var frame = new Frame
                {
                    Style = FindStyle("FrameStyle"),
                    Padding = new Thickness(0, 0, 0, 2),
                    Margin = new Thickness(-3),
                    BorderColor = Color.Transparent,
                    Content = grid
                };

                var stack = new StackLayout
                {
                    Spacing = -2,
                    Margin = new Thickness(0),
                    Style = FindStyle("FrameStyle")
                };
                stack.Children.Add(frame);

                return new ViewCell { View = stack };
            }

            /// <summary>
            /// Text binds to the given path on the cell's binding context; labels differ only in
            /// horizontal alignment.
            /// </summary>
            private static Label CreateLabel(string path, LayoutOptions horizontalOptions)
            {
                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = horizontalOptions,
                    Margin = new Thickness(0),
                    TextColor = Color.Black,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                };
                label.SetBinding(Label.TextProperty, path);
                return label;
            }

            /// <summary>
            /// Returns null when there is no current Application, the key is absent, or the
            /// resource is not a Style.
            /// </summary>
            private static Style FindStyle(string key)
            {
                object value = null;
                if (Application.Current != null)
                {
                    Application.Current.Resources.TryGetValue(key, out value);
                }
                return value as Style;
            }
        }
    }
}
