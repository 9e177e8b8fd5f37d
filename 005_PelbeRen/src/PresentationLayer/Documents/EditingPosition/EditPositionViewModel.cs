/*
 * Edits one document position on a page and writes the result back through ChangePositonViewModel.
 * The constructor copies the incoming position into _position, which is what gets saved, and keeps
 * the incoming one as EditedPosition, which the view binds to and which tempQuantity and
 * tmpNewPrice write into. OnAdd checks the entered quantity and saves it, either as a plain edit
 * or as a completion step that adds to the quantity and updates the document's completed-position
 * count. The batch flow runs ExecuteOnBatchClick to load attributes or batches, then RefreshBatchs
 * or RefreshBatchs2 to count units per batch into ProductBatches and sum them into tempQuantity.
 * The view must assign the three Action callbacks before calling the batch methods or OnAdd,
 * because they are invoked without a null check.
 */
using Acr.UserDialogs;
using NoviVelvet.Droid.Device;
using PelbeRen.BussinessLayer.Documents;
using PelbeRen.Configuration;
using PelbeRen.Data.Enums;
using PelbeRen.PresentationLayer.Documents.ChangingPosition;
using PelbeRen.PresentationLayer.Documents.DeletingDocuments;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Documents.EditingPosition
{
    class EditPositionViewModel : BaseViewModel
    {
        #region DEKLARACJA ZMIENNYCH

        /// <summary>
        /// Set to true once OnAdd has saved the position through ChangePosition.
        /// </summary>
        public bool IsQuantityAccepted;

        /// <summary>
        /// Field-by-field copy of the incoming position, built in the constructor. It is what
        /// OnAdd, the delete command and the batch reset save. While the view edits EditedPosition,
        /// _position.IsEnabled keeps the original value and serves as the completion flag: false
        /// means the position has reached its target.
        /// </summary>
        public Position _position;
        private Document _document;
        /// <summary>
        /// True only for SR documents. It lets OnAdd accept a zero quantity and becomes
        /// EditedPosition.IsEnabled.
        /// </summary>
        private bool isChangePriceDocType;

        private DeletePositionViewModel _deletePosition;
        private ChangePositonViewModel _changePositon;

        // Wejscie i klawiatura
        private bool _isEntryAndKeyboardVisible;
        private bool isPriceVisible;

        public Command GoToDeletePositionCommand { get; set; }
        public INavigation Navigation { get; set; }

        /// <summary>
        /// Batch attribute value written as the first field of every serialized batch entry built
        /// in OnAdd.
        /// </summary>
        public string BatchDef { get; set; }

        /// <summary>
        /// Written as the fourth field of each serialized batch entry. ExecuteOnBatchClick sets it
        /// to "1" when the product has a single attribute.
        /// </summary>
        public string BatchDefNrDlaOptima { get; set; }

        public Action SetQuantityFocus { get; set; }
        public Action SetBatchSearchFocus { get; set; }
        /// <summary>
        /// Receives the serialized batch string after a save, or "" after a batch reset.
        /// </summary>
        public Action<string> UpdatePositionInDocument { get; set; }

        #endregion

        #region PROPERTY

        private string documentTitle;
        private Position _editedPosition;
        private string _tempquantity;
        private string _tmpnewPrice;
        private bool toCompletion;
        /// <summary>
        /// Parses quantities and amounts with '.' as the decimal separator, whatever the device
        /// culture. The text setters first turn ',' into '.'.
        /// </summary>
        private NumberFormatInfo nf = new NumberFormatInfo { NumberDecimalSeparator = "." };

        private bool showKodyDodatkowe;
        
        private bool isSerialCodeShow;
        private bool isLocationShow;
        private bool isCommentShow;



        private string searchBatchScan;


        private bool isProductBatchList;
        private bool isProductAttrList;

        /// <summary>
        /// Row 0 is always a header row. In the other rows, Val1 is the batch label, Val2 the
        /// available amount, and Val3 the chosen count, left-padded with '_' to five characters.
        /// </summary>
        private List<Batch> productBatches;

        private decimal pozostalaIloscDoKompl;

        #endregion


        #region KONSTRUKTOR

        public EditPositionViewModel(Position position, Document document, INavigation navigation, bool isCompletion)
        {
            Navigation = navigation;
            Title = "Wprowadź ilość";
            DocumentTitle = $"Pracujesz na {document.DocumentTypes.ToString()}: {document.Number}";

            isChangePriceDocType = document.DocumentTypes == DocumentTypes.SR;

            GoToDeletePositionCommand = new Command(async () => await ExecuteGoToDeletePositionCommand());


            IsProductBatchList = false;
            IsProductAttrList = false;
            BatchDef = "";
            BatchDefNrDlaOptima = "";


            // Both restriction flags and the purchase-price document list decide IsPriceVisible
            // further down.
            var UserRestrictionSP = TempSettings.UserRestriction.Contains("CenaSprz");
            var CheckUserRestrictionZakup = TempSettings.UserRestriction.Contains("CenaZak");
            var pattern = TempSettings.DocumentTypesPriceZakList.Contains(document.DocumentTypes.ToString());

            // Batch handling applies only to these transfer document types, and only when the
            // licence or module check on the next line also passes.
            bool isBatchDocType = document.DocumentTypes == DocumentTypes.WydanieMM || document.DocumentTypes == DocumentTypes.PrzyjecieMM || document.DocumentTypes == DocumentTypes.RezerwacjaMM || document.DocumentTypes == DocumentTypes.PrzesunMMDostawa;
            bool isBatchAllowed = TempSettings.NoviLic == NoviLicense.EXPAND || TempSettings.NoviLic == NoviLicense.TEST || TempSettings.Modules.Contains("ERPOptima Partie beta");


            // The copy takes IsProductBatch already narrowed by document type and licence, so the
            // incoming flag alone is not enough.
            _position = new Position
            {
                Id = position.Id,
                ProductId = position.ProductId,
                Barcode = position.Barcode,
                IsEnabled = position.IsEnabled,
                Jm = position.Jm,
                Name = position.Name,
                NewPrice = position.NewPrice,
                Price = position.Price,
                PriceSp = position.PriceSp,
                PriceLitr = position.PriceLitr,
                PriceZak = position.PriceZak,
                Quantity = position.Quantity,
                QuantityTimes = position.QuantityTimes,
                DocumentId = position.DocumentId,
                QuantityToCompletion = position.QuantityToCompletion,
                Symbol = position.Symbol,
                Vat = position.Vat,
                QuantityMin = position.QuantityMin,
                QuantityMax = position.QuantityMax,
                Additives = position.Additives,
                SerialCode = position.SerialCode,
                Location = position.Location,
                Comment = position.Comment,
                Description = position.Description,
                IsProductBatch = position.IsProductBatch && isBatchDocType && isBatchAllowed,
                Batches = position.Batches
            };

            IsSerialCodeShow = false;
            IsLocationShow = false;
            IsCommentShow = false;
            // Serial code, location and comment fields are shown only for these document types,
            // and then only as far as the parameter container allows. Otherwise all three stay
            // hidden.
            if (document.DocumentTypes == DocumentTypes.PrzyjecieWZ
                || document.DocumentTypes == DocumentTypes.PrzyjecieMP
                || document.DocumentTypes == DocumentTypes.PrzyjecieRWMW
                || document.DocumentTypes == DocumentTypes.ROZCHWD
                || document.DocumentTypes == DocumentTypes.ZWROT
                || document.DocumentTypes == DocumentTypes.INW)
            {
                IsSerialCodeShow = (bool)ParametersContainer.Instance.IsSerialCodeVisible.Value;
                IsLocationShow = (bool)ParametersContainer.Instance.IsLocationVisible.Value;
                IsCommentShow = (bool)ParametersContainer.Instance.IsCommentVisible.Value;
            }

            var isEditingBarcodesInBarcodesList = false;
            var oldOpis = "";
            // A barcode containing ", *" carries extra codes in Description. The code strips out
            // the main code and its separator and shows the rest comma-separated. Example: Barcode
            // "123, *" and Description "123|456|789" give data "123|", then "456|789", then "456,
            // 789".
            if (position.Barcode.Contains(", *"))
                if (position.Description != null)
                {
                    var data = position.Barcode.Replace(", *", "") + "|";
                    oldOpis = position.Description.Replace(data, "").Replace(position.Barcode, "").Replace("|", ", ");
                    isEditingBarcodesInBarcodesList = true;
                }




            _deletePosition = new DeletePositionViewModel();
            _changePositon = new ChangePositonViewModel();
            _document = document;

            IsPriceVisible = true;
            // Price is hidden when purchase prices are restricted for a purchase-price document
            // type, or sales prices are restricted for any other type.
            if (CheckUserRestrictionZakup && pattern)
            {
                IsPriceVisible = false;
            }

            if (UserRestrictionSP && !pattern)
            {
                IsPriceVisible = false;
            }

            // From here on, changes go to the incoming position held by EditedPosition, not to the
            // _position copy. So the trimmed Description only affects what the view shows.
            EditedPosition = position;
            EditedPosition.IsProductBatch = position.IsProductBatch && isBatchDocType && isBatchAllowed;
            if (isEditingBarcodesInBarcodesList)
                EditedPosition.Description = oldOpis;
            NowaCena = position.NewPrice;
            // In completion mode the proposed quantity is what remains to the target. Example:
            // target 10 with 4 already done proposes 6.
            if (isCompletion)
            {
                EditedPosition.Quantity = _position.QuantityToCompletion - _position.Quantity;
            }
            PozostalaIloscDoKompl = isCompletion ? EditedPosition.Quantity : _position.Quantity;

            // Once batches are recorded, the batch total counts from zero, so the whole target is
            // shown as remaining.
            if (!String.IsNullOrEmpty(_position.Batches))
            {
                PozostalaIloscDoKompl = _position.QuantityToCompletion;
            }
            // The view's IsEnabled follows the price-change type. _position.IsEnabled keeps the
            // completion state used by OnAdd.
            EditedPosition.IsEnabled = isChangePriceDocType;
            ToCompletion = isCompletion;
            ShowKodyDodatkowe = ToCompletion && EditedPosition.Barcode.Contains(", *");

            //Set Entry Text Keyboard visibility
            IsEntryAndKeyboardVisible = (bool)ParametersContainer.Instance.CanDisplayKeyboard.Value;
        }
        #endregion

        #region COMMAND

        private async Task ExecuteGoToDeletePositionCommand()
        {
            // Positions can never be removed from a completion document; the user only gets a
            // warning.
            if (_document.IsForCompletion)
            {
                var message = $"W dokumencie do kompletacji nie można usunąć pozycji.";
                await WarninigMessage(message, "Uwaga");
                return;
            }
            if (await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig { Title = "Usunąć pozycje?", Message = "Czy jesteś pewny, że chcesz usunąć pozycje", OkText = "Tak", CancelText = "Nie" }))
            {
                // Warehouse stock is adjusted before the row is deleted, using the _position copy.
                // The page closes only after both steps finish.
                if (CanModifyWarehouseState)
                {
                    await _deletePosition.ModifyWarehouseState(_document.DocumentTypes, _position);
                }
                await _deletePosition.DeletePosition(_position.Id);
                await Navigation.PopAsync();
            }   
        }

        public async Task OnAdd()
        {
            // A zero quantity leaves the page open with no message, except for SR and AX
            // documents.
            if (isChangePriceDocType == false && EditedPosition.Quantity == 0.00m && _document.DocumentTypes != DocumentTypes.AX)
            {
                return;
            }
            if (ToCompletion)
            {
                decimal zmianaQuantity = EditedPosition.Quantity;

                // With batches, EditedPosition.Quantity is the total over all batch rows, so it is
                // checked against the whole target. Otherwise it is added to the existing
                // quantity. Example: target 10, done 4, entered 7 gives -1 and is rejected.
                if(IsProductBatchList == true)
                {
                    if(_position.QuantityToCompletion - EditedPosition.Quantity < 0)
                    {
                        await DependencyService.Get<ISoundService>().PlayBlad();
                        var message = $"Ilość dodanego towaru z partii przekracza ilość potrzebną do komletacji pozycji.";
                        await WarninigMessage(message, "Uwaga");
                        return;
                    }
                }
                else
                { 
                    if (_position.QuantityToCompletion - _position.Quantity - EditedPosition.Quantity < 0)
                    {
                        await DependencyService.Get<ISoundService>().PlayBlad();
                        var message = $"Ilość dodanego towaru przekracza ilość potrzebną do komletacji pozycji.";
                        await WarninigMessage(message, "Uwaga");
                        return;
                    }
                }


                var pozBatches = "";
                // Builds "BatchDef;batch;count;BatchDefNrDlaOptima" entries joined by '|' from
                // rows with a positive count. The header's Val3 ("+" or "") fails to parse and is
                // skipped. "bez cechy" rows are stored with an empty batch field, and
                // ExecuteOnBatchClick maps them back.
                if (IsProductBatchList == true)
                {
                    foreach(Batch b in ProductBatches)
                    {
                        var h1 = 0;
                        if(int.TryParse(b.Val3.Trim('_').Trim(), out h1))
                        {
                            if(h1 > 0)
                            {
                                var batch1 = b.Val1.Contains("bez cechy") ? "" : b.Val1;
                                if (pozBatches == "")
                                    pozBatches = $"{BatchDef};{batch1};{h1};{BatchDefNrDlaOptima}";
                                else 
                                    pozBatches += $"|{BatchDef};{batch1};{h1};{BatchDefNrDlaOptima}";
                            }
                        }
                    }
                    
                }


                // Without batches the entry adds to the done quantity. With batches the summed
                // total replaces it, because the batch counts are absolute.
                _position.Quantity += EditedPosition.Quantity;
                if(IsProductBatchList == true)
                    _position.Quantity = EditedPosition.Quantity;

                EditedPosition.Quantity = _position.Quantity;

                bool DoUpdateDocument = false;
                // A completed position that moves off its target again lowers the document's
                // completed count and clears IsCompleted. The document is saved later in this
                // method.
                bool wasCompleted = _position.IsEnabled == false;
                if( _position.Quantity != _position.QuantityToCompletion && wasCompleted)
                {
                    _document.IsCompleted = false;
                    _document.CompletedPositions -= 1;
                    DoUpdateDocument = true;
                }


                // The position stays enabled, meaning not yet complete, while its quantity differs
                // from the target, whether below or above it.
                _position.IsEnabled = (_position.Quantity != _position.QuantityToCompletion);

                // Outside batch mode pozBatches is "", so any earlier batch breakdown is cleared.
                _position.Batches = pozBatches;

                await _changePositon.ChangePosition(_position, _document.Id, true);

                IsQuantityAccepted = true;
                UpdatePositionInDocument(pozBatches);

                // The completed count is increased when the position newly reaches exactly its
                // target. Reaching the total number of positions marks the whole document as
                // completed and plays the document sound instead of the position sound.
                if (_position.Quantity == _position.QuantityToCompletion && !wasCompleted)
                {
                    _document.CompletedPositions += 1;

                    if (_document.CompletedPositions == _document.PositionsNumber)
                    {
                        _document.IsCompleted = true;
                        _document.ContentType = ContentDocumentType.SHOWCOMPLETION;
                    }

                    // The document is saved before the sound plays, whether or not the whole
                    // document became complete.
                    await DependencyService.Get<DocumentRepository>().UpdateItemAsync(_document);

                    if (_document.IsCompleted)
                    {
                        await DependencyService.Get<ISoundService>().PlayDokumentSkompletowany();
                    }
                    else
                    {
                        await DependencyService.Get<ISoundService>().PlayPozycjaSkompletowana();
                    }
                }
                else
                {
                    // With no newly completed position, the document is saved only when the
                    // completion state dropped above.
                    if (DoUpdateDocument == true)
                        await DependencyService.Get<DocumentRepository>().UpdateItemAsync(_document);
                }
            }
            else
            {
                // For PrzesunMM, a nonzero QuantityMax turns on an inclusive min/max check on the
                // entered quantity.
                if (_document.DocumentTypes == DocumentTypes.PrzesunMM && _position.QuantityMax != 0)
                {
                    if (EditedPosition.Quantity < _position.QuantityMin || EditedPosition.Quantity > _position.QuantityMax)
                    {
                        var warmessage = $"Niedozwolona ilość. Przekroczyłeś dozwolone stany magazynowe (min={_position.QuantityMin.ToString("N2")} max={_position.QuantityMax.ToString("N2")})";
                        await WarninigMessage(warmessage, "Uwaga");
                        return;
                    }
                }
                // A plain edit copies quantity, price, serial code, location and comment. The
                // description is not copied.
                _position.Quantity = EditedPosition.Quantity;
                _position.NewPrice = EditedPosition.NewPrice;

                _position.SerialCode = EditedPosition.SerialCode;
                _position.Location = EditedPosition.Location;
                _position.Comment = EditedPosition.Comment;

                await _changePositon.ChangePosition(_position, _document.Id, false);
                IsQuantityAccepted = true;
            }
            // Reached only after a successful save; every rejection above returns and leaves the
            // page open.
            await Navigation.PopAsync(true);
        }

        #endregion

        #region WYSZ PARTII

        /// <summary>
        /// An empty arg toggles or loads the attribute list. A non-empty arg is passed to
        /// GetProductBatches to load batches. BatchDef is not assigned on that path, so it keeps
        /// its current value.
        /// </summary>
        public async Task ExecuteOnBatchClick(string arg = "")
        {
            if (IsBusy)
                return;
            if ( _position.ProductId == 0 )
                return;

            // A position already counted without batches cannot switch to batch mode until its
            // quantity is zero.
            if (String.IsNullOrEmpty(_position.Batches) && _position.Quantity > 0)
            {
                await WarninigMessage("Dana pozycja jest w trakcie kompletacji w trybie-bez wskazania partii dostaw. Wyzeruj pozycję aby przełączyć się w tryb wskazywania partii dostaw.", "Odmowa");
                return;
            }
            // Setting the text to "0" also sets EditedPosition.Quantity to 0 through the
            // tempQuantity setter.
            tempQuantity = (0).ToString();
            // With a list open and no arg, the call closes batch mode. If batches were recorded,
            // the position is zeroed and saved, and the document's completed count drops if the
            // position had been complete.
            if ((IsProductBatchList == true || IsProductAttrList == true) && arg == "")
            {
                IsProductAttrList = false;
                IsProductBatchList = false;
                BatchDef = "";
                BatchDefNrDlaOptima = "";
                ProductBatches = new List<Batch>();
                if (!String.IsNullOrEmpty(_position.Batches))
                {
                    _position.Batches = "";
                    _position.Quantity = 0;
                    bool wasCompleted = _position.IsEnabled == false;
                    _position.IsEnabled = (_position.Quantity != _position.QuantityToCompletion);
                    if (wasCompleted && _position.IsEnabled)
                    {
                        _document.IsCompleted = false;
                        _document.CompletedPositions -= 1;
                        await DependencyService.Get<DocumentRepository>().UpdateItemAsync(_document);
                    }
                    await _changePositon.ChangePosition(_position, _document.Id, true);
                    UpdatePositionInDocument("");
                }
                SetQuantityFocus();
                return;
            }
            IsBusy = true;
            IsProductAttrList = false;
            IsProductBatchList = false;
            // Placeholder header shown while the request runs; on failure it stays as the only
            // row.
            ProductBatches = new List<Batch>() { new Batch() { Val1 = "          DOSTĘPNE PARTIE", Val2 = "", Val2b = "", Val3 = "" } };

            NoviBatch bri = await new GettingProduct().GetProductBatches(_position.ProductId.ToString(), arg);
            // A non-empty result opens the attribute list for an empty arg and the batch list
            // otherwise. An error, null or empty result leaves both lists closed.
            if (bri != null && !(bri.isError) && bri.BatchItems != null && bri.BatchItems.Count() > 0)
            {
                if (arg == "")
                    IsProductAttrList = true;
                else
                    IsProductBatchList = true;
            }
            else
            {
                IsBusy = false;
                SetBatchSearchFocus();
                return;
            }

            // A single attribute with empty Val2 and Val3 needs no choice. It is selected
            // directly, and its batches are requested with "1;WarehouseId". If that request fails,
            // an empty list is used instead.
            if(bri.BatchItems.Count == 1 && (bri.BatchItems[0].Val2 == null || bri.BatchItems[0].Val2 == "") && (bri.BatchItems[0].Val3 == null || bri.BatchItems[0].Val3 == "")  )
            {
                BatchDef = bri.BatchItems[0].Val1;
                BatchDefNrDlaOptima = "1";
                IsProductBatchList = true;
                IsProductAttrList = false;

                NoviBatch b2 =  await new GettingProduct().GetProductBatches(_position.ProductId.ToString(), $"{1};{_document.WarehouseId}");
                if (b2 != null && !(b2.isError) && b2.BatchItems != null && b2.BatchItems.Count() > 0)
                    bri = b2;
                else
                    bri = new NoviBatch { Error = "", isError = false, BatchItems = new List<Batch>() };

            }

            // Restores earlier counts from _position.Batches. An empty batch field becomes " bez
            // cechy" so it matches the row label, and counts are padded, so "3" becomes "____3".
            // Rows with no earlier count show "____0".
            if (IsProductBatchList == true)
            {
                var oldPartie = new List<string>();
                var oldQuantity = new List<string>();
                if (!String.IsNullOrEmpty(_position.Batches))
                {
                    foreach(var batch in _position.Batches.Split('|'))
                    {
                        var b = batch.Split(';');
                        if (b.Count() > 2)
                        {
                            var partia = b[1] == "" ? " bez cechy" : b[1];
                            oldPartie.Add(partia);
                            oldQuantity.Add(b[2]);
                        }
                    }
                }
                foreach (Batch b in bri.BatchItems)
                {
                    var ix = oldPartie.FindIndex(s => s == b.Val1);
                    if (ix >= 0)
                        b.Val3 = oldQuantity[ix].PadLeft(5, '_');
                    else
                        b.Val3 = "____0";
                }
            }

            ProductBatches = bri.BatchItems;

            string nazwaPartii = IsProductBatchList ? $"          DOSTĘPNE PARTIE ({BatchDef})" : "          WYBIERZ ATRYBUT PARTII";
            // The header goes in at index 0, so batch rows start at index 1. Both refresh methods
            // and OnAdd rely on this.
            ProductBatches.Insert(0, new Batch() { Val1 = nazwaPartii, Val2 = "", Val2b = "", Val3 = ""});
            if (IsProductBatchList == true)
                await RefreshBatchs2();
            IsBusy = false;

            SetBatchSearchFocus();
        }

        /// <summary>
        /// Adds one unit to row i when the new count does not exceed the available amount in Val2.
        /// Example: Val3 "____2" and Val2 "3.00" give "____3", while a further call gives 4 &gt; 3
        /// and plays the refusal sound. If Val2 fails to parse, num is 0 and every increment is
        /// refused.
        /// </summary>
        public async Task RefreshBatchs(int i, bool isVoice = false)
        {
            int tmp = 0;
            Decimal num;


            // The header row's Val3 ("+" or "") does not parse as a number, so a call with i = 0
            // only restores focus.
            if (Int32.TryParse(ProductBatches[i].Val3.Replace("_", "").Replace(" ", ""), out tmp))
            {
                tmp++;
                Decimal.TryParse(ProductBatches[i].Val2.Trim(), NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, nf, out num);
                if (tmp <= num)
                {
                    ProductBatches[i].Val3 = tmp.ToString().PadLeft(5, '_');

                    // Builds a fresh list and sums the counts of every row after the header; the
                    // total becomes the quantity through tempQuantity.
                    var newBatches = new List<Batch>();
                    int newIlosc = 0;
                    int j = 0;
                    foreach (var b in ProductBatches)
                    {
                        int xx = 0;
                        newBatches.Add(b);
                        if (j > 0)
                            if (Int32.TryParse(b.Val3.Replace("_", "").Replace(" ", ""), out xx))
                            {
                                newIlosc += xx;
                            }
                        j++;
                    }
                    newBatches[0].Val3 = "+";
                    ProductBatches = newBatches;
                    tempQuantity = newIlosc.ToString();
                    if(isVoice == true)
                        await DependencyService.Get<ISoundService>().PlayDodano();
                }
                else
                {
                    await DependencyService.Get<ISoundService>().PlayBrak();
                }
            }
            SetBatchSearchFocus();
        }

        public async Task RefreshAllBatchs()
        {

            // Header rows are left alone: an empty Val2 parses to 0, and "+" in Val3 gives 0, so
            // the condition fails. This method does not update tempQuantity; only RefreshBatchs
            // and RefreshBatchs2 recompute the total.
            foreach (var b in ProductBatches)
            {
                decimal xx = 0;
                int xx2 = 0;
                // Each batch count is capped at the available amount. Val2 is parsed as a decimal,
                // and a fractional amount such as "2.50" caps the count at its whole part.
                Decimal.TryParse(b.Val2.Trim(), NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, nf, out xx);
                Int32.TryParse(b.Val3.Replace("_", "").Replace(" ", ""), out xx2);

                if(xx2>xx)
                {
                    b.Val3 = ((int)Math.Floor(xx)).ToString().PadLeft(5, '_');
                }
                

            }
        }

        /// <summary>
        /// Pads every Val3 to five characters, marks the header with "+", and sums the batch rows
        /// into tempQuantity. It needs at least one row, which ExecuteOnBatchClick always provides
        /// by inserting the header first.
        /// </summary>
        public async Task RefreshBatchs2()
        {

            var newBatches = new List<Batch>();
            int newIlosc = 0;
            int j = 0;
            foreach (var b in ProductBatches)
            {
                b.Val3 = b.Val3.PadLeft(5, '_');
                int xx = 0;
                newBatches.Add(b);
                if (j > 0)
                    if (Int32.TryParse(b.Val3.Replace("_", "").Replace(" ", ""), out xx))
                    {
                        newIlosc += xx;
                    }
                j++;
            }
            newBatches[0].Val3 = "+";
            ProductBatches = newBatches;
            tempQuantity = newIlosc.ToString();

            SetBatchSearchFocus();
        }
        public bool IsEntryAndKeyboardVisible
        {
            get
            {
                return _isEntryAndKeyboardVisible;
            }
            set
            {
                SetProperty(ref _isEntryAndKeyboardVisible, value);
            }
        }

        public bool IsPriceVisible
        {
            get
            {
                return isPriceVisible;
            }
            set
            {
                SetProperty(ref isPriceVisible, value);
            }
        }
        public string DocumentTitle
        {
            get
            {
                return documentTitle;
            }
            set
            {
                SetProperty(ref documentTitle, value);
            }
        }

        public Position EditedPosition
        {
            get
            {
                return _editedPosition;
            }
            set
            {
                SetProperty(ref _editedPosition, value);
            }
        }

        /// <summary>
        /// Set from the position's NewPrice in the constructor.
        /// </summary>
        public decimal NowaCena { get; set; }

        /// <summary>
        /// Text entry for the quantity. Each assignment parses the text into
        /// EditedPosition.Quantity, so "2,5" becomes 2.5. Text that fails to parse sets the
        /// quantity to 0 but stays as typed.
        /// </summary>
        public string tempQuantity
        {
            get
            {
                return _tempquantity;
            }
            set
            {
                value = value.Replace(',', '.');
                try
                {
                    EditedPosition.Quantity = Convert.ToDecimal(value, nf);
                }
                catch
                {
                    EditedPosition.Quantity = 0.00m;
                }
                SetProperty(ref _tempquantity, value);
            }
        }

        /// <summary>
        /// Text entry for the new price. A second '.' is dropped by removing the last character, so
        /// typing "1.2." keeps "1.2". Text that still fails to parse sets NewPrice to 0.
        /// </summary>
        public string tmpNewPrice
        {
            get
            {
                return _tmpnewPrice;
            }
            set
            {
                value = value.Replace(',', '.');
                if (value.ToCharArray().Where(c => c == '.').Count() > 1)
                {
                    value = value.Remove(value.Length - 1);
                }

                try
                {
                    EditedPosition.NewPrice = Convert.ToDecimal(value, nf);
                }
                catch
                {
                    EditedPosition.NewPrice = 0.00m;
                }
                SetProperty(ref _tmpnewPrice, value);
            }
        }

        public bool ToCompletion
        {
            get
            {
                return toCompletion;
            }
            set
            {
                SetProperty(ref toCompletion, value);
            }
        }

        public bool ShowKodyDodatkowe
        {
            get
            {
                return showKodyDodatkowe;
            }
            set
            {
                SetProperty(ref showKodyDodatkowe, value);
            }
        }


        public bool IsSerialCodeShow
        {
            get
            {
                return isSerialCodeShow;
            }
            set
            {
                SetProperty(ref isSerialCodeShow, value);
            }
        }
        public bool IsLocationShow
        {
            get
            {
                return isLocationShow;
            }
            set
            {
                SetProperty(ref isLocationShow, value);
            }
        }
        public bool IsCommentShow
        {
            get
            {
                return isCommentShow;
            }
            set
            {
                SetProperty(ref isCommentShow, value);
            }
        }


        #region WYSZUKIWANIE PARTII

        public string SearchBatchScan
        {
            get
            {
                return searchBatchScan;
            }
            set
            {
                SetProperty(ref searchBatchScan, value);
            }
        }

        public bool IsProductBatchList
        {
            get
            {
                return isProductBatchList;
            }
            set
            {
                SetProperty(ref isProductBatchList, value);
            }
        }

        public bool IsProductAttrList
        {
            get
            {
                return isProductAttrList;
            }
            set
            {
                SetProperty(ref isProductAttrList, value);
            }
        }


        public List<Batch> ProductBatches
        {
            get
            {
                return productBatches;
            }
            set
            {
                SetProperty(ref productBatches, value);
            }
        }


        #endregion

        /// <summary>
        /// Remaining quantity shown to the user; the constructor fills it according to the
        /// completion mode and whether batches are already recorded.
        /// </summary>
        public decimal PozostalaIloscDoKompl
        {
            get
            {
                return pozostalaIloscDoKompl;
            }
            set
            {
                SetProperty(ref pozostalaIloscDoKompl, value);
            }
        }
        #endregion

    }


}
