// Stand-in for the host program's framework, written from the project's callers: torneTec.InterfaceDefinitions.PlatformManagement.Internal.

namespace torneTec.InterfaceDefinitions.PlatformManagement.Internal
{
    /// <summary>
    /// Creates the automation facade of a platform.
    /// </summary>
    public interface IFacadeFactory
    {
        object NewFacade(IHardwareNode node);
    }
}
