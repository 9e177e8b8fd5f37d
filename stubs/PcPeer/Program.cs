// Stand-in (see Peer.cs): the console program. Usage:
//   PcPeer send|receive FILE [--ip ADDRESS] [--port N] [--timeout SECONDS] [--mode two|server|client]
using System;
using System.IO;
using System.Net;
using TransmissionFiles.Common;

namespace PcPeer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2 || (args[0] != "send" && args[0] != "receive") || args.Length % 2 != 0)
            {
                Console.Error.WriteLine("Użycie: PcPeer send|receive PLIK [--ip ADRES] [--port N] [--timeout SEKUNDY] [--mode two|server|client]");
                return 2;
            }
            string file = Path.GetFullPath(args[1]);
            Options options = new Options() { DownloadPath = file, UploadPath = file };
            for (int i = 2; i < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--ip": options.RemoteDeviceIP = IPAddress.Parse(args[i + 1]); break;
                    case "--port": options.Port = int.Parse(args[i + 1]); break;
                    case "--timeout": options.Timeout = int.Parse(args[i + 1]); break;
                    case "--mode":
                        options.ConnectionType = args[i + 1] == "server" ? ConnectionTypes.ConnectionAsServer
                            : args[i + 1] == "client" ? ConnectionTypes.ConnectionAsClient : ConnectionTypes.TwoDirectionalConnection;
                        break;
                    default: Console.Error.WriteLine("Nieznana opcja: " + args[i]); return 2;
                }
            }
            Peer peer = args[0] == "send" ? new SendingPeer() : (Peer)new ReceivingPeer();
            // Ctrl+C is the user's cancel: both sides end.
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; peer.Cancel(); };
            peer.Run(options);
            peer.Done.Wait();
            Console.WriteLine("Kod zakończenia: " + peer.ExitCode);
            // The libraries may leave a waiting thread behind (e.g. the uploader after a
            // two-direction timeout), so the program ends here rather than when all threads do.
            Environment.Exit(peer.ExitCode);
            return peer.ExitCode;
        }
    }
}
