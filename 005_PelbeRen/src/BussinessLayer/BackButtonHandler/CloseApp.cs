/*
 * Holds one global flag, true at start, shared through a static field.
 */
namespace PelbeRen.BussinessLayer.BackButtonHandler
{
    public static class CloseApp
    {
        public static bool OnClose = true;
    }
}
