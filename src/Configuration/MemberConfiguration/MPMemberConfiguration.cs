/*
 * Builds the member list behind a wizard page, where each member has a processor name, a port
 * address and a serial number, and keeps that list in step with the configuration coordinator. The
 * constructor binds the page's caption, next-page check and completion check to this class. It
 * also subscribes to list changes, to the Add and Remove buttons and to the coordinator's
 * selected-system event. When a system is selected, the list is rebuilt from the current
 * assignment and matched against that system's register entries. After that, every list change is
 * reported to the coordinator and the page. Validation requires distinct port addresses and
 * processor names, and distinct serial numbers in exact assignment mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation.Utils;

namespace torneTec.MPExperimentAdapter.Configuration.MemberConfiguration
{
    internal class MPMemberConfiguration
    {
        /// <summary>
        /// The page returned by both ProvidedWizardPage and ProvideWizardPage; both hand out this
        /// same instance.
        /// </summary>
        MemberConfigurationControl control = new MemberConfigurationControl();

        /// <summary>
        /// Serves as the page's grid object; its Members list is assigned in the constructor, bound
        /// to the coordinator.
        /// </summary>
        public ListContainer container = new ListContainer();

        public MPMemberConfiguration(MPConfigurationCoordinator coordinator)
        {
            this.Coordinator = coordinator;
            // Subscribed here so that a change of selected system rebuilds the list through
            // InitializeList.
            Coordinator.SelectedSystemChanged += new System.EventHandler(OnSelectedSystemChanged);

            // The list must exist before it becomes the grid object and before its ListChanged
            // event is subscribed below.
            container.Members = new MPMemberList(coordinator);
            control.CaptionStringFunctor = delegate() { return "Member Configuration"; };
            // The next-page check and the completion check use the same validation, so an invalid
            // list blocks both leaving the page and finishing.
            control.NextPageAllowedFunctor = this.IsValidConfiguration;
            control.ConfigurationCompleteFunctor = this.IsValidConfiguration;

            control.GridObject = container;
            container.Members.ListChanged += this.Members_ListChanged;
            control.AddButtonClicked += this.control_AddButtonClicked;
            control.RemoveButtonClicked += this.control_RemoveButtonClicked;
        }

        /// <summary>
        /// Adds a member with a generated processor name and the next free port address, unless a
        /// variable description is present: then its re-assignment info gives the members.
        /// </summary>
        void control_AddButtonClicked(object sender, EventArgs e)
        {
            // With a variable description present, the button does nothing here.
            if (!Coordinator.VarDescPresent)
            {
                container.Members.Add(new MPMemberItems(container.Members));
            }
        }

        /// <summary>
        /// Removes the members selected in the grid, when removing is allowed.
        /// </summary>
        void control_RemoveButtonClicked(object sender, EventArgs e)
        {
            // RemoveAllowed is checked once per click, before the selected members are removed.
            if (RemoveAllowed)
            {
                container.Members.RemoveSelected();
            }
        }

        /// <summary>
        /// Any change to the list is reported first to the coordinator as a platform configuration
        /// change, then to the page.
        /// </summary>
        void Members_ListChanged(object sender, EventArgs e)
        {
            Coordinator.OnPlatformConfigurationChanged();
            control.OnConfigurationChanged(control, new EventArgs());
        }

        public object ProvidedWizardPage
        {
            get
            {
                return this.control;
            }
        }

        MPConfigurationCoordinator Coordinator { get; set; }

        /// <summary>
        /// Each check compares the member count with the number of distinct values, and the method
        /// returns false at the first duplicate found.
        /// </summary>
        private bool IsValidConfiguration()
        {
            // Duplicate serial numbers are rejected only in exact assignment mode. Distinct counts
            // equal values once, including two null serial numbers, so two members without a
            // serial number also fail here.
            if ((container.Members.Count != container.Members.Members.Select(x => x.SerialNumber).Distinct().Count())
                &&
                (Coordinator.AssignmentMode == AssignmentMode.Exact))
            {
                return false;
            }

            // Port addresses are compared as strings with default case-sensitive equality, so "0A"
            // and "0a" count as different.
            if (container.Members.Count != container.Members.Members.Select(x => x.PortAddress).Distinct().Count())
            {
                return false;
            }

            // Processor names ignore case: "MP1" and "mp1" give one distinct name for two members,
            // so the check fails.
            if (container.Members.Count != container.Members.Members.Select(x => x.ProcessorName).Distinct(StringComparer.InvariantCultureIgnoreCase).Count())
            {
                return false;
            }            
            return true;
        }

        /// <summary>
        /// True only without a variable description and while the list holds more members than both
        /// RequiredMemberCount and 2. With RequiredMemberCount 3, removing is allowed from 4
        /// members up.
        /// </summary>
        bool RemoveAllowed
        {
            get
            {
                if (Coordinator.VarDescPresent)
                {
                    return false;
                }
                if (container.Members.Count <= Coordinator.RequiredMemberCount || container.Members.Count <= 2)
                {
                    return false;
                }
                return true;
            }
        }

        void InitializeList(IPlatformObject platform)
        {
            // Detached during the rebuild so that Clear and each Add do not each report a platform
            // configuration change to the coordinator.
            container.Members.ListChanged -= this.Members_ListChanged;
            container.Members.Clear();
            // When the selected system is the current one or is null, members are copied straight
            // from the current system's assignment info.
            if ((Coordinator.CurrentSystem == Coordinator.SelectedSystem)
                || (Coordinator.SelectedSystem == null))
            {
                torneTec.InterfaceDefinitions.PlatformManagement.Assignment.IPlatformAssignment asg = Coordinator.CurrentSystem;
                torneTec.InterfaceDefinitions.PlatformManagement.Assignment.IAssignmentInfo platInfo = asg.AssignmentInfo;
                if ((null != platInfo) && (null != platInfo.Children))
                {
                    foreach (torneTec.InterfaceDefinitions.PlatformManagement.Assignment.IAssignmentInfo child in platInfo.Children)
                    {
                        MPMemberItems member = new MPMemberItems(container.Members);
                        // Port addresses are kept as the hex strings produced by
                        // FormatHelper.GetHexString.
                        member.PortAddress = FormatHelper.GetHexString(child.PortAddress);
                        member.SerialNumber = child.SerialNumber;
                        member.ProcessorName = child.ProcessorName;
                        container.Members.Add(member);
                    }
                }
            }
            else
            {
                // The cast throws InvalidCastException if the selected system does not implement
                // IPlatformRegister.
                IPlatformRegisterInfo regInfo = ((IPlatformRegister)Coordinator.SelectedSystem).RegisterInfo;
                if ((null != regInfo) && (null != regInfo.Children))
                {
                    // A working copy, so that matched register entries can be removed and are not
                    // handed to a second member.
                    List<IPlatformRegisterInfo> children = new List<IPlatformRegisterInfo>(regInfo.Children);
                    // One member is created per child of the current assignment; register entries
                    // left over are not added.
                    foreach (torneTec.InterfaceDefinitions.PlatformManagement.Assignment.IAssignmentInfo asgInfo in Coordinator.CurrentSystem.AssignmentInfo.Children)
                    {
                        MPMemberItems member = new MPMemberItems(container.Members);
                        member.ProcessorName = asgInfo.ProcessorName;
                        
                        // The first attempt matches the register entry's configured ProcessorName,
                        // ignoring case. The query is lazy and is evaluated again at each
                        // FirstOrDefault call.
                        IEnumerable<IPlatformRegisterInfo> family = children.Where(x => ((string)x.Configuration["ProcessorName"]).Equals(asgInfo.ProcessorName, StringComparison.InvariantCultureIgnoreCase));
                        if (null == family.FirstOrDefault())
                        {
                            // Fallback: register entries whose processor name no current
                            // assignment child uses. Example: assignments A and B against register
                            // entries A and C. A takes entry A, which is then removed; B finds no
                            // match and takes C, the one unassigned name.
                            IEnumerable<IPlatformRegisterInfo> unassignedChildren 
                                = children.Where(x => {
                                                        string unassignedProcessorName = (string)x.Configuration["ProcessorName"];
                                                        if (false == Coordinator.CurrentSystem.AssignmentInfo.Children.Select(z => z.ProcessorName).Contains(unassignedProcessorName, StringComparer.InvariantCultureIgnoreCase))
                                                        {
                                                            return true;
                                                        }
                                                        return false;
                                                      });
                            if (unassignedChildren.Count() > 0)
                            {
                                family = unassignedChildren;
                            }
                        }

                        // A member left without a register entry keeps its generated port
                        // address and has no serial number.
                        if (null != family.FirstOrDefault())
                        {
                            member.PortAddress = FormatHelper.GetHexString(family.FirstOrDefault().PortAddress);
                            member.SerialNumber = family.FirstOrDefault().SerialNumber;
                        }
                        container.Members.Add(member);

                        // Removes the entry just used. When family is empty, FirstOrDefault yields
                        // null and List.Remove finds nothing to remove.
                        children.Remove(family.FirstOrDefault());
                    }
                }
            }

            // Raised once for the whole rebuild and on the page only; the coordinator is not told
            // of a platform configuration change here.
            this.control.OnConfigurationChanged(this.control, new EventArgs());
            // Reattached last so that later edits, adds and removes are reported again.
            container.Members.ListChanged += this.Members_ListChanged;
        }

        private void OnSelectedSystemChanged(object o, EventArgs e)
        {
            // A null selection leaves the current list unchanged.
            if (null != Coordinator.SelectedSystem)
            {
                InitializeList(Coordinator.SelectedSystem);
            }
        }

        public object ProvideWizardPage()
        {
            return this.control;
        }
    }
}
