/*
 * Receives the file body once the handshake has delivered its size. Do runs Start, which reports
 * the start, loops over raw stream reads, appends every chunk to a SaveData temporary file and
 * reports progress. It then moves that file to DownloaderParameters.DownloadPath, even after a
 * disconnect or an error. FileSizeInfo must be called before Do, and in TransmissionProcedure the
 * WaitForFileSize step does this. Stop only clears a flag that is checked before each read.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Text;
using Downloader.Brain.Model.Transmission.Interfaces;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model.Transmission
{

    /// <summary>
    /// Class define procedure to read data from client
    /// </summary>
    internal class ReadData : ICommand, IFileSize, IObserverObjectDowloader
    {
        private SaveData _dataToSave;
        private List<IWatchingObjectDownloader> _obserwers = new List<IWatchingObjectDownloader>();

        private int _alreadyReceived;
        /// <summary>
        /// Expected byte count. It stays 0 until FileSizeInfo runs, and at 0 the loop ends after
        /// the first chunk.
        /// </summary>
        private int _fileSizeToReceived;
        private string _disconnectCommand;
        /// <summary>
        /// Reset to Reading at each turn of the loop and switched to Disconnect only for a chunk
        /// that matches the disconnect command.
        /// </summary>
        private ReaderStatus _status;
        private Boolean _shouldDo;
        private ClientModel.Client _client;

        public ReadData(IWatchingObjectDownloader observer, ClientModel.Client client)
        {
            _client = client;
            AddObserver(observer);
            _status = ReaderStatus.Unknown;
            _disconnectCommand = new CommandToString().Get(Command.DisconnectRequest);
            _dataToSave = new SaveData(observer);
            _shouldDo = true;
        }


        private void Start()
        {
            InformObserver(DownloaderMessage.Information, Messages.START_DOWNLOADING);
            ReceivingData();
            CreateFile();
        }


        /// <summary>
        /// Method to receive data from client
        /// </summary>
        private void ReceivingData()
        {
            try
            {
                NetworkStream stream = GetStream();
                byte[] buffer = new byte[StreamBuffer.Size];

                while (_shouldDo)
                {
                    _status = ReaderStatus.Reading;
                    // Reads are not framed, so one read may return anything from one byte up to
                    // StreamBuffer.Size.
                    int readed = stream.Read(buffer, 0, buffer.Length);

                    if (readed > 0)
                    {
                        // Checked before dispatch, so a chunk that is exactly the disconnect
                        // command is neither saved nor counted. It is reported, and reading
                        // continues.
                        CheckIfDisconnectionCommandWasReceived(buffer, readed);
                        DoDependingOnReaderStatus(buffer, readed);
                        // Stops as soon as the count reaches or passes the expected size.
                        if(CheckIfAllDataWasReceived())
                        {
                            InformObserver(DownloaderMessage.Information, Messages.END_RECEIVING_FILE);
                            break;
                        }
                    }
                    else
                    {
                        // A read of 0 bytes: the other side has closed the connection.
                        InvokeClientDisconnect();
                        break;
                    }
                }
            }
            catch(Exception exc)
            {
                // Errors are reported to observers, not rethrown, and Start still goes on to
                // CreateFile.
                InvokeError(exc.Message);
            }
        }

        private bool CheckIfAllDataWasReceived()
        {
            return _alreadyReceived>=_fileSizeToReceived;
        }

        private NetworkStream GetStream()
        {
            return _client.GetStream();
        }

        private void DoDependingOnReaderStatus(byte[] buffer, int readed)
        {
            switch (_status)
            {
                case ReaderStatus.Reading: 
                    DataReaded(buffer, readed);
                break;
                case ReaderStatus.Disconnect: 
                    InvokeClientDisconnect();
                break;
            }
        }

        private void DataReaded(byte[] buffer, int readed)
        {
            this._dataToSave.Add(buffer, 0, readed);
            // Counts what was read, not what SaveData managed to write, so a failed write is
            // reported there but still counted here.
            _alreadyReceived += readed;
            TransmissionProgressInform();
        }

        private void InvokeClientDisconnect()
        {
            InformObserver(DownloaderMessage.ClientDisconnected,null);
        }

        private void TransmissionProgressInform()
        {
            double percentAlreadyReceived = CalculatePercentAlreadyRecieved();
            InformObserver(DownloaderMessage.ProgressChange, percentAlreadyReceived);
        }

        private double CalculatePercentAlreadyRecieved()
        {
            // Example: 512 of 2048 bytes gives 25.0.
            return ((double)_alreadyReceived) / ((double)_fileSizeToReceived) * 100;
        }

        private void CreateFile()
        {
            // The target path comes from the global parameters, not from the sender.
            String fileName = DownloaderParameters.DownloadPath;
            _dataToSave.CreateFile(fileName);
        }

        private void CheckIfDisconnectionCommandWasReceived(byte[] buffer, int readed)
        {
            // Trailing padding spaces are trimmed, so only a chunk made of the disconnect command
            // plus spaces matches. A command that arrives mixed with file bytes does not match.
            String command = Encoding.ASCII.GetString(buffer, 0, readed).TrimEnd(' ');

            if (command == _disconnectCommand)
            {
                _status = ReaderStatus.Disconnect;
            }
        }

        #region ICommand

        public void Do()
        {
            // Skipped if Stop was already called.
            if (_shouldDo) { Start(); }
        }

        public void Stop()
        {
            _shouldDo = false;
        }

        #endregion

        #region IFileSizeInfo

        /// <summary>
        /// Event handler for receiving information about file
        /// size that should be received by instance of this class
        /// </summary>
        /// <param name="fileSize"></param>
        public void FileSizeInfo(int fileSize)
        {
            // Called by WaitForFileSize with the parsed size before this command's Do runs.
            _fileSizeToReceived = fileSize;
        }

        #endregion

        #region IObserverObject implementation

        private void InvokeError(String error)
        {
            String errorMessage = String.Format("{0}: {1}", Messages.ERROR_OCCURED_WHILE_DOWNLOADING, error);
            InformObserver(DownloaderMessage.Error, errorMessage);
        }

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
