namespace Lorrerio.SettingsOrganizer.Data.Enums
{
    /// <summary>
    /// Section ids of the data layouts in the saved settings (the ids the profiles give the sections).
    /// </summary>
    public enum ReceivedParameters
    {
        Products = 1,
        SaveDocument = 2,
        Documents = 3,
        Contractors = 4
    }
}
