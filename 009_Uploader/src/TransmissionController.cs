/*
 * Drives the upload of one file to a connected client and reports how it ends. The constructor
 * wires a Transmiter that reports back through Update, shows the file's full path with no size
 * yet, and listens for the view's disconnect request. Start then runs the inactivity timer before
 * the transmitter. Progress, information and the file-size message each reset the timer.
 * Completion, a transmitter error, a timeout or a remote disconnect each stop all work, set the
 * shared error code where one applies, notify the view and observers with Disconnected, and then
 * drop all observers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Uploader.Brain;
using Uploader.Brain.Controller;
using Uploader.Brain.Model.ClientModel;
using Uploader.Brain.Model.Transmission;
using Uploader.Brain.View.Transmission;
using Uploader.Params;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Errors;
using TransmissionFiles.Common.Interfaces;

namespace Uploader
{
    internal class TransmissionController : IController
    {
        private ITransmissionView _view;
        private List<IWatchingObjectUploader> _obserwers = new List<IWatchingObjectUploader>();
        private TransmissionTimeoutChecker _transmissionTimeoutChecker;
        private Client _client;
        private Transmiter _transmiter;
        private CheckIfInformView _checkIfInformView;

        public TransmissionController(ITransmissionView view, Client client)
        {
            this._client = client;
            // The transmitter gets this controller as its listener, so its reports reach Update.
            this._transmiter = new Transmiter(this._client, this);
            this._transmissionTimeoutChecker = new TransmissionTimeoutChecker();
            this._checkIfInformView = new CheckIfInformView();

            this.InformObserwers(UploaderMessage.ControllerCreated, this);

            this._view = view;
            this.ViewEvents();
            this.LoadViewComponents();
        }

        public void Start()
        {
            this.RunTransmissionTimeoutChecker();
            this.RunTransmitter();
        }

        /// <summary>
        /// Ends the transfer without telling the view or observers anything, unlike the handlers
        /// below.
        /// </summary>
        public void Stop()
        {
            this.StopWork();
            this.Dispose();
        }

        private void LoadViewComponents()
        {
            // GetFullPath resolves a relative UploadPath against the current working directory, so
            // the view sees an absolute path.
            string path = Path.GetFullPath(UploaderParameters.UploadPath);
            UploadFileParameters uploadFileParameters = new UploadFileParameters()
            {
                Name = path,
                Size = String.Empty
            };

            this.InformView(TransmissionViewMessage.DisplayFileInfo, uploadFileParameters);
        }

        private void ViewEvents()
        {
            this._view.DisconnectRequest += new EventHandler(this.DisconnectRequest);
        }

        private void InformView(TransmissionViewMessage viewMessage, object data)
        {
            if (this._view != null)
                this._view.Notify(viewMessage, data);
        }

        private void DisconnectRequest(object sender, EventArgs e)
        {
            // The disconnect command goes to the peer first, while the client is still connected,
            // because StopWork disconnects it.
            this.SendDisconnectRequestCommand();
            this.StopWork();
            this.SetErrorCode(Error.UserCancel);
            this.InformObserwers(UploaderMessage.Disconnected, null);
        }

        /// <summary>
        /// Order: the timer stops first so no timeout fires during shutdown, then the transmitter
        /// stops, then the client is disconnected.
        /// </summary>
        private void StopWork()
        {
            this.StopTransmissionTimeoutChecker();
            this.StopTransmitter();
            this.DisconnectClient();
        }

        /// <summary>
        /// Called after the final Disconnected, so observers hear the end before the list is
        /// cleared; afterwards InformObserwers reaches no one.
        /// </summary>
        private void Dispose()
        {
            this.UnsubscribeDisconnectEvent();
            this._obserwers.Clear();
        }

        private void UnsubscribeDisconnectEvent()
        {
            // Removing a freshly built delegate works because delegates compare equal by target
            // and method.
            this._view.DisconnectRequest -= new EventHandler(this.DisconnectRequest);
        }

        private void SendDisconnectRequestCommand()
        {
            new SendCommandDisconnectRequest(this._client);
        }

        private void RunTransmissionTimeoutChecker()
        {
            this._transmissionTimeoutChecker.AddObserver(this);
            this._transmissionTimeoutChecker.Run();
        }

        private void StopTransmissionTimeoutChecker()
        {
            this._transmissionTimeoutChecker.StopTimer();
        }

        private void ResetTransmissionTimeoutChecker()
        {
            this._transmissionTimeoutChecker.ResetTimeout();
        }

        private void RunTransmitter()
        {
            this._transmiter.Run();
        }

        private void StopTransmitter()
        {
            this._transmiter.Stop();
        }

        private void DisconnectClient()
        {
            new ClientDisconnector(this._client);
        }

        private void SetErrorCode(Error error)
        {
            ErrorCode.GetInstance().Set(error);
        }

        #region Interface IWatchingObjectUploader methods

        /// <summary>
        /// Payloads are cast per message: FilePartSended must carry a boxed double and
        /// SizeOfFileSended a boxed int, or the unboxing throws InvalidCastException. Information
        /// and Problem use ToString, so a null payload throws. Other messages are ignored.
        /// </summary>
        public void Update(UploaderMessage message, object objectData)
        {
            switch (message)
            {
                case UploaderMessage.ClientDisconnectRequest:
                    this.ClientDisconnectHandling();
                    break;
                case UploaderMessage.Information:
                    this.InformationFromTransmitter(objectData.ToString());
                    break;
                case UploaderMessage.Problem:
                    this.ErrorFromTransmitter(objectData.ToString());
                    break;
                case UploaderMessage.TransmissionCompleted:
                    this.TransmissionCompletedHandling(objectData);
                    break;
                case UploaderMessage.TransmissionTimeout:
                    this.TransmissionTimeoutHandling();
                    break;
                case UploaderMessage.FilePartSended:
                    this.FilePartSendedHandling((double)objectData);
                    break;
                case UploaderMessage.SizeOfFileSended:
                    this.SendedMessageSizeOfFile((int)objectData);
                    break;
            }
        }	

        #endregion

        private void ClientDisconnectHandling()
        {
            this.StopWork();
            this.SetErrorCode(Error.ClientDisconnected);
            this.InformView(TransmissionViewMessage.RemoteSideDisconnected, null);
            this.InformObserwers(UploaderMessage.Disconnected, null);
            this.Dispose();
        }

        private void InformationFromTransmitter(string information)
        {
            // Any sign of activity from the transmitter restarts the inactivity countdown, so only
            // silence longer than the timeout ends the transfer.
            this.ResetTransmissionTimeoutChecker();
            this.InformView(TransmissionViewMessage.Information, information);
        }

        private void ErrorFromTransmitter(string errorMessage)
        {
            this.StopWork();
            this.SetErrorCode(Error.ClientDisconnected);
            this.InformView(TransmissionViewMessage.Error, errorMessage);
            this.InformObserwers(UploaderMessage.Disconnected, null);
            this.Dispose();
        }

        /// <summary>
        /// Success sets no error code; the view gets TransmissionCompleted, and observers get the
        /// same Disconnected message as on the failure paths.
        /// </summary>
        private void TransmissionCompletedHandling(object objectData)
        {
            this.StopWork();
            this.InformView(TransmissionViewMessage.TransmissionCompleted, null);
            this.InformObserwers(UploaderMessage.Disconnected, null);
            this.Dispose();
        }

        private void TransmissionTimeoutHandling()
        {
            this.StopWork();
            this.SetErrorCode(Error.Timeout);
            this.InformView(TransmissionViewMessage.TransmissionTimeout, null);
            this.InformObserwers(UploaderMessage.Disconnected, null);
            this.Dispose();
        }

        /// <summary>
        /// The size replaces the empty placeholder from the constructor; for example, 2048 is shown
        /// as "2048" next to the same full path.
        /// </summary>
        private void SendedMessageSizeOfFile(int fileSize)
        {
            this.ResetTransmissionTimeoutChecker();

            string path = Path.GetFullPath(UploaderParameters.UploadPath);
            UploadFileParameters uploadFileParameters = new UploadFileParameters()
            {
                Name = path,
                Size = fileSize.ToString()
            };

            this.InformView(TransmissionViewMessage.DisplayFileInfo, uploadFileParameters);
        }

        private void FilePartSendedHandling(double perCent)
        {
            this.ResetTransmissionTimeoutChecker();
            // The timer is reset for every part, but the view only hears of a percentage when
            // CheckIfInformView.Do accepts it.
            if (this._checkIfInformView.Do(perCent))
                this.InformView(TransmissionViewMessage.FilePartSended, perCent);
        }

        #region Interface IWatchingObjectUploader methods

        /// <summary>
        /// Adding twice means hearing each message twice; Remove drops one occurrence.
        /// </summary>
        public void AddObserver(IWatchingObjectUploader observer)
        {
            this._obserwers.Add(observer);
        }

        public void DeleteObserver(IWatchingObjectUploader observer)
        {
            this._obserwers.Remove(observer);
        }

        private void InformObserwers(UploaderMessage message, object objectData)
        {
            // A copy: two end paths (e.g. disconnect and the sender's error) may run at once, and
            // Dispose clears the list.
            foreach (IWatchingObjectUploader fase in this._obserwers.ToArray())
                fase.Update(message, objectData);
        }

        #endregion
    }
}
