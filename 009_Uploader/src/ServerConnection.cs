/*
 * Wraps one TCP connection on the server side and, when asked, blocks on the calling thread until
 * the peer's selected-connection command arrives and the reply is sent. It then tells every
 * observer with SelectedServerConnection and the same TcpClient. Set must come before
 * WaitForSelecting. With no client, the wait fails inside WaitForReplyIfThisConnectionIsSelected
 * and no observer is told. StopWaitingForSelecting ends the wait from another thread.
 */
using System.Collections.Generic;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Interfaces;

namespace Uploader
{
    internal class ServerConnection:IObserverObjectUploader
    {
        private System.Net.Sockets.TcpClient _tcpClient;
        private List<IWatchingObjectUploader> _obserwers = new List<IWatchingObjectUploader>();
        private WaitForReplyIfThisConnectionIsSelected _waitForReplyIfThisConnectionIsSelected;

        public ServerConnection(WaitForReplyIfThisConnectionIsSelected waitForReplyIfThisConnectionIsSelected)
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
                this.InformObserwers(UploaderMessage.SelectedServerConnection, this._tcpClient);
        }

        public void StopWaitingForSelecting()
        {
            this._waitForReplyIfThisConnectionIsSelected.Stop();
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
        /// Observers sit in a plain list, so adding one twice makes it hear each message twice, and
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
