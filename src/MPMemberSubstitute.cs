using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesEnums;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.Common.Serialization;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.MPPlatformInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformAdapterObjects;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformObjects.Common.Resources;
using torneTec.PlatformObjects.RDV.Resources;
using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using IPlatformAssignment = torneTec.InterfaceDefinitions.PlatformManagement.Assignment.IPlatformAssignment;
using IPlatformAssignment2 = torneTec.InterfaceDefinitions.PlatformManagement.Assignment.IPlatformAssignment2;
using Automation = torneTec.PlatformManagement.Automation;
using static torneTec.Common.Automation.STAInvoker;

namespace torneTec.MPExperimentAdapter
{
    /// <summary>
    /// The member of an experiment adapter automation class.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(Automation.IPmMPMemberSubstitute))]
    public abstract class MPMemberSubstitute : PlatformBaseSubstitute, IPlatformAssignment2, IPlatformAssignment, INotifyObjectChanged, IExtensionInformation, IPlatformInformation, IPlatformProperties
    {
        /// <summary>
        /// Changed only by SetAssignedPlatform. A null value makes the facade's disconnected check
        /// in the constructor report true, and makes the forwarded platform-information queries
        /// return null or false.
        /// </summary>
        private IPlatformObject assignedPlatform;
        internal MPMemberAssignmentFacade AssignmentFacade { get; set; }
        /// <summary>
        /// Backing store for the IPlatformProperties members, with at most one value per
        /// PlatformProperty key. AddProperty refuses a key that already exists, while SetProperty
        /// overwrites it.
        /// </summary>
        private Dictionary<PlatformProperty, object> platformProperties = new Dictionary<PlatformProperty, object>();
        /// <summary>
        /// Used by SetAssignedPlatform to run the tree-node refresh through the STA call wrapper
        /// instead of calling it directly.
        /// </summary>
        private torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();


        #region IPlatformAssignment Members

        /// <see cref="IPlatformAssignment2.AssignedPlatform"/>
        IPlatformObject IPlatformAssignment2.AssignedPlatform { get { return assignedPlatform; } }

        /// <seealso cref="IPlatformAssignment2.AssignmentNG"/>
        bool IPlatformAssignment2.AssignmentNG
        {
            // Any read of this property throws, including reads made through the interface.
            get { throw new NotSupportedException(); }
        }

