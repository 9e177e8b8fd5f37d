/*
 * Collects a serial code, location and comment for a product being added to a document, then
 * builds a position from that product. The page binds to the text and flag properties, and
 * OnAddCommand runs OnAdd. OnAdd checks that each enabled field is not blank and takes any
 * location or comment left empty from the document's DocInfo. It then appends the position to the
 * document, saves it through AddPositionToDatabase and returns to AddPositionPage.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PelbeRen.BussinessLayer.Documents;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Documents.AddingPosition;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Documents.PositionAdditives
{
    public class AddPositionAdditivesVM : BaseViewModel
    {
        //In this view we have Serial code
        Product product;                //product 
        INavigation navigation;           //navigation system
        Document document;                //document to open

        private string serialCode;
        private string location;
        private string comment;
        /// <summary>
        /// These flags mark which of the three inputs are required; OnAdd checks a text value only
        /// when its flag is true.
        /// </summary>
        private bool isSerialCode;
        private bool isLocation;
        private bool isComment;
        public int WhatOnAddClick = 0;

        String documentTitle;
        public Command OnAddCommand { get; set; }

        /// <summary>
        /// Assigned by the view and called with no null check when validation fails, so it must be
        /// set before OnAdd can reject input.
        /// </summary>
        public Action SetFocus { get; set; }

        public string SerialCode
        {
            get { return serialCode; }
            set { SetProperty(ref serialCode, value); }
        }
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

        public bool IsSerialCode
        {
            get { return isSerialCode; }
            set { SetProperty(ref isSerialCode, value); }
        }
        public bool IsLocation
        {
            get { return isLocation; }
            set { SetProperty(ref isLocation, value); }
        }
        public bool IsComment
        {
            get { return isComment; }
            set { SetProperty(ref isComment, value); }
        }

        public string DocumentTitle
        {
            get => documentTitle;
            set => SetProperty(ref documentTitle, value);
        }


        public AddPositionAdditivesVM(Product prod, Document doc, INavigation nav)
        {
            product = prod;
            document = doc;
            navigation = nav;
            // The title joins the document type's ToString text with the document number.
            DocumentTitle = $"Pracujesz na {document.DocumentTypes.ToString()}: {document.Number}";

            // The command wraps OnAdd in an async lambda so the binding can trigger the whole
            // add-and-save sequence.
            OnAddCommand = new Command(async () => await OnAdd());
        }

        //on Add function - get object and add it into the database
        public async Task OnAdd()
        {
            //if is filled
            bool checkError = false;
            if (IsSerialCode)
            {
                // IsNullOrWhiteSpace also catches empty and null, so a value such as "   " fails
                // here whenever the flag is set.
                if (String.IsNullOrEmpty(SerialCode) || String.IsNullOrWhiteSpace(SerialCode))
                    checkError = true;
            }
            if (IsLocation)
            {
                if (String.IsNullOrEmpty(Location) || String.IsNullOrWhiteSpace(Location))
                    checkError = true;
            }
            // Reads the backing field isComment, which holds the same value as IsComment.
            if (isComment)
            {
                if (String.IsNullOrEmpty(Comment) || String.IsNullOrWhiteSpace(Comment))
                    checkError = true;
            }

            // On any error the method returns before the position is created, added or saved.
            if (checkError == true)
            {
                SetFocus();         //set focus to control, which is empty
                System.Threading.Thread.Sleep(300);     //wait till animation is done
                WarninigMessage("Wprowadź daną właściwość do pozycji lub dokonaj zmian w ustawieniach.", "Uwaga");
                return;
            }

            // DocInfo is split on '|'. For "Location=A1|Comment=x" this gives "A1" and "x". A
            // segment that lacks its prefix, or is missing, yields an empty string. Replace strips
            // every occurrence of the prefix, not only the first.
            string[] infoArr = document.DocInfo.Split('|');
            string locationFromDoc = infoArr.Length > 0 && infoArr[0].Contains("Location=") ? infoArr[0].Replace("Location=", "") : "";
            string commentFromDoc = infoArr.Length > 1 && infoArr[1].Contains("Comment=") ? infoArr[1].Replace("Comment=", "") : "";

            // Quantity is parsed from the text of the default quantity parameter, and NewPrice
            // starts at zero. A non-blank typed location or comment wins over the document's
            // value. SerialCode is stored exactly as entered, even when it is not required.
            Position position = new Position
            {
                Quantity = decimal.Parse(ParametersContainer.Instance.DefaulQuantityOfProduct.Value.ToString()),
                QuantityTimes = product.QuantityTimes,
                Barcode = product.Barcode,
                Name = product.Name,
                Jm = product.Jm,
                Vat = product.Vat,
                Price = product.Price,
                PriceZak = product.PriceZak,
                PriceSp = product.PriceSp,
                PriceLitr = product.PriceLitr,
                NewPrice = decimal.Zero,
                Symbol = product.Symbol,
                SerialCode = SerialCode,
                Location = !String.IsNullOrEmpty(Location) && !String.IsNullOrWhiteSpace(Location) ? Location : locationFromDoc,
                Comment = !String.IsNullOrEmpty(Comment) && !String.IsNullOrWhiteSpace(Comment) ? Comment : commentFromDoc,
            };
            document.Positions.Add(position);               //add to lists
            // The count is recomputed after the add so that PositionsNumber matches the list
            // length.
            document.PositionsNumber = document.Positions.Count();      //change position number

            //sets prices
            if (String.IsNullOrEmpty(document.WhatPrices) && !String.IsNullOrEmpty(product.WhatPrices))        //set price if it's not set and product have it
                document.WhatPrices = product.WhatPrices;

            // The save uses document.Id after the in-memory changes, and navigation happens only
            // once the save has completed.
            await new AddPositionToDatabase().Add(position, document.Id);     //add to database
            ReturnToSelectedPage(typeof(AddPositionPage), navigation);
        }
    }
}
