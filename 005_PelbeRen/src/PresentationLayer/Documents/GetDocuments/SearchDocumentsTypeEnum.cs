namespace PelbeRen.PresentationLayer.Documents.GetDocuments
{
    /// <summary>Kryterium wyszukania dokumentów na serwerze (numer przycisku wyboru).</summary>
    public enum SearchDocumentsTypeEnum
    {
        Numer,
        Date,
        CorporateOrClientName,
        Number
    }
}
