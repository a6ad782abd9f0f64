/*
 * Holds one member's assignment settings (connection type, network client, assignment mode, serial
 * number and port address) in a single IAssignmentInfo and exposes them in two ways: as typed
 * automation properties and as string or enum properties for a PropertyGrid. Automation calls
 * enter through the explicit IPmMPMemberAssignment members at the end. These first hand the call
 * to the STA invoker when it reports InvokeRequired, then check an AppDomain data slot that can
 * forbid configuration, and then call the public properties, which refuse writes unless the
 * injected isDisconnected delegate returns true. Grid properties write straight into
 * AssignmentInfo, and their DependencyInvokeBinding attributes name the Editable flags, which
 * combine the disconnected state with the current mode or connection type. Most writes raise
 * PropertyChanged under a property name given as a plain string.
 */
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.PlatformAdapterObjects;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformObjects.Common;
using torneTec.PlatformObjects.Common.Resources;
using torneTec.PlatformObjects.Controls;
using torneTec.PlatformObjects.RDV.Resources;
using torneTec.PlatformObjects.UITypeEditors;
using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using automation = torneTec.PlatformManagement.Automation;

namespace torneTec.MPExperimentAdapter
{
    /// <summary>
    /// Exposed to COM with IPmMPMemberAssignment as its default interface, and shown in a grid as
    /// an expandable object. All assignment values live in AssignmentInfo; the class itself keeps
    /// only the disconnection delegate, the STA invoker and the change event.
    /// </summary>
    [ComVisible(true)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [ComDefaultInterface(typeof(automation.IPmMPMemberAssignment))]
    public class MPMemberAssignmentFacade : automation.IPmMPMemberAssignment, INotifyPropertyChanged, IRestrictEnumeration
    {
        /// <summary>
        /// Delegate to check if facade is disconnected.
        /// </summary>
        private IsDisconnectedDelegate isDisconnected = null;


        /// <summary>
        /// Constructs facade.
        /// </summary>
        public MPMemberAssignmentFacade(IsDisconnectedDelegate isDisconnected)
        {
            // Both views read and write this one object, so a change made through automation is
            // visible in the grid properties and the reverse.
            AssignmentInfo = new AssignmentInfo();
            // NetClient starts as an empty string, so the automation getter returns "" and the
            // grid shows "---" until an address is set.
            AssignmentInfo.NetClient = string.Empty;
            // The delegate is stored without a null check and is invoked on every automation write
            // and every Editable read, so it must not be null.
            this.isDisconnected = isDisconnected;
        }

        /// <summary>
        /// Not visible in PropertyGrid. I.e., this property is a kind of internal property which comprises all
        /// the other internally stored properties as a aggregation. Each member property has construct "ObjectInternal" to pe
        /// represented/shown in PropertyGrid.
        /// </summary>
        [Browsable(false)]
        public IAssignmentInfo AssignmentInfo { get; set; }

        #region implementation of public id/com interface
            [Browsable(false)]
            public automation.InterfaceConnectionType ConnectionType
            {
                get
                {
                    return AssignmentInfo.ConnectionType;
                }
                set
                {
                    // Writes are allowed only while the delegate reports the member as
                    // disconnected; otherwise the not-writable COMException is thrown and nothing
                    // is stored.
                    if (isDisconnected())
                    {
                        AssignmentInfo.ConnectionType = value;
                        OnPropertyChanged("ConnectionType");
                    }
                    else
                    {
                        throw new COMException(CommonResources.IDS_EXCEPT_PROP_NOT_WRITABLE_WHILE_ONLINE);
                    }
                }
            }

            [Browsable(false)]
            public int PortAddress
            {
                get
                {
                    return AssignmentInfo.PortAddress;
                }
                set
                {
                    if (isDisconnected())
                    {
                        // The accepted range is 0 to 65520 inclusive: 65520 is stored, while 65521
                        // or -1 throws the out-of-range COMException. The offline check comes
                        // first, so while online any value gets the not-writable message instead.
                        if (value >= 0 && value <= 65520)
                        {
                            AssignmentInfo.PortAddress = value;
                            // The change is raised under the grid property's name
                            // PortAddressInternal, not under PortAddress.
                            OnPropertyChanged("PortAddressInternal");
                        }
                        else
                        {
                            throw new COMException(CommonResources.IDS_EXCEPT_PROP_ARGUMENT_OUT_OF_RANGE);
                        }
                    }
                    else
                    {
                        throw new COMException(CommonResources.IDS_EXCEPT_PROP_NOT_WRITABLE_WHILE_ONLINE);
                    }
                }
            }

            [Browsable(false)]
            public int SerialNumber
            {
                get
                {
                    // An empty or missing serial number, or text that is no number, reads as 0 over
                    // automation, while the grid shows "---" for the empty state.
                    if (string.IsNullOrEmpty(AssignmentInfo.SerialNumber))
                    {
                        return 0;
                    }
                    else
                    {
                        int serialNumber;
                        // With default parsing, "123" gives 123 and " 42 " gives 42, while "12a"
                        // or a number beyond the int range gives 0.
                        return int.TryParse(AssignmentInfo.SerialNumber, out serialNumber) ? serialNumber : 0;
                    }
                }
                set
                {
                    if (isDisconnected())
                    {
                        // The number is stored as decimal text, so writing 0 stores "0", which the
                        // grid shows as "0" rather than "---".
                        AssignmentInfo.SerialNumber = value.ToString();
                        OnPropertyChanged("SerialNumber");
                    }
                    else
                    {
                        throw new COMException(CommonResources.IDS_EXCEPT_PROP_NOT_WRITABLE_WHILE_ONLINE);
                    }
                }
            }

            [Browsable(false)]
            public automation.AssignmentMode Mode
            {
                get
                {
                    return AssignmentInfo.Mode;
                }
                set
                {
                    // One branch covers both checks: an offline write of None fails
                    // SupportsAssignmentMode and throws the same not-writable COMException as an
                    // online write.
                    if (isDisconnected() && this.SupportsAssignmentMode(value))
                    {
                        AssignmentInfo.Mode = value;
                        OnPropertyChanged("Mode");
                    }
                    else
                    {
                        throw new COMException(CommonResources.IDS_EXCEPT_PROP_NOT_WRITABLE_WHILE_ONLINE);
                    }
                }
            }

            [Browsable(false)]
            public string NetClient
            {
                get
                {
                    return AssignmentInfo.NetClient;
                }
                set
                {
                    // The address helper takes value by ref, so the stored string is whatever the
                    // helper leaves in value. The && stops at the offline check, so the address is
                    // not validated while online, and an invalid address also ends in the
                    // not-writable COMException.
                    if (isDisconnected() && PlatformManagement.Foundation.Utils.NetworkClientsHelper.IsValidIpAddressOrHostName(ref value))
                    {
                        AssignmentInfo.NetClient = value;
                        OnPropertyChanged("NetClient");
                    }
                    else
                    {
                        throw new COMException(CommonResources.IDS_EXCEPT_PROP_NOT_WRITABLE_WHILE_ONLINE);
                    }
                }
            }


            [Browsable(false)]
            public bool SupportsAssignmentMode(global::torneTec.PlatformManagement.Automation.AssignmentMode Mode)
            {
                // None is the only mode reported as unsupported; SerialNumber, PortAddress and any
                // other value fall through to true. The Mode setter relies on this to reject None.
                switch (Mode)
                {
                    case global::torneTec.PlatformManagement.Automation.AssignmentMode.None:
                        return false;
                    case global::torneTec.PlatformManagement.Automation.AssignmentMode.SerialNumber:
                    case global::torneTec.PlatformManagement.Automation.AssignmentMode.PortAddress:
                    default:
                        return true;
                }
            }
        #endregion

        #region implement internal properties for ProperyGrid
            /// <summary>
            /// This is the grid's view of the mode. Unlike Mode, its setter calls neither
            /// isDisconnected nor SupportsAssignmentMode, and it is virtual so derived classes can
            /// override it.
            /// </summary>
            [LocalizableDisplayName("IDS_DISPLAY_NAME_ASSIGNMENT_MODE", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
            [LocalizableDescription("IDS_DESCRIPTION_ASSIGNMENT_MODE", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
            [LocalizableCategory("IDS_CATEGORY_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 20000)]
            [DependencyInvokeBinding("Editable", true)]
            [SortOrder(20800)]
            [Browsable(true)]
            [Editor(typeof(RestrictedEnumUITypeEditor), typeof(UITypeEditor))]
            [HelpID(50344066)]
            public virtual global::torneTec.PlatformManagement.Automation.AssignmentMode ModeInternal
            {
                get
                {
                    return AssignmentInfo.Mode;
                }

                set
                {
                    AssignmentInfo.Mode = value;
                    OnPropertyChanged("ModeInternal");
                    // Switching mode clears the value the other mode uses, so at most one of them
                    // is set. Choosing PortAddress empties the serial number and choosing
                    // SerialNumber sets the port to 0; in both cases the grid shows "---" for the
                    // cleared field. Any other value clears nothing.
                    if (value == global::torneTec.PlatformManagement.Automation.AssignmentMode.PortAddress)
                    {
                        AssignmentInfo.SerialNumber = string.Empty;
                        OnPropertyChanged("SerialNumberInternal");
                    }
                    else if (value == global::torneTec.PlatformManagement.Automation.AssignmentMode.SerialNumber)
                    {
                        AssignmentInfo.PortAddress = 0;
                        OnPropertyChanged("PortAddressInternal");
                    }
                }
            }

            /// <summary>
            /// Writes go straight into AssignmentInfo without an offline check. Only
            /// ConnectionTypeInternal is raised, even though NetClientEditable depends on the
            /// connection type.
            /// </summary>
            [Browsable(true)]
            [LocalizableCategory("IDS_CATEGORY_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 20000)]
            [LocalizableDescription("IDS_DESCRIPTION_ASSIGNMENT_CONNECTIONTYPE", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
            [SortOrder(20400)]
            [DependencyInvokeBinding("Editable", true)]
            [LocalizableDisplayName("IDS_DISPLAY_NAME_ASSIGNMENT_CONNECTIONTYPE", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
            [HelpID(50344060)]
            public global::torneTec.PlatformManagement.Automation.InterfaceConnectionType ConnectionTypeInternal
            {
                get
                {
                    return AssignmentInfo.ConnectionType;
                }

                set
                {
                    AssignmentInfo.ConnectionType = value;
                    OnPropertyChanged("ConnectionTypeInternal");
                }
            }

            [DependencyInvokeBinding("NetClientEditable", true)]
            [HelpID(50344061)]
            [SortOrder(20300)]
            [LocalizableCategory("IDS_CATEGORY_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 20000)]
            [LocalizableDisplayName("IDS_DISPLAY_NAME_ASSIGNMENT_NETCLIENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
            [LocalizableDescription("IDS_DESCRIPTION_ASSIGNMENT_NETCLIENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
            [Browsable(true)]
            [Editor(typeof(RecentNetworkClientsTypeEditor), typeof(UITypeEditor))]
            public string IPAddressInternal
            {
                get
                {
                    // An empty or null client is shown as "---".
                    return StringToDefaultString(AssignmentInfo.NetClient);
                }

                set
                {
                    // Only a valid address or host name (as left in value by the ref call) or the
                    // resource default placeholder is accepted. Any other text is dropped without
                    // a change event or an exception.
                    if (NetworkClientsHelper.IsValidIpAddressOrHostName(ref value) || value == RDVResources.IDS_DEFAULT_VALUE)
                    {
                        // Only real addresses are added to the recent-clients list, which is
                        // stored under the platform-type entry name.
                        if (value != RDVResources.IDS_DEFAULT_VALUE)
                        {
                            RecentNetworkClientsUCDHelper.AddToRecentNetworkClientsInUCD(value, this.RecentNetworkClientsUCDEntryName);
                        }

                        // The placeholder is stored as an empty string, so automation NetClient
                        // then reads "".
                        if (value == RDVResources.IDS_DEFAULT_VALUE)
                        {
                            AssignmentInfo.NetClient = string.Empty;
                        }
                        else
                        {
                            AssignmentInfo.NetClient = value;
                        }
                        OnPropertyChanged("IPAddressInternal");
                    }
                }
            }

            [DependencyInvokeBinding("SerialNumberEditable", true)]
            [SortOrder(20500)]
            [LocalizableDisplayName("IDS_DISPLAY_NAME_ASSIGNMENT_SERIALNUMBER", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
            [HelpID(50344064)]
            [LocalizableDescription("IDS_DESCRIPTION_ASSIGNMENT_SERIALNUMBER", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
            [Browsable(true)]
            [LocalizableCategory("IDS_CATEGORY_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 20000)]
            public string SerialNumberInternal
            {
                get
                { return StringToDefaultString(AssignmentInfo.SerialNumber); }

                set
                {
                    // The text is stored without any check. For example, "abc" typed here is shown
                    // as "abc" in the grid but reads as 0 through automation SerialNumber.
                    AssignmentInfo.SerialNumber = value;
                    OnPropertyChanged("SerialNumberInternal");
                }
            }

            [DependencyInvokeBinding("PortAddressEditable", true)]
            [SortOrder(20700)]
            [LocalizableDescription("IDS_DESCRIPTION_ASSIGNMENT_PORTADDRESS", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
            [LocalizableCategory("IDS_CATEGORY_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 20000)]
            [HelpID(50344067)]
            [LocalizableDisplayName("IDS_DISPLAY_NAME_ASSIGNMENT_PORTADDRESS", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
            [Browsable(true)]
            [Editor(typeof(RotarySwitchTypeEditor), typeof(UITypeEditor))]
            public string PortAddressInternal
            {
                get
                {
                    // A nonzero port is shown as text produced by FormatHelper.GetHexString; 0
                    // means unset and is shown as "---".
                    if (AssignmentInfo.PortAddress != 0)
                    {
                        return torneTec.PlatformManagement.Foundation.Utils.FormatHelper.GetHexString(AssignmentInfo.PortAddress);
                    }
                    else
                    { 
                        return StringToDefaultString(null);
                    }
                }

                set
                {
                    int port = 0;
                    // Only strings that RotarySwitch.IsValidPortString accepts are converted with
                    // FormatHelper.GetHexValue and stored, with a change event.
                    if (RotarySwitch.IsValidPortString(value))
                    {
                        port = torneTec.PlatformManagement.Foundation.Utils.FormatHelper.GetHexValue(value, -1);
                        AssignmentInfo.PortAddress = port;
                        OnPropertyChanged("PortAddressInternal");
                    }

                    // "---" in any letter case resets the port to 0 without raising a change
                    // event. Any other rejected string leaves the port unchanged, and a null value
                    // throws on this call.
                    if (value.Equals("---", StringComparison.InvariantCultureIgnoreCase))
                    {
                        AssignmentInfo.PortAddress = 0;
                    }
                }
            }

            /// <summary>
            /// Turns null or an empty string into "---" and returns every other string unchanged.
            /// The grid getters use it for their empty state.
            /// </summary>
            private string StringToDefaultString(string value)
            {
                if (string.IsNullOrEmpty(value))
                {
                    value = "---";
                }
                return value;
            }

        #endregion

        #region implement non-public helper properties
            /// <summary>
            /// The DependencyInvokeBinding attributes refer to this and the two flags below by name
            /// as strings, so renaming any of them requires updating those attributes.
            /// </summary>
            [Browsable(false)]
            public bool PortAddressEditable
            {
                get
                {
                    // The port address is editable only while offline and in PortAddress mode.
                    return this.Editable && AssignmentInfo.Mode == torneTec.PlatformManagement.Automation.AssignmentMode.PortAddress;
                }
            }

            [Browsable(false)]
            public bool SerialNumberEditable
            {
                get
                {
                    // The serial number is editable only while offline and in SerialNumber mode.
                    return this.Editable && AssignmentInfo.Mode == torneTec.PlatformManagement.Automation.AssignmentMode.SerialNumber;
                }
            }

            [Browsable(false)]
            public bool NetClientEditable
            {
                get
                {
                    // The network client is editable only while offline and when the connection
                    // type is NetworkConnection.
                    return this.Editable && AssignmentInfo.ConnectionType == torneTec.PlatformManagement.Automation.InterfaceConnectionType.NetworkConnection;
                }
            }

            [Browsable(false)]
            public bool Editable
            {
                get
                {
                    // The delegate is invoked on every read, so the result follows the current
                    // connection state rather than a cached value.
                    if (isDisconnected())
                    {
                        return true;
                    }
                    return false;
                }
            }


            /// <summary>
            /// Private and hidden from the grid; it supplies the key under which the recent network
            /// clients are kept.
            /// </summary>
            [Browsable(false)]
            private string RecentNetworkClientsUCDEntryName
            {
                get
                {
                    // each platform needs a own list, so use PlatformType/PlatformFamily for it...
                    return AssignmentInfo.PlatformType.ToString();
                }
            }
        #endregion

        #region IRestrictEnumeration implementation
            public bool IsValidEnumValue(string propertyName, Type enumType, object enumValue)
            {
                // For ModeInternal only PortAddress and SerialNumber pass, so None and any other
                // value are rejected. Every other property name, whatever its enum type, passes.
                // The value is cast to AssignmentMode, so it must be a boxed AssignmentMode.
                if (propertyName == "ModeInternal")
                {
                    switch ((global::torneTec.PlatformManagement.Automation.AssignmentMode)enumValue)
                    {
                        case global::torneTec.PlatformManagement.Automation.AssignmentMode.PortAddress:
                        case global::torneTec.PlatformManagement.Automation.AssignmentMode.SerialNumber:
                            return true;

                        default:
                            return false;
                    }
                }

                return true;
            }
        #endregion

        #region implement INotifyPropertyChanged interface

            protected virtual void OnPropertyChanged(string propertyName)
            {
                // The event is raised only when a handler is attached; the name passed in is a
                // plain string that should match a property name.
                if (PropertyChanged != null)
                {
                    PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);
                    PropertyChanged(this, eventArgs);
                }
            }

            public event PropertyChangedEventHandler PropertyChanged = null;

            public bool IsEventHandlerRegistered(Delegate handler)
            {
                if (this.PropertyChanged != null)
                {
                    // Delegate equality compares target and method, so a separately created
                    // delegate for the same method on the same object also counts as registered.
                    // This lets a caller check before subscribing a second time.
                    foreach (Delegate d in this.PropertyChanged.GetInvocationList())
                    {
                        if (d == handler)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }

        #endregion

        #region implement automation.IPmMPMemberAssignment.PortAddress
    /// <summary>
    /// The explicit automation members below all follow one pattern: hand the call to the invoker
    /// if it is required, otherwise call the matching public member inside an AutomationFlag scope.
    /// </summary>
    int global::torneTec.PlatformManagement.Automation.IPmMPMemberAssignment.PortAddress
    {
        get
        {
            // When the invoker reports InvokeRequired, this same explicit getter is run again
            // through m_STAInvoker.Call, and its result is returned unchanged.
            if (m_STAInvoker.InvokeRequired)
            {
            return m_STAInvoker.Call<int>(new STAInvoker.STACallWrapper<int>(
                () => ((global::torneTec.PlatformManagement.Automation.IPmMPMemberAssignment)this).PortAddress)); }

            // The using block disposes the AutomationFlag when the getter returns or throws.
            using (new global::torneTec.Common.Automation.AutomationFlag(true))
            { return this.PortAddress; }
        }
        set
        {
            // The lambda re-enters this setter with the value passed alongside it, and the early
            // return keeps the direct branch from also running on the calling thread.
            if (m_STAInvoker.InvokeRequired)
            {
            m_STAInvoker.Call<int>(new STAInvoker.STACallWrapperVoid<int>(
                v => ((global::torneTec.PlatformManagement.Automation.IPmMPMemberAssignment)this).PortAddress = v), value); return; }

            using (new global::torneTec.Common.Automation.AutomationFlag(true))
            {
                // The AppDomain data slot may hold an array that forbids configuration; a missing
                // slot or a different type reads as null here.
                object[] _allowedArray = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                // The write is refused only when the array has exactly two elements, the first is
                // the bool false and the second is a string. For example, {false, "msg"} throws
                // with the message "msg", while {true, "msg"}, {false, 5} or a three-element array
                // let the write go ahead.
                if ((_allowedArray != null) && (_allowedArray.Length == 2) && ((_allowedArray[0] is bool) && (!(bool)_allowedArray[0])) && ((_allowedArray[1] as string) != null))
                {
                    throw new InvalidOperationException((string)_allowedArray[1]);
                }
                // The public setter then applies its own offline and range checks, so a value of
                // 70000 still ends in a COMException after passing the check above.
                this.PortAddress = value;
            }
        }
    }
        #endregion

        #region implement automation.IPmMPMemberAssignment.SerialNumber
    int global::torneTec.PlatformManagement.Automation.IPmMPMemberAssignment.SerialNumber
    {
        get
        {
            // Reads are handed to the invoker in the same way as the port address getter.
            if (m_STAInvoker.InvokeRequired)
            {
            return m_STAInvoker.Call<int>(new STAInvoker.STACallWrapper<int>(
                () => ((global::torneTec.PlatformManagement.Automation.IPmMPMemberAssignment)this).SerialNumber)); }

            using (new global::torneTec.Common.Automation.AutomationFlag(true))
            { return this.SerialNumber; }
        }
        set
        {
            if (m_STAInvoker.InvokeRequired)
            {
            m_STAInvoker.Call<int>(new STAInvoker.STACallWrapperVoid<int>(
                v => ((global::torneTec.PlatformManagement.Automation.IPmMPMemberAssignment)this).SerialNumber = v), value); return; }

            using (new global::torneTec.Common.Automation.AutomationFlag(true))
            {
                object[] _allowedArray = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                // The same configuration-allowed check as for the port address runs before every
                // serial number write.
                if ((_allowedArray != null) && (_allowedArray.Length == 2) && ((_allowedArray[0] is bool) && (!(bool)_allowedArray[0])) && ((_allowedArray[1] as string) != null))
                {
                    throw new InvalidOperationException((string)_allowedArray[1]);
                }
                // The int is stored as decimal text by the public setter, but only while offline.
                this.SerialNumber = value;
            }
        }
    }
        #endregion

        #region implement automation.IPmMPMemberAssignment.ConnectionType
    global::torneTec.PlatformManagement.Automation.InterfaceConnectionType global::torneTec.PlatformManagement.Automation.
        IPmMPMemberAssignment.ConnectionType
    {
        get
        {
            // Reads are handed to the invoker when required and otherwise return the stored
            // connection type directly.
            if (m_STAInvoker.InvokeRequired)
            {
            return m_STAInvoker.Call<global::torneTec.PlatformManagement.Automation.InterfaceConnectionType>(new STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.InterfaceConnectionType>(
                () => ((global::torneTec.PlatformManagement.Automation.IPmMPMemberAssignment)this).ConnectionType)); }

            using (new global::torneTec.Common.Automation.AutomationFlag(true))
            { return this.ConnectionType; }
        }
        set
        {
            if (m_STAInvoker.InvokeRequired)
            {
            m_STAInvoker.Call<global::torneTec.PlatformManagement.Automation.InterfaceConnectionType>(new STAInvoker.STACallWrapperVoid<global::torneTec.PlatformManagement.Automation.InterfaceConnectionType>(
                v => ((global::torneTec.PlatformManagement.Automation.IPmMPMemberAssignment)this).ConnectionType = v), value); return; }

            using (new global::torneTec.Common.Automation.AutomationFlag(true))
            {
                object[] _allowedArray = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                // The same two-element false-and-message array blocks connection type writes.
                if ((_allowedArray != null) && (_allowedArray.Length == 2) && ((_allowedArray[0] is bool) && (!(bool)_allowedArray[0])) && ((_allowedArray[1] as string) != null))
                {
                    throw new InvalidOperationException((string)_allowedArray[1]);
                }
                // The public setter refuses the write while online, but it does not change
                // NetClient or any other field.
                this.ConnectionType = value;
            }
        }
    }
        #endregion

        #region implement automation.IPmMPMemberAssignment.NetClient
    string global::torneTec.PlatformManagement.Automation.IPmMPMemberAssignment.NetClient
    {
        get
        {
            // Reads are handed to the invoker in the same way; the stored client is "" by default,
            // not null.
            if (m_STAInvoker.InvokeRequired)
            {
            return m_STAInvoker.Call<string>(new STAInvoker.STACallWrapper<string>(
                () => ((global::torneTec.PlatformManagement.Automation.IPmMPMemberAssignment)this).NetClient)); }

            using (new global::torneTec.Common.Automation.AutomationFlag(true))
            { return this.NetClient; }
        }
        set
        {
            if (m_STAInvoker.InvokeRequired)
            {
            m_STAInvoker.Call<string>(new STAInvoker.STACallWrapperVoid<string>(
                v => ((global::torneTec.PlatformManagement.Automation.IPmMPMemberAssignment)this).NetClient = v), value); return; }

            using (new global::torneTec.Common.Automation.AutomationFlag(true))
            {
                object[] _allowedArray = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                // The same configuration-allowed check runs before every network client write.
                if ((_allowedArray != null) && (_allowedArray.Length == 2) && ((_allowedArray[0] is bool) && (!(bool)_allowedArray[0])) && ((_allowedArray[1] as string) != null))
                {
                    throw new InvalidOperationException((string)_allowedArray[1]);
                }
                // The public setter validates the address (the helper may rewrite value through
                // ref) and throws the not-writable COMException for invalid input.
                this.NetClient = value;
            }
        }
    }
        #endregion

        #region implement automation.IPmMPMemberAssignment.Mode
    global::torneTec.PlatformManagement.Automation.AssignmentMode global::torneTec.PlatformManagement.Automation.
        IPmMPMemberAssignment.Mode
    {
        get
        {
            // Reads are handed to the invoker in the same way and return the stored mode.
            if (m_STAInvoker.InvokeRequired)
            {
            return m_STAInvoker.Call<global::torneTec.PlatformManagement.Automation.AssignmentMode>(new STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.AssignmentMode>(
                () => ((global::torneTec.PlatformManagement.Automation.IPmMPMemberAssignment)this).Mode)); }

            using (new global::torneTec.Common.Automation.AutomationFlag(true))
            { return this.Mode; }
        }
        set
        {
            if (m_STAInvoker.InvokeRequired)
            {
            m_STAInvoker.Call<global::torneTec.PlatformManagement.Automation.AssignmentMode>(new STAInvoker.STACallWrapperVoid<global::torneTec.PlatformManagement.Automation.AssignmentMode>(
                v => ((global::torneTec.PlatformManagement.Automation.IPmMPMemberAssignment)this).Mode = v), value); return; }

            using (new global::torneTec.Common.Automation.AutomationFlag(true))
            {
                object[] _allowedArray = AppDomain.CurrentDomain.GetData("torneTec.PlatformManagement.Automation.ConfigurationAllowed") as object[];
                // The same configuration-allowed check runs before every mode write.
                if ((_allowedArray != null) && (_allowedArray.Length == 2) && ((_allowedArray[0] is bool) && (!(bool)_allowedArray[0])) && ((_allowedArray[1] as string) != null))
                {
                    throw new InvalidOperationException((string)_allowedArray[1]);
                }
                // The public setter rejects None as well as any write while online. Unlike
                // ModeInternal, it does not clear the serial number or the port address.
                this.Mode = value;
            }
        }
    }
        #endregion

        #region implement automation.IPmMPMemberAssignment.SupportsAssignmentMode(automation.AssignmentMode)
    bool global::torneTec.PlatformManagement.Automation.
        IPmMPMemberAssignment.SupportsAssignmentMode(global::torneTec.PlatformManagement.Automation.
        AssignmentMode Mode)
    {
        // The method group is passed to the invoker together with Mode as its argument, so the
        // check runs through the invoker rather than on the calling thread.
        if (m_STAInvoker.InvokeRequired)
        { return m_STAInvoker.Call<bool, global::torneTec.PlatformManagement.Automation.AssignmentMode>(new STAInvoker.STACallWrapper<bool, global::torneTec.PlatformManagement.Automation.AssignmentMode>(((global::torneTec.PlatformManagement.Automation.IPmMPMemberAssignment)this).SupportsAssignmentMode), Mode); }

        // Inside the AutomationFlag scope the answer comes from the public SupportsAssignmentMode,
        // where only None returns false.
        using (new global::torneTec.Common.Automation.AutomationFlag(true))
        { return this.SupportsAssignmentMode(Mode); }
    }
            #endregion
        /// <summary>
        /// Each facade gets its own invoker. The field initializer runs before the constructor
        /// body, so the invoker exists before any automation member can be called.
        /// </summary>
        private torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();
    }
}
