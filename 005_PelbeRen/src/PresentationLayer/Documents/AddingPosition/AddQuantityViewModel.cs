/*
 * Backs the screen where the quantity of one product is entered before it is stored as a position
 * of a stock document. The constructor copies the product into a ProductPlus for display and masks
 * prices according to user restrictions. It also turns the product's Detail notes into warehouse
 * info rows and decides which optional fields and the batch button are shown. The text properties
 * tempQuantity, TempCena and tmpNewPrice parse typed input, with '.' as the decimal separator,
 * into Quantity, Cena and NewPrice. The batch methods fill ProductBatches and push the summed
 * picks into tempQuantity. OnAdd reloads the document and then either merges the quantity into an
 * existing position with the same barcode or stores a new position, and navigates back.
 */
using PelbeRen.Configuration;
using PelbeRen.Data.Enums;
using PelbeRen.Repository.Models;
using PelbeRen.PresentationLayer.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;
using Acr.UserDialogs;
using PelbeRen.BussinessLayer.Documents;


namespace PelbeRen.PresentationLayer.Documents.AddingPosition
{
    /// <summary>
    /// Product extended with display-only values: the quantity of this barcode already in the
    /// document, a price text that may be masked, and flags for which optional fields are visible.
    /// </summary>
    class ProductPlus : Product
    {
        /// <summary>
        /// Sum of Quantity over all document positions with the same Barcode; for example, two
        /// positions holding 2 and 3 give 5.
        /// </summary>
        public Decimal QuantityInDoc { get; set; }

        /// <summary>
        /// Price formatted with "N2", or "--.--" when the user's restrictions hide prices for this
        /// document type.
        /// </summary>
        public string HiddenPrice { get; set; }

        /// <summary>
        /// These three flags stay false unless the document type is in the IncomingDocumentAndMM
        /// set and the matching parameters allow the field.
        /// </summary>
        public bool IsSerialCodeShow { get; set; }
        public bool IsLocationShow { get; set; }
        public bool IsCommentShow { get; set; }
        /// <summary>
        /// False only when the HideWarehouseForINW parameter is true and the document type is INW.
        /// </summary>
        public bool ShowWarehouseState { get; set; }

    }
    internal class AddQuantityViewModel : BaseViewModel
    {
        /// <summary>
        /// Numeric quantity read by OnAdd; it is set by the tempQuantity setter, by the
        /// default-quantity step of the constructor, or by OnAdd itself after a warehouse-state
        /// change.
        /// </summary>
        public Decimal Quantity { get; set; }

        private string _tempquantity;
        
        /// <summary>
        /// Raw quantity text. The setter turns commas into dots so that "2,5" and "2.5" both give
        /// 2.5, and it stores the dot form.
        /// </summary>
        public string tempQuantity
        {
            get { return _tempquantity; }
            set
            {
                value = value.Replace(',', '.');
                try
                {
                    // nf uses '.' as its decimal separator, so "1.25" parses to 1.25 whatever the
                    // device culture.
                    Quantity = Convert.ToDecimal(value, nf);
                }
                catch
                {
                    // Any parse failure, such as "abc" or "", sets Quantity to 0, which OnAdd
                    // treats as nothing to add except for INW documents or change-price mode.
                    Quantity = 0;
                }

                SetProperty(ref _tempquantity, value);
            }
        }

        /// <summary>
        /// Price written into a new position by OnAdd.
        /// </summary>
        public Decimal Cena { get; set; }

        private string tempCena;

        public string TempCena
        {
            get { return tempCena; }
            // Unlike the quantity setter, a failed parse leaves Cena unchanged, so the masked text
            // "--.--" keeps the price set earlier.
            set
            {
                string tmpStr = value.Replace(',', '.');
                try
                {
                    Cena = Convert.ToDecimal(tmpStr, nf);
                }
                catch { }
                SetProperty(ref tempCena, tmpStr);
            }
        }

        /// <summary>
        /// Copied into the NewPrice of a new position.
        /// </summary>
        public Decimal NewPrice { get; set; }

        private string _tmpnewPrice;

        public string tmpNewPrice
        {
            get { return _tmpnewPrice; }
            set
            {
                value = value.Replace(',', '.');

                // A second dot drops the last character, so typing "12.5." stores "12.5".
                if (value.Count(c => c == '.') > 1) value = value.Remove(value.Length - 1);

                try
                {
                    NewPrice = Convert.ToDecimal(value, nf);
                }
                catch
                {
                    // Unparseable text gives a NewPrice of 0.
                    NewPrice = 0;
                }
                SetProperty(ref _tmpnewPrice, value);
            }
        }

