/*
 * Bindable state shared by every transmission screen: status and log text, a timeout countdown,
 * progress as text and as a fraction, import statistics and an optional button. Each setter goes
 * through SetProperty, and subclasses define how a transfer starts and stops.
 */
using PelbeRen.PresentationLayer.ViewModels;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Transmission.ViewModels
{
    public abstract class TransmissionViewModel : BaseViewModel
    {
        /// <summary>
        /// Called to begin a transfer; the overrides shown set the busy state and start the work.
        /// </summary>
        public abstract void StartTransmission();
        /// <summary>
        /// Stops the current transfer or signals it to stop; the HTTP base leaves it empty.
        /// </summary>
        public abstract void Disconnect();

        public int DocumentId { get; set; }       
        public INavigation Navigation { get; set; }

        /// <summary>
        /// String properties start empty rather than null, so bound labels show nothing before the
        /// first update.
        /// </summary>
        private string _transmissionStatus = string.Empty;
        public string TransmissionStatus
        {
            get => _transmissionStatus;
            set => SetProperty(ref _transmissionStatus, value);
        }

        private string _transmissionLog = string.Empty;
        public string TransmissionLog
        {
            get => _transmissionLog;
            set => SetProperty(ref _transmissionLog, value);
        }

        private string  _timeToTimeout = string.Empty;
        public string TimeToTimeout
        {
            get => _timeToTimeout;
            set => SetProperty(ref _timeToTimeout, value);
        }

        private string progressText = string.Empty;
        public string ProgressText
        {
            get => progressText;
            set => SetProperty(ref progressText, value);
        }

        /// <summary>
        /// Holds a fraction from 0 to 1 in the subclasses shown: 42.5 percent received is stored as
        /// 0.425.
        /// </summary>
        private decimal _progressPercent;
        public decimal ProgressPercent
        {
            get => _progressPercent;
            set => SetProperty(ref _progressPercent, value);
        }

        /// <summary>
        /// Counts are kept as strings for direct display; TransmissionCompleted fills them from
        /// ints.
        /// </summary>
        private string _importedRecords = string.Empty;
        public string ImportedRecords
        {
            get => _importedRecords;
            set => SetProperty(ref _importedRecords, value);
        }
        private string _notImportedRecords = string.Empty;
        public string NotImportedRecords
        {
            get => _notImportedRecords;
            set => SetProperty(ref _notImportedRecords, value);
        }

        private bool _conversionStatisticsPanelVisible;
        public bool ConversionStatisticsPanelVisible
        {
            get => _conversionStatisticsPanelVisible;
            set => SetProperty(ref _conversionStatisticsPanelVisible, value);
        }
        private string buttonTitle = string.Empty;
        public string ButtonTitle
        {
            get => buttonTitle;
            set => SetProperty(ref buttonTitle, value);
        }
        private bool isButtonVisible;
        public bool IsButtonVisible
        {
            get => isButtonVisible;
            set => SetProperty(ref isButtonVisible, value);
        }
    }
}
