namespace Uploader.Brain.View
{
    /// <summary>
    /// Marker of every screen the library talks to: ChangeView hands one back and the caller casts it.
    /// </summary>
    public interface IView
    {
    }
}
