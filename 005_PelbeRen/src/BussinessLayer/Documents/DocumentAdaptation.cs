using PelbeRen.Configuration;

namespace PelbeRen.BussinessLayer.Documents
{
    /// <summary>
    /// Prices a product for a document type: purchase price for the types in
    /// TempSettings.DocumentTypesPriceZakList, sales price otherwise. The type may carry a price
    /// level after a dot ("ZW.2"); "NONE" is no document.
    /// </summary>
    public static class DocumentAdaptation
    {
        public static decimal GetRightPrice(string docType, decimal priceZak, decimal priceSp)
        {
            return IsPurchase(docType) ? priceZak : priceSp;
        }

        /// <summary>Which prices a document of the type holds, as the warning about mixed prices names them.</summary>
        public static string GetPriceDesc(string docType)
        {
            if (string.IsNullOrEmpty(docType) || docType.ToUpper() == "NONE")
                return "";
            return IsPurchase(docType) ? "cen zakupu" : "cen sprzedaży";
        }

        static bool IsPurchase(string docType)
        {
            return !string.IsNullOrEmpty(docType) && TempSettings.DocumentTypesPriceZakList.Contains(docType.Split('.')[0]);
        }
    }
}
