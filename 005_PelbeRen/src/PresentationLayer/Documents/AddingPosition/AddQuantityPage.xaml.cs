/*
 * Lets the user enter a quantity for a product on a document, or a new price when the document
 * type is ChangingPrice. The constructor sets list templates, the button text and title, builds
 * the view model that becomes the BindingContext, and hands it callbacks that move focus back to
 * this page. The Enter handlers pass focus along the serial code, location and comment fields, as
 * the ParametersContainer flags allow, and submit through OnAddClick once no field is left. Batch
 * handlers look up a Batch in ProductBatches by Val1 and call the view model's refresh methods
 * with the index they find.
 */
using System;
using Acr.UserDialogs;
using PelbeRen.Configuration;
using PelbeRen.Data.Enums;
using PelbeRen.Repository.Models;
using NoviVelvet.Droid.Device;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Documents.AddingPosition
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddQuantityPage : ContentPage
    {
        /// <summary>
        /// Set once in the constructor and used as BindingContext; every handler and both focus
        /// callbacks act through this instance.
        /// </summary>
        private AddQuantityViewModel _viewModel;
        private Product _product;
        private int _documentId;
        /// <summary>
        /// Worked out once from the document type; it picks the button text, the title and whether
        /// the new-price or quantity entry gets focus.
        /// </summary>
        private bool _isChangePriceDocType;
        private Document _document;

        public AddQuantityPage(Product product, Document document)
        {
            InitializeComponent();
            // AttrList and ttt share one template built from CreateBatchItemCell.
            AttrList.ItemTemplate = ttt.ItemTemplate = new DataTemplate(CreateBatchItemCell);
            InfoList.ItemTemplate = new DataTemplate(CreateItemCell);

            _document = document;

            _documentId = document.Id;
            _product = product;
            _isChangePriceDocType = document.DocumentTypes == DocumentTypes.ChangingPrice;

            if(_isChangePriceDocType)
            {
                OKButton.Text = "ZMIEŃ";
                Title = "Przecena pozycji";
            }

            BindingContext = _viewModel = new AddQuantityViewModel(_product, document, Navigation);
            _viewModel.IsChangePriceType = _isChangePriceDocType;

            //Ustawienie focus na ilosc
            _viewModel.SetQuantityFocus = () =>
            {
                DisplayKeyboard();
            };

            //Ustawienie focus na wyszukaj
            _viewModel.SetBatchSearchFocus = () =>
            {
                SzukajTextFocus();
            };
        }

        private async void OnAddClick0(object sender, EventArgs e)
        {
            // Outside IncomingDocumentAndMM, Enter saves at once; otherwise focus goes to the
            // first active field in the order serial code, location, comment.
            if(!_viewModel.IncomingDocumentAndMM)
            {
                OnAddClick(sender, null);
            }
            else
            {
                //ustawienie focusu w zaleznosci od aktywnych pol
                if ((bool) ParametersContainer.Instance.IsSerialCodeVisible.Value)
                {
                    if (_viewModel.CanDisplayKeyboard)
                    {
                        SerialCodeControlK.Focus();
                    }
                    else
                    {
                        SerialCodeControlNK.Focus();
                    }
                }
                else if ((bool)ParametersContainer.Instance.IsLocationVisible.Value && !(bool)ParametersContainer.Instance.IsOneLocationAllBatch.Value )
                {
                    if (_viewModel.CanDisplayKeyboard)
                    {
                        LocationControlK.Focus();
                    }
                    else
                    {
                        LocationControlNK.Focus();
                    }
                }
                else if ((bool)ParametersContainer.Instance.IsCommentVisible.Value && !(bool)ParametersContainer.Instance.IsOneCommentAllBatch.Value )
                {
                    if (_viewModel.CanDisplayKeyboard)
                    {
                        CommentControlK.Focus();
                    }
                    else
                    {
                        CommentControlNK.Focus();
                    }
                }
                else
                {
                    //ok pozycja do zatwierdzenia
                    OnAddClick(sender, null);
                }
            }            
        }

        //Enter w polu SN
        private async void OnAddClick(object sender, EventArgs e)
        {
            // A second Enter while OnAdd is still awaited returns here, so the same position is
            // not submitted twice.
            if(_viewModel.IsBusy)
            {
                return;
            }

            _viewModel.IsBusy = true;

            await _viewModel.OnAdd();

            _viewModel.IsBusy = false;
        }

        //Enter w polu lokacja
        private async void OnAddClick1(object sender, EventArgs e)
        {
            // The same chain as OnAddClick0 without the serial code step, starting at location.
            if ((bool)ParametersContainer.Instance.IsLocationVisible.Value && !(bool)ParametersContainer.Instance.IsOneLocationAllBatch.Value)
            {
                if (_viewModel.CanDisplayKeyboard)
                {
                    LocationControlK.Focus();
                }
                else
                {
                    LocationControlNK.Focus();
                }
            }
            else if ((bool)ParametersContainer.Instance.IsCommentVisible.Value && !(bool)ParametersContainer.Instance.IsOneCommentAllBatch.Value)
            {
                if (_viewModel.CanDisplayKeyboard)
                {
                    CommentControlK.Focus();
                }
                else
                {
                    CommentControlNK.Focus();
                }
            }
            else
            {
                //ok pozycja do zatwierdzenia
                OnAddClick(sender, null);
            }          
        }

        //Enter w polu Komentarz
        private async void OnAddClick2(object sender, EventArgs e)
        {
            // When comment is visible and not shared, focus goes back to the comment control
            // instead of submitting; otherwise the position is submitted.
            if((bool)ParametersContainer.Instance.IsCommentVisible.Value && !(bool)ParametersContainer.Instance.IsOneCommentAllBatch.Value)
            {
                if (_viewModel.CanDisplayKeyboard)
                {
                    CommentControlK.Focus();
                }
                else
                {
                    CommentControlNK.Focus();
                }
            }
            else
            {
                //ok pozycja do zatwierdzenia            
                OnAddClick(sender, null);
            }           
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The quantity entries are cleared only when isPW is false, while the new-price
            // entries are always cleared.
            if(!_viewModel.isPW)
            {
                EntryQuantity.Text = string.Empty;
                EntryQuantityNK.Text = string.Empty;
            }

            EntryNewPrice.Text = string.Empty;
            EntryNewPriceNK.Text = string.Empty;

            // Blocks the calling thread for 100 ms before focus is set.
            System.Threading.Thread.Sleep(100);
            DisplayKeyboard();
        }

        public void DisplayKeyboard()
        {
            // Read again from the parameters on each call; the Enter handlers use this value to
            // choose between the K and NK controls.
            _viewModel.CanDisplayKeyboard = (bool)ParametersContainer.Instance.CanDisplayKeyboard.Value;

            if (_viewModel.CanDisplayKeyboard)
            {
                if (_isChangePriceDocType)
                {
                    EntryNewPrice.Focus();
                }
                else
                {
                    EntryQuantity.Focus();
                }
            }
            else
            {
                if (_isChangePriceDocType)
                {
                    EntryNewPriceNK.Focus();
                }
                else
                {
                    EntryQuantityNK.Focus();
                }
            }
        }

        private void SzukajTextFocus()
        {
            SzukajText.Focus();
        }

        public void OnBatchClick(object sender, EventArgs e)
        {
            // Runs on the thread pool, and the handler returns without waiting for
            // ExecuteOnBatchClick.
            System.Threading.Tasks.Task.Run(async () =>
            {
                await _viewModel.ExecuteOnBatchClick();
            });
        }

        //Znalezienie partii na podstawie tego co wyszukano oraz wyrzucenie info
        public async void ProductBatchesScrollToFoundItem(object sender, EventArgs e)
        {
            // Matches the scanned text exactly against Val1; FindIndex gives -1 when nothing
            // matches.
            var foundIndex = _viewModel.ProductBatches.FindIndex(i => i.Val1 == _viewModel.SearchBatchScan);

            // Any result below 1, meaning -1 or the item at index 0, plays the sound, shows the
            // alert, then clears and refocuses the search field.
            if (foundIndex < 1)
            {
                await DependencyService.Get<ISoundService>().PlayBrak();

                UserDialogs.Instance.Alert(new AlertConfig
                {
                    Title = "Nie znaleziono",
                    Message = $"Brak zeskanowanej partii {_viewModel.SearchBatchScan}"
                });

                SzukajText.Text = "";
                SzukajText.Focus();
                return;
            }

            // With five or fewer batches no scroll is attempted, but the refresh below still runs.
            if (_viewModel.ProductBatches.Count > 5) //na emulatorze nie dziala pod 5 elementow
            {
                var batch = _viewModel.ProductBatches[foundIndex];
                ttt.ScrollTo(batch, ScrollToPosition.MakeVisible, true);
            }

            SzukajText.Text = "";

            // Passes true here, while the tap handler passes false for the same index lookup.
            await _viewModel.RefreshBatchs(foundIndex, true);
        }

        //ListView zaznaczenie partii
        public async void OnBatchItemSelected(object sender, EventArgs e)
        {
            var lv = (ListView)sender;
            var batch = (Batch)lv.SelectedItem;
            // The selected item is cast to Batch and its index is found again by Val1, so an item
            // at index 0 is ignored.
            var foundIndex = _viewModel.ProductBatches.FindIndex(i => i.Val1 == batch.Val1);

            if (foundIndex < 1)
            {
                return;
            }

            // For example, index 3, WId 12 and Val1 "A1" give "3;12;A1".
            _viewModel.BatchSignature = $"{foundIndex};{_viewModel.WId};{batch.Val1}";
            _viewModel.BatchDef = batch.Val1;

            await _viewModel.ExecuteOnBatchClick();
        }

        //Skorygowanie ilosci partii
        public async void OnCorrectBachQuantityItemSelected(object sender, ItemTappedEventArgs e)
        {
            var lv = (ListView)sender;
            var batch = (Batch)lv.SelectedItem;
            var foundIndex = _viewModel.ProductBatches.FindIndex(i => i.Val1 == batch.Val1);

            if (foundIndex < 1)
            {
                return;
            }

            // Refreshes with false before the search text is cleared, the reverse of the order
            // used after a scan.
            await _viewModel.RefreshBatchs(foundIndex, false);

            SzukajText.Text = "";
        }

        private async void OnAddBatchItemQuantity(object sender, EventArgs e)
        {
            // Refreshes all batches first, then runs RefreshBatchs2, then clears the search field.
            await _viewModel.RefreshAllBatchs();
            await _viewModel.RefreshBatchs2(); //Uaktualnienie pozycji
            SzukajText.Text = "";
        }
    }
}
