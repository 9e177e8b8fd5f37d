/*
 * View contract for the two-direction connection stage, with cancel event and status messages.
 */
using System;

namespace Uploader.Brain.View.TwoDirectionConnection {
    public interface ITwoDirectionConnectionView : Uploader.Brain.View.IView {
        event EventHandler DisconnectRequest;
        void Notify( TwoDirectionConnectionViewMessage message, object data );
    }
    public enum TwoDirectionConnectionViewMessage {
        ClientConnect,
        ConnectingTimeout,
        TimeRemainingToTimeout,
        Error,
        /// <summary>
        /// Aliases share the underlying values of ClientConnect and Error.
        /// </summary>
        ClientConnected = ClientConnect, ErrorOccured = Error // the names 005 reads
    }
}
