// Stand-in for the host program's framework, written from the project's callers:
// torneTec.PlatformManagement.Foundation.
using System;
using System.Collections.Generic;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformManagement.Foundation
{
    /// <summary>
    /// The registration data of a platform.
    /// </summary>
    public class PlatformRegisterInfo : IPlatformRegisterInfo
    {
        public PlatformRegisterInfo()
        {
            Children = new List<IPlatformRegisterInfo>();
            Configuration = new Dictionary<string, object>();
        }

        public string Name { get; set; }
        public string BoardName { get; set; }
        public string SerialNumber { get; set; }
        public int PortAddress { get; set; }
        public string IPAddress { get; set; }
        public InterfaceConnectionType ConnectionType { get; set; }
        public string PlatformType { get; set; }
        public List<IPlatformRegisterInfo> Children { get; private set; }
        public IDictionary<string, object> Configuration { get; private set; }

        IEnumerable<IPlatformRegisterInfo> IPlatformRegisterInfo.Children
        {
            get { return Children; }
        }

        /// <summary>
        /// Builds the registration data that an assignment info asks for.
        /// </summary>
        public static PlatformRegisterInfo Create(IAssignmentInfo info)
        {
            PlatformRegisterInfo registerInfo = new PlatformRegisterInfo();
            registerInfo.Name = info.BoardName;
            registerInfo.BoardName = info.BoardName;
            registerInfo.SerialNumber = info.SerialNumber;
            registerInfo.PortAddress = info.PortAddress;
            registerInfo.IPAddress = info.NetClient;
            registerInfo.ConnectionType = info.ConnectionType;
            registerInfo.PlatformType = info.PlatformType.ToString();
            registerInfo.Configuration["ProcessorName"] = info.ProcessorName;
            return registerInfo;
        }
    }

    /// <summary>
    /// Compares registration data by port address in port address mode and by serial number
    /// otherwise.
    /// </summary>
    public class PlatformRegisterInfoComparer : IEqualityComparer<IPlatformRegisterInfo>
    {
        private readonly AssignmentMode mode;

        public PlatformRegisterInfoComparer(AssignmentMode mode)
        {
            this.mode = mode;
        }

        public bool Equals(IPlatformRegisterInfo x, IPlatformRegisterInfo y)
        {
            if (x == null || y == null)
            {
                return x == y;
            }
            if (mode == AssignmentMode.PortAddress)
            {
                return x.PortAddress == y.PortAddress;
            }
            return !string.IsNullOrEmpty(x.SerialNumber) && string.Equals(x.SerialNumber, y.SerialNumber, StringComparison.OrdinalIgnoreCase);
        }

        public int GetHashCode(IPlatformRegisterInfo obj)
        {
            if (mode == AssignmentMode.PortAddress)
            {
                return obj.PortAddress;
            }
            return (obj.SerialNumber ?? "").ToUpperInvariant().GetHashCode();
        }
    }
}
