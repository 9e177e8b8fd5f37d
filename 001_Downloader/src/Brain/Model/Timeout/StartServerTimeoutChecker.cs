/*
 * Counts down the server start timeout taken from DownloaderParameters.Timeout. It reports each
 * remaining second as ServerStartTimeoutTick and the expiry as ServerStartTimeout.
 */
using System;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model.Timeout
{
    /// <summary>
    /// Implemenents TimeoutChecker to controll start timeout
    /// </summary>
    class StartServerTimeoutChecker : TimeoutChecker
    {
        public StartServerTimeoutChecker()
        {
            _timeoutValue = DownloaderParameters.Timeout;
        }

        protected override void timer_Tick(System.Object state)
        {
            // The base runs first, so the count is already decremented, and the timer already
            // stopped, when zero is reached.
            base.timer_Tick(state);
            if (IsTimeout())
            {
                InformObserver(DownloaderMessage.ServerStartTimeout,null);
            }
            else
            {
                InformObserver(DownloaderMessage.ServerStartTimeoutTick, _timeRemainingToTimeout);
            }
        }
    }
}