        /// <summary>
        /// Used by RefreshBatchs to read a batch's available amount from Val2; nf below serves the
        /// text setters and RefreshAllBatchs.
        /// </summary>
        public NumberFormatInfo numf = new NumberFormatInfo { NumberDecimalSeparator = "." };

        private Product _product;
        private INavigation _navigation;
        private int _documentId;
        private string _documentTitle;
        private bool _isChangePriceType;
        private Document _document;
        private bool incomingDocument;
        private ProductPlus _tempProduct;
        private ModifyingWarehouseState _modifyingWarehouseState;
        private bool isAdditives;
        private bool isWarehouseInfo;
        private string serialCode;
        private string location;
        private string comment;
        /// <summary>
        /// These two values are copied into QuantityMin and QuantityMax of each new position.
        /// </summary>
        private decimal stanMinproduktu;
        private decimal stanMaxproduktu;
        /// <summary>
        /// True for RW, PW, WZ, PA, PZ and MM documents. It controls whether serial code, location
        /// and comment are shown and required, and it hides the batch button.
        /// </summary>
        public bool IncomingDocumentAndMM;
        private List<WarehouseInfo> info = new List<WarehouseInfo>();
        private bool isProductBatchButton;
        private bool isProductBatchList;
        private bool isProductAttrList;
        /// <summary>
        /// The view must assign these two callbacks before the batch methods run, because they are
        /// invoked without a null check.
        /// </summary>
        public System.Action SetQuantityFocus { set; get; }
        public System.Action SetBatchSearchFocus { set; get; }
        /// <summary>
        /// Row 0 is a header whose Val3 is "+". The other rows hold the name in Val1, the available
        /// amount in Val2 and the picked count in Val3, left-padded with '_' to five characters.
        /// </summary>
        List<Batch> productBatches;
        private string searchBatchScan;
        /// <summary>
        /// Selected batch attribute; it goes into BatchSignature and into every batch entry written
        /// by OnAdd.
        /// </summary>
        public string BatchDef { set; get; }
        public bool BatchesAreShowed = false;
        /// <summary>
        /// Warehouse id of the document, used as the second field of BatchSignature.
        /// </summary>
        public int WId;
        /// <summary>
        /// True when the product arrived with a positive Quantity, which then wins over the
        /// default-quantity parameter.
        /// </summary>
        public bool isPW { set; get; }
        /// <summary>
        /// When empty, the batch lookup runs without an attribute; when set to "1;WId;BatchDef" it
        /// asks for the batches of that attribute. ExecuteOnBatchClick clears it whenever it
        /// completes a lookup.
        /// </summary>
        public string BatchSignature = "";
        NumberFormatInfo nf = new NumberFormatInfo { NumberDecimalSeparator = "." };
        public AddQuantityViewModel(Product product, Document document, INavigation navigation)
        {
            // TempProduct is created first because the barcode is copied into it even when the
            // detailed block below is skipped.
            TempProduct = new ProductPlus();
            
            BatchSignature = "";
            BatchesAreShowed = false;
            IsProductBatchList = false;
            IsProductAttrList = false;
            BatchDef = "";
            WId = document.WarehouseId;
            _document = document;
            IsDisplayed = false;
            IncomingDocument = false;
            IsAdditives = false;
            _documentId = document.Id;
            _product = product;
            TempProduct.Barcode = _product.Barcode;
            _product.Id = product.Id;

            _navigation = navigation;
            DocumentTitle = string.Format("Pracujesz na {0}: {1}", document.DocumentTypes, document.Number);
            _modifyingWarehouseState = new ModifyingWarehouseState();
            // Warehouse state is hidden only for INW documents, and only when the
            // HideWarehouseForINW parameter is set.
            TempProduct.ShowWarehouseState = !(bool)ParametersContainer.Instance.HideWarehouseForINW.Value || document.DocumentTypes != DocumentTypes.INW;

            // Details are loaded when the product has a positive Id or the document Id is
            // non-zero; otherwise only the barcode, the title and the quantity defaults are set.
            if (IsProductExistsInDatabase() || _documentId != 0)
            {
                IsDisplayed = true;

                // res1 and res2 record whether the user restrictions contain "CenaSprz" or
                // "CenaZak"; res3 records whether this document type is listed in
                // DocumentTypesPriceZakList.
                var res1 = TempSettings.UserRestriction.Contains("CenaSprz");
                var res2 = TempSettings.UserRestriction.Contains("CenaZak");
                var res3 = TempSettings.DocumentTypesPriceZakList.Contains(document.DocumentTypes.ToString());
                IncomingDocumentAndMM = false;
                // IncomingDocument covers RW, PW, WZ and PA; PZ and MM are added further down in
                // IncomingDocumentAndMM.
                IncomingDocument = document.DocumentTypes == DocumentTypes.RW
                                        || document.DocumentTypes == DocumentTypes.PW
                                        || document.DocumentTypes == DocumentTypes.WZ
                                        || document.DocumentTypes == DocumentTypes.PA;

                TempProduct.Name = _product.Name;
                TempProduct.Symbol = _product.Symbol;
                Cena = _product.Price;

                TempProduct.Price = _product.Price;
                Decimal tmp;
                tmp = 0;
                // Rounds the price to two decimals through text, for example 12.345 becomes
                // "12.35" and then 12.35; if parsing fails, the unrounded price from the line
                // above stays.
                if (Decimal.TryParse(_product.Price.ToString("0.00"), out tmp))
                    TempProduct.Price = tmp;

                TempProduct.HiddenPrice = TempProduct.Price.ToString("N2");

                // Goes through the TempCena setter, so Cena also becomes the rounded price, for
                // example 12.35 instead of 12.345.
                TempCena = TempProduct.Price.ToString("F2", nf);

                // The price is masked when the user holds "CenaZak" and the type is listed, or
                // holds "CenaSprz" and the type is not listed.
                if (res2 & res3)
                {
                    TempProduct.HiddenPrice = "--.--";
                }
                if (res1 && !res3)
                {
                    TempProduct.HiddenPrice = "--.--";
                }

                // "--.--" does not parse, so Cena keeps the rounded price while the field shows
                // the mask.
                if (res2 & res3) TempCena = "--.--";
                if (res1 && !res3) TempCena = "--.--";

                TempProduct.PriceZak = _product.PriceZak;
                TempProduct.PriceSp = _product.PriceSp;
                TempProduct.PriceLitr = _product.PriceLitr;
                TempProduct.WhatPrices = _product.WhatPrices;
                TempProduct.IsAdditionalBarcode = _product.IsAdditionalBarcode;
                TempProduct.WarehouseState = _product.WarehouseState;
                TempProduct.Barcode = _product.Barcode;
                TempProduct.QuantityTimes = _product.QuantityTimes;
                TempProduct.Jm = _product.Jm;
                TempProduct.Vat = _product.Vat;
                TempProduct.Additives = _product.Additives;
                TempProduct.SerialCode = _product.SerialCode;
                TempProduct.Location = _product.Location;
                TempProduct.Comment = _product.Comment;

                TempProduct.QuantityInDoc = document.Positions.Where(p => p.Barcode == _product.Barcode).Select(s => s.Quantity).Sum();

                IsAdditives = !string.IsNullOrEmpty(_product.Additives);
                TempProduct.IsSerialCodeShow = false;
                TempProduct.IsLocationShow = false;
                TempProduct.IsCommentShow = false;
                IncomingDocumentAndMM = IncomingDocument || document.DocumentTypes == DocumentTypes.PZ || document.DocumentTypes == DocumentTypes.MM;
                if (IncomingDocumentAndMM)
                {
                    TempProduct.IsSerialCodeShow = (bool)ParametersContainer.Instance.IsSerialCodeVisible.Value;
                    // Location and comment fields appear only when visible and when no single
                    // location or comment applies to all batches.
                    TempProduct.IsLocationShow = (bool)ParametersContainer.Instance.IsLocationVisible.Value
                                                   && !(bool)ParametersContainer.Instance.IsOneLocationAllBatch.Value;
                    TempProduct.IsCommentShow = (bool)ParametersContainer.Instance.IsCommentVisible.Value
                                                  && !(bool)ParametersContainer.Instance.IsOneCommentAllBatch.Value;
                }
                // The batch button needs a batch-tracked product outside the IncomingDocumentAndMM
                // types. A licence other than EXPAND or TEST clears it, but isTr restores it when
                // TempSettings.Modules contains the listed module name.
                IsProductBatchButton = product.IsProductBatch && !IncomingDocumentAndMM;
                Boolean isTr = IsProductBatchButton;
                if (TempSettings.NoviLic != NoviLicense.EXPAND && TempSettings.NoviLic != NoviLicense.TEST)
                {
                    IsProductBatchButton = false;
                }
                if (TempSettings.Modules.Contains("ERPOptima Partie beta"))
                {
                    IsProductBatchButton = isTr;
                }
                // DocInfo is read as "Location=...|Comment=...". For example,
                // "Location=A1|Comment=x" gives Location "A1" and Comment "x", and a missing or
                // unprefixed part gives "".
                var tmpInfo = document.DocInfo.Split('|');
                Location = tmpInfo.Length > 0 && tmpInfo[0].Contains("Location=") ? tmpInfo[0].Replace("Location=", "") : "";
                Comment = tmpInfo.Length > 1 && tmpInfo[1].Contains("Comment=") ? tmpInfo[1].Replace("Comment=", "") : "";
                TempProduct.Info = _product.Info;
                TempProduct.IsJsonInInfor = _product.IsJsonInInfor;
                TempProduct.Infor = _product.Infor;
                // When Infor holds JSON, it replaces Info as a Detail list; a null result is
                // turned into an empty list.
                if (TempProduct.IsJsonInInfor)
                {
                    TempProduct.Info = JsonConvert.DeserializeObject<List<Detail>>(TempProduct.Infor);
                }
                if (TempProduct.Info == null)
                {
                    TempProduct.Info = new List<Detail>();
                }

                List<WarehouseInfo> Infos = new List<WarehouseInfo>();

                // Each non-null Detail with at least one note becomes one WarehouseInfo row. Its
                // first five non-null notes fill Item1 to Item5, split at '|' into left and right
                // texts, so "A|5" gives "A" and "5" while "A" gives "A" and "".
                foreach (Detail d in TempProduct.Info)
                {
                    if (d != null)
                    {
                        if (d.Note != null)
                        {
                            if (d.Note.Count > 0)
                            {
                                WarehouseInfo w = new WarehouseInfo
                                {
                                    IsItem1 = false,
                                    IsItem2 = false,
                                    IsItem3 = false,
                                    IsItem4 = false,
                                    IsItem5 = false,
                                };
                                Int32 j = 1;
                                foreach (String s in d.Note)
                                {
                                    if (s != null)
                                    {
                                        String[] SplitStr = s.Split('|');
                                        String bc = SplitStr.Length > 0 ? SplitStr[0] : "";
                                        String by = SplitStr.Length > 1 ? SplitStr[1] : "";
                                        switch (j)
                                        {
                                            case 1:
                                                w.Item1left = bc;
                                                w.Item1right = by;
                                                w.IsItem1 = true;
                                                break;
                                            case 2:
                                                w.Item2left = bc;
                                                w.Item2right = by;
                                                w.IsItem2 = true;
                                                break;
                                            case 3:
                                                w.Item3left = bc;
                                                w.Item3right = by;
                                                w.IsItem3 = true;
                                                break;
                                            case 4:
                                                w.Item4left = bc;
                                                w.Item4right = by;
                                                w.IsItem4 = true;
                                                break;
                                            case 5:
                                                w.Item5left = bc;
                                                w.Item5right = by;
                                                w.IsItem5 = true;
                                                break;
                                        }
                                        // j also grows past 5, but no case matches, so notes after
                                        // the fifth are ignored.
                                        j++;
                                    }
                                }
                                Infos.Add(w);
                            }
                        }
                    }
                }

                Info = Infos;
                // The info panel shows only when at least one row was built.
                IsWarehouseInfo = Infos.Count > 0;
            }
            if (product.Quantity > Decimal.Zero)
            {
                // Goes through the setter, so culture commas in the text become dots before
                // parsing.
                tempQuantity = product.Quantity.ToString();
                isPW = true;
            }
            else
            {
                isPW = false;
            }

            // With default quantities enabled, only Quantity is overwritten: it takes the preset
            // product quantity when isPW, otherwise DefaulQuantityOfProduct parsed with the
            // current culture. The tempQuantity text is not changed here.
            if ((bool)ParametersContainer.Instance.CanDisplayDefaulQuantityOfProduct.Value)
            {
                Quantity = isPW ? product.Quantity : decimal.Parse(ParametersContainer.Instance.DefaulQuantityOfProduct.Value.ToString());
            }
        }

