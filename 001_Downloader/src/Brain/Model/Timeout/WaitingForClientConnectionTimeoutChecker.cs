/*
 * Uses the same countdown as the server start checker, but while waiting for a client. Each tick
 * before zero reports WaitingForClientConnectionTimeoutTick with the seconds left, and zero
 * reports WaitingForClientConnectionTimeout.
 */
using System;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model.Timeout
{
    class WaitingForClientConnectionTimeoutChecker : TimeoutChecker
    {
        public WaitingForClientConnectionTimeoutChecker()
        {
            this._timeoutValue = DownloaderParameters.Timeout;
        }

        protected override void timer_Tick(System.Object state)
        {
            base.timer_Tick(state);
            if (IsTimeout())
            {
                InformObserver(DownloaderMessage.WaitingForClientConnectionTimeout, null);
            }
            else
            {
                InformObserver(DownloaderMessage.WaitingForClientConnectionTimeoutTick, _timeRemainingToTimeout);
            }
        }
    }
}
