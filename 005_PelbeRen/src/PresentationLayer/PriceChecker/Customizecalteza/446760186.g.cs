namespace PelbeRen.PresentationLayer.PriceChecker.Customizecalteza {
    using Xamarin.Forms;
    
    
    public partial class PriceCheckercaltezaPage : global::Xamarin.Forms.ContentPage {
        
        private sealed partial class fg {
            
            internal object LoadDataTemplate() {
                var __cell = new Xamarin.Forms.ViewCell();
                var __mystack1 = new Xamarin.Forms.StackLayout() {Spacing = -2d, Margin = new Xamarin.Forms.Thickness(0d), Style = FindStyle("FrameStyle")} ;
                var __frame = new Xamarin.Forms.Frame() {Style = FindStyle("FrameStyle"), Padding = new Xamarin.Forms.Thickness(0d, 0d, 0d, 2d), Margin = new Xamarin.Forms.Thickness(-3d), BorderColor = Color.Transparent} ;
                var __mylayout1 = new Xamarin.Forms.Grid() {VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center, Padding = new Xamarin.Forms.Thickness(0d)} ;
                __mylayout1.RowDefinitions.Add(new Xamarin.Forms.RowDefinition() {Height = GridLength.Auto});
                __mylayout1.RowDefinitions.Add(new Xamarin.Forms.RowDefinition() {Height = GridLength.Auto});
                __mylayout1.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition() {Width = GridLength.Auto});
                __mylayout1.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition() {Width = GridLength.Star});
                __mylayout1.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition() {Width = GridLength.Auto});
                __mylayout1.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition() {Width = GridLength.Auto});
                var __smallSize = Device.GetNamedSize(NamedSize.Small, typeof(Xamarin.Forms.Label));

                var __mynotifylabel1 = new Xamarin.Forms.Label() {VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center} ;
                Grid.SetColumn(__mynotifylabel1, 0);
                Grid.SetRow(__mynotifylabel1, 0);
                __mynotifylabel1.SetBinding(Xamarin.Forms.Label.TextProperty, "Date");
                __mynotifylabel1.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                __mynotifylabel1.Margin = new Xamarin.Forms.Thickness(0d);
                __mynotifylabel1.TextColor = Color.Black;
                __mynotifylabel1.FontSize = __smallSize;
                __mylayout1.Children.Add(__mynotifylabel1);

                var __mynotifylabel2 = new Xamarin.Forms.Label() {VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center} ;
                Grid.SetColumn(__mynotifylabel2, 1);
                Grid.SetRow(__mynotifylabel2, 0);
                __mynotifylabel2.SetBinding(Xamarin.Forms.Label.TextProperty, "DocumentNr");
                __mynotifylabel2.Margin = new Xamarin.Forms.Thickness(0d);
                __mynotifylabel2.TextColor = Color.Black;
                __mynotifylabel2.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End;
                __mynotifylabel2.FontSize = __smallSize;
                __mylayout1.Children.Add(__mynotifylabel2);

                var __mynotifylabel3 = new Xamarin.Forms.Label() {VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center} ;
                Grid.SetColumn(__mynotifylabel3, 2);
                Grid.SetRow(__mynotifylabel3, 0);
                __mynotifylabel3.SetBinding(Xamarin.Forms.Label.TextProperty, "Price");
                __mynotifylabel3.Margin = new Xamarin.Forms.Thickness(0d);
                __mynotifylabel3.TextColor = Color.Black;
                __mynotifylabel3.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End;
                __mynotifylabel3.FontSize = __smallSize;
                __mylayout1.Children.Add(__mynotifylabel3);

                var __mynotifylabel4 = new Xamarin.Forms.Label() {VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center} ;
                Grid.SetColumn(__mynotifylabel4, 3);
                Grid.SetRow(__mynotifylabel4, 0);
                __mynotifylabel4.SetBinding(Xamarin.Forms.Label.TextProperty, "Quantity");
                __mynotifylabel4.Margin = new Xamarin.Forms.Thickness(0d);
                __mynotifylabel4.TextColor = Color.Black;
                __mynotifylabel4.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End;
                __mynotifylabel4.FontSize = __smallSize;
                __mylayout1.Children.Add(__mynotifylabel4);

                var __mynotifylabel5 = new Xamarin.Forms.Label() {VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center} ;
                Grid.SetColumn(__mynotifylabel5, 0);
                Grid.SetColumnSpan(__mynotifylabel5, 4);
                Grid.SetRow(__mynotifylabel5, 1);
                __mynotifylabel5.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, "IsContrahentVisible");
                __mynotifylabel5.SetBinding(Xamarin.Forms.Label.TextProperty, "ContractorName");
                __mynotifylabel5.Margin = new Xamarin.Forms.Thickness(0d);
                __mynotifylabel5.TextColor = Color.Black;
                __mynotifylabel5.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start;
                __mynotifylabel5.FontSize = __smallSize;
                __mylayout1.Children.Add(__mynotifylabel5);

                __frame.Content = __mylayout1;
                __mystack1.Children.Add(__frame);
                __cell.View = __mystack1;
                return __cell;
            }

            private Style FindStyle(string key) {
                if (parentValues != null) {
                    foreach (var value in parentValues) {
                        if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object resource))
                            return (Style)resource;
                    }
                }
                return (Style)Application.Current.Resources[key];
            }
        }
    }
}
