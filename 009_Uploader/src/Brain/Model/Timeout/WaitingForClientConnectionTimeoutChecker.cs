/*
 * Counts down the configured timeout while waiting for a client to connect, reporting each
 * remaining second and one expiry message when the count reaches zero.
 */
using TransmissionFiles.Common;

namespace Uploader.Brain.Model.Timeout
{
    class WaitingForClientConnectionTimeoutChecker : TimeoutChecker
    {
        public WaitingForClientConnectionTimeoutChecker()
            : base()
        {
            _timeoutValue = Params.UploaderParameters.Timeout;
        }

        protected override void timer_Tick(object state)
        {
            // Runs first so the count reported below is already lowered.
            base.timer_Tick(state);

            if (IsTimeout())
            {
                InformObserver(UploaderMessage.WaitingForClientConnectionTimeoutExpired, null);
            }
            else
            {
                InformObserver(UploaderMessage.WaitingForClientConnectionTimeoutRemaining, _timeRemainingToTimeout);
            }
        }
    }
}
