// Stand-in for the host program's framework, written from the project's callers: torneTec.DAQServices.
using System.Collections.Generic;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;

namespace torneTec.DAQServices
{
    /// <summary>
    /// How the measurement service reaches a board.
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>Over the network.</summary>
        Ethernet = 0
    }

    /// <summary>
    /// The kind of measurement service.
    /// </summary>
    public enum ServiceType
    {
        /// <summary>The multiprocessor measurement service.</summary>
        RMP = 0
    }

    /// <summary>
    /// One member registered with a <see cref="DAQSystem"/>.
    /// </summary>
    public class DAQMember
    {
        /// <summary>Records the arguments of one InitializeMember call.</summary>
        public DAQMember(string identifier, ConnectionType connectionType, string ipAddress, ClibPlatformType platformType, int portAddress, int serialNumber, int serviceId)
        {
            Identifier = identifier;
            Connection = connectionType;
            IPAddress = ipAddress;
            Platform = platformType;
            PortAddress = portAddress;
            SerialNumber = serialNumber;
            ServiceId = serviceId;
        }

        /// <summary>The member's identifier.</summary>
        public string Identifier { get; }

        /// <summary>How the board is reached.</summary>
        public ConnectionType Connection { get; }

        /// <summary>The board's network address.</summary>
        public string IPAddress { get; }

        /// <summary>The board type.</summary>
        public ClibPlatformType Platform { get; }

        /// <summary>The board's port address.</summary>
        public int PortAddress { get; }

        /// <summary>The board's serial number.</summary>
        public int SerialNumber { get; }

        /// <summary>The service id of the member's application.</summary>
        public int ServiceId { get; }
    }

    /// <summary>
    /// Stand-in for the measurement (data acquisition) system: records the members it is given;
    /// opens no connection.
    /// </summary>
    public class DAQSystem
    {
        private readonly List<DAQMember> m_Members = new List<DAQMember>();

        /// <summary>Creates a system for <paramref name="serviceType"/>.</summary>
        public DAQSystem(ServiceType serviceType)
        {
            Service = serviceType;
        }

        /// <summary>The kind of measurement service.</summary>
        public ServiceType Service { get; }

        /// <summary>The members registered so far, in call order.</summary>
        public IReadOnlyList<DAQMember> Members
        {
            get { return m_Members; }
        }

        /// <summary>
        /// Registers a member (one processor board) for the measurement.
        /// </summary>
        public void InitializeMember(string identifier, ConnectionType connectionType, string ipAddress, ClibPlatformType platformType, int portAddress, int serialNumber, int serviceId)
        {
            m_Members.Add(new DAQMember(identifier, connectionType, ipAddress, platformType, portAddress, serialNumber, serviceId));
        }
    }
}
