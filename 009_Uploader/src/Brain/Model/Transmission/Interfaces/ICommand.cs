/*
 * Contract for a command that is run with Do and halted with Stop.
 */
namespace Uploader.Brain.Model.Transmission.Interfaces {
    public interface ICommand {
        void Do();
        void Stop();
    }
}
