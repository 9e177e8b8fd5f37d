using TransmissionFiles.Common;

namespace TransmissionFiles.Common
{
    public static class StreamBuffer
    {
        /// <summary>
        /// Public and writable, so a change affects every later reader.
        /// </summary>
        public static int Size = 512;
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
