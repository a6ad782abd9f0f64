using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;

using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformAdapterObjects;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.PlatformManagement.Automation;

namespace torneTec.MPExperimentAdapter
{
    /// <summary>
    /// Facade class implementation for experiment network adapter.
    /// </summary>
    [ComVisibleAttribute(true)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MPAssignmentFacade : AssignmentFacade<MPAssignmentInfo>
    {
        /// <summary>
        /// Standard Constructor for the assignment interface facade implementation.
        /// </summary>
        /// <param name="parent">
        /// The parent instance is needed to store the properties in special 
        /// cases of sub-platform creation.
        /// </param>
        public MPAssignmentFacade(IsDisconnectedDelegate isDisconnected, IsAutomatedDelegate isAutomated, 
                                    ExtensionNGBase parent) 
            : base(isDisconnected, isAutomated, parent)
        {
            // The facade starts as an explicit XIL assignment; RefreshChildren later replaces Mode
            // with the first member's mode when members exist.
            assignmentInfo.ConnectionType = InterfaceConnectionType.XIL;
            assignmentInfo.Mode = AssignmentMode.Explicit;
            assignmentInfo.PlatformType = PlatformType.XilAPI;
            Parent = parent;
            } // MPAssignmentFacade

        #region Assignment Facade specific implementation

        [Browsable(false)]
        private ExtensionNGBase Parent
        {
            get;
            set;
        }


        /// <summary>
        /// Rebuilds the group's assignment info from the current platforms. Handlers are detached
        /// first so a member re-added below is never subscribed twice and fires the sync handler
        /// only once per change.
        /// </summary>
        public void RefreshChildren()
        {
            // Every child is cast to MPMemberSubstitute, so a group holding any other child type
            // throws InvalidCastException here.
            IPlatformObject[] members = ((IPlatformGroup)Parent).GetChildren();

            foreach (IPlatformObject member in members)
            {
                MPMemberSubstitute mpmember = (MPMemberSubstitute)member;
                if (mpmember.AssignmentFacade.IsEventHandlerRegistered(new PropertyChangedEventHandler(AssignmentFacade_PropertyChanged)))
                {
                    mpmember.AssignmentFacade.PropertyChanged -= new PropertyChangedEventHandler(AssignmentFacade_PropertyChanged);
                }
            }

            // NOTE: Since the assignment infos are built-up every time from existing platforms,
            // no further update mechanism for the assignment infos is required.

            ((MPAssignmentInfo)assignmentInfo).Clear();


            // With a group variable description, only members that have an active variable
            // description of their own are added and subscribed; without one, every member is
            // added and subscribed.
            foreach (object m in ((IMultiprocessorPlatform)Parent).Platforms)
            {
                if (Parent.VariableDescription !=  null)
                {
                    if ((((PlatformBaseSubstitute)m).VariableDescription != null) &&
                         ((PlatformBaseSubstitute)m).IsVarDescActive)
                    {
                        assignmentInfo.Add(((IPlatformAssignment2)m).AssignmentInfo);
                        ((MPMemberSubstitute)m).AssignmentFacade.PropertyChanged += new PropertyChangedEventHandler(AssignmentFacade_PropertyChanged);
                    }
                }
                else
                {
                    assignmentInfo.Add(((IPlatformAssignment2)m).AssignmentInfo);
                    ((MPMemberSubstitute)m).AssignmentFacade.PropertyChanged += new PropertyChangedEventHandler(AssignmentFacade_PropertyChanged);
                }
            }

            // The group mode follows the first added member; with no members it keeps its previous
            // value.
            if (assignmentInfo.Children != null  && assignmentInfo.Children.Count() > 0)
            {
                assignmentInfo.Mode = assignmentInfo.Children.First().Mode;
            }
         }


        /// <summary>
        /// Mirrors one member's change to the group and to every child, so connection type, mode
        /// and network client stay equal across all members. Both the public and the internal
        /// property names trigger the same copy.
        /// </summary>
        private void AssignmentFacade_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Take the modification from the target to the assignment info of
            // the controller.

            MPMemberAssignmentFacade target = (MPMemberAssignmentFacade)sender;
            switch (e.PropertyName)
            {
                case "ConnectionType":
                case "ConnectionTypeInternal":
                    assignmentInfo.ConnectionType = target.AssignmentInfo.ConnectionType;
                    // Writing to each child, including the sender, may raise its own
                    // PropertyChanged; the copy uses the sender's value, so repeated notifications
                    // set the same value again.
                    foreach (IPlatformObject member in ((IPlatformGroup)Parent).GetChildren())
                    {
                        ((MPMemberSubstitute)member).AssignmentFacade.AssignmentInfo.ConnectionType =
                        target.AssignmentInfo.ConnectionType;
                    }
                    break;
                case "Mode":
                case "ModeInternal":
                    assignmentInfo.Mode = target.AssignmentInfo.Mode;
                    foreach (IPlatformObject member in ((IPlatformGroup)Parent).GetChildren())
                    {
                        ((MPMemberSubstitute)member).AssignmentFacade.AssignmentInfo.Mode =
                        target.AssignmentInfo.Mode;
                    }
                    break;
                case "NetClient":
                case "IPAddressInternal":
                    assignmentInfo.NetClient = target.AssignmentInfo.NetClient;
                    foreach (IPlatformObject member in ((IPlatformGroup)Parent).GetChildren())
                    {
                        ((MPMemberSubstitute)member).AssignmentFacade.AssignmentInfo.NetClient =
                        target.AssignmentInfo.NetClient;
                    }
                    break;
                default:
                    break;
            }

        }
        

        #endregion
#region IPlatformAssignment2 Members

        /// <summary>
        /// The base assignment runs first; this override only fills in the board name for explicit
        /// mode.
        /// </summary>
        public override void AssignFromRegisterInfo(AssignmentMode mode, IPlatformRegisterInfo registerInfo)
        {
            base.AssignFromRegisterInfo(mode, registerInfo);

            if (mode == AssignmentMode.Explicit)
            {
                // If a register info is given, take the board name from it
                // and don't do anything else
                if (registerInfo != null)
                {
                    // The registration name wins and ends the method, so the parent's assigned
                    // platform is not consulted.
                    assignmentInfo.BoardName = registerInfo.Name;
                    return;
                }

                // The application specific register info base class did not
                // run over the register info correctly, so set it manually
                // to the assigned platform from the non application specific
                // register info base class
                if (((IPlatformAssignment2)Parent).AssignedPlatform != null)
                {
                    // Without registration data the board name is taken from the parent's assigned
                    // platform; if none is assigned the board name keeps its value.
                    assignmentInfo.BoardName = ((IPlatformRegister)((IPlatformAssignment2)Parent).AssignedPlatform).RegisterInfo.BoardName;
                }
            }
        }
        #endregion
    } // MPAssignmentFacade
} // namespace 
