/*
 * Timeout checker for connecting as a client: its limit comes from UploaderParameters.Timeout when
 * it is constructed, and each tick reports either that the timeout occurred or the time still
 * remaining.
 */
using Uploader.Brain.Model.Timeout;
using Uploader.Params;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Interfaces;

namespace Uploader
{
    internal class ConnectionTimeoutChecker : TimeoutChecker
    {
        public ConnectionTimeoutChecker()
        {
            // Read once here, so later SetParameters calls do not change an existing checker.
            this._timeoutValue = UploaderParameters.Timeout;
        }

        protected override void timer_Tick(object state)
        {
            base.timer_Tick(state);
            if (this.IsTimeout())
                this.InformObserver(UploaderMessage.TimeoutForConnectionAsClientOccurred, null);
            else
                this.InformObserver(UploaderMessage.TimeRemainingToConnectAsClientTimeout, this._timeRemainingToTimeout);
        }
    }
}
