/*
 * Declares a contract with one parameterless method, ExitApp, that returns nothing.
 */
namespace PelbeRen.BussinessLayer.BackButtonHandler
{
    public interface ICloseApp
    {
        void ExitApp();
    }
}
