/*
 * Lets the user choose a contractor, switching on each appearance between ItemsList and
 * FormattedMultiItemList according to a stored two-state setting. When the setting is on, the
 * formatted list is shown and labels in the tab content template get a triple-tap toggle;
 * otherwise the plain list is shown. The constructors build the tab view and its data template,
 * and the multi-select constructor puts both lists into the same selection mode. The nested
 * template class builds a cell whose name and symbol are split into three bound spans. Cells of
 * the tab content template read the shared tap recognizer field when they are created, so what
 * they get depends on the latest OnAppearing call.
 */
using System;
using PelbeRen.BusinessLayer.Proxies;
using PelbeRen.Data.DTODatabaseModels;
using PelbeRen.PresentationLayer.UserDetails;
using PelbeRen.UI.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Contractors
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChooseContractorPage
	{
	    /// <summary>
	    /// Shared by every label the tab content template creates. It is replaced on each
	    /// OnAppearing, so cells built afterwards attach the new instance while cells built earlier
	    /// keep the old one.
	    /// </summary>
	    private TapGestureRecognizer tapGestureRecognizerNeedVisible;

	    protected override void OnAppearing()
	    {
            // A fresh instance each time, so a handler from an earlier appearance is not added a
            // second time to the same recognizer. When the setting is off, it keeps its default
            // settings and gets no Tapped handler.
            tapGestureRecognizerNeedVisible = new TapGestureRecognizer();

            // The result is cast with as, so a missing setting or one of another type yields null
            // and takes the else branch.
            var fotmattedMultiLabel =
                SettingsProxy.GetAppSetting(Data.Database.SettingsExtra.OptionName.KhIsNeedVisibleMultilabel)
                as TwoStateSettings;
            if (fotmattedMultiLabel != null && fotmattedMultiLabel.Value)
            {
                // Only a triple tap raises Tapped; single and double taps on these labels do
                // nothing through this recognizer.
                tapGestureRecognizerNeedVisible.NumberOfTapsRequired = 3;
                tapGestureRecognizerNeedVisible.Tapped += (sender, args) =>
                {
                    // The cast holds because this recognizer is only attached to Label views, in
                    // the tab content template.
                    var r = (Label)sender;
                    // Flips the visibility of the tapped label only, not of the other labels
                    // sharing this recognizer.
                    r.IsVisible = !r.IsVisible;
                };
                
                // Each branch leaves exactly one of the two lists visible.
                ItemsList.IsVisible = false;
                FormattedMultiItemList.IsVisible = true;
            }
            else
            {
                FormattedMultiItemList.IsVisible = false;
                ItemsList.IsVisible = true;
            }

	        base.OnAppearing();
	    }
        /// <summary>
        /// Chains to the parameterless constructor first, so InitializeComponent has created
        /// ItemsList and FormattedMultiItemList before they are configured here.
        /// </summary>
        public ChooseContractorPage(MultiSelectModeTypeEnum multiSelectModeType) : this()
        {
            ItemsList.MultiSelectMode = true;
            ItemsList.MultiSelectModeType = multiSelectModeType;
            // Both lists get the same mode and type, so switching between them in OnAppearing
            // keeps the selection behaviour the same.
            FormattedMultiItemList.MultiSelectMode = true;
            FormattedMultiItemList.MultiSelectModeType = multiSelectModeType;
        }
        public ChooseContractorPage()
        {
            // Must run first, because it creates the tab view and both lists that the lines below
            // and OnAppearing use.
            this.InitializeComponent();

            TabView.TabHeaderPanel = AdditionalElementsHelper.GetChooseCustomerToolbar();
            // LoadDataTemplate runs now, but its factory lambda runs later, once per cell, which
            // is why it can read the recognizer field set in OnAppearing.
            TabView.TabContentPanel = AdditionalElementsHelper.GetDataTemplateView(LoadDataTemplate());
            // Assigned rather than subscribed with +=, so it replaces any callback set earlier.
            TabView.ViewIsChanged = TabView_ViewChanged;

        }
        /// <summary>
        /// Dispatches on the AutomationId of the view the tab control reports as selected; any ID
        /// other than the two listed passes through the switch untouched.
        /// </summary>
        void TabView_ViewChanged(View selectedView)
        {
            switch (selectedView.AutomationId)
            {
                case "CustomersButton":
                    {
                        break;
                    }
                case "CustomersCleardOut":
                    {
                        break;
                    }
            }
        }
        /// <summary>
        /// Builds the tab content template: a framed grid of four auto-height rows per item, where
        /// column 0 sizes to its content and column 1 takes the remaining width. Negative row
        /// spacing packs the rows tighter.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            // The factory lambda runs once per created cell, so every cell gets its own labels and
            // its own grid.
            var dataTemplate = new DataTemplate(() =>
            {
                // Create views with bindings for displaying each property.
                Label nameLabel = new Label();
                Label symbolLabel = new Label();
                Label nipLabel = new Label();
                Label addressLabel = new Label();
                Label extraLabel = new Label();
                Label isVisibleExtraLabel = new Label();

                // Return an assembled ViewCell.
                return new ViewCell
                {
                    View = new Frame
                    {
                        Style = (Style)Application.Current.Resources["FrameStyle"],
                        Margin = new Thickness(2),
                        Padding = new Thickness(2,0,2,1),
                        Content = new Grid
                        {
                            RowSpacing = -4,
                            RowDefinitions = 
                            {
                                new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                                new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                                new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                                new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                            },
                            ColumnDefinitions = 
                            {
                                new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)},
                                new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                            },

                            Children =
                            {
                                 new Label
                                 {
                                     // Every label in the grid attaches the same recognizer
                                     // instance, read from the field at the moment this cell is
                                     // built.
                                     GestureRecognizers = { tapGestureRecognizerNeedVisible },
                                     StyleId = nameof(nameLabel),
                                     Style = (Style)Application.Current.Resources["LocalLabelStyle"],
                                     HorizontalOptions = LayoutOptions.Center
                                }.Apply(l => { Grid.SetRow(l, 0); Grid.SetColumn(l, 0);
                                    // Row 0 spans both columns so the name is centered across the
                                    // full width of the cell.
                                    Grid.SetColumnSpan(l, 2); })
                                .Apply(l=>l.SetBinding(
                                    Label.TextProperty, 
                                    new Binding($"{nameof(ContractorDTO.Name)}"))),

                                 new Label
                                 {
                                     GestureRecognizers = { tapGestureRecognizerNeedVisible },
                                     StyleId = nameof(symbolLabel),
                                     Style = (Style)Application.Current.Resources["LocalLabelStyle"],
                                     HorizontalOptions = LayoutOptions.Center
                                }.Apply(l => { Grid.SetRow(l, 1); Grid.SetColumn(l, 0); })
                                .Apply(l=>l.SetBinding(Label.TextProperty, new Binding($"{nameof(ContractorDTO.Symbol)}")))
                                .Apply(l=>l.SetBinding(Label.IsVisibleProperty, new Binding($"{nameof(AdditionalSettingsModel.IsVisibleSymbol)}", 
                                    converter: (IValueConverter)Application.Current.Resources["convertToBool"]))),

                                 new Label
                                 {
                                     GestureRecognizers = { tapGestureRecognizerNeedVisible },
                                     StyleId = nameof(nipLabel),
                                     TextColor = (Color)Application.Current.Resources["TextColor"]
                                }.Apply(l => { Grid.SetRow(l, 2); Grid.SetColumn(l, 0); })
                                .Apply(l=>l.SetBinding(Label.TextProperty, new Binding($"{nameof(ContractorDTO.NIP)}", stringFormat: "NIP: {0}"))),

                                 new Label
                                 {
                                     GestureRecognizers = { tapGestureRecognizerNeedVisible },
                                     StyleId = nameof(addressLabel),
                                     TextColor = (Color)Application.Current.Resources["TextColor"]
                                }.Apply(l => { Grid.SetRow(l, 3); Grid.SetColumn(l, 0);
                                     // The address sits in the last row across both columns, below
                                     // the extra label, which takes rows 1 and 2 of column 1
                                     // beside the symbol and NIP.
                                     Grid.SetColumnSpan(l, 2); })
                                .Apply(l=>l.SetBinding(Label.TextProperty, 
                                    new Binding($"{nameof(ContractorDTO.Address)}", stringFormat: "Adres: {0}"))),

                                 new Label
                                 {
                                     GestureRecognizers = { tapGestureRecognizerNeedVisible },
                                     StyleId = nameof(extraLabel),
                                     VerticalTextAlignment = TextAlignment.Start,
                                     HorizontalTextAlignment = TextAlignment.End,
                                     FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Large"), 
                                     TextColor = Color.Orange
                                }.Apply(l => { Grid.SetRow(l, 1); Grid.SetRowSpan(l, 2); Grid.SetColumn(l, 1); })
                                .Apply(l=>l.SetBinding(Label.IsVisibleProperty, new Binding($"IsVisibleExtra"))).
                            Apply(l=>l.SetBinding(Label.TextProperty, new Binding($"{nameof(ContractorDTO.Extra)}"))),

                                new Label
                                {
                                    GestureRecognizers = { tapGestureRecognizerNeedVisible },
                                    StyleId = nameof(symbolLabel),
                                    Style = (Style)Application.Current.Resources["LocalLabelStyle"],
                                    HorizontalOptions = LayoutOptions.Center
                            }.Apply(l => { Grid.SetRow(l, 1); Grid.SetColumn(l, 0); })
                            .Apply(l=>l.SetBinding(Label.IsVisibleProperty, new Binding($"{nameof(AdditionalSettingsModel.IsVisibleSymbol)}", 
                                    converter: (IValueConverter)Application.Current.Resources["convertToBool"]))
                        ),
                            }
                        }
                    }
                };
            });
            // Style, color and converter resources are looked up from Application.Current each
            // time a cell is built, so those keys must be present in the application resources by
            // then.
            return dataTemplate;
        }

        /// <summary>
        /// Builds a single cell rather than a DataTemplate, and each call returns new views.
        /// Bindings use string paths, so they read Name1 to Name3, Symbol1 to Symbol3, NIP, Extra,
        /// IsVisibleExtra and Address from the cell's binding context.
        /// </summary>
        private sealed class FormattedMultiItemTemplate
        {
            /// <summary>
            /// Uses the same grid as the tab content template. The middle span of name and symbol
            /// has an orange background, so with Name1 "Ko", Name2 "wal" and Name3 "ski" the label
            /// reads "Kowalski" with "wal" highlighted.
            /// </summary>
            internal ViewCell LoadDataTemplate()
            {
                // Label.Text is left unbound. In Xamarin.Forms, setting Text clears
                // FormattedText, so the name is shown only through the three spans.
                var nameLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["LocalLabelStyle"],
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            new Span().Apply(s => s.SetBinding(Span.TextProperty, new Binding("Name1"))),
                            new Span { BackgroundColor = Color.Orange }
                                .Apply(s => s.SetBinding(Span.TextProperty, new Binding("Name2"))),
                            new Span().Apply(s => s.SetBinding(Span.TextProperty, new Binding("Name3"))),
                        }
                    }
                }.Apply(l => { Grid.SetRow(l, 0); Grid.SetColumn(l, 0); Grid.SetColumnSpan(l, 2); });

                // Bound the same way as the name label, through the three spans only.
                var symbolLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["LocalLabelStyle"],
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            new Span().Apply(s => s.SetBinding(Span.TextProperty, new Binding("Symbol1"))),
                            new Span { BackgroundColor = Color.Orange }
                                .Apply(s => s.SetBinding(Span.TextProperty, new Binding("Symbol2"))),
                            new Span().Apply(s => s.SetBinding(Span.TextProperty, new Binding("Symbol3"))),
                        }
                    }
                }.Apply(l => { Grid.SetRow(l, 1); Grid.SetColumn(l, 0); });

                // Visibility is bound to the label's own Text through convertToBool, with the
                // label itself as source, so the row's visibility follows what the NIP binding
                // produced rather than a separate item property.
                var nipLabel = new Label
                {
                    StyleId = "NIPLabel",
                    TextColor = (Color)Application.Current.Resources["TextColor"]
                }.Apply(l => { Grid.SetRow(l, 2); Grid.SetColumn(l, 0); })
                .Apply(l => l.SetBinding(Label.TextProperty, new Binding("NIP", stringFormat: "NIP: {0}")))
                .Apply(l => l.SetBinding(VisualElement.IsVisibleProperty, new Binding("Text",
                    converter: (IValueConverter)Application.Current.Resources["convertToBool"], source: l)));

                // Same place as in the tab content template, rows 1 and 2 of column 1, but bold.
                // Its visibility takes the item's IsVisibleExtra value directly, with no
                // converter.
                var extraLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Start,
                    HorizontalTextAlignment = TextAlignment.End,
                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("Large"),
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.Orange
                }.Apply(l => { Grid.SetRow(l, 1); Grid.SetRowSpan(l, 2); Grid.SetColumn(l, 1); })
                .Apply(l => l.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleExtra")))
                .Apply(l => l.SetBinding(Label.TextProperty, new Binding("Extra")));

                // Uses the same self-bound visibility as the NIP label, driven by the formatted
                // address text.
                var addressLabel = new Label
                {
                    StyleId = "AddressLabel",
                    TextColor = (Color)Application.Current.Resources["TextColor"]
                }.Apply(l => { Grid.SetRow(l, 3); Grid.SetColumn(l, 0); Grid.SetColumnSpan(l, 2); })
                .Apply(l => l.SetBinding(Label.TextProperty, new Binding("Address", stringFormat: "Adres: {0}")))
                .Apply(l => l.SetBinding(VisualElement.IsVisibleProperty, new Binding("Text",
                    converter: (IValueConverter)Application.Current.Resources["convertToBool"], source: l)));

                // Children are listed in a different order than their rows; the attached
                // Grid.SetRow and SetColumn values set each position, so reordering this list does
                // not move anything.
                return new ViewCell
                {
                    View = new Frame
                    {
                        Style = (Style)Application.Current.Resources["FrameStyle"],
                        Margin = new Thickness(2),
                        Padding = new Thickness(2, 0, 2, 1),
                        Content = new Grid
                        {
                            RowSpacing = -4,
                            RowDefinitions =
                            {
                                new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                                new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                                new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                                new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)},
                            },
                            ColumnDefinitions =
                            {
                                new ColumnDefinition {Width = new GridLength(1, GridUnitType.Auto)},
                                new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)},
                            },
                            Children =
                            {
                                nameLabel,
                                symbolLabel,
                                nipLabel,
                                extraLabel,
                                addressLabel,
                            }
                        }
                    }
                };
            }
        }

	}
}
