namespace PelbeRen.PresentationLayer.Documents.GetDocuments
{
    /// <summary>The criterion documents are searched by on the server (the number of the choice button).</summary>
    public enum SearchDocumentsTypeEnum
    {
        Numer,
        Date,
        CorporateOrClientName,
        Number
    }
}
