/*
 * Top-level controller that starts the configured connection type, tracks which controller is
 * active, and moves to the transmission stage when a connection yields a Client. Controllers
 * report back through Update. SettingObserver records the sender as active. CreateTransmissionView
 * swaps the view and starts a TransmissionController. JobDone tells the main view the work is
 * finished. A close request from the main view stops whichever controller is active.
 */
using TransmissionFiles.Common;
using TransmissionFiles.Common.Interfaces;
using Uploader.Params;
using Uploader.Brain.View;
using Uploader.Brain.View.Transmission;
using Uploader.Library.Brain;
using Uploader.Brain.Model.ClientModel;

namespace Uploader.Brain.Controller {
    class MainController : IWatchingObjectUploader, IUploaderProcedure {

        // Variables
        private IUploader _mainView = null;
        private IController _activeController = null;
        /// <summary>
        /// Once Stop clears this flag, Start does nothing; nothing sets it back to true.
        /// </summary>
        private bool _shouldDo = true;

        // Constructor
        public MainController( IUploader view ) {
            InitView( view );
        }

        // Methods
        public void Start() {
            if ( _shouldDo ) {
                StartConnection();
            }
        }
        public void Stop() {
            _shouldDo = false;
        }

        private void StartConnection() {
            new ConnectionType().Get().Start( _mainView, this );
        }
        
        // View
        private void InitView( IUploader view ) {
            _mainView = view;
            _mainView.CloseRequest += CloseApplicationRequest;
        }
        private void CloseApplicationRequest() {
            // Before any controller has sent SettingObserver there is nothing to stop, so a close
            // request is ignored.
            if ( _activeController != null ) {
                _activeController.Stop();
            }
        }

        // Observer interface
        public void Update( UploaderMessage message, object objectData ) {
            switch ( message ) {
                case UploaderMessage.SettingObserver:
                    _activeController = ( IController )objectData;
                    break;
                case UploaderMessage.CreateTransmissionView:
                    TurnOnTransmissionView( ( Client )objectData );
                    break;
                case UploaderMessage.JobDone:
                    WorkCompleted();
                    break;
                default:
                    break;
            }
        }

        // Methods call from observer interface
        private void WorkCompleted() {
            _mainView.WorkCompleted();
        }
        private void TurnOnTransmissionView( Client client ) {
            // The view returned for Views.Transmission is cast to ITransmissionView, so ChangeView
            // must return a type that implements it.
            TransmissionController transitionController = new TransmissionController( ( ITransmissionView )_mainView.ChangeView( Views.Transmission ), client );
            // The connection controller that produced the client is replaced here without a Stop
            // call.
            _activeController = transitionController;

            transitionController.AddObserver( this );
            transitionController.Start();
        }
    }
}
