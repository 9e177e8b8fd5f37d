/*
 * Completes the selection handshake on one connection: it waits for the peer's selected-connection
 * command and then sends the same command back. Success is reported only when both steps succeed.
 */
using Uploader.Brain.Controller;

namespace Uploader
{
    internal class WaitForReplyIfThisConnectionIsSelected
    {
         private WaitForSelectedConnectionCommand _waitForSelectedConnectionCommand;

         public WaitForReplyIfThisConnectionIsSelected()
         {
             this._waitForSelectedConnectionCommand = new WaitForSelectedConnectionCommand();
         }

         public bool Do(System.Net.Sockets.TcpClient tcpClient)
         {
             bool isDone = false;
             if (this._waitForSelectedConnectionCommand.Do(tcpClient))
             {
                 if (new SelectedConnectionCommand().Send(tcpClient))
                     isDone = true;
             }

             return isDone;
         }

         /// <summary>
         /// Forwarded to the waiting command, so a call from another thread ends a running Do.
         /// </summary>
         public void Stop()
         {
             this._waitForSelectedConnectionCommand.Stop();    
         }
    }
}
