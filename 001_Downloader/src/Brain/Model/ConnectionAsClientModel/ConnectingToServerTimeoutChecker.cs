/*
 * Countdown for an outgoing connection that uses DownloaderParameters.Timeout as its limit. On
 * each tick after the base tick, it either reports the remaining time or reports the timeout once
 * and then stays silent by clearing _shouldInform.
 */
using Downloader.Brain.Model.Timeout;
using System.Net.Sockets;
using System.Threading;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Errors;

namespace Downloader.Brain.Model.ConnectionAsClientModel
{
    class ConnectingToServerTimeoutChecker : TimeoutChecker
    {
        public ConnectingToServerTimeoutChecker()
        {
            _timeoutValue = DownloaderParameters.Timeout;
        }

        protected override void timer_Tick(object state)
        {
            base.timer_Tick(state);
            if (_shouldInform)
            {
                if (IsTimeout())
                {
                    // The flag is cleared before informing, so the timeout message goes out only
                    // once even if ticks continue.
                    _shouldInform = false;
                    InformObserver(
                           DownloaderMessage.ConnectingToServerTimeout,
                           null);
                }
                else
                {
                    InformObserver
                        (DownloaderMessage.TimeRemainingToConnectingToServerTimeout,
                         _timeRemainingToTimeout);
                }
            }
        }
    }
}
