/*
 * Base for one-second countdowns. Run sets the count to _timeoutValue and starts a
 * System.Threading.Timer, each tick lowers the count by one, and at zero the timer is disposed.
 * Subclasses override timer_Tick, call the base first and then report to observers. ResetTimeout
 * puts the count back to its start value while the timer keeps running.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model.Timeout
{
    public abstract class TimeoutChecker : IObserverObjectDowloader
    {
        protected int _timeoutValue = 3;
        private System.Collections.Generic.List<IWatchingObjectDownloader> _obserwers = new System.Collections.Generic.List<IWatchingObjectDownloader>();
        protected bool _shouldInform = true;
        private Timer _timer;
        protected int _timeRemainingToTimeout { get; private set; }
        private bool _isRunning;

        public void Run()
        {
            ResetTimeout();
            _isRunning = true;
            // The first tick comes after 1000 ms and then every 1000 ms, on a thread-pool thread.
            // With _timeoutValue 3 the ticks leave 2, 1 and 0, so the timeout fires after about 3
            // seconds.
            _timer = new Timer(new TimerCallback(timer_Tick),null,1000,1000);
        }

        public void ResetTimeout()
        {
            _timeRemainingToTimeout = _timeoutValue;
        }

        public void StopTimer()
        {
            if (_timer != null && _isRunning)
            {
                _isRunning = false;
                _timer.Dispose();
            }
        }

        protected virtual void timer_Tick(System.Object state)
        {
            _timeRemainingToTimeout--;
            if (IsTimeout())
            {
                StopTimer();
            }
        }

        protected bool IsTimeout()
        {
            bool isTimeout = false;
            if (_timeRemainingToTimeout <= 0)
            {
                isTimeout = true;
            }
            return isTimeout;
        }


        #region IWatchingObject implementation

        public void AddObserver(IWatchingObjectDownloader observer)
        {
            _obserwers.Add(observer);
        }

        public void DeleteObserver(IWatchingObjectDownloader observer)
        {
            if(_obserwers.Contains(observer))
                _obserwers.Remove(observer);
        }

        protected void InformObserver(DownloaderMessage message, Object objectData)
        {
            // Iterates over a copy, so an observer may add or remove observers from inside Update.
            foreach (IWatchingObjectDownloader observer in new List<IWatchingObjectDownloader>(_obserwers))
            {
                observer.Update(message, objectData);
            }
        }

        #endregion
    }
}
