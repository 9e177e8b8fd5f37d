/*
 * View contract for the transmission phase, which MainController obtains by casting the view
 * returned by ChangeView. The enum's last three names share their values with Information, Error
 * and ClientDisconnect.
 */
using System;

namespace Downloader.Brain.View
{
    public interface ITransmissionView : IView
    {
        event System.EventHandler DisconnectRequest;
        void Notify(TransmissionViewMessage message, object data);
    }

    public enum TransmissionViewMessage
    {
        Information,
        Error,
        ClientDisconnect,
        TransmissionCompleted,
        FilePartReceived,
        TransmissionTimeout,
        DisplayFileInfo,
        Inform = Information, ErrorOccured = Error, ClientDisconnected = ClientDisconnect // the names 005 reads
    }
}
