namespace PelbeRen.Data.Enums
{
    /// <summary>
    /// What a document holds; 0 (None) is no type: a server reply that leaves it unset is empty.
    /// </summary>
    public enum ContentDocumentType
    {
        None = 0,
        Documents,
        Modified,
        ServiceDocument,
        PrzyjeciaNiezrealizowane,
        PrzyjeciaITransferyMiedzymagazynowe,
        CompleteFollowingPosition,
        CompleteSummaryDocument,
        InCompleteSummaryDocument,
        SHOWCOMPLETION
    }
}
