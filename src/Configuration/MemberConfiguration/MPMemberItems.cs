/*
 * Models one row of the member configuration grid: a processor name, serial number and port
 * address. The default name and port come from the parent MPMemberList at construction, so they
 * depend on the members already in that list. Each setter that stores a value raises
 * ObjectChanged, which the parent list forwards as ListChanged to refresh the dialog. Whether the
 * name may be edited follows the coordinator's VarDescPresent flag.
 */
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.Visualization.PropertyGrid;
using System;
using System.ComponentModel;

namespace torneTec.MPExperimentAdapter.Configuration.MemberConfiguration
{
    public class MPMemberItems : IDialogMemberIdentical, IDialogMemberEqual, INotifyObjectChanged
    {
        #region Events
        
        //a single member implements own INotifyObjectChanged, is included as
        //list data member and the wizard grid is bound to the member  list sub properties
        //by doing this, the whole member list wasnt registered to object changed events  for some reason
        //thus, the wizards didnt notice the device name change - and other manipulated attributes
        public event ObjectChangedEventHandler ObjectChanged;

        #endregion

        #region Fields
        private string processorName;
        private string serialNumber;
        private string portAddress;
        #endregion


        #region CTOR
        public MPMemberItems(MPMemberList parent)
        {
            Parent = parent;
            ProcessorName = parent.GenerateProcessorName();
            // GeneratePortAddress scans upward from 0x300 in steps of 16 and returns the first
            // address that no member uses, so with 0x300 and 0x310 taken this gets 0x320.
            PortAddress = parent.GeneratePortAddress();
        }
        #endregion


        #region Properties

        [Browsable(false)]
        private MPMemberList Parent { get; set; }

        #region Serial Number

        public bool IsSerialNumberEditable
        {
            get { return true; }
        }

        public string SerialNumber
        {
            get { return this.serialNumber; }
            set
            {
                serialNumber = value;
                OnObjectChanged();
            }
        }
        #endregion Serial Number

        #region Processor Name


        public bool IsProcessorNameEditable
        {
            get
            {
                // The name can be edited only while the coordinator reports that no variable
                // description is loaded.
                if (Parent.Coordinator.VarDescPresent == false)
                    return true;
                else
                    return false;
            }
        }

        public string ProcessorName
        {
            get
            {
                return this.processorName;
            }
            set
            {
                value = value.Trim();

                // Blank or invalid names are dropped: "   " trims to "" and returns here, which
                // keeps the old name and raises no ObjectChanged.
                if (string.IsNullOrEmpty(value) || !ProcessorNameGenerator.IsValidProcessorName(value))
                    return;

                this.processorName = value;
                OnObjectChanged();
            }
        }

        #endregion Processor Name


        #region Port Address
        public bool IsPortAddressEditable
        {
            get { return true; }
        }

        public string PortAddress
        {
            get { return this.portAddress; }
            set
            {
                // Try to get HEX value
                int address = torneTec.PlatformManagement.Foundation.Utils.FormatHelper.GetHexValue(value, -1);

                if (address != -1)
                    this.portAddress = torneTec.PlatformManagement.Foundation.Utils.FormatHelper.GetHexString(address);

                // The decimal reading is applied after the hex reading, so it wins when both
                // parse; "0x300" fails int.TryParse and keeps its hex result. If neither parses,
                // the old address stays but ObjectChanged still fires.
                if (int.TryParse(value, out address))
                    this.portAddress = torneTec.PlatformManagement.Foundation.Utils.FormatHelper.GetHexString(address);

                OnObjectChanged();
            }
        }


        #endregion Port Address

        #endregion Properties

        #region Methods

        /// <summary>
        /// Implements toString
        /// </summary>
        public override string ToString()
        {
            // Shows the item's 1-based position in the parent list, so the third member displays
            // as "[3]"; an item that is not in the list falls back to the type name.
            for (int i = 0; i < Parent.Count; i++)
            {
                if (Parent.Item(i).Equals(this))
                    return "[" + (i + 1).ToString() + "]";
            }

            return base.ToString();
        }
        #endregion Methods

        #region Events

        private void OnObjectChanged()
        {
            if (ObjectChanged != null)
                ObjectChanged(this, new System.EventArgs());
        }
        #endregion Events
    }
}
