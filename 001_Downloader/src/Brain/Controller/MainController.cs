/*
 * Top-level coordinator between the IDownloader host and the phase controllers. Start begins the
 * connection phase through ConnectionType, and Update reacts to the controllers' messages.
 * ActiveController records which controller to stop when the host asks to close.
 * ClientConnectionCreated switches the host to the transmission view and starts a
 * TransmissionController with the new Client. WorkEnded tells the host that work is complete.
 */
using Downloader.Brain.Model.Connection;
using TransmissionFiles.Common;
using View = Downloader.Brain;
using Downloader.Brain.Model;
using Downloader.Brain.Model.ClientModel;
using Downloader.Brain.View;

namespace Downloader.Brain.Controller
{
    class MainController : IWatchingObjectDownloader, IDownloaderProcedure
    {
        private IDownloader _downloader;
        IController _activeController;
        /// <summary>
        /// Cleared by Stop. Once it is false, Start does nothing, but clearing it does not halt
        /// work that has already started.
        /// </summary>
        private bool _shouldDo = true;

        public MainController(IDownloader downloader)
        {
            InitView(downloader);
        }

        public void Start()
        {
            if (_shouldDo)
            {
                Do();
            }
        }

        public void Stop()
        {
            _shouldDo = false;
        }

        private void Do()
        {
            StartConnection();
        }

        private void InitView(IDownloader view)
        {
            _downloader = view;
            _downloader.CloseRequest +=
                new ActionWithoutParameters(CloseApplicationRequest);
        }

        private void StartConnection()
        {
            new ConnectionType().Get().Start(_downloader, this);
        }

        /// <summary>
        /// The host's close request only stops the active controller, and only if one has announced
        /// itself or been set.
        /// </summary>
        private void CloseApplicationRequest()
        {
            if (_activeController != null)
            {
                _activeController.Stop();
            }
        }

        public void Update(DownloaderMessage message, object objectData)
        {
            switch (message)
            {
                case DownloaderMessage.ClientConnectionCreated:
                    TurnOnTransmissionView((Client)objectData);
                    break;
                case DownloaderMessage.WorkEnded:
                    WorkCompleted();
                    break;
                case DownloaderMessage.ActiveController:
                    // Each controller's AddObserver sends this message, so the most recently
                    // registered controller is the one stopped on close.
                    _activeController = (IController)objectData;
                    break;
            }
        }

        private void WorkCompleted()
        {
            _downloader.WorkCompleted();
        }

        private void TurnOnTransmissionView(Client client)
        {
            // The view returned by ChangeView must implement ITransmissionView, or the cast
            // throws. _activeController is set before Start, so a close request during
            // transmission reaches this controller.
            TransmissionController transmissionController = new TransmissionController(
                (ITransmissionView)_downloader.ChangeView(Views.Transmission),
                client);
            _activeController = transmissionController;
            transmissionController.AddObserver(this);
            transmissionController.Start();
        }
    }
}
