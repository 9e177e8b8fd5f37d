namespace PelbeRen.Configuration
{
    /// <summary>
    /// A built-in import/export profile (Profiles.ProfilesList): the column layouts of the four
    /// files and their separators (0 ',', 1 ';', else TAB).
    /// </summary>
    public class Profile
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int ProductsDownloadSeparator { get; set; }
        public int DocumentsDownloadSeparator { get; set; }
        public int DocumentsUploadSeparator { get; set; }
        public int ContractorDownloadSeparator { get; set; }
        public ParameterObject ProductReceivedData { get; set; }
        public ParameterObject DocumentsSendedData { get; set; }
        public ParameterObject DocumentReceivedData { get; set; }
        public ParameterObject ContractorReceivedData { get; set; }
    }

}
