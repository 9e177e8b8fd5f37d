/*
 * Base for second-by-second countdowns that notify observers: Run resets the count and starts a
 * timer that ticks every second after a one-second delay, and each tick lowers the count and
 * disposes the timer once it reaches zero. Subclasses set _timeoutValue in their constructors and
 * override timer_Tick, calling the base first.
 */
using System.Collections.Generic;
using System.Threading;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Interfaces;

namespace Uploader.Brain.Model.Timeout
{
    public abstract class TimeoutChecker : IObserverObjectUploader
    {
        /// <summary>
        /// Default of 3 seconds, replaced by each subclass shown here with
        /// UploaderParameters.Timeout.
        /// </summary>
        protected int _timeoutValue = 3;
        private List<IWatchingObjectUploader> _obserwers = new List<IWatchingObjectUploader>();
        private Timer _timer;
        protected int _timeRemainingToTimeout { get; private set; }

        public void Run()
        {
            ResetTimeout();
            _timer = new Timer(new TimerCallback(timer_Tick), null, 1000, 1000);
        }

        public void ResetTimeout()
        {
            _timeRemainingToTimeout = _timeoutValue;
        }

        public void StopTimer()
        {
            if (_timer != null)
            {
                _timer.Dispose();
            }
        }

        protected virtual void timer_Tick(object state)
        {
            // With a value of 3, ticks leave 2, 1 and 0, so expiry comes on the third tick, about
            // 3 s after Run; a value of 0 or less expires on the first tick.
            _timeRemainingToTimeout--;

            if (IsTimeout())
            {
                StopTimer();
            }
        }

        protected bool IsTimeout()
        {
            bool timeout = false;

            if (_timeRemainingToTimeout <= 0)
            {
                timeout = true;
            }

            return timeout;
        }

        public void AddObserver(IWatchingObjectUploader observer)
        {
            _obserwers.Add(observer);
        }

        public void DeleteObserver(IWatchingObjectUploader observer)
        {
            _obserwers.Remove(observer);
        }

        protected void InformObserver(UploaderMessage message, object objectData)
        {
            foreach (IWatchingObjectUploader watchingObject in _obserwers)
            {
                watchingObject.Update(message, objectData);
            }
        }
    }
}
