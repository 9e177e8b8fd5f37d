/*
 * Contract for a transmission step that is run with Do and halted with Stop.
 */
namespace Downloader.Brain.Model.Transmission.Interfaces
{
    public interface ICommand
    {
        void Do();
        void Stop();
    }
}
