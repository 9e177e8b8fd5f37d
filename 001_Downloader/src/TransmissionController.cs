/*
 * Drives the file transfer over an already connected Client. The constructor shows the target's
 * full path with no size yet. Start arms the transmission timeout checker and runs the
 * transmitter, and messages from both arrive through Update; information, progress and file-size
 * messages reset the timeout. Each ending (peer disconnect, transmitter error, completion, timeout
 * or user request) runs StopWork, informs observers with StopTransmission and then calls Dispose,
 * which unsubscribes from the view and clears the observer list. Stop does the same teardown
 * silently.
 */
using System;
using System.IO;
using System.Collections.Generic;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Errors;

namespace Downloader
{
    using Brain.View;
    using Brain;
    using Brain.Controller;
    using Brain.Model.Transmission;
    using Brain.Model.ClientModel;

    class TransmissionController : IController, IWatchingObjectDownloader, IObserverObjectDowloader
    {
        ITransmissionView _view;
        TransmissionTimeoutChecker _transmissionTimeoutChecker;
        Transmiter _transmiter;
        Client _client;
        /// <summary>
        /// Throttles progress shown in the view to whole tens of percent.
        /// </summary>
        CheckIfInformView _checkIfInformView;
        List<IWatchingObjectDownloader> _obserwers = new List<IWatchingObjectDownloader>();
        
        public TransmissionController(ITransmissionView view,
            Client client)
        {
            _client = client;
            _transmiter = new Transmiter(client, this);
            _checkIfInformView = new CheckIfInformView();
            _transmissionTimeoutChecker = new TransmissionTimeoutChecker();
            _view = view;
            ViewEvents();
            LoadViewComponents();
        }

        void ViewEvents()
        {
            _view.DisconnectRequest += new EventHandler(DisconnectRequest);
        }

        void LoadViewComponents()
        {
            // GetFullPath resolves a relative DownloadPath against the current working directory.
            // The size stays empty until OnFileSizeToReceived arrives.
            string path = Path.GetFullPath(DownloaderParameters.DownloadPath);
            DownloadedFileParameters parameters = new DownloadedFileParameters() {
                Name = path,
                Size = string.Empty
            };

            InformView(TransmissionViewMessage.DisplayFileInfo, parameters);
        }

        public void Start()
        {
            // The timer is armed before the transmitter runs, so a transfer that never sends
            // anything still times out.
            RunTransmissionTimeoutChecker();
            RunTransmitter();
        }

        void InformView(TransmissionViewMessage viewMessage, object data)
        {
            if (_view != null)
                _view.Notify(viewMessage, data);
        }

        void DisconnectRequest(object sender, EventArgs e)
        {
            // Sent first, while the client is still connected; StopWork then disconnects it.
            SendDisconnectRequestCommand();
            StopWork();
            // The view is not informed here, because the disconnect request came from the view.
            SetErrorCode(Error.UserCloseDownloader);
            InformObserwers(DownloaderMessage.StopTransmission, null);
            Dispose();
        }

        void StopWork()
        {
            // The timer stops first, so no timeout is raised while the transmitter and the
            // connection are torn down.
            StopTransmissionTimeoutChecker();
            StopTransmitter();
            DisconnectClient();
        }

        void Dispose()
        {
            // After this, any later ending path in this instance reaches no observer.
            UnsubscribeDisconnectEvent();
            _obserwers.Clear();
        }

        void UnsubscribeDisconnectEvent()
        {
            // A new delegate to the same method and target compares equal, so this removes the
            // handler added in ViewEvents.
            _view.DisconnectRequest -= new EventHandler(DisconnectRequest);
        }

        public void Stop()
        {
            // Caller-driven teardown, with no error code, no view message and no StopTransmission
            // notice.
            StopWork();
            Dispose();
        }

        void RunTransmitter()
        {
            _transmiter.Run();
        }

        void StopTransmitter()
        {
            _transmiter.Stop();
        }

        void RunTransmissionTimeoutChecker()
        {
            _transmissionTimeoutChecker.AddObserver(this);
            _transmissionTimeoutChecker.Run();
        }

        void StopTransmissionTimeoutChecker()
        {
            _transmissionTimeoutChecker.StopTimer();
        }

        void ResetTransmissionTimeoutChecker()
        {
            _transmissionTimeoutChecker.ResetTimeout();
        }

        void SendDisconnectRequestCommand()
        {
            new SendCommandDisconnectRequest(_client);
        }

