/*
 * Counts down the configured timeout for starting the server, telling observers each remaining
 * second and sending one expiry message when the count reaches zero; the base tick decrements
 * before this check.
 */
using TransmissionFiles.Common;
using Uploader.Params;

namespace Uploader.Brain.Model.Timeout
{
    class StartServerTimeoutChecker : TimeoutChecker
    {
        public StartServerTimeoutChecker()
            : base()
        {
            _timeoutValue = UploaderParameters.Timeout;
        }

        protected override void timer_Tick(object state)
        {
            base.timer_Tick(state);

            if (IsTimeout())
            {
                InformObserver(UploaderMessage.StartServerTimeoutExpired, null);
            }
            else
            {
                InformObserver(UploaderMessage.StartServerTimeoutRemaining, _timeRemainingToTimeout);
            }
        }
    }
}
