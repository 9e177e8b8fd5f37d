/*
 * Carries a downloaded file's full path and its size as text, for display in the view.
 */
namespace Downloader.Brain
{
    public class DownloadedFileParameters
    {
        public string Name { get; set; }
        public string Size { get; set; }
    }
}
