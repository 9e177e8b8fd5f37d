using Unity;

namespace Privovio.CommonLib
{
    // The one dependency container of the process; plug-ins register themselves in it.
    public static class ContainerFactory
    {
        public static IUnityContainer DIContainer { get; } = new UnityContainer();
    }
}
