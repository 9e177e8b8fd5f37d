using TransmissionFiles.Common;

namespace TransmissionFiles.Common
{
    public static class StreamBuffer
    {
        /// <summary>
        /// Public and writable, so a change affects every later reader.
        /// </summary>
        public static int Size = 512;

        /// <summary>
        /// Reads one command, which the sender pads to Size bytes, going on while the network
        /// delivers it in parts. Fewer bytes come back only when the peer closed the link, and 0
        /// when it closed before the command began.
        /// </summary>
        public static int ReadFrame(System.IO.Stream stream, byte[] buffer)
        {
            int readed = 0, part;
            do
            {
                part = stream.Read(buffer, readed, buffer.Length - readed);
                readed += part;
            } while (part > 0 && readed < buffer.Length);
            return readed;
        }
    }
    /// <summary>
    /// Minimized is value 0 and therefore the default. Parameters sets Normal explicitly.
    /// </summary>
    public enum ViewStates
    {
        Minimized,
        Normal,
        Unknown
    }


    
    public enum Views
    {
        ConnectionAsClient,
        ConnectionAsServer,
        Transmission,
        TwoDirectionConnection
    }
  
  
}
