// Stand-in for the host program's framework, written from the project's callers:
// torneTec.PlatformAdapterObjects.
using System.ComponentModel;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects;

namespace torneTec.PlatformAdapterObjects
{
    /// <summary>
    /// The assignment of an extension to a platform, with its assignment info.
    /// </summary>
    public class AssignmentFacade<T> : IPlatformAssignment2 where T : AssignmentInfo, new()
    {
        protected T assignmentInfo = new T();
        private readonly IsDisconnectedDelegate isDisconnected;
        private readonly IsAutomatedDelegate isAutomated;
        private readonly ExtensionNGBase owner;

        public AssignmentFacade(IsDisconnectedDelegate isDisconnected, IsAutomatedDelegate isAutomated, ExtensionNGBase parent)
        {
            this.isDisconnected = isDisconnected;
            this.isAutomated = isAutomated;
            owner = parent;
        }

        [Browsable(false)]
        public IAssignmentInfo AssignmentInfo
        {
            get { return assignmentInfo; }
            set { assignmentInfo = (T)value; }
        }

        [Browsable(false)]
        public IPlatformObject AssignedPlatform
        {
            get { return owner.AssignedPlatform; }
        }

        [Browsable(false)]
        public bool AssignmentNG
        {
            get { return true; }
        }

        public void SetAssignedPlatform(IPlatformObject platform)
        {
            owner.SetAssignedPlatform(platform);
        }

        /// <summary>
        /// Takes the mode and the board name of the registered platform.
        /// </summary>
        public virtual void AssignFromRegisterInfo(AssignmentMode mode, IPlatformRegisterInfo registerInfo)
        {
            assignmentInfo.Mode = mode;
            if (registerInfo != null)
            {
                assignmentInfo.BoardName = registerInfo.BoardName;
            }
        }
    }
}
