/*
 * Sends the upload file's size to the server as a decimal ASCII string and then gives observers
 * the same size for the progress bar. The size is read again at send time rather than stored, and
 * any failure, from the file system or the stream, produces one error message instead of an
 * exception.
 */
using System.Collections.Generic;
using System.IO;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Interfaces;
using Uploader.Brain.Model.ClientModel;
using Uploader.Brain.Model.Transmission.Interfaces;
using Uploader.Params;

namespace Uploader.Brain.Model.Transmission
{
    class SendFileSize : ICommand, IObserverObjectUploader
    {
        bool _shouldDo;
        Client _client;
        List<IWatchingObjectUploader> _obserwers = new List<IWatchingObjectUploader>();
        
        public SendFileSize(IWatchingObjectUploader observer, Client client)
        {
            _client = client;
            AddObserver(observer);
            _shouldDo = true;
        }

        private void Send()
        {                      
            try
            {
                // A file gone since the start is reported as an error like a failed write.
                long fileSize = new FileInfo(UploaderParameters.UploadPath).Length;
                // A 5000000-byte file is sent as the text 5000000, with no unit or terminator
                // added here.
                string fileSizeAsString = string.Format("{0}", fileSize);
            
                new WriteToStream(fileSizeAsString, _client);
                // Observers are told only after the write returned without throwing.
                Inform((int)fileSize);
            }
            catch
            {
                InvokeError();
            }            
        }

        public void Do()
        {
            if (_shouldDo)
            {
                Send();
            }
        }

        /// <summary>
        /// Once cleared, Do skips the send; nothing sets it back.
        /// </summary>
        public void Stop()
        {
            _shouldDo = false;
        }

        private void InvokeError()
        {
            InformObserver(UploaderMessage.Error, Messages.ERROR_OCCURED_WHILE_SENDING_FILE_SIZE);
        }
        
        private void Inform(int fileSize)
        {
            InformObserver(UploaderMessage.UpdateProgressBarCounter, fileSize);
        }

        private void InformObserver(UploaderMessage message, object objectData)
        {
            foreach (IWatchingObjectUploader watchingObject in _obserwers)
            {
                watchingObject.Update(message, objectData);
            }
        }

        public void AddObserver(IWatchingObjectUploader observer)
        {
            _obserwers.Add(observer);
        }

        public void DeleteObserver(IWatchingObjectUploader observer)
        {
            _obserwers.Remove(observer);
        }
    }
}
