/*
 * Common contract for phase controllers: their owner starts and stops them, and they can receive
 * Update messages.
 */
using TransmissionFiles.Common;

namespace Downloader.Brain.Controller
{
    interface IController : IWatchingObjectDownloader
    {
        void Start();
        void Stop();
    }
}