        /// <see cref="IPlatformAssignment2.SetAssignedPlatform"/>
        void IPlatformAssignment2.SetAssignedPlatform(IPlatformObject platform)
        {
            // A null platform only detaches this member. No device properties are written and no
            // detection runs, but the node refresh and ObjectChanged at the end of the method
            // still happen.
            if (platform == null)
            {
                // Clears the back-link on the old board so that AssignMatchingMember treats it as
                // free again. A board that is already disposed is skipped.
                if (assignedPlatform != null && !((BasePlatform)assignedPlatform).Disposed)
                {
                    ((BasePlatformNG)assignedPlatform).AssociatedExtension = null;
                }
                // Clearing the field makes the facade's disconnected delegate return true.
                assignedPlatform = null;
            }
            else
            {
                // When switching boards, the previous board's back-link is cleared first, so only
                // one board points at this member at a time.
                if (assignedPlatform != null)
                {
                    ((BasePlatformNG)assignedPlatform).AssociatedExtension = null;
                }

                // The new board records this member as its extension. AssignMatchingMember relies
                // on that to skip boards that another member has already claimed.
                assignedPlatform = platform;
                ((BasePlatformNG)assignedPlatform).AssociatedExtension = this;

                // Processor-name conflict handling runs only when this member has a name;
                // otherwise the board keeps the name it already has.
                if (!string.IsNullOrEmpty(ProcessorName))
                {
                    // The parent adapter's assigned platform is treated as the multiprocessor
                    // configuration. Casting a null reference yields null, which the next check
                    // handles.
                    IMPConfiguration mpConfigure = (IMPConfiguration)((IPlatformAssignment2)Parent).AssignedPlatform;
                    if (mpConfigure != null)
                    {
                        // Search is case-insensitive, so "CPU1" and "cpu1" count as the same name.
                        IPlatformObjectGroup platforms = mpConfigure.Platforms;
                        IPlatformObject other =
                            platforms.Find((o)
                                => ((IMultiprocessorMember)o).ProcessorName.Equals(ProcessorName, StringComparison.InvariantCultureIgnoreCase));
                        // If a different board in the configuration already carries this name,
                        // that board is renamed before this board takes the name, which keeps
                        // names unique within the configuration.
                        if (other != null && other != assignedPlatform)
                        {
                            // Set processor name with auto-numbering.
                            string newName =
                                ProcessorNameGenerator.GetProcessorName(0,
                                 (name) => { return (null != mpConfigure.Platforms.Find((o) => ((IMultiprocessorMember)o).ProcessorName.Equals(name, StringComparison.InvariantCultureIgnoreCase))); });
                            ((IMultiprocessorMember)other).ProcessorName = newName;
                        }
                    }
                    ((IMultiprocessorMember)assignedPlatform).ProcessorName = ProcessorName;
                }

                // Register data of the new board is copied into the COM device properties. When
                // RegisterInfo is null, zero or empty defaults are written instead.
                IPlatformRegisterInfo registerInfo = ((IPlatformRegister)platform).RegisterInfo;
                int serialNumber;
                // A serial number that does not parse as an integer becomes 0, because TryParse
                // sets its out value to 0 on failure. For example "1234" gives 1234 and "A12"
                // gives 0.
                if (registerInfo != null)
                    int.TryParse(registerInfo.SerialNumber, out serialNumber);
                else
                    serialNumber = 0;
                ((IDeviceProperties)ComDevice).SetProperty("RegisterSerialNumber", serialNumber);

                // The board name is written under two property keys: the register name and the POM
                // name.
                string boardName = registerInfo != null ? registerInfo.BoardName : "";
                ((IDeviceProperties)ComDevice).SetProperty("RegisterBoardName", boardName);
                ((IDeviceProperties)ComDevice).SetProperty("DevicePropertyPOMName", boardName);
                ((IDeviceProperties)ComDevice).SetProperty("RegisterPortAddress", registerInfo != null ? registerInfo.PortAddress : 0);
                ((IDeviceProperties)ComDevice).SetProperty("RegisterIPAddress", registerInfo != null ? registerInfo.IPAddress : "");
                ((IDeviceProperties)ComDevice).SetProperty("RegisterConnectionType", registerInfo != null ? (int)registerInfo.ConnectionType : 0);

                // These are out-style holders filled by DetectDevice. Only retValue is inspected
                // afterwards.
                object retValue = null;
                object spRetMessageInfo = null;
                object spRetExceptionInfo = null;
                object spRetPortList = null;
                // A nonzero error code from detection is passed to the parent's HandleStack before
                // the result is examined.
                int err = ComDevice.DetectDevice(ref retValue, ref spRetMessageInfo, ref spRetExceptionInfo, ref spRetPortList);
                ((MPExperimentAdapter)Parent).HandleStack(err);
                // The device is connected only when detection returns a boxed bool that is true.
                // Any other value or type skips the connect step.
                if (typeof(bool) == retValue.GetType() && ((bool)retValue))
                {
                    err = ComDevice.ConnectDevice();
                    ((MPExperimentAdapter)Parent).HandleStack(err);
                }
            }

            // This runs on both branches, so the tree node is refreshed and listeners are notified
            // on assignment and on clearing alike.
            m_STAInvoker.Call(new STACallWrapperVoid(() =>
            {
                Node.Refresh();
            }));
            OnObjectChanged();
        }

        /// <summary>
        /// Adds assignment information based on the mode and assigned register info.
        /// </summary>
        /// <param name="mode">Automation assignment mode.</param>
        /// <param name="registerInfo">Assigned platform register info.</param>
        void IPlatformAssignment.AssignFromRegisterInfo(AssignmentMode mode, IPlatformRegisterInfo registerInfo)
        {
            // Any previous assignment info is discarded, so fields that this method does not set
            // keep the defaults of a new AssignmentInfo.
            AssignmentFacade.AssignmentInfo = new AssignmentInfo();
            AssignmentFacade.AssignmentInfo.Mode = mode;
            // Enum.Parse throws when the register's platform type string is neither a PlatformType
            // name nor a number.
            AssignmentFacade.AssignmentInfo.PlatformType = (PlatformType)Enum.Parse(typeof(PlatformType), registerInfo.PlatformType);
            AssignmentFacade.AssignmentInfo.ProcessorName = this.ProcessorName;
            AssignmentFacade.AssignmentInfo.NetClient = registerInfo.IPAddress;
            AssignmentFacade.AssignmentInfo.ConnectionType = registerInfo.ConnectionType;
            // Port-address mode stores only the port address. Every other mode stores only the
            // serial number, and the other field is left at its default.
            if (mode == AssignmentMode.AddByPortAddress)
                AssignmentFacade.AssignmentInfo.PortAddress = registerInfo.PortAddress;
            else
                AssignmentFacade.AssignmentInfo.SerialNumber = registerInfo.SerialNumber;
        }

        /// <seealso cref="IPlatformAssignment.AssignmentInfo"/>

        IAssignmentInfo IPlatformAssignment.AssignmentInfo
        {
            // Reads and writes go straight to the facade, so the automation Assignment object and
            // this interface always share one info instance.
            get
            {
                return AssignmentFacade.AssignmentInfo;
            }
            set
            {
                AssignmentFacade.AssignmentInfo = value;
            }
        }