        /// <summary>
        /// Stores the entered quantity into the document, either by merging into a position with
        /// the same barcode or by adding a new position, and then navigates away.
        /// </summary>
        public async Task OnAdd()
        {
            // A zero quantity ends the call silently, except in change-price mode or on INW
            // documents, where zero is a valid entry.
            if (!IsChangePriceType
            && Quantity == decimal.Zero
            && _document.DocumentTypes != DocumentTypes.INW
            ) return;

            // Quantities above 100000 need the user's confirmation, and declining stops the
            // addition.
            if (Quantity > 100000)
            {
                var confirmConfig = new ConfirmConfig
                {
                    Title = "Uwaga",
                    Message = $"Wprowadzono ilość={Quantity}. Czy dodać pozycję ?",
                    OkText = "Tak",
                    CancelText = "Nie"
                };
                var res = await UserDialogs.Instance.ConfirmAsync(confirmConfig);
                if (!res) return;
            }
            var getDocument = new GettingDocuments();
            // The document is reloaded by id, so the duplicate checks see the stored positions; a
            // null result ends the call without any action.
            var document = await getDocument.GetDocumentFromDatabase(_documentId);

            if (document != null)
            {
                // When DontAddTheSameDocumentItems is true a new position is always created; when
                // false the quantity merges into a position with the same barcode. Change-price
                // mode forces the merge check, where an existing position leads to a warning.
                bool addPosition = (bool)ParametersContainer.Instance.DontAddTheSameDocumentItems.Value;
                if (IsChangePriceType)
                {
                    addPosition = false;
                }
                string pozBatches = "";
                // Builds "BatchDef;name;count" entries joined by '|' from rows with a positive
                // picked count. With BatchDef "D", row "L1" at "____2" and row "L2" at "____0",
                // the result is "D;L1;2".
                if (IsProductBatchList)
                {
                    foreach (Batch b in ProductBatches)
                    {
                        Int32 ib = 0;
                        // "____2" trims to "2"; the header's "+" does not parse, so it is skipped.
                        if (Int32.TryParse(b.Val3.Trim('_').Trim(), out ib))
                            if (ib > 0)
                            {
                                // A name containing "bez cechy" is written as an empty name.
                                String vval1 = b.Val1.Contains("bez cechy") ? "" : b.Val1;
                                if (pozBatches == "")
                                {
                                    pozBatches = String.Format("{0};{1};{2}", BatchDef, vval1, ib);
                                }
                                else
                                {
                                    pozBatches += String.Format("|{0};{1};{2}", BatchDef, vval1, ib);
                                }
                            }
                    }
                }

                if (!addPosition)
                {
                    var pos = document.Positions.FirstOrDefault(p => p.Barcode == _product.Barcode);
                    if (pos != null)
                    {
                        // BlockTheSamePosition forbids a second position with the same barcode
                        // outright.
                        if ((bool)ParametersContainer.Instance.BlockTheSamePosition.Value)
                        {
                            await WarninigMessage("Istnieje już taka pozycja.", "Blokada");
                            return;
                        }
                        if (IsChangePriceType)
                        {
                            await WarninigMessage("Istnieje już przecena w tym dokumencie dla tej pozycji", "Uwaga");
                            return;
                        }
                        // Batch strings are never combined, so merging is refused when the stored
                        // position or the new input carries batches.
                        if ((pos.Batches != "") || (pozBatches != ""))
                        {
                            await WarninigMessage("Istnieją już wpisane partie dostaw na tej pozycji.", "Odmowa");
                            return;
                        }

                        // With CanModifyWarehouseState, the warehouse-state routine handles the
                        // position and its result replaces Quantity; otherwise the quantity is
                        // added and saved, so 3 plus 2 gives 5.
                        if (CanModifyWarehouseState)
                        {
                            Quantity = await _modifyingWarehouseState.ModifyWarehouseState(document, pos, Quantity);
                        }
                        else
                        {
                            pos.Quantity += Quantity;
                            await UpdatePosition(pos);
                        }

                        // The merge path pops a single page, while the add path below uses
                        // ReturnToSelectedPage.
                        await _navigation.PopAsync();
                    }
                    else
                    {
                        // No position with this barcode exists yet, so control falls through to
                        // creating one.
                        addPosition = true;
                    }
                }

                if (addPosition)
                {
                    // These checks are repeated because this branch is also reached directly when
                    // the parameter set addPosition to true.
                    if ((bool)ParametersContainer.Instance.BlockTheSamePosition.Value && document.Positions.FirstOrDefault(p => p.Barcode == _product.Barcode) != null)
                    {
                        await WarninigMessage("Istnieje już taka pozycja.", "Blokada");
                        return;
                    }
                    if ((pozBatches != "") && document.Positions.FirstOrDefault(p => p.Barcode == _product.Barcode) != null)
                    {
                        await WarninigMessage("Istnieje już taka pozycja ze wskazaniem partii dostaw.", "Blokada");
                        return;
                    }
                    // The first product carrying WhatPrices fixes that value on the document,
                    // which is saved right away. A later product with a different value is
                    // rejected, for example when the document has "A" and the product has "B".
                    if (String.IsNullOrEmpty(document.WhatPrices) && !String.IsNullOrEmpty(_product.WhatPrices))
                    {
                        document.WhatPrices = _product.WhatPrices;
                        await DependencyService.Get<PelbeRen.Repository.Repositories.DocumentRepository>().UpdateItemAsync(document);
                    }

                    if (document.WhatPrices != _product.WhatPrices)
                    {
                        await WarninigMessage($"W dokumencie są pozycje z {document.WhatPrices}. Uwórz nowy dokument aby korzystać z {_product.WhatPrices}.",
                                               "Uwaga");
                        return;
                    }
                    if (IncomingDocumentAndMM)
                    {
                        // For incoming documents and MM, each field whose visibility parameter is
                        // on must contain non-blank text.
                        if (((bool)ParametersContainer.Instance.IsSerialCodeVisible.Value
                            && (String.IsNullOrEmpty(SerialCode) || String.IsNullOrWhiteSpace(SerialCode)))
                            || ((bool)ParametersContainer.Instance.IsLocationVisible.Value
                            && (String.IsNullOrEmpty(Location) || String.IsNullOrWhiteSpace(Location)))
                            || ((bool)ParametersContainer.Instance.IsCommentVisible.Value
                            && (String.IsNullOrEmpty(Comment) || String.IsNullOrWhiteSpace(Comment))))
                        {
                            WarninigMessage("Wprowadź daną właściwość do pozycji lub dokonaj zmian w ustawieniach.", "Uwaga");
                            return;
                        }
                    }

                    // In change-price mode the position quantity is the product's WarehouseState;
                    // otherwise it is the entered Quantity. The price comes from Cena and the new
                    // price from NewPrice.
                    var newPosition = new Position
                    {
                        Quantity = IsChangePriceType ? _product.WarehouseState : Quantity,
                        QuantityTimes = _product.QuantityTimes,
                        Barcode = _product.Barcode,
                        Name = _product.Name,
                        Jm = _product.Jm,
                        Vat = _product.Vat,
                        Price = Cena,
                        PriceZak = _product.PriceZak,
                        PriceSp = _product.PriceSp,
                        PriceLitr = _product.PriceLitr,
                        NewPrice = NewPrice,
                        Symbol = _product.Symbol,
                        QuantityMin = stanMinproduktu,
                        QuantityMax = stanMaxproduktu,
                        SerialCode = SerialCode,
                        Location = Location,
                        Comment = Comment,
                        Batches = pozBatches
                    };

                    // The warehouse state is adjusted before the position is saved, and never in
                    // change-price mode.
                    if (!IsChangePriceType)
                    {
                        if (CanModifyWarehouseState)
                        {
                            Quantity = await _modifyingWarehouseState.ModifyWarehouseState(document, newPosition, Quantity);
                        }
                    }

                    var addPositionToDatabase = new AddPositionToDatabase();
                    await addPositionToDatabase.Add(newPosition, _documentId);

                    ReturnToSelectedPage(typeof(AddPositionPage), _navigation);
                }
            }
        }

