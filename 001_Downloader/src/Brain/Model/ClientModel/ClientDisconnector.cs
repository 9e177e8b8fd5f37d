/*
 * Closes the given Client as soon as the object is constructed and keeps nothing.
 */
namespace Downloader.Brain.Model.ClientModel
{
    class ClientDisconnector
    {
        public ClientDisconnector(Client client)
        {
            client.Close();
        }
    }
}
