// Stand-in for the host program's framework, written from the project's callers: torneTec.InterfaceDefinitions.PlatformManagement.Assignment.
using System.Collections.Generic;
using torneTec.PlatformManagement.Automation;

namespace torneTec.InterfaceDefinitions.PlatformManagement.Assignment
{
    /// <summary>
    /// The data that ties a platform to registered hardware.
    /// </summary>
    public interface IAssignmentInfo
    {
        InterfaceConnectionType ConnectionType { get; set; }

        AssignmentMode Mode { get; set; }

        int PortAddress { get; set; }

        string SerialNumber { get; set; }

        string NetClient { get; set; }

        PlatformType PlatformType { get; set; }

        string ProcessorName { get; set; }

        string AliasName { get; set; }

        string BoardName { get; set; }

        string MACAddress { get; set; }

        bool TopologyCheck { get; set; }

        IEnumerable<IAssignmentInfo> Children { get; }
    }

    /// <summary>
    /// A platform that can be assigned to registered hardware.
    /// </summary>
    public interface IPlatformAssignment
    {
        IAssignmentInfo AssignmentInfo { get; set; }

        void AssignFromRegisterInfo(AssignmentMode mode, IPlatformRegisterInfo registerInfo);
    }

    /// <summary>
    /// A platform that keeps the platform object it is assigned to.
    /// </summary>
    public interface IPlatformAssignment2 : IPlatformAssignment
    {
        IPlatformObject AssignedPlatform { get; }

        bool AssignmentNG { get; }

        void SetAssignedPlatform(IPlatformObject platform);
    }
}
