/*
 * Counts down the configured timeout while connecting to a server, reporting each remaining second
 * to observers and a single expiry message once the count reaches zero.
 */
using TransmissionFiles.Common;
using Uploader.Params;

namespace Uploader.Brain.Model.ConnectionAsClientModel
{
    class ConnectingToServerTimeoutChecker : Timeout.TimeoutChecker
    {
        public ConnectingToServerTimeoutChecker()
            : base()
        {
            _timeoutValue = UploaderParameters.Timeout;
        }

        protected override void timer_Tick(object state)
        {
            // The base tick decrements first, so the value reported below is already the new
            // count.
            base.timer_Tick(state);

            if (IsTimeout())
            {
                InformObserver(UploaderMessage.TryingConnectingTimeoutExpired, null);
            }
            else
            {
                InformObserver(UploaderMessage.TryingConnectingTimeoutRemaining, _timeRemainingToTimeout);
            }
        }
    }
}
