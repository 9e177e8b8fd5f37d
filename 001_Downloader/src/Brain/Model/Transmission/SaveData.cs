/*
 * Buffers received bytes in a temporary file and then moves that file to the final path. The
 * constructor creates the temp file and opens a stream that stays open across Add calls.
 * CreateFile flushes, closes and moves it, so it must be the last call. Write and move failures
 * are not thrown: they set a global error code and send an Error message to observers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TransmissionFiles.Common.Errors;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model.Transmission
{
    /// <summary>
    /// Class define method to temporary store data and manipulate files
    /// </summary>
    public class SaveData : IObserverObjectDowloader
    {
        private String _tempFileName;
        private FileStream _fileStream;
        private List<IWatchingObjectDownloader> _obserwers = new List<IWatchingObjectDownloader>();
       

        /// <param name="observer">observer has to implement IWachingObjectDownloader interface</param>
        public SaveData(IWatchingObjectDownloader observer)
        {
            AddObserver(observer);
            // Path.GetTempFileName creates a new, empty, uniquely named file, which the stream
            // then opens.
            _tempFileName = Path.GetTempFileName();
            _fileStream = new FileStream(_tempFileName, FileMode.OpenOrCreate);
        }

        public void Add(byte[] bytesBuffer, int offset, int bytesCount)
        {
            try
            {
                _fileStream.Write(bytesBuffer, offset, bytesCount);
            }
            catch (Exception)
            {
                // The exception is swallowed, so the caller keeps going and later calls CreateFile
                // on a partial file.
                ErrorCode.GetInstance().Set(Error.TransmissionError3);
                InvokeError(Messages.ERROR_OCCURED_WHILE_WRTING_DOWNLOADED_FILE_TO_TEMPORARY_PATH);
            }
        }

        private void InvokeError(String errorMessage)
        {
            InformObserver(DownloaderMessage.Error, errorMessage);
        }

        public void CreateFile(String fileName)
        {
            try
            {
                _fileStream.Flush();
                _fileStream.Close();
                // File.Move throws if the target already exists or its folder is missing. That
                // lands in the catch below, and the temp file stays where it is.
                File.Move(_tempFileName, fileName);
            }
            catch
            {
                ErrorCode.GetInstance().Set(Error.TransmissionError1);
                InvokeError(Messages.ERROR_OCCURED_WHILE_WRTING_DOWNLOADED_FILE_TO_TARGET_PATH);
            }
        }

        #region IWatchingObject implementation

        private void InformObserver(DownloaderMessage message, Object objectData)
        {
            foreach (IWatchingObjectDownloader observer in _obserwers)
            {
                observer.Update(message, objectData);
            }
        }

        public void AddObserver(IWatchingObjectDownloader observer)
        {
            _obserwers.Add(observer);
        }

        public void DeleteObserver(IWatchingObjectDownloader observer)
        {
            _obserwers.Remove(observer);
        }

        #endregion

  

    }
}
