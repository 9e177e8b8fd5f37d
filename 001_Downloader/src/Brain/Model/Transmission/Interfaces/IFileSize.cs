/*
 * Callback contract for receiving a file's size as an int.
 */
namespace Downloader.Brain.Model.Transmission.Interfaces
{
    interface IFileSize
    {
        void FileSizeInfo(int fileSize);
    }
}
