/*
 * Builds the contractor-picker page in code: name, symbol and NIP search panels shown by
 * view-model flags, a busy indicator, a contractor list, and skip and search buttons. Each panel
 * stacks two entries in one grid cell, both bound to the same search text. CanDisplayKeyboard
 * shows one entry and, through the "inverter" converter, hides the other, so that converter must
 * be in Resources before those bindings are built.
 */
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Contractors
{
    public partial class ChooseContractorPage : ContentPage
    {
        Entry EntrySearchByName, EntrySearchBySymbol, EntrySearchByNip;
        /// <summary>
        /// Shown only while CanDisplayKeyboard is false; each shares its text binding with the
        /// matching Entry field above.
        /// </summary>
        PelbeRen.UI.Controls.SoftkeyboardDisabledEntry EntrySearchByNameNK, EntrySearchBySymbolNK, EntrySearchByNipNK;

        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            var barTextColor = new Setter
            {
                Property = Label.TextColorProperty,
                Value = (Color)Application.Current.Resources["TextColor"]
            };
            var barTextSize = new Setter
            {
                Property = Label.FontSizeProperty,
                Value = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };

            Resources.Add("LocalLabelStyle", new Style(typeof(Label))
            {
                Setters = { barTextColor, barTextSize }
            });
            Resources.Add("convertToBool", new Converters.StringToBoolConverter());
            Resources.Add("inverter", new Converters.NegateBooleanConverter());

            NavigationPage.SetHasBackButton(this, false);
            Title = "Wybór kontrahenta";

            BackgroundColor = (Color)Application.Current.Resources["BackgroundColor"];

            AddSearchTools();

            StackLayout stackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0.0),
                Spacing = -1
            };

            Frame containerBox = new Frame
            {
                Style = (Style)Application.Current.Resources["SmallFrameStyle"]
            };

            #region Down Panel

            Grid innerContainerBox = new Grid()
            {
                RowSpacing = 0.0
            };

            innerContainerBox.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            innerContainerBox.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            innerContainerBox.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


            #region Document Title

            Label documentTitle = new Label()
            {
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };
            documentTitle.SetValue(Grid.RowProperty, 0);
            documentTitle.SetBinding(Label.TextProperty, new Binding("DocumentTitle"));
            documentTitle.HorizontalOptions = LayoutOptions.End;
            innerContainerBox.Children.Add(documentTitle);
            #endregion
            #region Document Contractor

            Label contractor = new Label()
            {
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            };
            contractor.SetBinding(Label.TextProperty, new Binding("DocumentContractor"));
            contractor.SetValue(Grid.RowProperty, 1);
            contractor.HorizontalOptions = LayoutOptions.Start;
            innerContainerBox.Children.Add(contractor);
            #endregion

            containerBox.Content = innerContainerBox;

            #endregion

            stackLayout.Children.Add(containerBox);

            #region Search By Name

            Frame contractorTypeBox = new Frame
            {
                Style = (Style)Application.Current.Resources["FrameStyle"]
            };
            contractorTypeBox.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSearchByName"));

            contractorTypeBox.BackgroundColor = (Color)Application.Current.Resources["SearchBoxColor"];
            contractorTypeBox.Margin = new Thickness(0.0);
            contractorTypeBox.Padding = new Thickness(2, 0.0, 0.0, 0.0);

            Grid typeGridLayout = new Grid()
            {
                RowSpacing = -6
            };

            typeGridLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            typeGridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            typeGridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            typeGridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            typeGridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Absolute) });

            Label type = new Label()
            {
                Text = "Nazwa:",
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)Application.Current.Resources["TextColor"]
            };

            type.SetValue(Grid.RowProperty, 0);
            type.SetValue(Grid.ColumnProperty, 0);

            typeGridLayout.Children.Add(type);

            Entry searchName = new Entry
            {
                Placeholder = "Wpisz nazwę kontrahenta",
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Entry)),
                TextColor = (Color)Application.Current.Resources["TextColor"],
                PlaceholderColor = (Color)Application.Current.Resources["PlaceholderColor"]
            };
            searchName.SetValue(Grid.RowProperty, 0);
            searchName.SetValue(Grid.ColumnProperty, 1);
            searchName.SetBinding(Entry.TextProperty, new Binding("SearchByName"));
            searchName.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanDisplayKeyboard"));
            searchName.Completed += OnSearchClick;
            searchName.StyleId = "EntrySearchByName";
            EntrySearchByName = searchName;
            typeGridLayout.Children.Add(searchName);

            PelbeRen.UI.Controls.SoftkeyboardDisabledEntry searchNameNK = new PelbeRen.UI.Controls.SoftkeyboardDisabledEntry
            {
                Placeholder = "Wpisz nazwę kontrahenta",
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Entry)),
                TextColor = (Color)Application.Current.Resources["TextColor"],
                PlaceholderColor = (Color)Application.Current.Resources["PlaceholderColor"]
            };
            searchNameNK.SetValue(Grid.RowProperty, 0);
            searchNameNK.SetValue(Grid.ColumnProperty, 1);
            searchNameNK.SetBinding(Entry.TextProperty, new Binding("SearchByName"));
            searchNameNK.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanDisplayKeyboard") { Converter = (Converters.NegateBooleanConverter)Resources["inverter"] });
            searchNameNK.Completed += OnSearchClick;
            searchNameNK.StyleId = "EntrySearchByNameNK";
            EntrySearchByNameNK = searchNameNK;
            typeGridLayout.Children.Add(searchNameNK);

            Frame contractorUpDownTypeName = new Frame
            {
                BackgroundColor = (Color)Application.Current.Resources["SearchBoxColor"],
                Margin = new Thickness(0.0),
                Padding = new Thickness(0.0)
            };
            contractorUpDownTypeName.SetValue(Grid.RowProperty, 0);
            contractorUpDownTypeName.SetValue(Grid.ColumnProperty, 2);
            contractorUpDownTypeName.SetValue(Frame.OutlineColorProperty, Color.Transparent);
            contractorUpDownTypeName.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsContractorTypes"));

            TapGestureRecognizer changeTypeTapName = new TapGestureRecognizer();
            changeTypeTapName.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ContractorChangeTypeCommand"));
            contractorUpDownTypeName.GestureRecognizers.Add(changeTypeTapName);

            Grid innerContractorUpDownTypeName = new Grid()
            {
                Padding = new Thickness(0.0, 0.0, 0.0, 0.0),
                Margin = new Thickness(0.0),
                RowSpacing = -6
            };
            innerContractorUpDownTypeName.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            innerContractorUpDownTypeName.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            Image switchIcon = new Image
            {
                Source = "button_switch.png"
            };
            switchIcon.SetValue(Grid.RowProperty, 0);
            innerContractorUpDownTypeName.Children.Add(switchIcon);

            Label contractorTypeBoxType = new Label()
            {
                TextColor = Color.Black
            };

            contractorTypeBoxType.SetValue(Grid.RowProperty, 1);
            contractorTypeBoxType.SetBinding(Label.TextProperty, new Binding("ContractorTypeTitle"));
            contractorTypeBoxType.FontAttributes = FontAttributes.Bold;
            contractorTypeBoxType.HorizontalTextAlignment = TextAlignment.Center;
            contractorTypeBoxType.VerticalTextAlignment = TextAlignment.End;
            contractorTypeBoxType.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));

            innerContractorUpDownTypeName.Children.Add(contractorTypeBoxType);
            contractorUpDownTypeName.Content = innerContractorUpDownTypeName;

            typeGridLayout.Children.Add(contractorUpDownTypeName);

            contractorTypeBox.Content = typeGridLayout;

            stackLayout.Children.Add(contractorTypeBox);

            #endregion

            #region Search By symbol

            Frame contractorTypeBoxSymbol = new Frame
            {
                Style = (Style)Application.Current.Resources["FrameStyle"]
            };
            contractorTypeBoxSymbol.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSearchBySymbol"));

            contractorTypeBoxSymbol.BackgroundColor = (Color)Application.Current.Resources["SearchBoxColor"];
            contractorTypeBoxSymbol.Margin = new Thickness(0.0);
            contractorTypeBoxSymbol.Padding = new Thickness(2, 0.0, 0.0, 0.0);

            Grid typeGridLayoutSymbol = new Grid()
            {
                RowSpacing = -6
            };

            typeGridLayoutSymbol.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            typeGridLayoutSymbol.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            typeGridLayoutSymbol.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            typeGridLayoutSymbol.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            typeGridLayoutSymbol.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Absolute) });

            Label typeSymbol = new Label()
            {
                Text = "Symbol:",
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)Application.Current.Resources["TextColor"]
            };

            typeSymbol.SetValue(Grid.RowProperty, 0);
            typeSymbol.SetValue(Grid.ColumnProperty, 0);

            typeGridLayoutSymbol.Children.Add(typeSymbol);

            Entry searchSymbol = new Entry
            {
                Placeholder = "Wpisz symbol kontrahenta",
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Entry)),
                TextColor = (Color)Application.Current.Resources["TextColor"],
                PlaceholderColor = (Color)Application.Current.Resources["PlaceholderColor"]
            };
            searchSymbol.SetValue(Grid.RowProperty, 0);
            searchSymbol.SetValue(Grid.ColumnProperty, 1);
            searchSymbol.SetBinding(Entry.TextProperty, new Binding("SearchBySymbol"));
            searchSymbol.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanDisplayKeyboard"));
            searchSymbol.Completed += OnSearchClick;
            searchSymbol.StyleId = "EntrySearchBySymbol";
            EntrySearchBySymbol = searchSymbol;
            typeGridLayoutSymbol.Children.Add(searchSymbol);

            PelbeRen.UI.Controls.SoftkeyboardDisabledEntry searchSymbolNK = new PelbeRen.UI.Controls.SoftkeyboardDisabledEntry
            {
                Placeholder = "Wpisz symbol kontrahenta",
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Entry)),
                TextColor = (Color)Application.Current.Resources["TextColor"],
                PlaceholderColor = (Color)Application.Current.Resources["PlaceholderColor"]
            };
            searchSymbolNK.SetValue(Grid.RowProperty, 0);
            searchSymbolNK.SetValue(Grid.ColumnProperty, 1);
            searchSymbolNK.SetBinding(Entry.TextProperty, new Binding("SearchBySymbol"));
            searchSymbolNK.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanDisplayKeyboard") { Converter = (Converters.NegateBooleanConverter)Resources["inverter"] });
            searchSymbolNK.Completed += OnSearchClick;
            searchSymbolNK.StyleId = "EntrySearchBySymbolNK";
            EntrySearchBySymbolNK = searchSymbolNK;
            typeGridLayoutSymbol.Children.Add(searchSymbolNK);

            Frame contractorUpDownTypeSymbol = new Frame
            {
                BackgroundColor = (Color)Application.Current.Resources["SearchBoxColor"],
                Margin = new Thickness(0.0),
                Padding = new Thickness(0.0)
            };
            contractorUpDownTypeSymbol.SetValue(Grid.RowProperty, 0);
            contractorUpDownTypeSymbol.SetValue(Grid.ColumnProperty, 2);
            contractorUpDownTypeSymbol.SetValue(Frame.OutlineColorProperty, Color.Transparent);
            contractorUpDownTypeSymbol.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsContractorTypes"));

            TapGestureRecognizer changeTypeTapSymbol = new TapGestureRecognizer();
            changeTypeTapSymbol.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ContractorChangeTypeCommand"));
            contractorUpDownTypeSymbol.GestureRecognizers.Add(changeTypeTapSymbol);

            Grid innerContractorUpDownTypeSymbol = new Grid()
            {
                Padding = new Thickness(0.0, 0.0, 0.0, 0.0),
                Margin = new Thickness(0.0),
                RowSpacing = -6
            };
            innerContractorUpDownTypeSymbol.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            innerContractorUpDownTypeSymbol.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            Image switchIconSymbol = new Image
            {
                Source = "button_switch.png"
            };
            switchIconSymbol.SetValue(Grid.RowProperty, 0);
            innerContractorUpDownTypeSymbol.Children.Add(switchIconSymbol);

            Label contractorTypeBoxTypeSymbol = new Label()
            {
                TextColor = Color.Black
            };

            contractorTypeBoxTypeSymbol.SetValue(Grid.RowProperty, 1);
            contractorTypeBoxTypeSymbol.SetBinding(Label.TextProperty, new Binding("ContractorTypeTitle"));
            contractorTypeBoxTypeSymbol.FontAttributes = FontAttributes.Bold;
            contractorTypeBoxTypeSymbol.HorizontalTextAlignment = TextAlignment.Center;
            contractorTypeBoxTypeSymbol.VerticalTextAlignment = TextAlignment.End;
            contractorTypeBoxTypeSymbol.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));

            innerContractorUpDownTypeSymbol.Children.Add(contractorTypeBoxTypeSymbol);
            contractorUpDownTypeSymbol.Content = innerContractorUpDownTypeSymbol;

            typeGridLayoutSymbol.Children.Add(contractorUpDownTypeSymbol);

            contractorTypeBoxSymbol.Content = typeGridLayoutSymbol;

            stackLayout.Children.Add(contractorTypeBoxSymbol);

            #endregion

            #region Search By NIP

            Frame contractorTypeBoxNip = new Frame
            {
                Style = (Style)Application.Current.Resources["FrameStyle"]
            };
            contractorTypeBoxNip.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSearchByNip"));

            contractorTypeBoxNip.BackgroundColor = (Color)Application.Current.Resources["SearchBoxColor"];
            contractorTypeBoxNip.Margin = new Thickness(0.0);
            contractorTypeBoxNip.Padding = new Thickness(2, 0.0, 0.0, 0.0);

            Grid innerContainerBoxNip = new Grid()
            {
                RowSpacing = -6,
            };

            innerContainerBoxNip.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            innerContainerBoxNip.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            innerContainerBoxNip.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            innerContainerBoxNip.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            innerContainerBoxNip.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Absolute) });

            Label typeNip = new Label()
            {
                Text = "NIP:",
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = (Color)Application.Current.Resources["TextColor"]
            };

            typeNip.SetValue(Grid.RowProperty, 0);
            typeNip.SetValue(Grid.ColumnProperty, 0);

            innerContainerBoxNip.Children.Add(typeNip);

            Entry searchNip = new Entry
            {
                Placeholder = "Wpisz NIP kontrahenta",
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Entry)),
                Keyboard = Keyboard.Numeric,
                TextColor = (Color)Application.Current.Resources["TextColor"],
                PlaceholderColor = (Color)Application.Current.Resources["PlaceholderColor"]
            };
            searchNip.SetValue(Grid.RowProperty, 0);
            searchNip.SetValue(Grid.ColumnProperty, 1);
            searchNip.SetBinding(Entry.TextProperty, new Binding("SearchByNip"));
            searchNip.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanDisplayKeyboard"));
            searchNip.Completed += OnSearchClick;
            searchNip.StyleId = "EntrySearchByNip";
            EntrySearchByNip = searchNip;
            innerContainerBoxNip.Children.Add(searchNip);

            PelbeRen.UI.Controls.SoftkeyboardDisabledEntry searchNipNK = new PelbeRen.UI.Controls.SoftkeyboardDisabledEntry
            {
                Placeholder = "Wpisz NIP kontrahenta",
                VerticalOptions = LayoutOptions.Fill,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Entry)),
                TextColor = (Color)Application.Current.Resources["TextColor"],
                PlaceholderColor = (Color)Application.Current.Resources["PlaceholderColor"]
            };
            searchNipNK.SetValue(Grid.RowProperty, 0);
            searchNipNK.SetValue(Grid.ColumnProperty, 1);
            searchNipNK.SetBinding(Entry.TextProperty, new Binding("SearchByNip"));
            searchNipNK.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanDisplayKeyboard") { Converter = (Converters.NegateBooleanConverter)Resources["inverter"] });
            searchNipNK.Completed += OnSearchClick;
            searchNipNK.StyleId = "EntrySearchByNipNK";
            EntrySearchByNipNK = searchNipNK;
            innerContainerBoxNip.Children.Add(searchNipNK);

            Frame contractorUpDownTypeNip = new Frame
            {
                BackgroundColor = (Color)Application.Current.Resources["SearchBoxColor"],
                Margin = new Thickness(0.0),
                Padding = new Thickness(0.0)
            };
            contractorUpDownTypeNip.SetValue(Grid.RowProperty, 0);
            contractorUpDownTypeNip.SetValue(Grid.ColumnProperty, 2);
            contractorUpDownTypeNip.SetValue(Frame.OutlineColorProperty, Color.Transparent);
            contractorUpDownTypeNip.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsContractorTypes"));

            TapGestureRecognizer changeTypeTapNip = new TapGestureRecognizer();
            changeTypeTapNip.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ContractorChangeTypeCommand"));
            contractorUpDownTypeNip.GestureRecognizers.Add(changeTypeTapNip);

            Grid innerContractorUpDownTypeNip = new Grid()
            {
                Padding = new Thickness(0.0, 0.0, 0.0, 0.0),
                Margin = new Thickness(0.0),
                RowSpacing = -6
            };
            innerContractorUpDownTypeNip.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            innerContractorUpDownTypeNip.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            Image switchIconNip = new Image
            {
                Source = "button_switch.png"
            };
            switchIconNip.SetValue(Grid.RowProperty, 0);
            innerContractorUpDownTypeNip.Children.Add(switchIconNip);

            Label contractorTypeBoxTypeNip = new Label()
            {
                TextColor = Color.Black
            };

            contractorTypeBoxTypeNip.SetValue(Grid.RowProperty, 1);
            contractorTypeBoxTypeNip.SetBinding(Label.TextProperty, new Binding("ContractorTypeTitle"));
            contractorTypeBoxTypeNip.FontAttributes = FontAttributes.Bold;
            contractorTypeBoxTypeNip.HorizontalTextAlignment = TextAlignment.Center;
            contractorTypeBoxTypeNip.VerticalTextAlignment = TextAlignment.End;
            contractorTypeBoxTypeNip.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));

            innerContractorUpDownTypeNip.Children.Add(contractorTypeBoxTypeNip);
            contractorUpDownTypeNip.Content = innerContractorUpDownTypeNip;

            innerContainerBoxNip.Children.Add(contractorUpDownTypeNip);

            contractorTypeBoxNip.Content = innerContainerBoxNip;

            stackLayout.Children.Add(contractorTypeBoxNip);

            #endregion

            ActivityIndicator indicator = new ActivityIndicator() { Color = (Color)Application.Current.Resources["MenuColor"] };
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
            indicator.VerticalOptions = LayoutOptions.Center;
            indicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            stackLayout.Children.Add(indicator);

            ListView contractorListBox = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate);
            contractorListBox.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("Contractors"));
            contractorListBox.SetBinding(ListView.SelectedItemProperty, new Binding("SelectedContractor"));
            contractorListBox.ItemSelected += OnContractorSelected;
            contractorListBox.VerticalOptions = LayoutOptions.FillAndExpand;
            contractorListBox.HasUnevenRows = true;
            contractorListBox.SeparatorVisibility = SeparatorVisibility.None;
            contractorListBox.ItemTemplate = new DataTemplate(() =>
            {
                var nameLabel = new Label { FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) };
                nameLabel.SetBinding(Label.TextProperty, new MultiBinding { Bindings = { new Binding("Name1"), new Binding("Name2"), new Binding("Name3") }, StringFormat = "{0}{1}{2}" });
                var simple1Label = new Label { FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) };
                simple1Label.SetBinding(Label.TextProperty, new MultiBinding { Bindings = { new Binding("Symbol1"), new Binding("Symbol2"), new Binding("Symbol3") }, StringFormat = "{0}{1}{2}" });
                var simple2Label = new Label { FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) };
                simple2Label.SetBinding(Label.TextProperty, new Binding(path: "NIP"));

                var innerGrid = new Grid
                {
                    RowSpacing = -2,
                    Padding = new Thickness(1, 1, 1, 1),
                    Margin = new Thickness(1, 1, 1, 1),
                };

                innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                innerGrid.Children.Add(nameLabel, 0, 0);
                innerGrid.Children.Add(simple1Label, 0, 1);
                innerGrid.Children.Add(simple2Label, 1, 1);


                return new ViewCell { View = innerGrid };
            });

            stackLayout.Children.Add(contractorListBox);

            Grid buttonsBox = new Grid()
            {
                RowSpacing = -6
            };

            buttonsBox.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            buttonsBox.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            buttonsBox.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            Button skipButton = new Button
            {
                Style = (Style)Application.Current.Resources["ButtonStyle"],
                Text = "Pomiń"
            };

            skipButton.SetValue(Grid.RowProperty, 0);
            skipButton.SetValue(Grid.ColumnProperty, 0);
            skipButton.Clicked += Button_Clicked;
            buttonsBox.Children.Add(skipButton);

            Button searchButton = new Button
            {
                Style = (Style)Application.Current.Resources["ButtonStyle"],
                Text = "Szukaj"
            };

            searchButton.SetValue(Grid.RowProperty, 0);
            searchButton.SetValue(Grid.ColumnProperty, 1);
            searchButton.Clicked += OnSearchClick;
            buttonsBox.Children.Add(searchButton);

            stackLayout.Children.Add(buttonsBox);

            Content = stackLayout;
        }

        private void AddSearchTools()
        {
            ToolbarItem searchByNipItem = new ToolbarItem
            {
                Text = "Szukaj po nipie",
                Icon = "button_searchKod_30px.png",
                Order = ToolbarItemOrder.Primary
            };
            searchByNipItem.SetBinding(MenuItem.CommandProperty, new Binding("SearchByNipCommand"));
            ToolbarItems.Add(searchByNipItem);

            ToolbarItem searchBySymbolItem = new ToolbarItem
            {
                Text = "Szukaj po symbolu",
                Icon = "button_searchSymbol_30px.png",
                Order = ToolbarItemOrder.Primary
            };
            searchBySymbolItem.SetBinding(MenuItem.CommandProperty, new Binding("SearchBySymbolCommand"));
            ToolbarItems.Add(searchBySymbolItem);

            // Unlike the other two toolbar items, this one has empty text, so only its icon
            // identifies it.
            ToolbarItem searchByNameItem = new ToolbarItem
            {
                Text = "",
                Icon = "button_searchNazwa_30px.png",
                Order = ToolbarItemOrder.Primary
            };
            searchByNameItem.SetBinding(MenuItem.CommandProperty, new Binding("SearchByNameCommand"));
            ToolbarItems.Add(searchByNameItem);
        }
    }
}
