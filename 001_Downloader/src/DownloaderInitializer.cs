/*
 * Prepares the download target before the transfer. Unless Stop came first, Start passes
 * DownloadPath to DeleteFileIfExist. Any exception from that step is reported through the error
 * informer, with a message naming the path, instead of being thrown.
 */
using System;
using TransmissionFiles.Common;

namespace Downloader
{
    public class DownloaderInitializer : TransmissionFiles.Common.IDownloaderProcedure
    {
        ErrorInformer _errorInformer;
        bool _shouldDo = true;

        public DownloaderInitializer(ErrorInformer errorInformer)
        {
            _errorInformer = errorInformer;
        }


        public void Start()
        {
            if (_shouldDo)
                Do();
        }

        public void Stop()
        {
            _shouldDo = false;
        }

        void Do()
        {
            try
            {
                new DeleteFileIfExist(DownloaderParameters.DownloadPath);
            }
            catch (Exception)
            {
                _errorInformer.Invoke(Messages.FILE_EXIST_AND_CANT_DELETE(DownloaderParameters.DownloadPath));
            }
        }
    }
}
