/*
 * Reports whether an ICMP ping to the given address succeeds: only IPStatus.Success yields true,
 * and any other status yields false.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Net.NetworkInformation;

namespace PelbeRen.Droid.Device
{
    public class PingManager
    {
        public async Task<bool> PingToServer(IPAddress address, int port)
        {
            Ping ping = new Ping();
            // Send blocks the calling thread until a reply arrives or the ping times out, so the
            // returned task is already complete.
            PingReply reply = ping.Send(address);
            if (reply.Status == IPStatus.Success)
            {
                return await Task.FromResult(true);
            }
            return await Task.FromResult(false);
        }
    }
}
