/*
 * Builds, in code, the list item template that shows per-warehouse stock on the price checker
 * page. The template factory stacks three two-label rows per cell, each made by CreateStateFrame,
 * which binds a left and a right label to property paths on the row's item. The rows and their
 * outer stack share one style found through FrameStyle, which prefers the page's resources and
 * falls back to the application's. The constructor only loads the XAML layout.
 */
using Acr.UserDialogs;
using PelbeRen.RepositoryDependencies;
using PelbeRen.Repository;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelbeRen.Data.Models;
using Xamarin.Essentials;
using PelbeRen.Data;
using PelbeRen.BluetoothDevice;
using PelbeRen.PresentationLayer.PriceChecker.AddGood;
using PelbeRen.RepositoryDependencies.PelbeRen;
using Android.Media;
using PelbeRen.UI.Controls;

namespace PelbeRen.PresentationLayer.PriceChecker.Customizecalteza
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceCheckercaltezaPage : ContentPage
    {
        string kod = "";
        int timer = 0;
        int timerok = 0;

        ThumbnailCarouselView fullScreenGallery;

        public PriceCheckercaltezaPage()
        {
            
            InitializeComponent();

        }

        // Item template of the warehouse list: stock, min/max levels and sales figures per warehouse.
        DataTemplate CreateWarehouseStateTemplate()
        {
            // The lambda runs for each cell the list creates, so every cell gets its own labels,
            // and their bindings resolve against that row's item.
            return new DataTemplate(() =>
            {
                // Shows the warehouse name on the left and its quantity on the right; only this
                // row's frame border is made transparent.
                var stock = CreateStateFrame("NameWarehouse", "QuantityState", Color.Black, NamedSize.Medium);
                stock.BorderColor = Color.Transparent;

                var minMax = CreateStateFrame("MinState", "MaxState", Color.Black, NamedSize.Small);
                // Each item decides through its own flag whether the min/max row and the sales row
                // are shown.
                minMax.SetBinding(VisualElement.IsVisibleProperty, "ShowMinMaxState");

                var sales = CreateStateFrame("Day7Quantity", "Evg1DayQuantity", Color.Blue, NamedSize.Small);
                sales.SetBinding(VisualElement.IsVisibleProperty, "IsKastomizacja");

                // Negative spacing pulls the three rows 2 units closer together.
                var stack = new StackLayout
                {
                    Spacing = -2,
                    Margin = new Thickness(0),
                    Style = FrameStyle(),
                    Children = { stock, minMax, sales }
                };

                return new ViewCell { View = stack };
            });
        }

        Frame CreateStateFrame(string leftPath, string rightPath, Color textColor, NamedSize fontSize)
        {
            // The named size is resolved once and given to both labels, so the pair always
            // matches.
            double size = Device.GetNamedSize(fontSize, typeof(Label));

            var left = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                TextColor = textColor,
                FontSize = size
            };
            left.SetBinding(Label.TextProperty, leftPath);
            Grid.SetColumn(left, 0);

            var right = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                TextColor = textColor,
                FontSize = size
            };
            right.SetBinding(Label.TextProperty, rightPath);
            Grid.SetColumn(right, 1);

            // Column 0 is sized to the left text and column 1 takes the rest, so with End
            // alignment the right value sits at the row's far edge.
            var grid = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            grid.Children.Add(left);
            grid.Children.Add(right);

            // Bottom padding of 2 leaves a small gap under each row.
            return new Frame
            {
                Style = FrameStyle(),
                Padding = new Thickness(0, 0, 0, 2),
                Margin = new Thickness(0),
                Content = grid
            };
        }

        Style FrameStyle()
        {
            // A FrameStyle in the page's resources wins; otherwise the application dictionary's
            // indexer is used, which throws KeyNotFoundException if the key is missing there too.
            if (Resources != null && Resources.TryGetValue("FrameStyle", out var value))
                return (Style)value;
            return (Style)Application.Current.Resources["FrameStyle"];
        }
    }

}
