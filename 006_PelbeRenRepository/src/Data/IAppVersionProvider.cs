namespace PelbeRen.Data
{
    /// <summary>
    /// Version of the installed app; the platform part implements it.
    /// </summary>
    public interface IAppVersionProvider
    {
        string AppVersion { get; }
    }
}
