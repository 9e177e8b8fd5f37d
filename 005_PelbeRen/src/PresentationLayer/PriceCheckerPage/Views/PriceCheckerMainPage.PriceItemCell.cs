/*
 * Builds, in code, a list cell showing up to six two-column price rows, each a borderless Frame
 * holding a left and a right label. The cell's BindingContext supplies every value: for row N,
 * IsItemN sets the frame's visibility and ItemNleft and ItemNright set the label texts. The first
 * row uses a medium font and the other five use a small one. Each frame takes its style from a
 * "FrameStyle" resource, looked up on the page first and then on the application.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.PriceCheckerPage.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceCheckerMainPage : CarouselPage
    {
        public PriceCheckerMainPage()
        {
            InitializeComponent();
        }

        private ViewCell CreatePriceItemCell()
        {
            // Negative spacing makes each frame overlap the next by 2 units.
            var itemsLayout = new StackLayout
            {
                Spacing = -2d,
                Margin = new Thickness(0d)
            };

            // Only this first row gets the medium font. A row is hidden whenever its IsItemN
            // binding evaluates to false.
            itemsLayout.Children.Add(CreatePriceItemFrame("IsItem1", "Item1left", "Item1right", NamedSize.Medium));
            itemsLayout.Children.Add(CreatePriceItemFrame("IsItem2", "Item2left", "Item2right", NamedSize.Small));
            itemsLayout.Children.Add(CreatePriceItemFrame("IsItem3", "Item3left", "Item3right", NamedSize.Small));
            itemsLayout.Children.Add(CreatePriceItemFrame("IsItem4", "Item4left", "Item4right", NamedSize.Small));
            itemsLayout.Children.Add(CreatePriceItemFrame("IsItem5", "Item5left", "Item5right", NamedSize.Small));
            itemsLayout.Children.Add(CreatePriceItemFrame("IsItem6", "Item6left", "Item6right", NamedSize.Small));

            return new ViewCell { View = itemsLayout };
        }

        private Frame CreatePriceItemFrame(string visiblePath, string leftPath, string rightPath, NamedSize fontSize)
        {
            var frame = new Frame
            {
                Style = FindFrameStyle(),
                Padding = new Thickness(0d, 0d, 0d, 2d),
                Margin = new Thickness(0d),
                BorderColor = Color.Transparent
            };
            frame.SetBinding(VisualElement.IsVisibleProperty, visiblePath);

            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(0d)
            };
            // The Auto column sizes to the left text and the star column takes the remaining
            // width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });

            var leftLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(fontSize, typeof(Label))
            };
            Grid.SetColumn(leftLabel, 0);
            leftLabel.SetBinding(Label.TextProperty, leftPath);
            grid.Children.Add(leftLabel);

            var rightLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(fontSize, typeof(Label))
            };
            Grid.SetColumn(rightLabel, 1);
            rightLabel.SetBinding(Label.TextProperty, rightPath);
            grid.Children.Add(rightLabel);

            frame.Content = grid;
            return frame;
        }

        private Style FindFrameStyle()
        {
            object style;
            // Page resources are checked before application ones, so a page-level FrameStyle wins.
            // The "as" cast yields null if the key holds something other than a Style.
            if (Resources != null && Resources.TryGetValue("FrameStyle", out style))
                return style as Style;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue("FrameStyle", out style))
                return style as Style;
            // With no style found, the frame keeps its default appearance apart from the
            // properties set explicitly above.
            return null;
        }
    }
}