        /// <summary>
        /// The batch button handler. It closes an open list, or it loads either the attribute list
        /// or the batch list into ProductBatches.
        /// </summary>
        public async Task ExecuteOnBatchClick()
        {
            // Ignored while another load is running or when the product has no stored Id.
            if (IsBusy)
                return;
            if (_product.Id == 0)
                return;

            // The quantity is reset to "0" because it is rebuilt from batch picks.
            tempQuantity = 0.ToString();

            if (IsProductBatchList || IsProductAttrList)
            {
                // Because BatchSignature is cleared at the end of each completed lookup, pressing
                // the button again with a list open closes the list. The only exception is when
                // BatchSignature was set in between.
                if (BatchSignature == "")
                {
                    IsProductAttrList = false;
                    IsProductBatchList = false;
                    BatchSignature = "";
                    BatchDef = "";
                    ProductBatches = new List<Batch>();
                    SetQuantityFocus.Invoke();
                    return;
                }
            }

            IsBusy = true;

            // Header row shown while the lookup runs; it is the only row left when the lookup
            // fails or returns nothing.
            ProductBatches = new List<Batch>()
            {   new Batch()
                {
                   Val1 = "          DOSTĘPNE PARTIE", Val2 = "", Val2b = "", Val3 = ""
                }
            };


            var noviBatch = await new GettingProduct().GetProductBatches(_product.Id.ToString(), BatchSignature);
            if (noviBatch != null)
            {
                if (!noviBatch.isError)
                {
                    if (noviBatch.BatchItems != null)
                    {
                        if (noviBatch.BatchItems.Count > 0)
                        {
                            // A single item with empty Val2 and Val3 is taken as the only
                            // attribute, and a second lookup is made with a signature built from
                            // it. For example, WId 3 and Val1 "X" give "1;3;X".
                            if (noviBatch.BatchItems.Count == 1)
                            {
                                if ((noviBatch.BatchItems[0].Val2 == null) || (noviBatch.BatchItems[0].Val2 == ""))
                                {
                                    if ((noviBatch.BatchItems[0].Val3 == null) || (noviBatch.BatchItems[0].Val3 == ""))
                                    {
                                        BatchDef = noviBatch.BatchItems[0].Val1;
                                        BatchSignature = String.Format("{0};{1};{2}", 1, WId, BatchDef);
                                        var noviBatch2 = await new GettingProduct().GetProductBatches(_product.Id.ToString(), BatchSignature);
                                        if (noviBatch2 != null)
                                        {
                                            if (!noviBatch2.isError)
                                            {
                                                if (noviBatch2.BatchItems != null)
                                                {
                                                    if (noviBatch2.BatchItems.Count > 0)
                                                    {
                                                        noviBatch = noviBatch2;
                                                    }
                                                    else
                                                    {
                                                        // A failed or empty second lookup becomes an empty
                                                        // list, so only the header row is shown.
                                                        noviBatch = new NoviBatch
                                                        {
                                                            Error = "",
                                                            isError = false,
                                                            BatchItems = new List<Batch>()
                                                        };
                                                    }
                                                }
                                                else
                                                {
                                                    noviBatch = new NoviBatch
                                                    {
                                                        Error = "",
                                                        isError = false,
                                                        BatchItems = new List<Batch>()
                                                    };
                                                }
                                            }
                                            else
                                            {
                                                noviBatch = new NoviBatch
                                                {
                                                    Error = "",
                                                    isError = false,
                                                    BatchItems = new List<Batch>()
                                                };
                                            }
                                        }
                                        else
                                        {
                                            noviBatch = new NoviBatch
                                            {
                                                Error = "",
                                                isError = false,
                                                BatchItems = new List<Batch>()
                                            };
                                        }
                                    }
                                }
                            }

                            // The header text depends on whether a signature was used, which tells
                            // the batch list apart from the attribute list.
                            string poz1Text = BatchSignature != "" ? String.Format("          DOSTĘPNE PARTIE ({0})", BatchDef) : "          WYBIERZ ATRYBUT PARTII";
                            if (BatchSignature != "")
                            {
                                foreach (Batch b in noviBatch.BatchItems)
                                {
                                    // Batch rows start with nothing picked, written as "____0" to
                                    // keep the five-character width.
                                    b.Val3 = "____0";
                                }
                            }
                            ProductBatches = noviBatch.BatchItems;
                            // The header always goes to index 0 with "+", which the summing loops
                            // skip.
                            ProductBatches.Insert(0, new Batch()
                            {
                                Val1 = poz1Text,
                                Val2 = "", Val2b = "", Val3 = "+"
                            });
                            IsProductAttrList = false;
                            IsProductBatchList = false;
                            // Exactly one of the two list flags is set, and the signature decides
                            // which.
                            if (BatchSignature == "")
                            {
                                IsProductAttrList = true;
                            }
                            else
                            {
                                IsProductBatchList = true;
                            }

                        }
                    }
                }
            }
            // Reached on every path after the busy flag is set, so IsBusy is always released.
            BatchSignature = "";
            IsBusy = false;

            SetBatchSearchFocus.Invoke();
        }

