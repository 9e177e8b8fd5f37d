/*
 * View contract for the two-way connection phase: it raises DisconnectRequest and receives Notify
 * messages with their data.
 */
using System;

namespace Downloader.Brain.View.TwoDirectionConnection
{
    public interface ITwoDirectionConnectionView : IView
    {
        event System.EventHandler DisconnectRequest;
        void Notify(TwoDirectionConnectionViewMessage message, object data);
    }
}
