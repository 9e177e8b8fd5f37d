/*
 * View contract for the transmission stage. DisconnectRequest lets the user cancel, and Notify
 * delivers a message with optional data.
 */
using System;

namespace Uploader.Brain.View.Transmission {
    public interface ITransmissionView : Uploader.Brain.View.IView {
        event EventHandler DisconnectRequest;
        void Notify( TransmissionViewMessage message, object data );
    }
    public enum TransmissionViewMessage {
        Information,
        Error,
        RemoteSideDisconnected,
        TransmissionCompleted,
        FilePartSended,
        TransmissionTimeout,
        DisplayFileInfo,
        /// <summary>
        /// The aliases share the values of Information and Error, so either name compares equal.
        /// </summary>
        Inform = Information, ErrorOccured = Error // the names 005 reads
    }
}
