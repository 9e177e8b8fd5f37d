/*
 * Builds in code the cell for each batch row on the price checker page: a framed stack holding a
 * four-column grid of black labels bound to Val1, Val2, Val2b and Val3. LoadDataTemplate assembles
 * the cell, CreateLabel sets up each bound label, and FindResource supplies the frame style.
 * FindResource searches the elements in parentValues first, then the application resources. If
 * parentValues is not set before LoadDataTemplate runs, only the application resources are
 * searched.
 */
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.PriceCheckerPage.Views
{
	public partial class PriceCheckerMainPage : CarouselPage
	{
        private sealed class BatchItemTemplate {
            internal object[] parentValues;
            internal PriceCheckerMainPage root;
            public BatchItemTemplate () {
            }

            internal object LoadDataTemplate () {
                ViewCell viewCell = new ViewCell ();
                StackLayout stackLayout = new StackLayout ();
                stackLayout.Spacing = -2.0;
                stackLayout.Margin = new Thickness (0.0);
                stackLayout.Style = (Style) FindResource ("FrameStyle");

                Grid grid = new Grid ();
                grid.VerticalOptions = LayoutOptions.Center;
                grid.Padding = new Thickness (0.0);
                // Columns 0 and 3 size to their labels, while columns 1 and 2 each take one star
                // and split the remaining width equally between Val2 and Val2b.
                grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

                Label label = CreateLabel ("Val1", 0, NamedSize.Small);
                grid.Children.Add (label);

                Label label0 = CreateLabel ("Val2", 1, NamedSize.Small);
                label0.HorizontalOptions = LayoutOptions.CenterAndExpand;
                grid.Children.Add (label0);

                // Val2b uses the Micro size, so it renders smaller than the three Small labels
                // around it.
                Label label1 = CreateLabel ("Val2b", 2, NamedSize.Micro);
                grid.Children.Add (label1);

                Label label2 = CreateLabel ("Val3", 3, NamedSize.Small);
                label2.HorizontalOptions = LayoutOptions.End;
                grid.Children.Add (label2);

                stackLayout.Children.Add (grid);
                viewCell.View = stackLayout;
                return viewCell;
            }

            private static Label CreateLabel (string path, int column, NamedSize size) {
                Label label = new Label ();
                Grid.SetColumn (label, column);
                label.VerticalOptions = LayoutOptions.Center;
                // No source is given, so the path resolves against the cell's BindingContext,
                // which is the row item the list assigns.
                label.SetBinding (Label.TextProperty, path);
                label.TextColor = Color.Black;
                label.FontSize = Device.GetNamedSize (size, typeof (Label));
                return label;
            }

            private object FindResource (string key) {
                object value;
                if (this.parentValues != null) {
                    // The first matching key wins, so entries earlier in parentValues take
                    // precedence over later ones and over application resources; entries that are
                    // not VisualElements are skipped.
                    foreach (object parent in this.parentValues) {
                        VisualElement element = parent as VisualElement;
                        if (element != null && element.Resources != null && element.Resources.TryGetValue (key, out value))
                            return value;
                    }
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
                    return value;
                // A missing key gives null rather than an exception; the Style cast in
                // LoadDataTemplate then leaves the frame with no style.
                return null;
            }
        }

        private sealed partial class dp {
            internal object[] parentValues;
            internal PriceCheckerMainPage root;
            public dp () {
            }
        }
    }
}
