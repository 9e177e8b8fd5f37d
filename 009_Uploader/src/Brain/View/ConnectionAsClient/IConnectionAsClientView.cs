/*
 * View contract for the outbound connection stage. It raises DisconnectRequest when the user
 * cancels and receives status through Notify.
 */
using System;

namespace Uploader.Brain.View.ConnectionAsClient {
    public interface IConnectionAsClientView : Uploader.Brain.View.IView {
        event EventHandler DisconnectRequest;
        void Notify( ConnectionAsClientViewMessage message, object data );
    }
    public enum ConnectionAsClientViewMessage {
        Information,
        Error,
        ClientConnect,
        ConnectingToServerTimeout,
        TimeRemainingToTimeout
    }
}
