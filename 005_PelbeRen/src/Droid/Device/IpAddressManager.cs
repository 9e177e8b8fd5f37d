/*
 * Returns the first address that DNS resolves for the device's own host name and registers itself
 * with DependencyService as IIpAddressManager. It returns null when the lookup gives no address.
 */
using Android.Telephony;
using PelbeRen;
using System.Net;
using System.Net.NetworkInformation;
using Java.Util.Regex;

[assembly: Xamarin.Forms.Dependency(typeof(PelbeRen.Droid.Device.IpAddressManager))]

namespace PelbeRen.Droid.Device
{
    internal class IpAddressManager : IIpAddressManager
    {
        public string GetIpAddress()
        {
            var address = Dns.GetHostAddresses(Dns.GetHostName());

            if ((address != null) && (address.Length > 0) && (address[0] != null))
            {
                // The entry order comes from the resolver, so the first entry may be either an
                // IPv4 or an IPv6 address.
                return address[0].ToString();
            }
            else
            {
                return null;
            }
        }
    }
}