        /// <summary>
        /// Adds one to the picked count of row i when it stays within the row's available amount,
        /// then writes the total of all rows after the header into tempQuantity. For example, Val2
        /// "3" and Val3 "____2" give "____3".
        /// </summary>
        public async Task RefreshBatchs(int i, bool isVoice = false)
        {
            Int32 J = 0;
            Decimal d;
            d = 0;
            // A non-numeric Val3, such as the header's "+", skips the update and only restores
            // focus.
            if (Int32.TryParse(ProductBatches[i].Val3.Replace("_", "").Replace(" ", ""), out J))
            {
                J++;
                // Val2 is parsed with '.' as the separator; if parsing fails, d stays 0 and every
                // increment is refused.
                Decimal.TryParse(ProductBatches[i].Val2.Trim(), NumberStyles.Any, numf, out d);
                if (J <= d)
                {
                    ProductBatches[i].Val3 = J.ToString().PadLeft(5, '_');

                    List<Batch> batches = new List<Batch>();
                    Int32 ii = 0;
                    Int32 sampleCount = 0;
                    foreach (Batch b in ProductBatches)
                    {
                        Int32 J1 = 0;
                        batches.Add(b);
                        // Index 0, the header, is excluded from the sum. With other rows at 3 and
                        // 1, tempQuantity becomes "4", and through the setter Quantity becomes 4.
                        if ((sampleCount > 0) && Int32.TryParse(b.Val3.Replace("_", "").Replace(" ", ""), out J1))
                        {
                            ii += J1;
                        }
                        sampleCount++;
                    }
                    // The header marker is set back to "+".
                    batches[0].Val3 = "+";
                    ProductBatches = batches;
                    tempQuantity = ii.ToString();
                    if (isVoice)
                    {
                        await DependencyService.Get<NoviVelvet.Droid.Device.ISoundService>().PlayDodano();
                    }
                }
                else
                {
                    // The PlayBrak sound plays when the increment would pass the available amount.
                    await DependencyService.Get<NoviVelvet.Droid.Device.ISoundService>().PlayBrak();
                }
            }
            SetBatchSearchFocus.Invoke();
        }
        /// <summary>
        /// Caps each row's picked count at its available amount, so Val2 "2" with "____5" becomes
        /// "____2". Val2 must parse as a whole number: "2.5" leaves J at 0 and cuts any count to
        /// "____0". tempQuantity is not recomputed here.
        /// </summary>
        public async Task RefreshAllBatchs()
        {
            foreach (Batch b in ProductBatches)
            {
                Int32 J = 0;
                Int32 JJ = 0;
                Int32.TryParse(b.Val2.Trim(), NumberStyles.Any, nf, out J);
                Int32.TryParse(b.Val3.Replace("_", "").Replace(" ", ""), out JJ);
                if (JJ > J)
                {
                    b.Val3 = J.ToString().PadLeft(5, '_');
                }
            }
        }


