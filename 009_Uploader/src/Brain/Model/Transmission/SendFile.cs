/*
 * Streams the file at UploaderParameters.UploadPath over the client's network stream in chunks of
 * StreamBuffer.Size bytes and reports the percentage sent to observers after each chunk. Do runs
 * the upload on the calling thread; Stop clears the flag the loop checks, ending it after the
 * current chunk without any message. Write failures, and a stream that cannot be obtained, are
 * reported as an upload error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Interfaces;
using Uploader.Brain.Model.ClientModel;
using Uploader.Brain.Model.Transmission.Interfaces;
using Uploader.Params;

namespace Uploader.Brain.Model.Transmission
{
    class SendFile : ICommand, IObserverObjectUploader
    {
        bool _shouldDo;
        Client _client;
        List<IWatchingObjectUploader> _obserwers = new List<IWatchingObjectUploader>();
        
        public SendFile(IWatchingObjectUploader observer, Client client)
        {
            _client = client;
            AddObserver(observer);
            _shouldDo = true;
        }   

        public void Start()
        {
            Inform(Messages.START_UPLOADING);
            string fileName = UploaderParameters.UploadPath;
            // Reading the length and opening the file happen outside the try, so a missing or
            // locked file throws to the caller instead of being reported here.
            long fileSize = new FileInfo(fileName).Length;
            int transimissionCounter = 0;

            using (FileStream fileStream = File.OpenRead(fileName))
            {
                byte[] stream = new byte[StreamBuffer.Size];
                int readBytes = -1;
                try
                {
                    var networkStream = _client.GetStream();
                    // The loop ends on the first read of 0 bytes, after a zero-length write; an
                    // empty file sends nothing and reports no progress, which also avoids dividing
                    // by a size of 0.
                    while (readBytes != 0 && _shouldDo)
                    {
                        readBytes = fileStream.Read(stream, 0, stream.Length);
                        networkStream.Write(stream, 0, readBytes);
                        transimissionCounter = transimissionCounter + readBytes;

                        if (readBytes > 0)
                        {
                            TransmissionProgressInform(fileSize, transimissionCounter);
                        }
                    }

                }
                catch(Exception)
                {
                    InvokeError();
                }
            }
        }

        private void Inform(string message)
        {
            InformObserver(UploaderMessage.Info, message);
        }

        public void Do()
        {
            if (_shouldDo)
            {
                Start();
            }
        }

        public void Stop()
        {
            _shouldDo = false;
        }

        private void InvokeError()
        {
            InformObserver(UploaderMessage.Error, Messages.ERROR_OCCURED_WHILE_UPLOADING);
        }

        void TransmissionProgressInform(long fileSize, int currentCounter)
        {
            var alreadySended = CalculateAlreadySended(fileSize, currentCounter);
            Inform(alreadySended);
        }

        private double CalculateAlreadySended(long fileSize, int currentCounter)
        {
            // With a 2500-byte file and 1024-byte chunks, the first report is 1024 / 2500 * 100 =
            // 40.96 and the last is 100.
            return ((double)currentCounter / (double)fileSize) * 100.0;
        }

        private void Inform(double alreadySended)
        {
            InformObserver(UploaderMessage.TransmissionProgress, alreadySended);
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
