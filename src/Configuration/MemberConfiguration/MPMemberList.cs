using torneTec.Common.ComBase;
using torneTec.PlatformManagement.Automation;
using torneTec.Visualization.PropertyGrid;
using torneTec.PlatformManagement.Foundation.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace torneTec.MPExperimentAdapter.Configuration.MemberConfiguration
{
    /// <summary>
    /// Object structure for our member items.
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class MPMemberList : IPropertyGridBaseList, INotifyListChanged, ISelectionChangedCallback, INotifyObjectChanged
    {
        #region Events

        /// <summary>
        /// Registered by the property grid to refresh the dialog on changes inside of the list.
        /// </summary>
        public event EventHandler ListChanged;

        /// <summary>
        /// Propagates changes in subproperty changes of a pg "member" - here a single member item.
        /// </summary>
        public event ObjectChangedEventHandler ObjectChanged;
        
        #endregion

        #region Fields
        private IEnumerable<MPMemberItems> selectedMembers;
        #endregion

        #region CTOR

        /// <summary>
        /// Constructor
        /// </summary>
        public MPMemberList(MPConfigurationCoordinator coordinator)
        {
            Coordinator = coordinator;
            // The list now stays subscribed to the coordinator for the coordinator's lifetime.
            Coordinator.AssignmentModeChanged += new EventHandler(coordinator_AssignmentModeChanged);

            Members = new List<MPMemberItems>();
        }

        void coordinator_AssignmentModeChanged(object sender, EventArgs e)
        {
            // A mode change swaps the item view type, so the grid is told to refresh both the
            // object and the list.
            ObjectChanged?.Invoke(this, new EventArgs());
            OnListChanged();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Dialog listitems
        /// </summary>
        [Browsable(false)]
        public List<MPMemberItems> Members { get; set; }

        /// <summary>
        /// A reference to the coordinator
        /// </summary>
        [Browsable(false)]
        public MPConfigurationCoordinator Coordinator { get; set; }

        #endregion

        public string GenerateProcessorName()
        {
            return ProcessorNameGenerator.GetProcessorName(0, (value) =>
            {
                var members = from mbr in Members
                              where mbr.ProcessorName.Equals(value, StringComparison.InvariantCultureIgnoreCase)
                              select mbr;

                // Reports a name as taken if any member already uses it, ignoring case.
                if (members.Count() > 0)
                    return true;

                return false;
            });
        }
        #region Methods

        /// <summary>
        /// Used by the dialog.
        /// </summary>
        /// <returns>the item at the zero based index</returns>
        public object Item(int index)
        {
            // Out-of-range indices yield null instead of throwing.
            return Members.ElementAtOrDefault(index);
        }

        /// <summary>
        /// Gets the current type of the list item(s)
        /// </summary>
        Type IPropertyGridBaseList.ListItemType
        {
            get
            {
                // Equal mode shows processor name and port address; any other mode shows processor
                // name and serial number.
                if (Coordinator.AssignmentMode == AssignmentMode.MODE_equal)
                {
                    return typeof(IDialogMemberEqual);
                }
                return typeof(IDialogMemberIdentical);
            }
        }


        /// <summary>
        /// Adds a item to the member list
        /// </summary>
        /// <param name="item"></param>
        public void Add(MPMemberItems item)
        {
            Members.Add(item);
            // The list relays item edits so the grid notices changes inside a member.
            item.ObjectChanged += new ObjectChangedEventHandler(item_ObjectChanged);
            OnListChanged();
        }

        private void item_ObjectChanged(object sender, EventArgs e)
        {
            OnListChanged();
        }


        /// <summary>
        /// Removes the item from the list
        /// </summary>
        /// <param name="item">item to remove</param>
        /// <returns>true, if the item was removed</returns>
        public bool Remove(MPMemberItems item)
        {
            // The change event fires even when the item was not in the list.
            bool retVal = Members.Remove(item);
            if (retVal)
            {
                item.ObjectChanged -= new ObjectChangedEventHandler(item_ObjectChanged);
            }
            OnListChanged();
            return retVal;
        }

        /// <summary>
        /// Removes all item from the list
        /// </summary>
        public void Clear()
        {
            foreach (MPMemberItems item in Members)
            {
                item.ObjectChanged -= new ObjectChangedEventHandler(item_ObjectChanged);
            }
            Members.Clear();
            OnListChanged();
        }


        /// <summary>
        /// Triggers on list changed to update the dialog
        /// </summary>
        private void OnListChanged()
        {
            if (ListChanged != null)
                ListChanged(this, new System.EventArgs());
        }


        public int Count { get { return Members.Count; } }

        public void SelectionChanged(int[] indices)
        {
            var list = new List<MPMemberItems>();
            foreach (int i in indices)
            {
                // Out-of-range indices add null entries, which RemoveSelected then tries to remove
                // harmlessly.
                list.Add(Members.ElementAtOrDefault(i));
            }

            this.selectedMembers = list;
        }

        public void RemoveSelected()
        {
            if (selectedMembers == null)
                return;

            foreach (var item in selectedMembers)
            {
                Remove(item);
            }

            // Cleared so a repeated remove does nothing until a new selection arrives.
            selectedMembers = null;
        }

        internal string GeneratePortAddress()
        {
            // Tries addresses from 0x300 in steps of 16, for example 0x300, 0x310, 0x320,
            // returning the first unused one.
            for (int i = 0x300; i < 0x10000; i += 16)
            {
                string portAddress = FormatHelper.GetHexString(i);
                var membersOnPort = from mbr in Members
                                    where mbr.PortAddress == portAddress
                                    select mbr;
                if (membersOnPort.Count() == 0)
                    return portAddress;
            }
            // Null when every step up to 0xFFF0 is taken.
            return null;
        }
        #endregion
    }
}
