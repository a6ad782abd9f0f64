/*
 * Holds the general settings of a multiprocessor platform for a property grid: processor type,
 * connection type, network client address and assignment mode. Each setter that accepts a value
 * raises ObjectChanged, even when the new value equals the old one. AssignmentMode has no field of
 * its own and reads and writes Parent.Coordinator, so Parent must be set before that property is
 * used. MultiprocessorTypeEditable and NetClientEditable are computed on demand from
 * ProcessortypeEditableFunctor and ConnectionType. IsValidEnumValue limits which enum values are
 * valid for the assignment mode and processor type properties.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformObjects.UITypeEditors;
using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;

namespace torneTec.MPExperimentAdapter.Configuration.GeneralConfiguration
{
    /// <summary>
    /// This class implmentes the property viewer content fro the Multiprocessor platform.
    /// </summary>
    public class MPGeneralConfigurationItem : IRestrictEnumeration, INotifyObjectChanged
    {
        #region General Configuration
        /// <summary>
        /// Hidden from the grid; AssignmentMode dereferences Parent.Coordinator on every get and
        /// set, so a null Parent makes that property throw NullReferenceException.
        /// </summary>
        [Browsable(false)]
        public MPGeneralConfiguration Parent { get; set; }

        /// <summary>
        /// Gets or sets the multiprocessor type.
        /// </summary>
        /// <value>The type of the multiprocessor.</value>
        [LocalizableDescription("IDS_DESCRIPTION_MPSYSTEM_TYPE", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")] //PlatformObjects/RDV
        [LocalizableCategory("IDS_CATEGORY_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 20000)] //PlatformObjects/RDV
        [LocalizableDisplayName("IDS_DISPLAY_NAME_MPSYSTEM_TYPE", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")] //PlatformObjects/RDV
        [SortOrder(20000)]
        [Editor(typeof(RestrictedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DependencyInvokeBinding("MultiprocessorTypeEditable", true)]
        [HelpID(50479115)]
        [Browsable(true)]
        public PlatformType MultiprocessorType
        {
            get { return multiprocessorType; }
            set
            {
                // Any PlatformType is stored here; the DS1005/DS1006 limit exists only in
                // IsValidEnumValue.
                multiprocessorType = value;
                this.OnObjectChanged();
            }
        }

        [Browsable(false)]
        public bool MultiprocessorTypeEditable
        {
            get
            {
                // With no functor assigned the type is always editable; otherwise the functor is
                // called again on each read, so the answer can change between reads.
                return ProcessortypeEditableFunctor == null || ProcessortypeEditableFunctor();
            }
        }

        /// <summary>
        /// Optional callback consulted by MultiprocessorTypeEditable; null means editable.
        /// </summary>
        [Browsable(false)]
        public BoolProvider ProcessortypeEditableFunctor { get; set; }

        #endregion

        #region Assignment Config

        /// <summary>
        /// Gets or sets the net client.
        /// </summary>
        /// <value>The net client.</value>
        [LocalizableDescription("IDS_DESCRIPTION_ASSIGNMENT_NETCLIENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")] //PlatformObjects/RDV
        [LocalizableCategory("IDS_CATEGORY_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 20000)] //PlatformObjects/RDV
        [LocalizableDisplayName("IDS_DISPLAY_NAME_IPADDRESS", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")] //PlatformObjects/RDV
        [SortOrder(20400)]
        [Editor(typeof(RecentNetworkClientsTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Browsable(true)]
        [DependencyInvokeBinding("NetClientEditable", true)]
        [HelpID(50479116)]
        [SuppressMessage("Microsoft.Design", "CA1002")]
        public string NetClient
        {
            get 
            { 
                return netClient;
            }
            set
            {
                // The validator takes value by ref, so the stored string may differ from what was
                // passed in; a value that fails the check is dropped silently, keeping the
                // previous netClient and raising no ObjectChanged.
                if (NetworkClientsHelper.IsValidIpAddressOrHostName(ref value))
                {
                    netClient = value;
                    OnObjectChanged();
                }
            }
        }

        [Browsable(false)]
        public bool NetClientEditable
        {
            // The network client can be edited only for a Net connection; every other connection
            // type makes this false.
            get { return ConnectionType == InterfaceConnectionType.Net; }
        }

        /// <summary>
        /// Gets or sets the assignment mode.
        /// </summary>
        /// <value>The assignment mode.</value>
        [LocalizableDescription("IDS_DESCRIPTION_ASSIGNMENT_MODE", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")] //PlatformObjects/RDV
        [LocalizableCategory("IDS_CATEGORY_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 20000)] //PlatformObjects/RDV
        [LocalizableDisplayName("IDS_DISPLAY_NAME_ASSIGNMENT_MODE", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")] //PlatformObjects/RDV
        [SortOrder(20800)]
        [Editor(typeof(RestrictedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))] 
        [DependencyInvokeBinding("AssignmentModeEditable", true)]
        [HelpID(50479117)]
        [Browsable(true)]
        public AssignmentMode AssignmentMode
        {
            get
            {
                // Reads and writes go straight to the coordinator; this item keeps no copy of the
                // assignment mode.
                return this.Parent.Coordinator.AssignmentMode;
            }
            set
            {
                this.Parent.Coordinator.AssignmentMode = value;
                OnObjectChanged();
            }
        }

        [SortOrder(20600)]
        [LocalizableDescription("IDS_DESCRIPTION_ASSIGNMENT_CONNECTIONTYPE", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")] //PlatformObjects/RDV
        [LocalizableDisplayName("IDS_DISPLAY_NAME_ASSIGNMENT_CONNECTIONTYPE", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")] //PlatformObjects/RDV
        [LocalizableCategory("IDS_CATEGORY_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 20000)] //PlatformObjects/RDV
        [DependencyInvokeBinding("ConnectionTypeEditable", true)]
        [HelpID(50479118)]
        [Browsable(true)]
        public InterfaceConnectionType ConnectionType
        {
            get { return connectionType; }
            // No validation and no equality check: every assignment raises ObjectChanged.
            set { connectionType = value; OnObjectChanged(); }
        }


        #endregion

        #region IRestrictEnumeration

        /// <summary>
        /// Returns false for AutomaticAssignment and true for every other AssignmentMode, true only
        /// for DS1005 and DS1006 as MultiprocessorType, and false for any other property name.
        /// enumValue is unboxed directly, so it must be the enum of the named property, or an
        /// InvalidCastException follows; for example, ("MultiprocessorType", typeof(PlatformType),
        /// PlatformType.DS1006) gives true.
        /// </summary>
        public bool IsValidEnumValue(string propertyName, Type enumType, object enumValue)
        {
            switch(propertyName)
            {
                case "AssignmentMode":
                    if ((AssignmentMode)enumValue == AssignmentMode.AutomaticAssignment)
                    {
                        return false;
                    }
                    return true;
                case "MultiprocessorType":
                    switch((PlatformType)enumValue)
                    {
                        case PlatformType.DS1005: return true;
                        case PlatformType.DS1006: return true;
                        default: return false;
                    }
                default:
                    return false;
            }
        }

        #endregion

        #region IObjectChanged
        public void OnObjectChanged()
        {
            // With no subscribers this does nothing; handlers receive this item and an empty
            // EventArgs.
            if (ObjectChanged != null) ObjectChanged(this, new EventArgs());
        }

        public event ObjectChangedEventHandler ObjectChanged;
        #endregion

        #region Fields

        // ConnectionType
        private InterfaceConnectionType connectionType;
        /// <summary>
        /// Starts as an empty string, so the getter does not return null before the first accepted
        /// assignment.
        /// </summary>
        private string netClient = "";

        //Multiprocessortype
        private PlatformType multiprocessorType = PlatformType.DS1006;

        #endregion
    }
}
