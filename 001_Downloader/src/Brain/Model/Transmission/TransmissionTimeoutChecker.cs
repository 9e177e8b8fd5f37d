using System;
using Downloader.Brain.Model.Timeout;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model.Transmission
{
    /// <summary>
    /// Class to define procedure of testing whether the transmission timeout has ended
    /// </summary>
    class TransmissionTimeoutChecker : TimeoutChecker
    {
        public TransmissionTimeoutChecker() 
        {
            _timeoutValue = DownloaderParameters.Timeout;
        }

        protected override void timer_Tick(System.Object state)
        {
            base.timer_Tick(state);
            // Unlike the other checkers, this one reports no tick messages, only the final
            // timeout.
            if (IsTimeout())
            {
                InformObserver(DownloaderMessage.SendingCommandTransmissionCompletedTimeout, null);
            }
        }
    }
}
