/*
 * View contract for the stage where this side acts as server. Its messages cover server start,
 * waiting for a client, both remaining-time countdowns and their timeouts.
 */
using System;

namespace Uploader {
    public interface IConnectionAsServerView : Uploader.Brain.View.IView {
        event EventHandler DisconnectRequest;
        void Notify( ConnectionAsServerViewMessage message, object data );
    }

    public enum ConnectionAsServerViewMessage {
        Information,
        Error,
        ClientConnect,
        ServerStart,
        TimeRemainingToWaitingForClientTimeout,
        TimeRemainingToStartServerTimeout,
        StartServerTimeout,
        StartWaitingForClientConnection,
        WaitingForClientTimeout
    }
}