        /// <summary>
        /// Pads every Val3 to five characters, so "4" becomes "____4", then sums the rows after the
        /// header into tempQuantity. The header is padded to "____+" too, which is why it is reset
        /// to "+" afterwards.
        /// </summary>
        public async Task RefreshBatchs2()
        {
            List<Batch> batches = new List<Batch>();
            Int32 ii = 0;
            Int32 sampleCount = 0;
            foreach (Batch b in ProductBatches)
            {
                b.Val3 = b.Val3.PadLeft(5, '_');

                Int32 J1 = 0;
                batches.Add(b);
                if ((sampleCount > 0) && Int32.TryParse(b.Val3.Replace("_", "").Replace(" ", ""), out J1))
                {
                    ii += J1;
                }
                sampleCount++;
            }
            batches[0].Val3 = "+";
            ProductBatches = batches;
            tempQuantity = ii.ToString();
        }


        /// <summary>
        /// Saves a changed position; the merge path of OnAdd uses it.
        /// </summary>
        internal async Task UpdatePosition(Position position)
        {
            var updatePositionInDatabase = new UpdatePositionInDatabase();
            await updatePositionInDatabase.Update(position);
        }

        /// <summary>
        /// A null product gives false, because a lifted comparison with null is false; an Id of 0
        /// also counts as not stored.
        /// </summary>
        private bool IsProductExistsInDatabase()
        {
            return _product?.Id > 0;
        }

