/*
 * Shows documents found by a search and lets the user add a selected one to the local document
 * store, building each list row in code. A search hands the selected radio option index to the
 * view model, and the view model's busy flags keep searches from overlapping. Selecting a row runs
 * a chain of checks in order: user confirmation, a restriction for the document type, an existing
 * document with the same number, then a fetch through the view model. A fetched document with an
 * error needs one more permission check and confirmation. It is then reset to a complete summary
 * and saved through the DocumentRepository from DependencyService.
 */
using Acr.UserDialogs;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using PelbeRen.Configuration;
using PelbeRen.Data.Enums;
using PelbeRen.BussinessLayer.Documents;

namespace PelbeRen.PresentationLayer.Documents.GetDocuments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class GetDocumentsPage : ContentPage
    {
        /// <summary>
        /// Guards only OnDocumentSelected against re-entry while its dialogs and awaits are
        /// pending; searches use _viewModel.IsBusy instead.
        /// </summary>
        private bool _isBusy;
        private AddDocumentService _addDocumentService;
        /// <summary>
        /// The same instance is the page's BindingContext, so XAML bindings and the handlers here
        /// share its state.
        /// </summary>
        private GetDocumentsViewModel _viewModel;

        public GetDocumentsPage()
        {
            InitializeComponent();
            
            _addDocumentService = new AddDocumentService();

            BindingContext = _viewModel = new GetDocumentsViewModel();
            // The DataTemplate calls CreateDocumentCell for every row it creates, and each row
            // then binds to its own Document item.
            DocumentsList.ItemTemplate = new DataTemplate(CreateDocumentCell);
        }

        protected override void OnAppearing()
        {
            // Recomputed on every appearance as the inverse of the blocked-work setting, before
            // the one-time setup below.
            _viewModel.IsVisiblee = !TempSettings.IsBlockedWork;
            TempSettings.GetLoginPopup();

            // The setup runs only while IsLoading is true and clears it at once, so it happens
            // once until IsLoading is set again.
            if (_viewModel.IsLoading)
            {
                TempSettings.DocumentTabPage = 3;
                _viewModel.IsLoading = false;
                _viewModel.NoResults = false;
                base.OnAppearing();

                _viewModel.IsBusyValueChanger();

                // Both values are unboxed directly, so a stored value that is not a bool throws
                // instead of falling back to a default.
                _viewModel.TransmissionThroughHttp = (bool)ParametersContainer.Instance.TransmissionThroughHttp.Value;
                _viewModel.CanDisplayKeyboard = (bool)ParametersContainer.Instance.CanDisplayKeyboard.Value;
            }
        }

        /// <summary>
        /// Resolves to true when the user taps the affirmative button and to false on the negative
        /// one.
        /// </summary>
        private async Task<bool> Message(string message, string title)
        {
            return await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig()
            {
                Title = title,
                Message = message,
                OkText = "Tak",
                CancelText = "Nie"
            });
        }

        /// <summary>
        /// Every early exit resets _isBusy, because a flag left set would make every later
        /// selection return at once.
        /// </summary>
        public async void OnDocumentSelected(object sender, EventArgs e)
        {
            if (_isBusy)
            {
                return;
            }
            _isBusy = true;

            if (await Message("Czy chcesz dodać dokument do kompletacji", "Dodaj do kompletacji") == false)
            {
                _isBusy = false;
                return;
            }

            Document document;
            // Requires sender to be the ListView and its selected item to be a Document; the
            // fields read below come from this row.
            var documentToAdd = (Document)((ListView)sender).SelectedItem;

            // Nie ma uprawnień na pobieranie dokumentu
            var typeAccess = string.Format("Bez{0}", documentToAdd.DocumentTypes.ToString());
            // The restriction key is "Bez" plus the enum name of the document type, and a match in
            // either the user list or the device list denies the add.
            if (TempSettings.UserRestriction.Contains(typeAccess) || TempSettings.DeviceRestriction.Contains(typeAccess))
            {
                await UserDialogs.Instance.AlertAsync(new AlertConfig()
                {
                    Title = "Odmowa",
                    Message = "Brak uprawnień.",
                    OkText = "OK"
                });
                _isBusy = false;
                return;
            }
            // Tells GetDocument whether this row is an incomplete summary rather than a full
            // document.
            var isInCompleteDocument = documentToAdd.ContentType == 
                                        ContentDocumentType.InCompleteSummaryDocument;

            // Duplicates are detected by document number alone, before any fetch, so an existing
            // number never triggers a download.
            if (await _addDocumentService.IsDocumentWithThisNumberExists(documentToAdd.Number))
            {
                await UserDialogs.Instance.AlertAsync(new AlertConfig()
                {
                    Title = "Uwaga",
                    Message = "Ten dokument jest już w kompletacji.",
                    OkText = "OK"
                });
                
                _isBusy = false;
                return;
            }

            // When GetDocument returns null, nothing is saved and the handler only releases
            // _isBusy.
            document = await _viewModel.GetDocument(documentToAdd.Number,
                documentToAdd.Id,
                documentToAdd.WarehouseId,
                isInCompleteDocument,
                documentToAdd.DocInfo);

            if (document != null)
            {
                // An error-flagged document is refused outright under the
                // KompletacjaPobierzPobrany restriction; otherwise the user sees the error text
                // followed by the question and decides.
                if (document.isError)
                {
                    if (TempSettings.UserRestriction.Contains("KompletacjaPobierzPobrany") || TempSettings.DeviceRestriction.Contains("KompletacjaPobierzPobrany"))
                    {
                        UserDialogs.Instance.Alert(new AlertConfig()
                        {
                            Title = "Odmowa",
                            Message = "Brak uprawnień.",
                        });
                        _isBusy = false;
                        return;
                    }
                    if (await Message(document.Error + "Czy mimo to chcesz pobrać ?", "Dodaj do kompletacji") == false)
                    {
                        _isBusy = false;
                        return;
                    }
                }
                    
                // The error state is cleared and the type is forced to CompleteSummaryDocument
                // before saving, whatever the row's ContentType was.
                document.isError = false;
                document.Error = "";
                document.ContentType = ContentDocumentType.CompleteSummaryDocument;

                await DependencyService.Get<DocumentRepository>().AddItemAsync(document);
            }     


            _isBusy = false;

        }

        private async void OnSearchButton(object sender, EventArgs e)
        {
            // A search already running makes further button presses do nothing.
            if (_viewModel.IsBusy)
            {
                return;
            }

            // Runs before the restriction check, so that check reads whatever lists the login
            // popup leaves behind.
            TempSettings.GetLoginPopup();

            // Nie ma uprawnień na pobieranie dokumentu
            if (TempSettings.UserRestriction.Contains("DokumentyPobierz"))
            {
                UserDialogs.Instance.Alert(new AlertConfig()
                {
                    Title = "Odmowa",
                    Message = "Brak uprawnień.",
                });
                return;
            }


            // IsBusy blocks new searches, and IsRunning drives the activity indicator binding for
            // the duration of the await.
            _viewModel.IsBusy = true;
            _viewModel.IsRunning = true;
            // The raw SelectedIndex of the radio group is passed on; SearchDocuments decides which
            // field that index searches.
            var numberSelectedInTheRadioButtonGroup = SearchedValueRadioButton.SelectedIndex;
            // Set false here for the same reason the unfocus handler does, since pressing search
            // ends the search bar entry.
            _viewModel.IsDisplayed = false;
            
            await _viewModel.SearchDocuments(numberSelectedInTheRadioButtonGroup);
            
            _viewModel.IsRunning = false;
            _viewModel.IsBusy = false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The results are dropped on leaving, so a returning user sees an empty list until the
            // next search.
            _viewModel.Documents.Clear();
        }

        void SearchBar_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            // IsDisplayed follows the search bar focus: true while focused, false on unfocus.
            _viewModel.IsDisplayed = true;
        }
        
        void SearchBar_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            _viewModel.IsDisplayed = false;
        }

        private void SearchedValueRadioButton_CheckedChanged(object sender, int e)
        {
            var radioButtonGroup = sender as UI.Controls.CutsomRadioButton.CustomRadioButton;
            // Ignores events from other senders and an Id of -1, which the group reports with no
            // option chosen.
            if (radioButtonGroup == null || radioButtonGroup.Id == -1)
            {
                return;
            }
            _viewModel.OnCheckedChanged(radioButtonGroup.Id);
        }

        /// <summary>
        /// Looks in the page resources first and falls back to the application resources, whose
        /// indexer throws when the key exists in neither.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Xamarin.Forms.Application.Current.Resources[key];
        }

        /// <summary>
        /// Lays out row 0 as type, number and date; row 1 as warehouse name and a positions badge;
        /// and row 2 as the contractor across all three columns. The frame color reflects
        /// ContentType.
        /// </summary>
        private ViewCell CreateDocumentCell()
        {
            var textColor = (Color)FindResource("TextColor");
            var mediumSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            var smallSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));

            // The negative RowSpacing pulls the three text rows tighter than default spacing
            // would.
            var grid = new Grid
            {
                RowSpacing = -5,
                Margin = new Thickness(0),
                Padding = new Thickness(0, 0, 0, 0)
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // The first two columns size to their text, and the date column takes the remaining
            // width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var typeLabel = new Label
            {
                TextColor = textColor,
                FontSize = mediumSize,
                Margin = new Thickness(0),
                VerticalTextAlignment = TextAlignment.Start
            };
            typeLabel.SetBinding(Label.TextProperty, new Binding("DocumentTypes"));
            Grid.SetRow(typeLabel, 0);
            Grid.SetColumn(typeLabel, 0);
            grid.Children.Add(typeLabel);

            var numberLabel = new Label
            {
                TextColor = textColor,
                FontSize = mediumSize,
                Margin = new Thickness(0),
                VerticalTextAlignment = TextAlignment.Start
            };
            // The colon prefix joins the number to the type label, so number 123 shows as ":123".
            numberLabel.SetBinding(Label.TextProperty, new Binding("Number", stringFormat: ":{0}"));
            Grid.SetRow(numberLabel, 0);
            Grid.SetColumn(numberLabel, 1);
            grid.Children.Add(numberLabel);

            var dateLabel = new Label
            {
                TextColor = textColor,
                FontSize = smallSize,
                Margin = new Thickness(0),
                VerticalTextAlignment = TextAlignment.End
            };
            // The "ToDate" converter from resources formats the Date value for display.
            dateLabel.SetBinding(Label.TextProperty, new Binding("Date", converter: (IValueConverter)FindResource("ToDate")));
            Grid.SetRow(dateLabel, 0);
            Grid.SetColumn(dateLabel, 2);
            grid.Children.Add(dateLabel);

            var warehouseLabel = new Label
            {
                FontSize = smallSize,
                Margin = new Thickness(0)
            };
            // The "WarehouseAsName" converter turns WarehouseId into the displayed text, so the
            // raw id is not shown.
            warehouseLabel.SetBinding(Label.TextProperty, new Binding("WarehouseId", converter: (IValueConverter)FindResource("WarehouseAsName")));
            Grid.SetRow(warehouseLabel, 1);
            Grid.SetColumn(warehouseLabel, 1);
            grid.Children.Add(warehouseLabel);

            var positionsLabel = new Label
            {
                TextColor = Color.White,
                FontSize = smallSize
            };
            // For example, PositionsNumber 7 renders as "Pozycji: 7" in white on the small badge
            // frame.
            positionsLabel.SetBinding(Label.TextProperty, new Binding("PositionsNumber", stringFormat: "Pozycji: {0}"));

            var positionsFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0),
                Padding = new Thickness(2, 0, 1, 1),
                Style = (Style)FindResource("SmallFrameStyle"),
                Content = positionsLabel
            };
            Grid.SetRow(positionsFrame, 1);
            Grid.SetColumn(positionsFrame, 2);
            grid.Children.Add(positionsFrame);

            var contractorLabel = new Label
            {
                TextColor = textColor,
                FontSize = smallSize,
                Margin = new Thickness(0),
                VerticalTextAlignment = TextAlignment.Start
            };
            contractorLabel.SetBinding(Label.TextProperty, new Binding("ContrName"));
            // The contractor row shows only when WasSended is true; when hidden, the Auto-height
            // row collapses.
            contractorLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("WasSended"));
            Grid.SetRow(contractorLabel, 2);
            Grid.SetColumn(contractorLabel, 0);
            Grid.SetColumnSpan(contractorLabel, 3);
            grid.Children.Add(contractorLabel);

            var frame = new Frame
            {
                Style = (Style)FindResource("FrameStyle"),
                Margin = new Thickness(2),
                Padding = new Thickness(2, 0, 2, 2),
                Content = grid
            };
            // The "ToIncompleteColor" converter sets the background from ContentType, which marks
            // incomplete summaries apart from complete ones.
            frame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ContentType", converter: (IValueConverter)FindResource("ToIncompleteColor")));

            return new ViewCell { View = frame };
        }
    }
}
