/*
 * Prepares a product for adding as a position to a document and then adds it. The constructor
 * copies the product into `TempProduct` and splits its pipe-delimited `Additives`. It also finds
 * the product's last local `FwrInvW` position and, when HTTP transmission is on and the device is
 * connected, asks the server for stock info and delivery history. From that it builds the
 * `DeliveryHist` rows and the list height `LvHight`. The text setters `tempQuantity`, `TempCena`
 * and `tmpNewPrice` parse user input into `Quantity`, `Cena` and `NewPrice`. `OnAdd` reads these,
 * reloads the document, and either merges into an existing position with the same barcode or
 * stores a new one.
 */
using Acr.UserDialogs;
using PelbeRen.BussinessLayer.Documents;
using PelbeRen.Data.Enums;
using PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Documents.AddingPosition
{
    public class AddQuantitycaltezaVM : BaseViewModel
    {
        private Product _product;
        private INavigation _navigation;
        private int _documentId;
        private Document _document;
        /// <summary>
        /// Uses "." as the decimal separator whatever the device culture. It parses all three text
        /// inputs and formats `TempCena`, so "12.50" is read the same on every device.
        /// </summary>
        private NumberFormatInfo nf = new System.Globalization.NumberFormatInfo { NumberDecimalSeparator = "." };
        private ModifyingWarehouseState _modifyingWarehouseState;

        decimal stanMinproduktu;
        decimal stanMaxproduktu;
        List<WarehousesStatecalteza> info = new List<WarehousesStatecalteza>();
        List<DeliveryHistory> deliveryHist = new List<DeliveryHistory>();

        /// <summary>
        /// Queried only inside the constructor, and only when HTTP transmission is enabled and the
        /// device reports a connection.
        /// </summary>
        HttpGetViewModel getInfoFromNoviSerwer;
        public AddQuantitycaltezaVM(Product product, Document document, INavigation navigation)
        {
            TempProduct = new ProductPluscalteza();
            _document = document;
            IsDisplayed = false;
            IncomingDocument = false;

            _documentId = document.Id;
            _product = product;
            TempProduct.Barcode = _product.Barcode;
            _product.Id = product.Id;
            _navigation = navigation;
            DocumentTitle = string.Format("Pracujesz na {0}: {1}", document.DocumentTypes.ToString(), document.Number);
            _modifyingWarehouseState = new ModifyingWarehouseState();

            getInfoFromNoviSerwer = new HttpGetViewModel();
            LvHight = 100;

            // When neither the product id is positive nor the document id is non-zero, this block
            // is skipped. `IsDisplayed` and `IncomingDocument` then stay false and only the
            // default quantity below is applied.
            if (_product?.Id > 0 || _documentId != 0)
            {
                IsDisplayed = true;
                // Exactly these four document types count as incoming.
                IncomingDocument = document.DocumentTypes == DocumentTypes.FwrWZ || document.DocumentTypes == DocumentTypes.FwrPZ
                    || document.DocumentTypes == DocumentTypes.FwrInvP || document.DocumentTypes == DocumentTypes.HandlowyPrzyjecie;

                TempProduct.Name = _product.Name;
                TempProduct.Symbol = _product.Symbol;
                // Rounds to two decimals by formatting with "N2" and converting back, both under
                // the current culture. With an English culture 1234.567 becomes "1,234.57" and
                // then 1234.57.
                TempProduct.Price = Convert.ToDecimal(_product.Price.ToString("N2"));
                // Going through the `TempCena` setter also sets `Cena`, which becomes the position
                // price in `OnAdd`.
                TempCena = _product.Price.ToString("F2", nf);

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

                // pozycje takie same
                TempProduct.QuantityInDoc = _document.Positions.Where(p => p.Barcode == _product.Barcode).Select(s => s.Quantity).Sum();

                // info o dodatku kasjerskim + wyciagniecie koncowek
                TempProduct.Kast1 = "";
                // All `Kast` and `Opis` fields start empty or false, so they keep these values
                // when `Additives` is missing or does not split into exactly nine fields.
                TempProduct.Kast2 = "";
                TempProduct.Kast3 = "";
                TempProduct.Kast4 = "";
                TempProduct.Kast5 = "";
                TempProduct.IsKast1 = false;
                TempProduct.IsKast2 = false;


                TempProduct.Opis1 = "";
                TempProduct.Opis2 = "";
                TempProduct.Opis3 = "";
                TempProduct.Opis4 = "";
                TempProduct.IsOpis2 = false;
                TempProduct.IsOpis3 = false;
                TempProduct.IsOpis4 = false;

                // Field mapping after splitting on '|': [0] to `Kast2`, [1] a date plus [2] a day
                // count to `Kast4`, [3] to `Kast5`, [4] a yyyyMMdd date to `Kast3`, and [5] to [8]
                // to `Opis1` to `Opis4`.
                if (!string.IsNullOrEmpty(_product.Additives))
                {
                    DateTime dta;
                    int dl = 0;

                    string[] kast = _product.Additives.Split('|');
                    if (kast.Length == 9)
                    {
                        TempProduct.Kast1 = "";
                        TempProduct.Kast2 = kast[0];
                        // `IsKast1` is true only when field [0] is exactly "Wysprzedaż".
                        TempProduct.IsKast1 = TempProduct.Kast2 == "Wysprzedaż";
                        if (!string.IsNullOrEmpty(kast[4]) && kast[4].Length >= 8)
                        {
                            // Reorders an eight-or-more character yyyyMMdd value into dd-MM-yyyy.
                            // A shorter or empty value is copied unchanged.
                            TempProduct.Kast3 = string.Format("{0}-{1}-{2}", kast[4].Substring(6, 2), kast[4].Substring(4, 2), kast[4].Substring(0, 4));
                        }
                        else
                        {
                            TempProduct.Kast3 = kast[4];
                        }
                        // If the day count does not parse, `dl` stays 0. `Kast4` is then the
                        // unshifted date and `IsKast2` stays false.
                        int.TryParse(kast[2], out dl);

                        // The date is parsed with the current culture. If it fails, `Kast4` is
                        // empty even when a day count is present.
                        TempProduct.Kast4 = DateTime.TryParse(kast[1], out dta) ? dta.AddDays(dl).ToString("dd-MM-yyyy") : "";
                        TempProduct.IsKast2 = dl > 0;
                        TempProduct.Kast5 = kast[3];
                        // dodatki N
                        TempProduct.Opis1 = kast[5];
                        TempProduct.Opis2 = kast[6];
                        TempProduct.Opis3 = kast[7];
                        TempProduct.Opis4 = kast[8];
                        TempProduct.IsOpis2 = !string.IsNullOrEmpty(kast[6]);
                        TempProduct.IsOpis3 = !string.IsNullOrEmpty(kast[7]);
                        TempProduct.IsOpis4 = !string.IsNullOrEmpty(kast[8]);
                    }
                }

                //czyli info o  dostawach z dokumentow
                var positions = Task.Run(async () => await DependencyService.Get<PositionRepository>().GetAllAsync()).Result;
                var dokumenty = Task.Run(async () => await DependencyService.Get<DocumentRepository>().GetAllAsync()).Result;

                // Both dictionaries start with a single "OFFLINE" key. When the server is not
                // asked, `Kast1b` and the delivery list therefore show the offline text instead of
                // server data.
                var dHist = new Dictionary<string, string> { { "OFFLINE", "" } };
                var dDelHist = new Dictionary<string, string> { { "OFFLINE", "" } };

                // Both server calls run synchronously through `Task.Run(...).Result`, so the
                // constructor waits for them. Their results replace the placeholder dictionaries.
                if ((bool)PelbeRen.Configuration.ParametersContainer.Instance.TransmissionThroughHttp.Value && CrossConnectivity.Current.IsConnected)
                {
                    dHist = Task.Run(async () => await getInfoFromNoviSerwer.GetInfo(_product.Barcode)).Result;
                    dDelHist = Task.Run(async () => await getInfoFromNoviSerwer.GetHistDostaw(_product.Barcode, _document.ContrId)).Result;
                }

                var jm = "";
                // Collects the ids of `FwrInvW` documents that are not marked `IsForCompletion`.
                // Their positions serve as the local source of the last inventory entry.
                List<int> idikiDokumentow = dokumenty.Where(d => !d.IsForCompletion && d.DocumentTypes == DocumentTypes.FwrInvW).Select(s => s.Id).ToList();

                // Takes the last matching position in repository order. Its `Jm` also labels the
                // server quantity in `Kast1b`.
                var szukanaPozycja = positions.Where(i => i.Barcode == _product.Barcode && idikiDokumentow.Contains(i.DocumentId)).LastOrDefault();
                if (szukanaPozycja != null)
                {
                    jm = szukanaPozycja.Jm;
                    var doc = dokumenty.FirstOrDefault(d => d.Id == szukanaPozycja.DocumentId);

                    // An eight-character yyyyMMdd document date is shown as dd.MM.yyyy. Any other
                    // length is shown as stored.
                    var invDateTempVAL = doc.Date.Length == 8 ? $"{doc.Date.Substring(6, 2)}.{doc.Date.Substring(4, 2)}.{doc.Date.Substring(0, 4)}" : doc.Date;
                    // The nullable sum gives 0 instead of failing when no position carries that
                    // id.
                    var iloscPozycji = positions.Where(i => i.Id == szukanaPozycja.Id).Sum(s => (decimal?)s.Quantity) ?? 0;
                    TempProduct.Kast1 = $"{invDateTempVAL} ilość {iloscPozycji.ToString("N2")} {jm}";
                }
                else
                {
                    TempProduct.Kast1 = " Brak";
                }

                // The server reply is used only when both "DATA" and "ILOSC" are present. The date
                // is cut to its first ten characters, and any other reply falls through to the
                // offline or " Brak" text.
                if (dHist.ContainsKey("DATA") && dHist.ContainsKey("ILOSC"))
                {
                    var doFili = dHist["DATA"].Length >= 10 ? dHist["DATA"].Substring(0, 10) : dHist["DATA"];
                    TempProduct.Kast1b = $"{doFili} ilość {dHist["ILOSC"]} {jm}";
                }
                else if (dHist.ContainsKey("OFFLINE"))
                {
                    TempProduct.Kast1b = "jesteś offline";
                }
                else
                {
                    TempProduct.Kast1b = " Brak";
                }

                // Starts at 30 for the header row and grows by 30 for each further row. With two
                // deliveries and no contractor on the document it reaches 30 + 2 × (30 + 24) =
                // 138.
                int rowCount = 30;

                DeliveryHist = new List<DeliveryHistory>();

                // The header row is always first, so a `Count` above 1 later means at least one
                // real row exists.
                DeliveryHist.Add(new DeliveryHistory()
                {
                    Date = "  Data",
                    DocumentNr = "Nr.dokumentu  ",
                    ContractorName = "",
                    Price = "cena netto ",
                    Quantity = " ilość"
                });

                if (dDelHist.ContainsKey("OFFLINE"))
                {
                    DeliveryHist.Add(new DeliveryHistory()
                    {
                        Date = "jesteś offline",
                        DocumentNr = "",
                        Price = "",
                        IsContrahentVisible = false,
                        Quantity = ""
                    });
                    // Offline mode adds one message row, giving a height of 60.
                    rowCount += 30;
                }
                else
                {
                    // Keys are ignored. Each value must split by '|' into at least five fields
                    // (date, document number, price, contractor, quantity), and shorter entries
                    // are skipped without adding height.
                    foreach (var item in dDelHist)
                    {
                        var dostawa = item.Value.Split('|');

                        if (dostawa.Count() > 4)
                        {
                            DeliveryHist.Add(new DeliveryHistory()
                            {
                                Date = dostawa[0].PadLeft(10),
                                DocumentNr = dostawa[1],
                                Price = dostawa[2].PadLeft(12),
                                ContractorName = dostawa[3],
                                Quantity = dostawa[4].PadLeft(12),
                                IsContrahentVisible = string.IsNullOrEmpty(_document.ContrId)
                            });
                            rowCount += 30;

                            // Without a contractor on the document, each row also shows its
                            // contractor name and takes 24 more height.
                            if (string.IsNullOrEmpty(_document.ContrId))
                            {
                                rowCount += 24;
                            }
                        }
                    }
                }

                // The offline message row also counts here, so the list is shown offline too.
                IsDisplayedDeliveryHist = IsDisplayed && DeliveryHist.Count > 1;
                LvHight = rowCount;
            }

            // Runs even when the detail block was skipped. The parameter's text is parsed with the
            // current culture and written to `Quantity` directly, so `tempQuantity` keeps its old
            // text.
            if ((bool)PelbeRen.Configuration.ParametersContainer.Instance.CanDisplayDefaulQuantityOfProduct.Value)
            {
                Quantity = decimal.Parse(PelbeRen.Configuration.ParametersContainer.Instance.DefaulQuantityOfProduct.Value.ToString());
            }


        }

        /// <summary>
        /// Delegates storage of a changed existing position to `UpdatePositionInDatabase`.
        /// </summary>
        internal async Task UpdatePosition(Position position)
        {

            var updateClass = new UpdatePositionInDatabase();
            await updateClass.Update(position);
        }

        /// <summary>
        /// Ends with navigation on success and returns early, without navigating, on every
        /// rejection.
        /// </summary>
        public async Task OnAdd()
        {
            // A zero quantity is ignored unless in price-change mode, where the quantity comes
            // from the warehouse state instead.
            if (!IsChangePriceType && Quantity == 0) { return; }

            // A quantity above 100000 needs confirmation, and answering "Nie" stops the add.
            if (Quantity > 100000)
            {
                var confirmed = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
                {
                    Title = "Uwaga",
                    Message = string.Format("Wprowadzono ilość={0}. Czy dodać pozycję ?", Quantity),
                    OkText = "Tak",
                    CancelText = "Nie"
                });
                if (!confirmed) { return; }
            }

            // Reloads the document by id so the duplicate checks below see its current positions,
            // not the ones captured at construction.
            var document = await new GettingDocuments().GetDocumentFromDatabase(_documentId);

            if (document == null) { return; }

            // When this parameter is true, the merge branch is skipped and a new position is
            // always attempted. When false, a position with the same barcode is looked for first.
            bool addPosition = (bool)PelbeRen.Configuration.ParametersContainer.Instance.DontAddTheSameDocumentItems.Value;

            // Price-change mode always checks for an existing position first, so a second price
            // change for the same barcode can be refused.
            if (this.IsChangePriceType)
            {
                addPosition = false;
            }

            if (!addPosition)
            {
                var pos = document.Positions.FirstOrDefault(p => p.Barcode == _product.Barcode);
                if (pos != null)
                {
                    if ((bool)PelbeRen.Configuration.ParametersContainer.Instance.BlockTheSamePosition.Value)
                    {
                        await WarninigMessage("Istnieje już taka pozycja.", "Blokada");
                        return;
                    }
                    else
                    {
                        if (this.IsChangePriceType)
                        {
                            await WarninigMessage("Istnieje już przecena w tym dokumencie dla tej pozycji", "Uwaga");
                            return;
                        }

                        // `ModifyWarehouseState` may return a different quantity. Otherwise the
                        // quantities simply add, so an existing 3 plus an entered 2 is stored as
                        // 5.
                        if (this.CanModifyWarehouseState)
                        {
                            Quantity = await _modifyingWarehouseState.ModifyWarehouseState(document, pos, Quantity);
                        }
                        else
                        {
                            pos.Quantity += Quantity;
                            await UpdatePosition(pos);
                        }
                        // After a merge `addPosition` is still false, so the add block below is
                        // skipped and only this pop happens.
                        await _navigation.PopAsync();
                    }
                }
                else
                {
                    addPosition = true;
                }
            }
            if (addPosition)
            {
                // Checked again because this branch is reached directly when
                // `DontAddTheSameDocumentItems` is true.
                if ((bool)PelbeRen.Configuration.ParametersContainer.Instance.BlockTheSamePosition.Value && document.Positions.FirstOrDefault(p => p.Barcode == _product.Barcode) != null)
                {
                    await WarninigMessage("Istnieje już taka pozycja.", "Blokada");
                    return;
                }

                // An empty price kind on the document is taken from the first product added. After
                // that, any product with a different `WhatPrices` is refused.
                if (string.IsNullOrEmpty(document.WhatPrices) && !string.IsNullOrEmpty(_product.WhatPrices))
                {
                    document.WhatPrices = _product.WhatPrices;
                    await DependencyService.Get<DocumentRepository>().UpdateItemAsync(document);
                }

                if (document.WhatPrices != _product.WhatPrices)
                {
                    await WarninigMessage(String.Format("W dokumencie są pozycje z {0}. Uwórz nowy dokument aby korzystać z {1}.", document.WhatPrices, _product.WhatPrices), "Uwaga");
                    return;
                }

                // In price-change mode the position quantity is the product's warehouse state.
                // `Price` comes from `Cena` and `NewPrice` from `tmpNewPrice`, not from the
                // product.
                Position position = new Position()
                {
                    Quantity = this.IsChangePriceType ? _product.WarehouseState : Quantity,
                    QuantityTimes = _product.QuantityTimes,
                    Barcode = _product.Barcode,
                    Name = _product.Name,
                    Jm = _product.Jm,
                    Vat = _product.Vat,
                    Price = this.Cena,
                    PriceZak = _product.PriceZak,
                    PriceSp = _product.PriceSp,
                    PriceLitr = _product.PriceLitr,
                    NewPrice = this.NewPrice,
                    Symbol = _product.Symbol,
                    QuantityMin = stanMinproduktu,
                    QuantityMax = stanMaxproduktu
                };

                // Skipped in price-change mode, which changes only prices.
                if (!this.IsChangePriceType && this.CanModifyWarehouseState)
                {
                    Quantity = await _modifyingWarehouseState.ModifyWarehouseState(document, position, Quantity); //ilość może sie zmienic w przypadku dokumentu wartosciowego
                }

                var addingClass = new AddPositionToDatabase();
                await addingClass.Add(position, _documentId);
                // Returns to the `AddPositionPage` in the navigation stack instead of popping a
                // single page as the merge branch does.
                ReturnToSelectedPage(typeof(AddPositionPage), _navigation);
            }
        }

        public decimal Quantity { get; set; }
        private string _tempquantity;

        public string tempQuantity
        {
            get { return _tempquantity; }
            set
            {
                // Turns a comma into a dot, so "2,5" becomes "2.5" and parses to 2.5. Text that
                // does not parse sets `Quantity` to 0, while the normalized text is still stored.
                value = value.Replace(',', '.');

                try
                {
                    Quantity = Convert.ToDecimal(value, nf);
                }
                catch
                {
                    Quantity = 0;
                }
                SetProperty(ref _tempquantity, value);
            }
        }

        public decimal Cena { get; set; }
        private string tempCena;

        public string TempCena
        {
            get { return tempCena; }
            set
            {
                // Same parsing as for quantity: the comma becomes a dot, and text that does not
                // parse gives a price of 0.
                value = value.Replace(',', '.');

                try
                {
                    Cena = Convert.ToDecimal(value, nf);
                }
                catch
                {
                    Cena = 0;
                }
                SetProperty(ref tempCena, value);
            }
        }

        public decimal NewPrice { get; set; }
        private string _tmpnewPrice;

        public string tmpNewPrice
        {
            get { return _tmpnewPrice; }
            set
            {
                value = value.Replace(',', '.');
                // With more than one dot the last character is dropped, so "1.5." typed after
                // "1.5" is trimmed back to "1.5".
                if (value.Count(c => c == '.') > 1)
                {
                    value = value.Remove(value.Length - 1);
                }

                try
                {
                    NewPrice = Convert.ToDecimal(value, nf);
                }
                catch
                {
                    NewPrice = 0;
                }
                SetProperty(ref _tmpnewPrice, value);
            }
        }

        public List<WarehousesStatecalteza> Info { get => info; set => SetProperty(ref info, value); }
        public List<DeliveryHistory> DeliveryHist { get => deliveryHist; set => SetProperty(ref deliveryHist, value); }


        private string _documentTitle;
        public string DocumentTitle
        {
            get => _documentTitle;
            set => SetProperty(ref _documentTitle, value);
        }

        private bool _isChangePriceType;
        public bool IsChangePriceType
        {
            get => _isChangePriceType;
            set => SetProperty(ref _isChangePriceType, value);
        }

        private bool isDisplayedDeliveryHist;
        /// <summary>
        /// True only when the detail block ran and the list holds more than the header row.
        /// </summary>
        public bool IsDisplayedDeliveryHist
        {
            get => isDisplayedDeliveryHist;
            set => SetProperty(ref isDisplayedDeliveryHist, value);
        }

        private int lvHight;

        /// <summary>
        /// List height set by the constructor from the number and kind of delivery rows.
        /// </summary>
        public int LvHight
        {
            get { return lvHight; }
            set { SetProperty(ref lvHight, value); }
        }

        private bool incomingDocument;

        /// <summary>
        /// True for the four incoming document types checked in the constructor.
        /// </summary>
        public bool IncomingDocument
        {
            get { return incomingDocument; }
            set { SetProperty(ref incomingDocument, value); }
        }

        private ProductPluscalteza _tempProduct;

        public ProductPluscalteza TempProduct
        {
            get { return _tempProduct; }
            set { SetProperty(ref _tempProduct, value); }
        }

        /// <summary>
        /// Extends `Product` with display-only fields the constructor fills. These include the
        /// summed quantity already in the document, the parsed `Additives` text with its visibility
        /// flags, and the local and server last-inventory texts.
        /// </summary>
        public class ProductPluscalteza : Product
        {
            public decimal QuantityInDoc { get; set; }
            public string Kast1 { get; set; }
            public string Kast1b { get; set; }
            public string Kast2 { get; set; }
            public string Kast3 { get; set; }
            public string Kast4 { get; set; }
            public string Kast5 { get; set; }
            public bool IsKast1 { get; set; }
            public bool IsKast2 { get; set; }

            public string Opis1 { get; set; }
            public string Opis2 { get; set; }
            public string Opis3 { get; set; }
            public string Opis4 { get; set; }
            public bool IsOpis2 { get; set; }
            public bool IsOpis3 { get; set; }
            public bool IsOpis4 { get; set; }

        }

    }



}
