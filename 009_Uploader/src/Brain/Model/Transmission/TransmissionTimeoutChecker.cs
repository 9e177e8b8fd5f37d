/*
 * Counts down the configured timeout during transmission; unlike the other checkers it sends no
 * per-second updates, only one expiry message when the count reaches zero.
 */
using TransmissionFiles.Common;
using Uploader.Params;

namespace Uploader.Brain.Model.Transmission
{
    class TransmissionTimeoutChecker : Timeout.TimeoutChecker
    {
        public TransmissionTimeoutChecker()
            : base()
        {
            _timeoutValue = UploaderParameters.Timeout;
        }

        protected override void timer_Tick(object state)
        {
            base.timer_Tick(state);

            if (IsTimeout())
            {
                InformObserver(UploaderMessage.TransmissionTimeoutExpired, null);
            }
        }
    }
}