        /// <summary>
        /// Copies the live processor name and provided platform type into the stored info. It runs
        /// before saving and before building register info for matching.
        /// </summary>
        protected void UpdateAssignmentInfo()
        {
            AssignmentFacade.AssignmentInfo.ProcessorName = ProcessorName;
            AssignmentFacade.AssignmentInfo.PlatformType = ProvidedPlatformType;


        }

        #endregion

        #region Common properties
        /// <summary>
        /// Gets the current experiment name.
        /// </summary>

        [HelpIDAttribute(50344059)]
        [ReadOnly(true)]
        [LocalizableDisplayName("IDS_EXPERIMENT_PLATFORM_DISPLAYNAME", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase")]
        [LocalizableDescription("IDS_DESCRIPTION_EXPERIMENT_NAME", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase")]
        [SortOrderAttribute(7000)]
        [Browsable(true)]
        [LocalizableCategory("IDS_CATEGORY_COMMON", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase", 90000)]
        public virtual string ExperimentName
        {
            // Shows three dashes when the name is null or empty.
            get { return string.IsNullOrEmpty(this.Name) ? "---" : this.Name; }
        }
        #endregion

        #region Multiprocessor properties
        /// <summary>
        /// Gets the name of the assigned processor in multiprocessor system.
        /// </summary>
        [Browsable(true)]
        [LocalizableCategory("IDS_CATEGORY_COMMON", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase", 90000)]
        [LocalizableDescription("IDS_DESCRIPTION_MP_PROCESSORNAME", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [LocalizableDisplayName("IDS_DISPLAY_NAME_PROCESSOR_NAME", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [HelpIDAttribute(50462720)]
        [SortOrder(1000)]
        public virtual string ProcessorNameInternal
        {
            get
            {
                // Falls back to a localized default text when neither the variable description nor
                // the assignment info supplies a processor name.
                if (string.IsNullOrEmpty(this.ProcessorName))
                    return RDVResources.IDS_DEFAULT_VALUE;
                return this.ProcessorName;
            }
        }

        /// <summary>
        /// Gets the active variable description.
        /// </summary>
        [LocalizableCategory("IDS_CATEGORY_COMMON", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase", 90000)]
        [SortOrder(6000)]
        [LocalizableDescription("IDS_DESCRIPTION_ACTIVE_VARIABLE_DESCRIPTION", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase")]
        [LocalizableDisplayName("IDS_DISPLAY_NAME_ACTIVE_VARIABLE_DESCRIPTION", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase")]
        [Browsable(true)]
        [HelpIDAttribute(50344029)]
        public virtual string ActiveVariableDescriptionInternal
        {
            get
            {
                // Shows three dashes unless the description is an IVDVariableDescription.
                var vd = (VariableDescription as IVDVariableDescription);
                if (vd != null)
                    return vd.Information.Name;
                return "---";
            }
        }

        /// <summary>
        /// Returns the facade itself. It is hidden from the property grid, and AssignmentInternal
        /// is the browsable view.
        /// </summary>
        [Browsable(false)]
        public IPmMPMemberAssignment Assignment
        {
            get { return AssignmentFacade; }
        }

        /// <summary>
        /// Gets the automation assignment object of a multiprocessor member.
        /// </summary>
        [LocalizableCategory("IDS_CATEGORY_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 80000)]
        [Browsable(true)]
        public IPmMPMemberAssignment AssignmentInternal
        {
            get
            {
                // A missing assignment is reported as null rather than as an exception, because
                // the throw is caught immediately.
                try
                {
                    if (Assignment == null)
                        throw new NullReferenceException(CommonResources.IDS_ACCESS_NOTPOSSIBLE_IF_DISCONNECTED);
                }
                catch (Exception)
                {
                    return null;
                }

                return this.Assignment;
            }
        }
        #endregion

        #region INotifyObjectChanged Members

        /// <summary>
        /// Raises the ObjectChanged event
        /// </summary>
        protected virtual void OnObjectChanged()
        {
            // Handlers run synchronously on the caller's thread. Nothing is raised when there are
            // no subscribers.
            if (ObjectChanged != null)
                ObjectChanged(this, new EventArgs());
        }

        /// <summary>
        /// Occurs when a change to the object changes its string representation.
        /// </summary>
        /// <seealso cref="INotifyObjectChanged.ObjectChanged"/>
        public event ObjectChangedEventHandler ObjectChanged;

        #endregion

        /// <summary>
        /// Gets the name of the assigned processor.
        /// </summary>
        [Browsable(false)]
        public string ProcessorName
        {
            get
            {
                // The variable description has priority. The first element of DeviceInfos that is
                // an IVDDeviceInfo decides the result, even when its ProcessorName is null.
                if (VariableDescription != null)
                {
                    Identifier = "";
                    IVDVariableDescription vd = VariableDescription as IVDVariableDescription;
                    if (vd != null && vd.DeviceInfos != null)
                    {
                        foreach (var dInfoElem in vd.DeviceInfos)
                        {
                            IVDDeviceInfo dInfo = dInfoElem as IVDDeviceInfo;
                            if (dInfo != null)
                                return dInfo.ProcessorName;
                        }
                    }
                }
                // This is used only when the variable description gives no device info. An empty
                // stored name counts as absent and yields null.
                if (AssignmentFacade.AssignmentInfo != null && !string.IsNullOrEmpty(AssignmentFacade.AssignmentInfo.ProcessorName))
                    return AssignmentFacade.AssignmentInfo.ProcessorName;
                return null;
            }
        }

        /// <summary>
        /// Replaces the base logic for deriving the identifier from the variable description.
        /// Identifier itself always reads from PoExperimentName.
        /// </summary>
        protected override void GetIDFromVarDesc()
        {
            if (VariableDescription != null)
            {
                Identifier = "";
            }
        }



        #region PlatformAdapterObjects members
        object IExtensionInformation.GetInformation(ExtensionInformation information)
        {
            // Only the processor name is supported; every other kind returns null, which matches
            // HasInformation.
            switch (information)
            {
                case ExtensionInformation.ProcessorName:
                    return this.ProcessorName;
                default:
                    return null;
            }
        }

        bool IExtensionInformation.HasInformation(ExtensionInformation information)
        {
            switch (information)
            {
                case ExtensionInformation.ProcessorName:
                    return true;
                default:
                    return false;
            }
        }
        #endregion

        #region Platform information

        object IPlatformInformation.GetPlatformInformation(PlatformInformation poInformation)
        {
            // Some kinds are answered locally, some are forwarded to the assigned board, and the
            // rest go to the base class.
            object ret = null;
            switch (poInformation)
            {
                // The module short name comes from the property bag. If no DeviceInterface entry
                // exists, GetProperty supplies DeviceMembershipValue.Unknown.
                case PlatformInformation.POMModuleShortName:
                    ((IPlatformProperties)this).GetProperty(PlatformProperty.DeviceInterface, out ret);
                    break;
                case PlatformInformation.PlatformName:
                case PlatformInformation.ProcessorName:
                case PlatformInformation.SubPlatformIndex:
                case PlatformInformation.PlatformAliasname:
                case PlatformInformation.PhysicalBoardName:
                case PlatformInformation.ExecutableFilePath:
                    // Board-specific details exist only while a board is assigned. Without one,
                    // the result stays null.
                    if (((IPlatformAssignment2)this).AssignedPlatform != null)
                    {
                        ret = (((IPlatformAssignment2)this).AssignedPlatform as IPlatformInformation).GetPlatformInformation(poInformation);
                    }
                    break;
                default:
                    ret = base.GetPlatformInformation(poInformation);
                    break;
            }

            return ret;
        }

        bool IPlatformInformation.HasPlatformInformation(PlatformInformation poInformation)
        {
            switch (poInformation)
            {
                case PlatformInformation.POMModuleShortName:
                    return true;
                case PlatformInformation.PlatformName:
                case PlatformInformation.ProcessorName:
                case PlatformInformation.SubPlatformIndex:
                case PlatformInformation.PlatformAliasname:
                case PlatformInformation.PhysicalBoardName:
                case PlatformInformation.ExecutableFilePath:
                    // Matches GetPlatformInformation: forwarded when a board is assigned, and
                    // false otherwise.
                    return (((IPlatformAssignment2)this).AssignedPlatform != null) ? (((IPlatformAssignment2)this).AssignedPlatform as IPlatformInformation).HasPlatformInformation(poInformation) : false;
                default:
                    return base.HasPlatformInformation(poInformation);
            }
        }

        #endregion

        bool IPlatformProperties.AddProperty(PlatformProperty propertyType, object property)
        {
            // An existing value is never replaced here; use SetProperty to overwrite.
            if (platformProperties.ContainsKey(propertyType))
                return false;
            platformProperties[propertyType] = property;
            return true;
        }

        bool IPlatformProperties.GetProperty(PlatformProperty propertyType, out object property)
        {
            property = null;
            // A missing key returns false. For DeviceInterface the out value is still set to
            // Unknown, so callers that ignore the return value get a usable default.
            if (!platformProperties.ContainsKey(propertyType))
            {
                if (propertyType == PlatformProperty.DeviceInterface)
                    property = DeviceMembershipValue.Unknown;
                return false;
            }
            property = platformProperties[propertyType];
            return true;
        }

        bool IPlatformProperties.RemoveProperty(PlatformProperty propertyType)
        {
            if (!platformProperties.ContainsKey(propertyType))
                return false;
            platformProperties.Remove(propertyType);
            return true;
        }

        /// <summary>
        /// Always stores the value, whether or not the key already exists, and always returns true.
        /// </summary>
        bool IPlatformProperties.SetProperty(PlatformProperty propertyType, object property)
        {
            platformProperties[propertyType] = property;
            // Changing the device interface refreshes the assigned board's platform node so that
            // it reflects the new value.
            if (propertyType == PlatformProperty.DeviceInterface)
            {
                if (((IPlatformAssignment2)this).AssignedPlatform != null)
                {
                    ((BasePlatformNG)((IPlatformAssignment2)this).AssignedPlatform).UpdatePlatformNode(null);
                }
            }
            return true;
        }

        public MPMemberSubstitute()
        {
            // The delegate checks the assigned platform when it is invoked, not when it is
            // created, so the facade's disconnected state follows later assignments.
            IsDisconnectedDelegate isDisconnectedDelegate = () =>
            {
                return ((IPlatformAssignment2)this).AssignedPlatform == null;
            };

            AssignmentFacade = new MPMemberAssignmentFacade(isDisconnectedDelegate);
            // Seeds the new facade's info with this member's provided platform type.
            AssignmentFacade.AssignmentInfo.PlatformType = this.ProvidedPlatformType;
        }

        public override Type FacadeType
        {
            get
            {
                return typeof(SubstituteAutomationFacade_IPmMPMemberSubstitute);
            }
        }

        /// <summary>
        /// Creates the COM Device.
        /// </summary>
        public override void CreateComDevice()
        {
            Type comDeviceType = null;

            // Only the MLPrototype and eDrive platform types select a COM class here.
            switch (ProvidedPlatformType)
            {
                case PlatformType.MLPrototype:
                case PlatformType.eDrive:
                    comDeviceType = Type.GetTypeFromCLSID(Guid.Parse("(8624DC42-7308-4FAC-9877-71E7541E4A85)"));
                    break;
                default:
                    break;
            }
            // The device is set up in a fixed sequence: create, attach the feature manager,
            // pre-initialize, initialize, then set the name.
            ComDevice = Activator.CreateInstance(comDeviceType) as _Device;
            ComDevice.Create();
            ComDevice.FeatureManager = featureManager;
            ComDevice.PreInit();
            ComDevice.Initialize();
            ComDevice.DeviceName = DeviceName;
            // Records the provided platform type on the device as an integer code: 10 for
            // MLPrototype and 12 for eDrive.
            switch (ProvidedPlatformType)
            {
                case PlatformType.MLPrototype:
                    AddProperty("ProvidedPlatformType", 10);
                    break;
                case PlatformType.eDrive:
                    AddProperty("ProvidedPlatformType", 12);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The identifier always comes from PoExperimentName. The setter ignores every value
        /// assigned to it.
        /// </summary>
        public override string Identifier
        {
            get
            {
                return this.PoExperimentName;
            }
            set
            {
            }
        }

        public override object VariableDescription
        {
            get
            {
                return base.VariableDescription;
            }
            set
            {
                // The base value is stored first, so the matching that follows and the
                // ProcessorName lookup see the new description.
                base.VariableDescription = value;

                // When the description is active, the member is unassigned and then re-linked to a
                // matching board.
                if (IsVarDescActive)
                    AssignMatchingMember();
                // The platform type is reapplied after matching because matching can replace the
                // AssignmentInfo instance.
                AssignmentFacade.AssignmentInfo.PlatformType = this.ProvidedPlatformType;
                if (value != null)
                {
                    var vd = (IVDVariableDescription)value;
                    if (vd != null)
                    {
                        var options = vd.VariableDescription.Information.OptionsBitfield;
                        // Tests bit 1 of the options bitfield. For example, options 6 gives 6 & 2
                        // = 2, so the value is true; options 5 gives 5 & 2 = 0, so it is false.
                        if (2u == (options & 2u))
                            SetProperty("InitialValExperiment", true);
                        else
                            SetProperty("InitialValExperiment", false);
                    }
                }
            }
        }

        /// <summary>
        /// Always starts by unassigning. If neither lookup finds a free board, the member stays
        /// unassigned.
        /// </summary>
        private void AssignMatchingMember()
        {
            ((IPlatformAssignment2)this).SetAssignedPlatform(null);

            IPlatformObjectGroup children;
            // A missing assignment info is not supported and throws.
            if (((IPlatformAssignment)this).AssignmentInfo != null)
            {
                // If the parent adapter has no configuration assigned, the only step is to sync
                // the processor name into the stored info.
                if (((IPlatformAssignment2)Parent).AssignedPlatform != null)
                {
                    if (!string.IsNullOrEmpty(ProcessorName))
                    {
                        //search for corresponding member object in same configuration with the same processor name
                        children = ((IMPConfiguration)((IPlatformAssignment2)Parent).AssignedPlatform).Platforms;
                        // This is the first strategy: a board whose processor name matches,
                        // compared case-insensitively.
                        var boardByName = children.Find((z) => ((IMultiprocessorMember)z).ProcessorName.Equals(ProcessorName, StringComparison.InvariantCultureIgnoreCase));

                        // A board already linked to another member is skipped, so two members
                        // never share one board.
                        if (boardByName != null && ((BasePlatformNG)boardByName).AssociatedExtension == null)
                        {
                            ((IPlatformAssignment2)this).SetAssignedPlatform(boardByName);
                            ((IPlatformAssignment)this).AssignmentInfo = new AssignmentInfo((((IPlatformAssignment)(IPlatformAssignment2)Parent).AssignmentInfo).Mode, ((IPlatformRegister)boardByName).RegisterInfo);
                            // The new AssignmentInfo is built from the parent's mode and the
                            // board's register data, and this member's processor name is then
                            // copied into it.
                            AssignmentFacade.AssignmentInfo.ProcessorName = ProcessorName;
                            return;
                        }
                    }

                    //search for corresponding member object in same configuration with matched registerinfo
                    children = ((IMPConfiguration)((IPlatformAssignment2)Parent).AssignedPlatform).Platforms;
                    // Refreshes the name and type before register info is built from the stored
                    // assignment.
                    UpdateAssignmentInfo();
                    torneTec.PlatformManagement.Foundation.PlatformRegisterInfo regInfo = PlatformRegisterInfo.Create(((IPlatformAssignment)this).AssignmentInfo);
                    // This is the second strategy: register info is compared in the way the
                    // assignment mode selects, so a board is matched by the fields that mode
                    // relies on.
                    var comparer = new PlatformRegisterInfoComparer(((IPlatformAssignment)this).AssignmentInfo.Mode);
                    var boardByRegisterInfo = children.Find((z) => comparer.Equals(((IPlatformRegister)z).RegisterInfo, regInfo));
                    if (boardByRegisterInfo != null && ((BasePlatformNG)boardByRegisterInfo).AssociatedExtension == null)
                    {
                        ((IPlatformAssignment2)this).SetAssignedPlatform(boardByRegisterInfo);
                        ((IPlatformAssignment)this).AssignmentInfo = new AssignmentInfo((((IPlatformAssignment)(IPlatformAssignment2)Parent).AssignmentInfo).Mode, ((IPlatformRegister)boardByRegisterInfo).RegisterInfo);
                        AssignmentFacade.AssignmentInfo.ProcessorName = ProcessorName;
                        return;
                    }
                }
                else
                {
                    // The processor name is kept in the info so that a later match can use it.
                    AssignmentFacade.AssignmentInfo.ProcessorName = this.ProcessorName;
                    return;
                }
            }
            else
                throw new NotSupportedException();
        }

        #region Serialization
        protected override bool DeserializeSpecialItems(object stream)
        {
            // Reads only the assignment info section; other state is handled by the base class.
            return DeserializeAssignmentInfo(stream);
        }

        protected override bool SerializeSpecialItems(object stream)
        {
            // Syncs the current processor name and platform type into the info so that the saved
            // values are up to date.
            UpdateAssignmentInfo();
            return SerializeAssignmentInfo(stream);
        }

        private bool SerializeAssignmentInfo(object stream)
        {
            var ret = false;
            var assignmentInfo = AssignmentFacade.AssignmentInfo;
            var ds = stream as IDSSerializeExt;
            // Returns false and writes nothing when the stream is not an IDSSerializeExt or when
            // opening the section returns nonzero.
            if (ds != null)
            {
                var section = DS_SERIALIZE_ASSIGNMENT_INFO;
                if (ds.NewSection(section) == 0)
                {
                    // Null strings are written as empty strings, and enum values are written as
                    // integers.
                    ds.WriteData(DS_SERIALIZE_VALUES_ALIASNAME, assignmentInfo.AliasName == null ? "" : assignmentInfo.AliasName);
                    ds.WriteData(DS_SERIALIZE_VALUES_BOARDNAME, assignmentInfo.BoardName == null ? "" : assignmentInfo.BoardName);
                    ds.WriteData(DS_SERIALIZE_VALUES_CONNECTIONTYPE, (int)assignmentInfo.ConnectionType);
                    ds.WriteData(DS_SERIALIZE_VALUES_MACADDRESS, assignmentInfo.MACAddress == null ? "" : assignmentInfo.MACAddress);
                    ds.WriteData(DS_SERIALIZE_VALUES_MODE, (int)assignmentInfo.Mode);
                    ds.WriteData(DS_SERIALIZE_VALUES_NETCLIENT, assignmentInfo.NetClient == null ? "" : assignmentInfo.NetClient);
                    ds.WriteData(DS_SERIALIZE_VALUES_PLATFORMTYPE, assignmentInfo.PlatformType);
                    ds.WriteData(DS_SERIALIZE_VALUES_PORTADDRESS, assignmentInfo.PortAddress);
                    ds.WriteData(DS_SERIALIZE_VALUES_PROCESSORNAME, assignmentInfo.ProcessorName == null ? "" : assignmentInfo.ProcessorName);
                    ds.WriteData(DS_SERIALIZE_VALUES_SERIALNUMBER, assignmentInfo.SerialNumber == null ? "" : assignmentInfo.SerialNumber);
                    // The bool is stored as 1 or 0, which DeserializeAssignmentInfo reads back
                    // with int.TryParse.
                    ds.WriteData(DS_SERIALIZE_VALUES_TOPOLOGYCHECK, assignmentInfo.TopologyCheck ? 1 : 0);
                    ds.CloseSection();
                    ret = true;
                }
            }
            return ret;
        }

        private bool DeserializeAssignmentInfo(object stream)
        {
            // The info is reset before reading, so any key that is missing or fails to parse keeps
            // the default of a new AssignmentInfo, even when the method returns false.
            AssignmentFacade.AssignmentInfo = new AssignmentInfo();

            bool retVal = false;
            var ds = stream as IDSSerializeExt;
            string section = DS_SERIALIZE_ASSIGNMENT_INFO;
            bool openSucceeded = ds != null && ds.OpenSection(ref section) == 0;
            if (ds != null && AssignmentFacade.AssignmentInfo != null)
            {
                // Fields are read only when the section opened and the name it returns equals the
                // expected section name.
                if (openSucceeded && section.Equals(DS_SERIALIZE_ASSIGNMENT_INFO))
                {
                    var ident = DS_SERIALIZE_VALUES_ALIASNAME;
                    object value;
                    int intValue = 0;
                    ds.ReadData(ref ident, out value);
                    if (value != null)
                        AssignmentFacade.AssignmentInfo.AliasName = value.ToString();

                    ident = DS_SERIALIZE_VALUES_BOARDNAME;
                    value = null;
                    ds.ReadData(ref ident, out value);
                    if (value != null)
                        AssignmentFacade.AssignmentInfo.BoardName = value.ToString();

                    ident = DS_SERIALIZE_VALUES_CONNECTIONTYPE;
                    value = null;
                    ds.ReadData(ref ident, out value);
                    if (value != null)
                    {
                        // Numeric values are expected as strings. A value that fails to parse
                        // leaves the field at its default, and reading moves on to the next key.
                        retVal = int.TryParse((string)value, out intValue);
                        if (retVal)
                            AssignmentFacade.AssignmentInfo.ConnectionType = (InterfaceConnectionType)intValue;
                    }

                    ident = DS_SERIALIZE_VALUES_MACADDRESS;
                    value = null;
                    ds.ReadData(ref ident, out value);
                    if (value != null)
                        AssignmentFacade.AssignmentInfo.MACAddress = value.ToString();

                    ident = DS_SERIALIZE_VALUES_MODE;
                    value = null;
                    ds.ReadData(ref ident, out value);
                    if (value != null)
                    {
                        retVal = int.TryParse((string)value, out intValue);
                        if (retVal)
                            AssignmentFacade.AssignmentInfo.Mode = (AssignmentMode)intValue;
                    }

                    ident = DS_SERIALIZE_VALUES_NETCLIENT;
                    value = null;
                    ds.ReadData(ref ident, out value);
                    if (value != null)
                        AssignmentFacade.AssignmentInfo.NetClient = value.ToString();

                    ident = DS_SERIALIZE_VALUES_PLATFORMTYPE;
                    value = null;
                    ds.ReadData(ref ident, out value);
                    if (value != null)
                    {
                        PlatformType platformType;
                        // Enum.TryParse accepts either a PlatformType name or its numeric string.
                        retVal = Enum.TryParse<PlatformType>((string)value, out platformType);
                        if (retVal)
                            AssignmentFacade.AssignmentInfo.PlatformType = platformType;
                    }

                    ident = DS_SERIALIZE_VALUES_PORTADDRESS;
                    value = null;
                    ds.ReadData(ref ident, out value);
                    if (value != null)
                    {
                        retVal = int.TryParse((string)value, out intValue);
                        if (retVal)
                            AssignmentFacade.AssignmentInfo.PortAddress = intValue;
                    }

                    ident = DS_SERIALIZE_VALUES_PROCESSORNAME;
                    value = null;
                    ds.ReadData(ref ident, out value);
                    if (value != null)
                        AssignmentFacade.AssignmentInfo.ProcessorName = value.ToString();

                    ident = DS_SERIALIZE_VALUES_SERIALNUMBER;
                    value = null;
                    ds.ReadData(ref ident, out value);
                    if (value != null)
                        AssignmentFacade.AssignmentInfo.SerialNumber = value.ToString();

                    ident = DS_SERIALIZE_VALUES_TOPOLOGYCHECK;
                    value = null;
                    ds.ReadData(ref ident, out value);
                    if (value != null)
                    {
                        // Any nonzero integer means true. For example "1" gives true, "0" gives
                        // false, and "x" keeps the default.
                        retVal = int.TryParse((string)value, out intValue);
                        if (retVal)
                            AssignmentFacade.AssignmentInfo.TopologyCheck = intValue != 0;
                    }

                    ds.CloseSection();
                    // Success reflects only that the section was read and closed, not whether each
                    // field parsed.
                    retVal = true;
                }
            }
            return retVal;
        }
        #endregion

        [Browsable(false)]
        public override string PoName
        {
            get
            {
                // Mirrors the assigned board's name and is empty while unassigned. Writing through
                // the setter throws.
                if (((IPlatformAssignment2)this).AssignedPlatform != null)
                    return ((IPlatformAssignment2)this).AssignedPlatform.PoName;
                return string.Empty;
            }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Handles flat legacy keys, one field per key. Keys that are not listed here are ignored.
        /// </summary>
        protected override void DeserializeOldAssignment(string section, string sPropertyValue)
        {
            int intValue = 0;
            bool retVal = false;
            switch (section)
            {
                case "AssignmentNetClient":
                    AssignmentFacade.AssignmentInfo.NetClient = sPropertyValue;
                    break;
                case "AssignmentMode":
                    // Mode is reset to 0 first, so a value that does not parse leaves the mode at
                    // 0.
                    AssignmentFacade.AssignmentInfo.Mode = (AssignmentMode)intValue;
                    retVal = Int32.TryParse(sPropertyValue, out intValue);
                    if (retVal)
                        AssignmentFacade.AssignmentInfo.Mode = (AssignmentMode)intValue;
                    break;
                case "AssignmentPortAddress":
                    // When the port address does not parse, it falls back to 0x300.
                    AssignmentFacade.AssignmentInfo.PortAddress = 0x300;
                    retVal = Int32.TryParse(sPropertyValue, out intValue);
                    if (retVal)
                        AssignmentFacade.AssignmentInfo.PortAddress = intValue;
                    break;
                case "AssignmentSerialNumber":
                    AssignmentFacade.AssignmentInfo.SerialNumber = sPropertyValue;
                    break;
                case "AssignmentInterfaceConnection":
                    // As with Mode, a connection type that does not parse ends up as 0.
                    AssignmentFacade.AssignmentInfo.ConnectionType = (InterfaceConnectionType)intValue;
                    retVal = Int32.TryParse(sPropertyValue, out intValue);
                    if (retVal)
                        AssignmentFacade.AssignmentInfo.ConnectionType = (InterfaceConnectionType)intValue;
                    break;
                case "AssignmentBoardName":
                    AssignmentFacade.AssignmentInfo.BoardName = sPropertyValue;
                    break;
                case "AssignmentAliasName":
                    AssignmentFacade.AssignmentInfo.AliasName = sPropertyValue;
                    break;
                case "AssignmentMACAddress":
                    AssignmentFacade.AssignmentInfo.MACAddress = sPropertyValue;
                    break;
                case "ProcessorName":
                    AssignmentFacade.AssignmentInfo.ProcessorName = sPropertyValue;
                    break;
                default:
                    break;
            }
        }

        // Serialized items.
        public const string DS_SERIALIZE_ASSIGNMENT_INFO = "AssignmentInfo";
        /// <summary>
        /// The keys written and read above; changing one means saved settings no longer load.
        /// </summary>
        public const string DS_SERIALIZE_VALUES_ALIASNAME = "AliasName";
        public const string DS_SERIALIZE_VALUES_BOARDNAME = "BoardName";
        public const string DS_SERIALIZE_VALUES_CHILDREN = "Children";
        public const string DS_SERIALIZE_VALUES_CONNECTIONTYPE = "ConnectionType";
        public const string DS_SERIALIZE_VALUES_MACADDRESS = "MACAddress";
        public const string DS_SERIALIZE_VALUES_MODE = "Mode";
        public const string DS_SERIALIZE_VALUES_NETCLIENT = "NetClient";
        public const string DS_SERIALIZE_VALUES_PLATFORMTYPE = "PlatformType";
        public const string DS_SERIALIZE_VALUES_PORTADDRESS = "PortAddress";
        public const string DS_SERIALIZE_VALUES_PROCESSORNAME = "ProcessorName";
        public const string DS_SERIALIZE_VALUES_SERIALNUMBER = "SerialNumber";
        /// <summary>
        /// Paired with the 1 or 0 encoding used by SerializeAssignmentInfo.
        /// </summary>
        public const string DS_SERIALIZE_VALUES_TOPOLOGYCHECK = "TopologyCheck";
    }
}
