// Stand-in for the host program's framework, written from the project's callers:
// torneTec.PlatformManagement.PlatformObjects.
using System;
using System.Collections.Generic;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformManagement.PlatformObjects
{
    /// <summary>
    /// The assignment settings of one platform, with the settings of its sub platforms as children.
    /// </summary>
    public class AssignmentInfo : IAssignmentInfo
    {
        public AssignmentInfo()
        {
            SubItems = new List<IAssignmentInfo>();
        }

        /// <summary>
        /// Takes the settings of a registered board under the given mode.
        /// </summary>
        public AssignmentInfo(AssignmentMode mode, IPlatformRegisterInfo registerInfo)
            : this()
        {
            Mode = mode;
            BoardName = registerInfo.BoardName;
            PortAddress = registerInfo.PortAddress;
            SerialNumber = registerInfo.SerialNumber;
            NetClient = registerInfo.IPAddress;
            ConnectionType = registerInfo.ConnectionType;
            PlatformType platformType;
            if (Enum.TryParse(registerInfo.PlatformType, out platformType))
            {
                PlatformType = platformType;
            }
        }

        public InterfaceConnectionType ConnectionType { get; set; }
        public AssignmentMode Mode { get; set; }
        public int PortAddress { get; set; }
        public string SerialNumber { get; set; }
        public string NetClient { get; set; }
        public PlatformType PlatformType { get; set; }
        public string ProcessorName { get; set; }
        public string AliasName { get; set; }
        public string BoardName { get; set; }
        public string MACAddress { get; set; }
        public bool TopologyCheck { get; set; }

        /// <summary>
        /// The assignment infos of the sub platforms.
        /// </summary>
        protected List<IAssignmentInfo> SubItems { get; private set; }

        public IEnumerable<IAssignmentInfo> Children
        {
            get { return SubItems; }
        }

        /// <summary>
        /// Adds the assignment info of a sub platform.
        /// </summary>
        public void Add(IAssignmentInfo child)
        {
            SubItems.Add(child);
        }
    }

    /// <summary>
    /// The node that shows a platform in the host's platform tree.
    /// </summary>
    public class PlatformNode
    {
        /// <summary>
        /// How often the node was redrawn.
        /// </summary>
        public int RefreshCount { get; private set; }

        /// <summary>
        /// Redraws the node.
        /// </summary>
        public void Refresh()
        {
            RefreshCount++;
        }
    }

    /// <summary>
    /// Base of every platform of the host's platform tree.
    /// </summary>
    public abstract class BasePlatform : IDisposable
    {
        /// <summary>
        /// True once the platform was removed from the tree.
        /// </summary>
        public bool Disposed { get; private set; }

        public void Dispose()
        {
            Disposed = true;
        }
    }

    /// <summary>
    /// A hardware platform that an extension can be associated with.
    /// </summary>
    public abstract class BasePlatformNG : BasePlatform, IPlatformObject
    {
        protected BasePlatformNG()
        {
            Node = new PlatformNode();
        }

        /// <summary>
        /// The extension that holds this platform, or null.
        /// </summary>
        public object AssociatedExtension { get; set; }

        /// <summary>
        /// The node of this platform in the tree.
        /// </summary>
        public PlatformNode Node { get; private set; }

        public abstract string PoName { get; }

        public abstract PlatformType ProvidedPlatformType { get; }

        /// <summary>
        /// Rebuilds the tree node of this platform; null keeps the present node.
        /// </summary>
        public void UpdatePlatformNode(PlatformNode node)
        {
            if (node != null)
            {
                Node = node;
            }
            Node.Refresh();
        }
    }
}
