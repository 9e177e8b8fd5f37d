/*
 * Wraps one TCP connection and, when asked, blocks on the calling thread until the peer sends the
 * selected-connection command and the reply has gone back. It then tells every registered observer
 * with SelectedConnection and the same TcpClient. Set must come before WaitForSelecting. With no
 * client, the wait fails inside WaitForReplyIfThisConnectionIsSelected and no observer is told.
 * StopWaitingForSelecting, called from another thread, ends that wait early.
 */
using System.Collections.Generic;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Interfaces;

namespace Uploader
{
    internal class ClientConnection:IObserverObjectUploader
    {
        private System.Net.Sockets.TcpClient _tcpClient;
        private List<IWatchingObjectUploader> _obserwers = new List<IWatchingObjectUploader>();
        private WaitForReplyIfThisConnectionIsSelected _waitForReplyIfThisConnectionIsSelected;

        public ClientConnection(WaitForReplyIfThisConnectionIsSelected waitForReplyIfThisConnectionIsSelected)
        {
            this._waitForReplyIfThisConnectionIsSelected = waitForReplyIfThisConnectionIsSelected;
        }

        public void Set(System.Net.Sockets.TcpClient tcpClient)
        {
            this._tcpClient = tcpClient;
        }

        public void WaitForSelecting()
        {            
            if (this._waitForReplyIfThisConnectionIsSelected.Do(this._tcpClient))
                this.InformObserwers(UploaderMessage.SelectedConnection, this._tcpClient);
        }

        public void StopWaitingForSelecting()
        {
            this._waitForReplyIfThisConnectionIsSelected.Stop();
        }

        /// <summary>
        /// True only when a client has been set and its socket reports Connected, which reflects
        /// the last send or receive rather than a live check of the link.
        /// </summary>
        public bool IsDone()
        {
            bool done = false;
            if (this._tcpClient != null)
                done = this._tcpClient.Client.Connected;

            return done;
        }

        public System.Net.Sockets.TcpClient Get()
        {
            return this._tcpClient;
        }

        #region Interface IWatchingObjectUploader methods

        private void InformObserwers(UploaderMessage message, object objectData)
        {
            foreach (IWatchingObjectUploader fase in this._obserwers)
                fase.Update(message, objectData);
        }

        /// <summary>
        /// Observers sit in a plain list: adding one twice makes it hear each message twice, and
        /// DeleteObserver removes only one occurrence.
        /// </summary>
        public void AddObserver(IWatchingObjectUploader observer)
        {
            this._obserwers.Add(observer);
        }

        public void DeleteObserver(IWatchingObjectUploader observer)
        {
            this._obserwers.Remove(observer);
        }

        #endregion
    }
}