        public string DocumentTitle
        {
            get { return _documentTitle; }
            set { SetProperty(ref _documentTitle, value); }
        }

        /// <summary>
        /// When true, OnAdd accepts a zero quantity, uses WarehouseState as the quantity and
        /// refuses to merge. The constructor never sets it.
        /// </summary>
        public bool IsChangePriceType
        {
            get { return _isChangePriceType; }
            set { SetProperty(ref _isChangePriceType, value); }
        }

        public bool IncomingDocument
        {
            get { return incomingDocument; }
            set { SetProperty(ref incomingDocument, value); }
        }

        public ProductPlus TempProduct
        {
            get { return _tempProduct; }
            set { SetProperty(ref _tempProduct, value); }
        }

        public bool IsAdditives
        {
            get { return isAdditives; }
            set { SetProperty(ref isAdditives, value); }
        }
        public bool IsWarehouseInfo
        {
            get { return isWarehouseInfo; }
            set { SetProperty(ref isWarehouseInfo, value); }
        }
        public List<WarehouseInfo> Info
        {
            get { return info; }
            set { SetProperty(ref info, value); }
        }
        /// <summary>
        /// Starts empty and is required in OnAdd for incoming documents and MM when its visibility
        /// parameter is on.
        /// </summary>
        public string SerialCode
        {
            get { return serialCode; }
            set { SetProperty(ref serialCode, value); }
        }
        /// <summary>
        /// Prefilled by the constructor from the document's DocInfo; in the IncomingDocumentAndMM
        /// types it is checked the same way as SerialCode.
        /// </summary>
        public string Location
        {
            get { return location; }
            set { SetProperty(ref location, value); }
        }
        public string Comment
        {
            get { return comment; }
            set { SetProperty(ref comment, value); }
        }
        public bool IsProductBatchButton
        {
            get { return isProductBatchButton; }
            set { SetProperty(ref isProductBatchButton, value); }
        }
        public bool IsProductBatchList
        {
            get { return isProductBatchList; }
            set { SetProperty(ref isProductBatchList, value); }
        }
        public bool IsProductAttrList
        {
            get { return isProductAttrList; }
            set { SetProperty(ref isProductAttrList, value); }
        }
        public List<Batch> ProductBatches
        {
            get { return productBatches; }
            set { SetProperty(ref productBatches, value); }
        }
        public string SearchBatchScan
        {
            get { return searchBatchScan; }
            set { SetProperty(ref searchBatchScan, value); }
        }


    }
}
