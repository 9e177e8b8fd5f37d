/*
 * Batch-related members of the position editing page: small handlers that forward to other page
 * methods, a click handler that passes a combined key to the view model, and a factory for the
 * batch list's row template. ExecuteBatchClick joins the given column number with the current
 * document's warehouse id into one string, so _document must be set before a batch is clicked.
 * CreateBatchItemTemplate returns a DataTemplate whose factory builds a new row on each call. Each
 * row shows four labels bound by name to Val1, Val2, Val2b and Val3 of its item.
 */
using System;
using PelbeRen.Converters;
using PelbeRen.Data;
using PelbeRen.UI.Controls;
using System.Threading.Tasks;
using Acr.UserDialogs;
using PelbeRen.Repository;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Documents.EditingPosition
{
    public partial class EditPositionPage : ContentPage
    {
        private void OnDisplayKeyboardRequested()
        {
            DisplayKeyboard();
        }

        private void OnSzukajTextFocusRequested()
        {
            SzukajTextFocus();
        }

        private void OnBatchSelected(string nrKolumnyWOptimie)
        {
            UpdateBatch(nrKolumnyWOptimie);
        }

        private async Task ExecuteBatchClick(string nrKolumnyWOptimie)
        {
            // The two values are joined with a semicolon; for example, column "5" and warehouse id
            // 2 give "5;2".
            await _viewModel.ExecuteOnBatchClick(string.Format("{0};{1}", nrKolumnyWOptimie, _document.WarehouseId));
        }

        private DataTemplate CreateBatchItemTemplate()
        {
            // This lambda runs once for each row the list creates, so every row gets its own cell,
            // stack, grid and labels instead of sharing views.
            return new DataTemplate(() =>
            {
                var cell = new ViewCell();

                var stack = new StackLayout
                {
                    Spacing = -2d,
                    Margin = new Thickness(0d)
                };

                object frameStyle;
                // The style is looked up in the page's resources first and then in the
                // application's. If neither holds it, or the value is not a Style, the stack's
                // Style ends up null.
                if (!Resources.TryGetValue("FrameStyle", out frameStyle) && Application.Current != null)
                {
                    Application.Current.Resources.TryGetValue("FrameStyle", out frameStyle);
                }
                stack.Style = frameStyle as Style;

                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0d)
                };
                // The two Auto columns at the ends size to their text. The two star columns split
                // the remaining width equally between Val2 and Val2b.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var labelVal1 = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.Black,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                };
                Grid.SetColumn(labelVal1, 0);
                // Binding paths are plain strings, so if an item property is renamed, the matching
                // label shows nothing and no error is raised.
                labelVal1.SetBinding(Label.TextProperty, "Val1");
                grid.Children.Add(labelVal1);

                var labelVal2 = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.Black,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(labelVal2, 1);
                labelVal2.SetBinding(Label.TextProperty, "Val2");
                grid.Children.Add(labelVal2);

                var labelVal2b = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.Black,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                };
                Grid.SetColumn(labelVal2b, 2);
                labelVal2b.SetBinding(Label.TextProperty, "Val2b");
                grid.Children.Add(labelVal2b);

                var labelVal3 = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.Black,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(labelVal3, 3);
                labelVal3.SetBinding(Label.TextProperty, "Val3");
                grid.Children.Add(labelVal3);

                stack.Children.Add(grid);
                cell.View = stack;
                return cell;
            });
        }
    }
}