        void DisconnectClient()
        {
            new ClientDisconnector(_client);
        }

        void SetErrorCode(Error error)
        {
            ErrorCode.GetInstance().Set(error);
        }

        public void Update(DownloaderMessage message, object objectData)
        {
            // Payload types by message: texts through ToString, a boxed double percent for
            // progress, a boxed int for the file size. Unboxing any other type throws
            // InvalidCastException, and other messages are ignored.
            switch (message)
            {
                case DownloaderMessage.OnClientDisconnect:
                    ClientDisconnectHandling();
                    break;
                case DownloaderMessage.OnReceivedInformationFromTransmitter:
                    ReceivedInformationFromTransmitter(objectData.ToString());
                    break;
                case DownloaderMessage.OnErrorFromTransmitter:
                    ErrorFromTransmitter(objectData.ToString());
                    break;
                case DownloaderMessage.OnTransmissionCompleted:
                    TransmissionCompletedHandling();
                    break;
                case DownloaderMessage.OnFilePartReceived:
                    FilePartReceivedHandling((double)objectData);
                    break;
                case DownloaderMessage.OnFileSizeToReceived:
                    FileSizeToReceivedHandling((int)objectData);
                    break;
                case DownloaderMessage.OnTransmissionTimeout:
                    TransmissionTimeoutHandling();
                    break;
                default:
                    break;
            }
        }

        void ClientDisconnectHandling()
        {
            StopWork();
            // Records ClientDisconnected, the same code the transmitter-error path uses.
            SetErrorCode(Error.ClientDisconnected);
            InformView(TransmissionViewMessage.ClientDisconnect, null);
            InformObserwers(DownloaderMessage.StopTransmission, null);
            Dispose();
        }

        void ReceivedInformationFromTransmitter(string information)
        {
            // Any information from the transmitter counts as activity for the timeout.
            ResetTransmissionTimeoutChecker();
            InformView(TransmissionViewMessage.Information, information.ToString());
        }

        void ErrorFromTransmitter(string errorMessage)
        {
            StopWork();
            SetErrorCode(Error.ClientDisconnected);
            InformView(TransmissionViewMessage.Error, errorMessage.ToString());
            InformObserwers(DownloaderMessage.StopTransmission, null);
            Dispose();
        }

        void TransmissionCompletedHandling()
        {
            // Completion sets no error code, so the code keeps whatever value it held before.
            StopWork();
            InformView(TransmissionViewMessage.TransmissionCompleted, null);
            InformObserwers(DownloaderMessage.StopTransmission, null);
            Dispose();
        }

        void FilePartReceivedHandling(double perCent)
        {
            // Every part resets the timeout even when the view is not updated. For example, 34.7%
            // resets the timer but is not shown, while 40.2% is shown once.
            ResetTransmissionTimeoutChecker();
            if (_checkIfInformView.Do(perCent))
                InformView(TransmissionViewMessage.FilePartReceived, perCent);
        }

        void FileSizeToReceivedHandling(int fileSize)
        {
            // The file info is sent again, now with the size as decimal text, so 2048 becomes
            // "2048".
            ResetTransmissionTimeoutChecker();
            string path = Path.GetFullPath(DownloaderParameters.DownloadPath);
            DownloadedFileParameters parameters = new DownloadedFileParameters() {
                Name = path,
                Size = fileSize.ToString()
            };

            InformView(TransmissionViewMessage.DisplayFileInfo, parameters);
        }

        void TransmissionTimeoutHandling()
        {
            // Unlike the user path, no disconnect command is sent before the connection is
            // dropped.
            StopWork();
            SetErrorCode(Error.Timeout);
            InformView(TransmissionViewMessage.TransmissionTimeout, null);
            InformObserwers(DownloaderMessage.StopTransmission, null);
            Dispose();
        }

        public void AddObserver(IWatchingObjectDownloader observer)
        {
            _obserwers.Add(observer);
        }

        public void DeleteObserver(IWatchingObjectDownloader observer)
        {
            _obserwers.Remove(observer);
        }

        void InformObserwers(DownloaderMessage message, object objectData)
        {
            // A copy: two end paths (e.g. timeout and the reader's error) may run at once, and
            // Dispose clears the list.
            foreach (IWatchingObjectDownloader observer in _obserwers.ToArray())
            {
                observer.Update(message, objectData);
            }
        }
    }
}
