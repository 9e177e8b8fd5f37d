/*
 * View contract for the listening side: it raises DisconnectRequest and receives Notify with a
 * ConnectionAsServerViewMessage and data.
 */
using System;

namespace Downloader.Brain.View.ConnectionAsServer
{
    public interface IConnectionAsServerView : IView
    {
        event System.EventHandler DisconnectRequest;
        void Notify(ConnectionAsServerViewMessage message, object data);
    }
}
