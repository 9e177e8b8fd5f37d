/*
 * View contract for an outgoing connection: it raises DisconnectRequest and receives Notify
 * messages with their data.
 */
namespace Downloader.Brain.View.ConnectionAsClient
{
    public interface IConnectionAsClientView : IView
    {
        event System.EventHandler DisconnectRequest;
        void Notify(ConnectionAsClientViewMessage message, object data);
    }
}
