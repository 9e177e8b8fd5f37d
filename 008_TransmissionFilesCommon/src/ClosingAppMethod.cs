/*
 * Chooses whether the application closes after a key press or after a delay.
 */
namespace TransmissionFiles.Common
{
    public enum ClosingAppMethod
    {
        AfterKeyPress,
        AfterTime,
        Unknown
    }
}
