using CDNBase;

namespace ModuleD
{
    /// <summary>
    /// Base for ERP operations: the same as 003's Session (Logowanie.cs).
    /// </summary>
    public class Session : Module202101594.Session
    {
        public Session(ILogin login) : base(login) { }
    }
}
