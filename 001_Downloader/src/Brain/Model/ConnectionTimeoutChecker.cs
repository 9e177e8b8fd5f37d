/*
 * Specializes the base timeout checker for connection setup. On each timer tick the base tick runs
 * first, then ConnectionTimeout is raised if time is up, or else TimeRemainingToConnectionTimeout
 * with the remaining value.
 */
namespace Downloader.Brain.Model
{
    using Timeout;

    class ConnectionTimeoutChecker : TimeoutChecker
    {
        public delegate void ConnectionTimeoutHandler();
        public delegate void TimeRemainingToConnectionTimeoutHandler(int timeRemainingToTimeout);
        public event ConnectionTimeoutHandler ConnectionTimeout;
        public event TimeRemainingToConnectionTimeoutHandler TimeRemainingToConnectionTimeout;


        public ConnectionTimeoutChecker()
        {
            // Read once here, so a later change to DownloaderParameters.Timeout does not affect a
            // checker that already exists.
            _timeoutValue = DownloaderParameters.Timeout;
        }

        protected override void timer_Tick(object state)
        {
            base.timer_Tick(state);
            if (IsTimeout())
                InvokeConnectionTimeout();
            else
                InvokeTimeRemainingToConnectionTimeout(_timeRemainingToTimeout);
        }

        public void InvokeConnectionTimeout()
        {
            if (ConnectionTimeout != null)
                ConnectionTimeout();
        }

        public void InvokeTimeRemainingToConnectionTimeout(int timeRemainingToTimeout)
        {
            if (TimeRemainingToConnectionTimeout != null)
                TimeRemainingToConnectionTimeout(timeRemainingToTimeout);
        }
    }
}
