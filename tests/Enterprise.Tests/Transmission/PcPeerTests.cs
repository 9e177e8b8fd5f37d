using System;
using System.Diagnostics;
using System.IO;
using TransmissionFiles.Common.Errors;
using Xunit;

namespace Enterprise.Tests.Transmission
{
    [Collection("Transmission")]
    public class PcPeerTests
    {
        static Process Start(params string[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "PcPeer.dll"));
            foreach (string arg in args)
                info.ArgumentList.Add(arg);
            return Process.Start(info);
        }

        [Fact]
        public void TwoPeerProcessesSendAndReceiveAFile()
        {
            using (Link link = new Link())
            {
                string sent = link.File("in.bin", 100000), received = Path.Combine(link.Dir, "out.bin");
                string port = link.Port.ToString();
                // On one machine the receiver's own connect must miss its IPv4 listener (see README).
                using (Process receiver = Start("receive", received, "--ip", "::1", "--port", port, "--timeout", "8"))
                {
                    link.WaitListening();
                    using (Process sender = Start("send", sent, "--ip", "127.0.0.1", "--port", port, "--timeout", "8"))
                    {
                        string sendOutput = sender.StandardOutput.ReadToEnd();
                        string receiveOutput = receiver.StandardOutput.ReadToEnd();
                        Assert.True(sender.WaitForExit(10000) && receiver.WaitForExit(10000));
                        Assert.Equal(0, sender.ExitCode);
                        Assert.Equal(0, receiver.ExitCode);
                        Assert.Contains("FilePartSended: 100", sendOutput);
                        Assert.Contains("TransmissionCompleted", receiveOutput);
                    }
                }
                Assert.Equal(File.ReadAllBytes(sent), File.ReadAllBytes(received));
            }
        }

        [Fact]
        public void ExitCodeIsTheLibrariesErrorCode()
        {
            using (Link link = new Link())
            using (Process sender = Start("send", Path.Combine(link.Dir, "missing.bin"), "--port", link.Port.ToString()))
            {
                sender.StandardOutput.ReadToEnd();
                Assert.True(sender.WaitForExit(10000));
                Assert.Equal((int)Error.FileToUploadNotExist, sender.ExitCode);
            }
        }
    }
}
