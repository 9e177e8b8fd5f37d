/*
 * Collects a quantity, a price and three control values for a searched document item on a modal
 * page, then writes them into a new DocumentItem on that item and closes the modal. The
 * constructor sets up a tappable pop-up whose tap starts an asynchronous scan, reports progress
 * through StatusScanner and failures through ErrorScanner, and then moves focus to SzukajText. The
 * focus handlers pass focus from one element to its paired entry and restyle the sender with
 * ChangeStyleButton. DisplayKeyboard and CreateQuantityItemTemplate build row templates that show
 * the Val1, Val2, Val2b and Val3 properties of each bound item in a four-column grid.
 */
using System;
using PelbeRen.Data.Converters;
using PelbeRen.Data.DataAccess;
using PelbeRen.Data.Model;
using PelbeRen.UI.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelbeRen.Data.Storage;
using AndroidHUD;
using Acr.UserDialogs;

namespace PelbeRen.PresentationLayer.Documents.AddingPosition
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddQuantityPage : ContentPage
    {
        public AddQuantityPage()
        {
            InitializeComponent();

            Medium myPopUp = new Medium();
            // The frame is black only when the "colorscanner" setting is exactly "black"; any
            // other value, including a missing one, gives white.
            myPopUp.ColorFrame = (App.PropertyManager.PropertyValueWithoutSqLiInjection("colorscanner") == "black") ? Color.Black : Color.White;
            var tapGestureRecognizer = new TapGestureRecognizer();
            // A tap hides the pop-up and starts a scan, so each tap starts one new ScanAsync call
            // with the same two callbacks.
            tapGestureRecognizer.Tapped += (s, e) => {
                myPopUp.IsVisible = false;
                // The setting is read again on every tap, so a colour change made after the page
                // was built takes effect on the next tap.
                myPopUp.ColorFrame = (App.PropertyManager.PropertyValueWithoutSqLiInjection("colorscanner") == "black") ? Color.Black : Color.White;
                ExternalDevices.Scanner.ScanAsync(StatusScanner, ErrorScanner);
                // The focus call is queued on the main thread, so it runs after this handler
                // returns rather than inside it.
                Device.BeginInvokeOnMainThread(async () => { SzukajText.Focus(); });
            };
            myPopUp.GestureRecognizers.Add(tapGestureRecognizer);
        }

        private void StatusScanner(string status)
        {
            MyUI.ToastWarring(status);
        }

        /// <summary>
        /// Shows the same localized message whatever error text the scanner passes in.
        /// </summary>
        private async void ErrorScanner(string error)
        {
            await MyUI.Alert(Localization.Resources.error_misc_app_can_not_read_wedgerestbelt);            
        }

        public int TypeEntry { get; set; }

       
        
        /// <summary>
        /// Saves the entered values only when the binding context is a SearchedDocumentItem; with
        /// any other context nothing is written.
        /// </summary>
        private async void Ok(object sender, EventArgs e)
        {
            // Disabling the button first stops a second tap from running the save again while the
            // modal is closing.
            OKButton.IsEnabled = false;
            SearchedDocumentItem sdi = this.BindingContext as SearchedDocumentItem;
            if (sdi != null)
            {
                double quantity = 0;
                // Empty text leaves quantity at 0; text that does not parse, such as "abc",
                // enables the button again and leaves the item unchanged. With "2.5" the result
                // depends on the current culture's decimal separator.
                if (!string.IsNullOrEmpty(EntryQuantity.Text) && !double.TryParse(EntryQuantity.Text, out quantity))
                {
                    OKButton.IsEnabled = true;
                    return;
                }
                // A new DocumentItem replaces any earlier one, so no values from a previous entry
                // carry over.
                sdi.DocumentItem = new DocumentItem();
                sdi.DocumentItem.Quantity = quantity;
                sdi.DocumentItem.UnitPrice = EntryNewPrice.Text!=null ? Convert.ToDouble(EntryNewPrice.Text) : 0;
                sdi.DocumentItem.SerialCodeControl = SerialCodeControlK.Text != null ? Convert.ToInt32(SerialCodeControlK.Text) : 0;
                sdi.DocumentItem.LocationControl = LocationControlK.Text != null ? Convert.ToInt32(LocationControlK.Text) : 0;
                // Convert.ToByte returns 0 for null text. Numbers outside 0–255 throw
                // OverflowException, and text that is not a number throws FormatException.
                sdi.DocumentItem.CommentControl = Convert.ToByte(CommentControlK.Text);
                // The button is enabled again only after the modal pop has finished.
                await App.Navigation.PopModalAsync(true);
                OKButton.IsEnabled = true;
            }
        }
        private void bob()
        {
            DisplayKeyboard();
        }
        private void boc()
        {
            SzukajTextFocus();
        }
        /// <summary>
        /// When this element gets focus, focus moves straight to EntryQuantity, and the sender is
        /// restyled. The handlers below follow the same pattern for their own entries.
        /// </summary>
        private void EntryQuantityNK_Focused(object sender, FocusEventArgs e)
        {
            EntryQuantity.Focus();
            ChangeStyleButton(sender);
        }

        private void SerialCodeControlNK_Focused(object sender, FocusEventArgs e)
        {
            SerialCodeControlK.Focus();
            ChangeStyleButton(sender);
        }

        private void LocationControlNK_Focused(object sender, FocusEventArgs e)
        {
            LocationControlK.Focus();
            ChangeStyleButton(sender);
        }

        private void CommentControlNK_Focused(object sender, FocusEventArgs e)
        {
            CommentControlK.Focus();
            ChangeStyleButton(sender);
        }

        private void EntryNewPriceNK_Focused(object sender, FocusEventArgs e)
        {
            EntryNewPrice.Focus();
            ChangeStyleButton(sender);
        }

        /// <summary>
        /// Replaces the item template of ttt. Each row is a Frame styled with "FrameStyle" that
        /// holds a four-column grid of labels bound to Val1, Val2, Val2b and Val3.
        /// </summary>
        private async void DisplayKeyboard()
        {
            var datatemplate = new DataTemplate(() =>
           {
               var grid = new Grid()
               {
                   VerticalOptions = LayoutOptions.Center,
                   Padding = 0
               };
               // Columns are auto, star, star and auto, so the two outer columns size to their
               // content and the middle two share the remaining width equally.
               grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLengthTypeConverter().ConvertFromInvariantString("auto") });
               grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLengthTypeConverter().ConvertFromInvariantString("*") });
               grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLengthTypeConverter().ConvertFromInvariantString("*") });
               grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLengthTypeConverter().ConvertFromInvariantString("auto") });
               var nameMenu = new Label() { VerticalOptions = LayoutOptions.Center };
               nameMenu.Text = "1";
               // Phones get size 20 and other idioms size 25. The Val2b label below is much
               // smaller (8 or 12).
               nameMenu.FontSize = (Device.Idiom == TargetIdiom.Phone) ? 20 : 25;
               nameMenu.SetBinding(Label.TextProperty, new Binding("Val1"));
               grid.Children.Add(nameMenu);
               nameMenu = new Label() { VerticalOptions = LayoutOptions.Center };
               nameMenu.Text = "2";
               nameMenu.FontSize = (Device.Idiom == TargetIdiom.Phone) ? 20 : 25;
               nameMenu.SetBinding(Label.TextProperty, new Binding("Val2"));
               nameMenu.HorizontalOptions = LayoutOptions.CenterAndExpand;
               grid.Children.Add(nameMenu);
               nameMenu = new Label() { VerticalOptions = LayoutOptions.Center };
               nameMenu.Text = "2";
               nameMenu.FontSize = (Device.Idiom == TargetIdiom.Phone) ? 8 : 12;
               nameMenu.SetBinding(Label.TextProperty, new Binding("Val2b"));
               grid.Children.Add(nameMenu);
               nameMenu = new Label() { VerticalOptions = LayoutOptions.Center };
               nameMenu.Text = "3";
               nameMenu.FontSize = (Device.Idiom == TargetIdiom.Phone) ? 20 : 25;
               nameMenu.SetBinding(Label.TextProperty, new Binding("Val3"));
               grid.Children.Add(nameMenu);
               nameMenu.HorizontalOptions = LayoutOptions.End;

               // The indexer reads only this page's Resources and throws KeyNotFoundException if
               // "FrameStyle" is not defined there.
               Frame frame1 = new Frame()
               {
                   Style = (Style)Resources["FrameStyle"],
                   Content = grid,
               };


               // A spacing of -2 lets stacked children overlap slightly instead of leaving a gap.
               return new ViewCell()
               {
                   View = new StackLayout
                   {
                       Spacing = -2,
                       VerticalOptions = LayoutOptions.CenterAndExpand,
                       Orientation = StackOrientation.Vertical,
                       HorizontalOptions = LayoutOptions.CenterAndExpand,
                       Children = { frame1 }
                   }
               };
           });

            ttt.ItemTemplate = datatemplate;
        }

        /// <summary>
        /// Builds the same four-value row as DisplayKeyboard, but places each label in its own
        /// column explicitly, uses black text and uses named font sizes instead of fixed numbers.
        /// </summary>
        private DataTemplate CreateQuantityItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid()
                {
                    VerticalOptions = LayoutOptions.Center,
                    Padding = 0
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLengthTypeConverter().ConvertFromInvariantString("auto") });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLengthTypeConverter().ConvertFromInvariantString("auto") });

                var valueLabel = new Label() { VerticalOptions = LayoutOptions.Center, TextColor = Color.Black };
                Grid.SetColumn(valueLabel, 0);
                valueLabel.SetBinding(Label.TextProperty, new Binding("Val1"));
                valueLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                grid.Children.Add(valueLabel);

                valueLabel = new Label() { VerticalOptions = LayoutOptions.Center, TextColor = Color.Black };
                Grid.SetColumn(valueLabel, 1);
                valueLabel.SetBinding(Label.TextProperty, new Binding("Val2"));
                valueLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                valueLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                grid.Children.Add(valueLabel);

                valueLabel = new Label() { VerticalOptions = LayoutOptions.Center, TextColor = Color.Black };
                Grid.SetColumn(valueLabel, 2);
                valueLabel.SetBinding(Label.TextProperty, new Binding("Val2b"));
                // Val2b uses the Micro size so it reads as a small annotation next to Val2.
                valueLabel.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
                grid.Children.Add(valueLabel);

                valueLabel = new Label() { VerticalOptions = LayoutOptions.Center, TextColor = Color.Black };
                Grid.SetColumn(valueLabel, 3);
                valueLabel.SetBinding(Label.TextProperty, new Binding("Val3"));
                valueLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                valueLabel.HorizontalOptions = LayoutOptions.End;
                grid.Children.Add(valueLabel);

                object frameStyle;
                // The page's own resources are checked first, then the application's, so a
                // "FrameStyle" defined at either level is found.
                if (!Resources.TryGetValue("FrameStyle", out frameStyle) && Application.Current != null)
                    Application.Current.Resources.TryGetValue("FrameStyle", out frameStyle);

                var stack = new StackLayout
                {
                    Spacing = -2,
                    Margin = new Thickness(0),
                    Style = frameStyle as Style
                };
                stack.Children.Add(grid);

                return new ViewCell()
                {
                    View = stack
                };
            });
        }

        /// <summary>
        /// Moves keyboard focus to SzukajText, the same field that receives focus after a scan is
        /// started.
        /// </summary>
        private async void SzukajTextFocus()
        {
            SzukajText.Focus();
        }

    }
}
