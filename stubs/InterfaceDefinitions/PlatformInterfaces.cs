// Stand-in for the host program's framework, written from the project's callers: torneTec.InterfaceDefinitions.PlatformManagement.MPPlatformInterfaces, torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.
using System.Collections;
using torneTec.PlatformManagement.Automation;

namespace torneTec.InterfaceDefinitions.PlatformManagement.MPPlatformInterfaces
{
    /// <summary>
    /// A registered multiprocessor system and its boards.
    /// </summary>
    public interface IMPConfiguration
    {
        IPlatformObjectGroup Platforms { get; }

        PlatformType SystemType { get; }
    }

    /// <summary>
    /// A board of a multiprocessor system.
    /// </summary>
    public interface IMultiprocessorMember
    {
        string ProcessorName { get; set; }
    }
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces
{
    /// <summary>
    /// A platform with child platforms.
    /// </summary>
    public interface IPlatformGroup
    {
        IPlatformObject[] GetChildren();
    }

    /// <summary>
    /// A platform made of several processor platforms.
    /// </summary>
    public interface IMultiprocessorPlatform
    {
        IEnumerable Platforms { get; }
    }
}
