/*
 * Broadcasts error text to its observers: Invoke sends the message as ErrorOccurred to each
 * registered observer, in order of registration, and nothing is stored.
 */
using System.Collections.Generic;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Interfaces;

namespace Uploader
{
    public sealed class ErrorInformer:IObserverObjectUploader
    {
        private List<IWatchingObjectUploader> _obserwers = new List<IWatchingObjectUploader>();

        /// <summary>
        /// An empty or null message is passed on as given; nothing is checked here.
        /// </summary>
        public void Invoke(string errorMessage)
        {
            this.InformObserwers(UploaderMessage.ErrorOccurred, errorMessage);   
        }

        #region Interface IWatchingObjectUploader methods

        /// <summary>
        /// Duplicates are kept, so an observer added twice gets every error twice.
        /// </summary>
        public void AddObserver(IWatchingObjectUploader observer)
        {
            this._obserwers.Add(observer);
        }

        public void DeleteObserver(IWatchingObjectUploader observer)
        {
            this._obserwers.Remove(observer);
        }

        private void InformObserwers(UploaderMessage message, object objectData)
        {
            foreach (IWatchingObjectUploader fase in this._obserwers)
                fase.Update(message, objectData);
        }

        #endregion
    }
}
