using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using torneTec.Common;
using torneTec.Common.Automation;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesEnums;
using torneTec.DAQServices;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.InterfaceDefinitions.PlatformManagement.MPPlatformInterfaces;
using torneTec.MPExperimentAdapter.Configuration;
using torneTec.MPExperimentAdapter.Properties;
using torneTec.PlatformAdapterObjects;
using torneTec.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.Platforms.Automation;
using torneTec.PlatformObjects.Common.Resources;
using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;
using PMA = torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using IPO = torneTec.InterfaceDefinitions.PlatformManagement;


namespace torneTec.MPExperimentAdapter
{
    [ComVisible(true)]
    [InterfaceDefinitions.PlatformManagement.ConfigureAttribute(false)]
    [InterfaceDefinitions.PlatformManagement.WizardPagesAttribute(SupportedPages.MeasurementHWSetup)]
    [ComDefaultInterface(typeof(PlatformManagement.Automation.IPmMultiProcessorPlatform))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public partial class MPExperimentAdapter : ExtensionNGBase, PlatformManagement.Automation.IPmMultiProcessorPlatform, INotifyObjectChanged
    {
        # region member fields
        #endregion


        # region Constructor
        //ctor
        public MPExperimentAdapter()
        {
            // The assignment facade is given as a type rather than an instance, while the
            // experiment facade is created at once with this adapter; GetApplicatonFileFromVarDesc
            // relies on it existing. substituteType starts as null, so the first description, enum
            // or assigned configuration that names a board kind decides it, and until then
            // CheckVarDescTypeMP accepts either kind.
            this.assignmentFacadeType = typeof(MPAssignmentFacade);
            this.experimentFacade = new MPExperimentFacade(this);
            this.measurementServiceType = ServiceType.RMP;
            this.substituteType = null;
            // Both delegates are handed over unevaluated. The first reports, at the moment it is
            // called, whether no platform is assigned, so its answer follows later assignments and
            // removals; the second always yields false.
            generalSettings = new MPGeneralSettings(() => AssignedPlatform == null, () => false, this);
        }
        #endregion
        

        #region Overrides
        /// <summary>
        /// Returns false for every argument, so no description is ever accepted through this path;
        /// acceptance for this adapter is decided by CheckVarDescTypeMP below.
        /// </summary>
        public override bool CheckVarDescType(object oVarDesc)
        {
            //Override only for compatibility reason with the CTM ExperimentAdapter.
            //If for the MP Extension a version of CheckVarDescType with a boolean parameter is needed, 
            //rename the MPExperimentAdapter CheckVarDescType from override and call the new check from the 
            //MPExperimentFacade CheckVarDescType method with a 'isPlatformOnline' = 'true' parameter.
            return false;
        }

        /// <summary>
        /// Accepts a description only by the type name of its first device info, compared ignoring
        /// case under the current culture; later device infos are never looked at. A null
        /// description, null DeviceInfos or an empty list gives false. Once substituteType is set,
        /// the name must also agree with it, so after DS1006MemberSubstitute has been chosen, a
        /// description whose first device is DS1005 is rejected.
        /// </summary>
        protected override bool CheckVarDescTypeMP(VariableDescription variableDescription)
        {
            if (variableDescription != null)
            {
                if (variableDescription.DeviceInfos != null && variableDescription.DeviceInfos.Count > 0)
                {
                    // No member type has been chosen yet, so a description of either board kind is
                    // accepted and may later decide the type through the VariableDescription
                    // setter.
                    if (substituteType == null)
                    {
                        if (variableDescription.DeviceInfos[0].TypeName.Equals("DS1005", StringComparison.CurrentCultureIgnoreCase))
                        {
                            return true;
                        }
                        if (variableDescription.DeviceInfos[0].TypeName.Equals("DS1006", StringComparison.CurrentCultureIgnoreCase))
                        {
                            return true;
                        }
                    }
                    else
                    {
                        // The member type is fixed, so the name alone is not enough; a name that
                        // matches the other substitute type falls through both tests to false.
                        if (variableDescription.DeviceInfos[0].TypeName.Equals("DS1005", StringComparison.CurrentCultureIgnoreCase) && substituteType == typeof(DS1005MemberSubstitute))
                        {
                            return true;
                        }
                        if (variableDescription.DeviceInfos[0].TypeName.Equals("DS1006", StringComparison.CurrentCultureIgnoreCase) && substituteType == typeof(DS1006MemberSubstitute))
                        {
                            return true;
                        }
                    }
                }
            }            
            // Reached for null input, missing or empty device infos, an unknown type name, or a
            // name that disagrees with the chosen substituteType.
            return false;
        }


        /// <summary>
        /// Derives applicationPath from the current description in two passes: first the path of a
        /// related file of type sdf, then, for a group, the directory of an ApplicationImage file
        /// from the first sub-description's user data, combined with the sdf file name. It also
        /// writes one option bit into the experiment facade as InitialValExperiment. When the
        /// description is null or not an IVDVariableDescription, the path stays empty and the
        /// property is left untouched.
        /// </summary>
        protected override void GetApplicatonFileFromVarDesc()
        {
            // Cleared first so that a path taken from a previous description never survives when
            // the new one has no sdf file.
            applicationPath = "";
            if (this.VariableDescription != null)
            {
                IVDVariableDescription vardesc = this.VariableDescription as IVDVariableDescription;
                if (vardesc != null)
                {
                    if (vardesc.RelatedFiles != null)
                    {
                        // The loop does not stop at the first hit, so with several sdf entries the
                        // last one in the list wins.
                        foreach (IVDRelatedFile file in vardesc.RelatedFiles)
                        {
                            // File types are compared ignoring case with the invariant culture, so
                            // sdf and SDF both match.
                            if (file.FileType.Equals("sdf", StringComparison.InvariantCultureIgnoreCase))
                            {
                                applicationPath = file.FilePathName;
                            }
                        }
                    }

                    // Only a group description carries sub-descriptions; for a single description
                    // the sdf path found above is the final result.
                    IVDVariableDescriptionGroup group = vardesc as IVDVariableDescriptionGroup;
                    if (group != null)
                    {
                        if (group.VariableDescriptions != null)
                        {
                            if (group.VariableDescriptions.Count > 0)
                            {
                                if (group.VariableDescriptions[0] != null)
                                {
                                    // Only the first sub-description is searched. Its user data
                                    // holds arbitrary objects, and only those that are
                                    // related-file lists are examined.
                                    IVDUserData userData = group.VariableDescriptions[0] as IVDUserData;

                                    if (userData != null)
                                    {
                                        foreach (object userObject in userData.DataObjects)
                                        {
                                            if (userObject is IVDRelatedFiles)
                                            {
                                                foreach (IVDRelatedFile relatedFile in (IVDRelatedFiles)userObject)
                                                {                                                   
                                                    // Every ApplicationImage entry rebuilds the path, so
                                                    // again the last match wins; the directory comes
                                                    // from the image file and the file name from the sdf
                                                    // path found earlier.
                                                    if (relatedFile.FileType.Equals("ApplicationImage", StringComparison.InvariantCultureIgnoreCase))
                                                    {
                                                        string appLayoutFilePath = relatedFile.FilePathName;
                                                        // Worked example: sdf path C:\proj\app.sdf and image
                                                        // path D:\build\image.x give D:\build\app.sdf. If no
                                                        // sdf file was found, applicationPath is empty and
                                                        // Path.GetFileName returns an empty string, so the
                                                        // result is just the image directory followed by a
                                                        // backslash.
                                                        applicationPath = Path.GetDirectoryName(appLayoutFilePath) + @"\" + Path.GetFileName(applicationPath);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }

                    // The experiment facade is created in the constructor, so a null check is all
                    // that is needed.
                    if (experimentFacade != null)
                    {
                      // Only the bit with value 2 of the options bitfield is tested. Whenever this
                      // point is reached the property is written, true or false, so it never keeps
                      // a value from an earlier description.
                      UInt32 optionsBitField = vardesc.VariableDescription.Information.OptionsBitfield;
                        // Example: a bitfield of 6 gives 6 & 2 = 2 and sets true; 5 gives 5 & 2 =
                        // 0 and sets false.
                        if ((2u == (optionsBitField & 2u)))
                        {
                            experimentFacade.SetProperty("InitialValExperiment", true);
                        }
                        else
                        {
                            experimentFacade.SetProperty("InitialValExperiment", false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers every member that has an active variable description with daqSystem before the
        /// base preparation runs. The connection data come from the register info of the platform
        /// assigned to each member, so every selected member must already be assigned to a platform
        /// implementing IPlatformRegister. The serial number text is parsed with Int32.Parse, which
        /// throws FormatException for a non-numeric value. Members without a description, or with
        /// an inactive one, are skipped entirely.
        /// </summary>
        protected override void PrepareMemberDevices()
        {
            // FindAll casts every member to PlatformBaseSubstitute, so the collection is expected
            // to hold only substitutes; the predicate keeps those whose description is set and
            // marked active.
            foreach (IPlatformObject member in memberCollection.FindAll(o => ((PlatformBaseSubstitute)o).VariableDescription != null && ((PlatformBaseSubstitute)o).IsVarDescActive))
            {
                IPlatformRegisterInfo rInfo = ((IPlatformRegister)((IPlatformAssignment2)member).AssignedPlatform).RegisterInfo;
                PlatformBaseSubstitute platformInstance = member as PlatformBaseSubstitute;
                
                // Only DS1006 is mapped to its own Clib type; every other provided platform type,
                // not just DS1005, is passed on as DS1005.
                ClibPlatformType cPType = member.ProvidedPlatformType == PlatformType.DS1006 ? ClibPlatformType.DS1006 : ClibPlatformType.DS1005;

                // Repeats the description check of the filter and additionally requires
                // DeviceInfos to be non-null before the first device info is read below.
                if (platformInstance.VariableDescription != null && ((IVDVariableDescription)platformInstance.VariableDescription).DeviceInfos != null)
                {
                    // The filter already guarantees IsVarDescActive, so the ServiceID of the first
                    // device info always replaces the -1 default.
                    Int32 usedServiceID = -1;
                   if (platformInstance.IsVarDescActive)
                    {
                        usedServiceID = ((IVDVariableDescription)platformInstance.VariableDescription).DeviceInfos[0].ServiceID;
                    }
                    // The service id handed to the DAQ system is one less than the one in the
                    // description; for example, ServiceID 3 is passed as 2. The connection type is
                    // always Ethernet here, independent of the member's assignment mode.
                    daqSystem.InitializeMember(platformInstance.Identifier, ConnectionType.Ethernet, rInfo.IPAddress, cPType, rInfo.PortAddress, Int32.Parse(rInfo.SerialNumber), usedServiceID - 1);
                }
            }

            // The base preparation runs only after every selected member has been initialized with
            // the DAQ system.
            base.PrepareMemberDevices();
        }

        /// <summary>
        /// Acts only while no platform is assigned: each member's COM device is disconnected in
        /// turn and every returned code goes through HandleStack. With a platform assigned, or
        /// without a member collection, nothing happens.
        /// </summary>
        protected override void ManageCOMDeviceConnection()
        {
            if (AssignedPlatform == null)
            {
                if (memberCollection != null)
                {
                    // The foreach casts each member to PlatformBaseSubstitute, so every entry must
                    // be one.
                    foreach(PlatformBaseSubstitute member in memberCollection)
                    {
                        int res = member.ComDevice.DisconnectDevice();
                        this.HandleStack(res);
                    }
                }
            }
        }

        // Provided PlatformType
        public override PlatformType ProvidedPlatformType
        {
            get 
            { 
                // Fixed value, independent of the members; the board kind of the members is
                // reported separately through MultiprocessorType and SystemTypeInternal.
                return PlatformType.MultiprocessorPlatform; 
            }
        }

        // Experiment Information
        public override object GetInformation(ExtensionInformation information)
        {
            object value;
            // Only SystemType is answered here, with a fixed text; every other information request
            // is passed unchanged to the base implementation.
            switch (information)
            {
                default:
                    value = base.GetInformation(information);
                    break;
                case ExtensionInformation.SystemType:
                    value = "Multiprocessor System";
                    break;

            }
            return value;
        }
        
        /// <summary>
        /// Overload to distinguish between both MP Variable Description types.
        /// Set substituteType to DS1005 or DS1006 MemberSubstitute by the TypeName in the VariableDescription 
        /// </summary>
        public override object VariableDescription 
        { 
            get
            {
                return base.VariableDescription;
            }
            set
            {                
                // The member type is taken from a group only: the first sub-description must exist
                // and have at least one device info, and the type name of its first device picks
                // the substitute. A non-group value, an unknown type name or incomplete data
                // leaves substituteType as it was, including null.
                IVDVariableDescriptionGroup vdGroup = value as IVDVariableDescriptionGroup;
                if (vdGroup != null)
                {
                    if (vdGroup.VariableDescriptions != null && vdGroup.VariableDescriptions.Count > 0 && vdGroup.VariableDescriptions[0] != null && vdGroup.VariableDescriptions[0].DeviceInfos != null  && vdGroup.VariableDescriptions[0].DeviceInfos.Count > 0)
                    {
                        // Compared ignoring case under the current culture, the same comparison
                        // CheckVarDescTypeMP uses, so a name accepted there maps to the same type
                        // here.
                        if (vdGroup.VariableDescriptions[0].DeviceInfos[0].TypeName.Equals("DS1005", StringComparison.CurrentCultureIgnoreCase))
                        {
                            substituteType = typeof(DS1005MemberSubstitute);
                        }
                        else if (vdGroup.VariableDescriptions[0].DeviceInfos[0].TypeName.Equals("DS1006", StringComparison.CurrentCultureIgnoreCase))
                        {
                            substituteType = typeof(DS1006MemberSubstitute);
                        }
                    }


                }

                // substituteType is already updated when the base setter runs, and the member
                // collection is read only after it.
                base.VariableDescription = value;

                if (memberCollection != null)
                {
                    foreach (object member in memberCollection)
                    {
                        IPlatformAssignment2 assignedMember = member as IPlatformAssignment2;
                        if(assignedMember != null)
                        {
                           // Only Ethernet members with no board name and a port address of 0 get
                           // a port; any member with a nonzero port keeps it.
                           if(assignedMember.AssignmentInfo.Mode == AssignmentMode.Ethernet && 
                              string.IsNullOrEmpty(assignedMember.AssignmentInfo.BoardName) && 
                              assignedMember.AssignmentInfo.PortAddress == 0)
                            {
                                // Picks the lowest free port in the sequence 768, 784, 800 and on,
                                // in steps of 16, checking every member's current port; for
                                // example, existing ports 768 and 784 give 800. Each port is
                                // written before the next member is handled, so two unset members
                                // in one pass receive 768 and 784 rather than the same value. Any
                                // casts every member to IPlatformAssignment2, so all members must
                                // implement it.
                                int iPort = 768;
                                while(memberCollection.Any(x => ((IPlatformAssignment2)x).AssignmentInfo.PortAddress == iPort))
                                {
                                    iPort += 16;
                                }
                                assignedMember.AssignmentInfo.PortAddress = iPort;
                            }
                        }
                    }
                }

                // Raised after both the base description update and the port allocation, so
                // listeners see the complete result.
                OnObjectChanged();
            }            
        }

        /// <summary>
        /// Determines the substituteType from the platform type.
        /// </summary>
        protected override void SetSubstituteTypeByPlatformTypeEnum(PlatformType platformType)
        {
            // Only the two board kinds are mapped; any other platform type leaves substituteType
            // unchanged rather than clearing it.
            switch (platformType)
            {
                case PlatformType.DS1005:
                    substituteType = typeof(DS1005MemberSubstitute);
                    break;
                case PlatformType.DS1006:
                    substituteType = typeof(DS1006MemberSubstitute);
                    break;
            }
        }

        /// <summary>
        /// Determines the substituteType from the device type.
        /// </summary>
        protected override void SetSubstituteTypeByDeviceTypeEnum(DeviceTypes deviceType)
        {
            // Same mapping as SetSubstituteTypeByPlatformTypeEnum, keyed by device type; other
            // device types leave substituteType as it is.
            switch (deviceType)
            {
                case DeviceTypes.DS1005:
                    substituteType = typeof(DS1005MemberSubstitute);
                    break;
                case DeviceTypes.DS1006:
                    substituteType = typeof(DS1006MemberSubstitute);
                    break;
            }
        }

        public override object[] ProvideWizardPages(WizardPurpose purpose, int commandID)
        {
            // Any purpose other than Configure returns null.
            object[] pages = null;
            switch (purpose)
            {
                case WizardPurpose.Configure:
                    {
                        // A new coordinator is built on each call, so the pages reflect the
                        // adapter and feature manager as they are at that moment.
                        MPConfigurationCoordinator coordinator = new MPConfigurationCoordinator(this, this.FeatureManager);
                        pages = coordinator.ProvideWizardPages();
                    }
                    break;
            }

            return pages;
        }

        /// <summary>
        /// In case of realtime application reset the mp assignment.
        /// Set the available DS1006 and DS1005 members
        /// </summary>
        /// <param name="platform"></param>
        public override void SetAssignedPlatform(IPlatformObject platform)
        {
            #region Dissolving assignment
            
            // Removing the assignment also clears it on every child returned for
            // ChildrenSelection.All, before the base call runs.
            if (platform == null)
            {
                //When the assignment gets removed, the assignment gets also reseted in the MemberSubstitutes.
                foreach (IPlatformAssignment2 child in this.GetChildren(ChildrenSelection.All))
                {
                    child.SetAssignedPlatform(null);
                }
            }
            #endregion

            #region Setting of new member types with substituteType

            else if (substituteType == null)
            {
                // The member type is derived from the new configuration only when none is known
                // yet. The platform must implement IPlatformRegister, and the PlatformType text of
                // its first child register info decides. Without children substituteType stays
                // null, and a type already chosen is never replaced here.
                IPlatformRegisterInfo registerInfo = ((IPlatformRegister)platform).RegisterInfo;

                IPlatformRegisterInfo firstMemberInfo = registerInfo.Children.FirstOrDefault();

                if(firstMemberInfo != null)
                {
                    // Enum.Parse is case-sensitive here and throws ArgumentException when the text
                    // is not a PlatformType name. A name such as DS1006 maps to
                    // DS1006MemberSubstitute, while a valid name other than the two board kinds
                    // leaves substituteType null.
                    SetSubstituteTypeByPlatformTypeEnum((PlatformType)Enum.Parse(typeof(PlatformType), firstMemberInfo.PlatformType));
             
                }
                
            }
            #endregion

            #region default actions
            // The base assignment runs for both null and non-null platforms, after the children
            // were cleared or the member type was chosen.
            base.SetAssignedPlatform(platform);
            #endregion

            #region Performing assignment memberwise

            // Tests the property as the base call left it, not the argument, so members are
            // assigned only when the base assignment took effect.
            if (AssignedPlatform != null)
            {
                PerformAssignmentMemberwise(platform);
            }
            #endregion
            
            // Raised on every call, including when the assignment was removed.
            OnObjectChanged();
        }

        /// <summary>
        /// Assigns each direct child to the configuration entry whose register info matches the
        /// child's assignment info. The comparer is built from the child's assignment mode, so what
        /// counts as equal can differ per member. The configuration must implement IMPConfiguration
        /// and each entry IPlatformRegister. The first matching entry is taken and the search
        /// stops; a child with no match is left as it was.
        /// </summary>
        private void PerformAssignmentMemberwise(IPlatformObject platform)
        {
            foreach (PMA.IPlatformAssignment2 member in this.GetChildren(ChildrenSelection.OneStep))
            {
                PMA.IAssignmentInfo assignmentInfo = member.AssignmentInfo;
                PlatformRegisterInfoComparer comparer = new PlatformRegisterInfoComparer(assignmentInfo.Mode);

                foreach (IPO.IPlatformObject platformObject in (platform as IMPConfiguration).Platforms)
                {
                    // The child's assignment info is converted into register info so both sides of
                    // the comparison have the same type.
                    if (comparer.Equals(PlatformRegisterInfo.Create(assignmentInfo), ((IPlatformRegister)platformObject).RegisterInfo))
                    {
                        member.SetAssignedPlatform(platformObject);
                        break;
                    }
                }

            }
        }
        #endregion


        #region Serialization
        /// <summary>
        /// Deserialization to override this.AssignmentFacade.RefreshChildren() to get the assignments right
        /// </summary>        
        public override bool Deserialize(object stream)
        {
            // The base result is returned, but the refresh and the migration below run whether or
            // not it reported success. Refreshing right after the base load rebuilds the
            // children's assignment data from what was read.
            bool resultBase = base.Deserialize(stream);
            ((MPAssignmentFacade)AssignmentFacade).RefreshChildren();

            #region Serialization Migration
            //Serialization migration from V2.0 to V2.1
            //Sets the Connection Type of root to the one of its first child
            if(AssignmentFacade.AssignmentInfo.Children.Count() > 0)
            {
                // Example: when the first child was stored with Ethernet mode, the root takes
                // Ethernet as its own mode; with no children the root keeps its loaded mode. Only
                // the first child is consulted.
                AssignmentFacade.AssignmentInfo.Mode = AssignmentFacade.AssignmentInfo.Children.First().Mode;
            }
            #endregion

            return resultBase;
        }
        #endregion


        /// <summary>
        /// Runs after every member has handled its description and reconciles the members with the
        /// assigned configuration. When there are more direct children than the configuration lists
        /// in its register info, the whole assignment is removed through SetAssignedPlatform(null),
        /// which also clears every child. Otherwise each child still without a platform gets the
        /// first configuration entry that has no associated extension, using the root's assignment
        /// mode. Without an assigned platform, only the final refresh runs.
        /// </summary>
        protected override void AllMembersFinishedVarDescHandling()
        {
            if (AssignedPlatform != null)
            {
                IEnumerable<IPlatformObject> membersToAssignList = GetChildren(ChildrenSelection.OneStep);

                // Example: three members against a configuration whose register info has two
                // children removes the assignment; three members against three or four children
                // keeps it.
                if (membersToAssignList.Count() > ((IPlatformRegister)AssignedPlatform).RegisterInfo.Children.Count())
                {
                    SetAssignedPlatform(null);
                }
                else
                {

                    // Members that already have a platform are left alone; only unassigned ones
                    // are filled.
                    IEnumerable<IPlatformObject> unassignedMembers = membersToAssignList.Where(t => ((IPlatformAssignment2)t).AssignedPlatform == null);
                    if (unassignedMembers.Count() > 0)
                    {
                        // The assigned platform must implement IMPConfiguration, and its entries
                        // are cast to BasePlatformNG in the search below.
                        IPlatformObjectGroup mpSys = ((IMPConfiguration)AssignedPlatform).Platforms;

                        foreach (IPlatformObject member in unassignedMembers)
                        {
                            // The search is repeated for each member, so it reflects any change
                            // that assigning an earlier member made to the entries'
                            // AssociatedExtension. The member's assignment info is filled from the
                            // chosen entry's register info before the platform itself is set.
                            // First throws InvalidOperationException when no entry without an
                            // associated extension remains.
                            IEnumerable<IPlatformObject> candidates = mpSys.FindAll(x => ((BasePlatformNG)x).AssociatedExtension == null);
                            ((IPlatformAssignment2)member).AssignFromRegisterInfo(this.AssignmentFacade.AssignmentInfo.Mode, ((IPlatformRegister)candidates.First()).RegisterInfo);
                            ((IPlatformAssignment2)member).SetAssignedPlatform(candidates.First());
                        }
                    }
                }
            }

            // Refresh assignment information regardless of whether the assignment is finished or not. Otherwise the members
            // spuriously show 'missing assignment'.
            ((MPAssignmentFacade)AssignmentFacade).RefreshChildren();
        }
        #region Error Handling
        /// <summary>
        /// Passes error codes on to the base handling
        /// </summary>
        /// <param name="stack"></param>
        internal void HandleStack(Int32 stack)
        {
            // Makes the base error handling reachable from other types in this assembly and
            // forwards the code unchanged; ManageCOMDeviceConnection feeds it the result of each
            // disconnect.
            base.HandleStack(stack);            
        }
        #endregion

        #region Properties

        #region Common Extension Properties

        /// <summary>
        /// Overridden only to make the base value visible in the property grid; the getter adds
        /// nothing.
        /// </summary>
        [Browsable(true)]
        public override string ActiveVariableDescriptionInternal
        {
            get { return base.ActiveVariableDescriptionInternal; }
        }

        /// <summary>
        /// Fixed resource text for the platform type, independent of the members.
        /// </summary>
        [LocalizableCategory("IDS_CATEGORY_COMMON", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase", 90000)]
        [LocalizableDisplayName("IDS_DISPLAY_NAME_PLATFORM_TYPE", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase")]
        [LocalizableDescription("IDS_DESCRIPTION_PLATFORM_TYPE", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase")]
        [SortOrder(8000)]
        [HelpID(50344028)]
        [Browsable(true)]
        public string TypeInternal
        {
            get
            {
                return Resource.PlatformTypeMultiprocessor;
            }
        }
        #endregion

        
        /// <summary>
        /// Type of multiprocessor system
        /// </summary>
        [LocalizableCategory("IDS_CATEGORY_COMMON", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase", 90000)]                
        [HelpID(50479104)]        
        [Browsable(true)]
        [SortOrder(1000)]
        [LocalizableDisplayName("IDS_DISPLAY_NAME_MPSYSTEM_TYPE", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [LocalizableDescription("IDS_DESCRIPTION_MPSYSTEM_TYPE", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        public string SystemTypeInternal
        {
            get
            {
                // Turns the int from MultiprocessorType back into a PlatformType name: the first
                // member's provided type, or DS1006 when there are no members. Example: a first
                // member providing DS1005 shows DS1005.
                return ((PlatformManagement.Automation.PlatformType)MultiprocessorType).ToString();
            }
        }        
        /// <summary>
        /// Connection type of members
        /// </summary>
        [LocalizableCategory("IDS_CATEGORY_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 80000)]
        [LocalizableDisplayName("IDS_DISPLAY_NAME_CONNECTION_TYPE", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [LocalizableDescription("IDS_DESCRIPTION_CONNECTION_TYPE", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [HelpID(50479105)]
        [Browsable(true)]
        [SortOrder(2000)]
        public InterfaceConnectionType CommonConnectionTypeInternal
        {
            get
            {
                // Reads only the first member, so all members are shown as sharing its connection
                // type; with no members the value is Undefined. The first member is expected to be
                // an MPMemberSubstitute.
                if (memberCollection.Count > 0)
                {
                    MPMemberSubstitute member = memberCollection.FirstOrDefault() as MPMemberSubstitute;
                    return member.AssignmentFacade.ConnectionTypeInternal;                    
                }
                return InterfaceConnectionType.Undefined;
            }
        }

        /// <summary>
        /// Network client of members
        /// </summary>
        [LocalizableCategory("IDS_CATEGORY_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 80000)]
        [LocalizableDisplayName("IDS_DISPLAY_NAME_NETCLIENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [LocalizableDescription("IDS_DESCRIPTION_NETCLIENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [HelpID(50479106)]
        [Browsable(true)]
        [SortOrder(1000)]
        public string CommonNetClientInternal
        {
            get
            {
                // Shows the first member's IP address as the common network client, or three
                // dashes when there are no members.
                if (memberCollection.Count > 0)
                {
                    MPMemberSubstitute member = memberCollection.FirstOrDefault() as MPMemberSubstitute;
                    return member.AssignmentFacade.IPAddressInternal;
                }
                return "---";
            }
        }


        /// <summary>
        /// Provides a Collection of all members and displays, how they are assigned to the MP board
        /// </summary>
        [LocalizableCategory("IDS_CATEGORY_MP_MEMBER_OVERVIEW", "torneTec.MPExperimentAdapter.Properties.Resource", "torneTec.MPExperimentAdapter", 75000)]
        [Expanded(true)]
        [Browsable(true)]
        public MPMemberOverview MemberOverview
        {
            get
            {
                // A new overview is built on every read over the live member collection, so it
                // reflects the members as they are at that moment.
                return new MPMemberOverview(memberCollection);
            }
        }

        /// <summary>
        /// POCO-Object
        /// Collects all information about the MP System and represents it as a managed object
        /// </summary>
        [LocalizableCategory("IDS_CATEGORY_GENERAL_SETTINGS", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase", 14500)]
        [LocalizableDisplayName("IDS_DISPLAY_NAME_GENERAL_SETTINGS", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [HelpID(50348032)]
        [LocalizableDescription("IDS_DESCRIPTION_GENERAL_SETTINGS", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        public IPmMultiprocessorGeneralSettings GeneralSettingsInternal
        {
            get
            {
                // Any exception from the settings lookup is caught and shown as null, so a failure
                // while reading the settings never reaches the property grid.
                try
                {
                    return GeneralSettings;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        
        #endregion

        #region Automation Members

        [Browsable(false)]
        private IPmMultiprocessorGeneralSettings GeneralSettings
        {
            get
            {
                // The base settings object is converted with as, so the result is null when it
                // does not implement IPmMultiprocessorGeneralSettings.
                return base.GeneralSettings as IPmMultiprocessorGeneralSettings;
            }
        }

        [Browsable(false)]
        private int MultiprocessorType
        {
            get
            {
                // Taken from the first member only; an empty collection reports DS1006 as the
                // default kind.
                if (memberCollection.Count > 0)
                {
                    return (int)((IPlatformObject)memberCollection.Item(0)).ProvidedPlatformType;
                }
                return (int)PlatformType.DS1006;
            }
        }

        [Browsable(false)]
        private IPmRealTimeApplication RealTimeApplication
        {
            get
            {
                // Available only with a platform assigned; otherwise a COMException with the
                // disconnected message is thrown. The assigned automation facade must be a
                // BasePlatformNGAutomation.
                if (AssignedPlatform == null)
                {
                    throw new COMException(CommonResources.IDS_EXCEPT_METHOD_NOT_AVAILABLE_DEVICE_DISCONNECTED);
                }
                return ((BasePlatformNGAutomation)AssignedAutomationFacade).RealTimeApplication;
            }
        }

        [Browsable(false)]
        public IPmPlatforms Platforms
        {
            get
            {
                // Each read wraps the live member collection in a new automation facade instead of
                // returning a cached one.
                return new SubstituteCollectionAutomationFacade(memberCollection);
            }
        }

        private void ClearCompleteFlash()
        {
            // Same guard as RealTimeApplication: without an assigned platform a COMException is
            // thrown; otherwise the request goes to the assigned platform's automation facade.
            if (AssignedPlatform == null)
            {
                throw new COMException(CommonResources.IDS_EXCEPT_METHOD_NOT_AVAILABLE_DEVICE_DISCONNECTED);
            }
            ((BasePlatformNGAutomation)AssignedAutomationFacade).ClearCompleteFlash();
        }

        private void LoadRealTimeApplicationToFlash(string ApplicationFullPath)
        {
            // Forwards the path unchanged to the assigned platform's automation facade after the
            // same assignment check.
            if (AssignedPlatform == null)
            {
                throw new COMException(CommonResources.IDS_EXCEPT_METHOD_NOT_AVAILABLE_DEVICE_DISCONNECTED);
            }
            ((BasePlatformNGAutomation)AssignedAutomationFacade).LoadRealTimeApplicationToFlash(ApplicationFullPath);
        }

        private void StopRTP()
        {
            // Forwards StopRTP to the assigned platform's automation facade, and raises the
            // disconnected COMException when nothing is assigned.
            if (AssignedPlatform == null)
            {
                throw new COMException(CommonResources.IDS_EXCEPT_METHOD_NOT_AVAILABLE_DEVICE_DISCONNECTED);
            }
            ((BasePlatformNGAutomation)AssignedAutomationFacade).StopRTP();
        }

        /// <summary>
        /// The index object is passed unchanged to memberCollection.Item, so the forms it accepts
        /// are those of the collection, and an Item result of null is reported as an out-of-range
        /// argument. A member whose ProcessorName is null raises a property-not-available
        /// COMException instead of returning null.
        /// </summary>
        private string GetProcessorName(object index)
        {
            if (memberCollection.Item(index) == null)
            {
                throw new COMException(CommonResources.IDS_EXCEPT_PROP_ARGUMENT_OUT_OF_RANGE);
            }
            // The entry found must be an MPMemberSubstitute, or the cast throws
            // InvalidCastException.
            MPMemberSubstitute member = (MPMemberSubstitute)memberCollection.Item(index);
            string processorName = member.ProcessorName;
            if (processorName == null)
            {
                throw new COMException(CommonResources.IDS_EXCEPTION_PROPERTY_NOT_AVAILABLE);
            }
            return processorName;
        }

        private void SetProcessorName(object index, string processorName)
        {
            // The same index check as GetProcessorName.
            if (memberCollection.Item(index) == null)
            {
                throw new COMException(CommonResources.IDS_EXCEPT_PROP_ARGUMENT_OUT_OF_RANGE);
            }
            MPMemberSubstitute member = (MPMemberSubstitute)memberCollection.Item(index);
            // ProcessorName reads the description's device info first and the assignment info
            // without a description, so the name is written to both.
            IVDVariableDescription vd = member.VariableDescription as IVDVariableDescription;
            if (vd != null && vd.DeviceInfos != null && vd.DeviceInfos.Count > 0)
            {
                vd.DeviceInfos[0].ProcessorName = processorName;
            }
            // The assignment info is written in every case, even when the member has no
            // description with device infos.
            member.AssignmentFacade.AssignmentInfo.ProcessorName = processorName;
        }

        #endregion

        #region Automation
        //STA invoker order for later calls on automation interface to be executed in STA thread.
        private STAInvoker m_STAInvoker = new STAInvoker();
        #region IPmMultiProcessorPlatform Members

        /// <summary>
        /// Every explicit interface member follows the same two-step pattern. Off the STA thread,
        /// m_STAInvoker receives a delegate bound to this object and to the member's own accessor,
        /// looked up by its full name, so the call re-enters this same member on the STA thread,
        /// where InvokeRequired is false. There the class member runs inside an
        /// AutomationFlag(true) scope, which the using statement disposes even when the call
        /// throws. Delegate.CreateDelegate throws ArgumentException if the name string no longer
        /// matches the member, so a rename must update the string too.
        /// </summary>
        IPmMultiprocessorGeneralSettings PlatformManagement.Automation.IPmMultiProcessorPlatform.GeneralSettings
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    // The string is the explicit accessor's full name: the interface's full name,
                    // a dot, get_ and the property name.
                    STAInvoker.STACallWrapper<IPmMultiprocessorGeneralSettings> invokeTarget = (STAInvoker.STACallWrapper<IPmMultiprocessorGeneralSettings>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmMultiprocessorGeneralSettings>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.get_GeneralSettings");
                    return m_STAInvoker.Call<IPmMultiprocessorGeneralSettings>(invokeTarget);
                }
                using (AutomationFlag useAutomation = new AutomationFlag(true))
                {return GeneralSettings;}
            }
        }
        /// <summary>
        /// Returns the private MultiprocessorType value: the first member's provided platform type
        /// as an int, or DS1006 when there are no members.
        /// </summary>
        int PlatformManagement.Automation.IPmMultiProcessorPlatform.MultiprocessorType
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    STAInvoker.STACallWrapper<int> invokeTarget = (STAInvoker.STACallWrapper<int>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<int>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.get_MultiprocessorType");
                    return m_STAInvoker.Call<int>(invokeTarget);
                }
                using (AutomationFlag useAutomation = new AutomationFlag(true))
                {return MultiprocessorType;}
            }
        }
        /// <summary>
        /// Hands out the inherited ActiveVariableDescription unchanged.
        /// </summary>
        object PlatformManagement.Automation.IPmMultiProcessorPlatform.ActiveVariableDescription
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    STAInvoker.STACallWrapper<object> invokeTarget = (STAInvoker.STACallWrapper<object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<object>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.get_ActiveVariableDescription");
                    return m_STAInvoker.Call<object>(invokeTarget);
                }
                using (AutomationFlag useAutomation = new AutomationFlag(true))
                {return ActiveVariableDescription;}
            }
        }
        /// <summary>
        /// Hands out the inherited VariableDescriptions unchanged.
        /// </summary>
        object PlatformManagement.Automation.IPmMultiProcessorPlatform.VariableDescriptions
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    STAInvoker.STACallWrapper<object> invokeTarget = (STAInvoker.STACallWrapper<object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<object>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.get_VariableDescriptions");
                    return m_STAInvoker.Call<object>(invokeTarget);
                }
                using (AutomationFlag useAutomation = new AutomationFlag(true))
                {return VariableDescriptions;}
            }
        }
        /// <summary>
        /// Returns a new SubstituteCollectionAutomationFacade over the members on every call.
        /// </summary>
        IPmPlatforms PlatformManagement.Automation.IPmMultiProcessorPlatform.Platforms
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    STAInvoker.STACallWrapper<IPmPlatforms> invokeTarget = (STAInvoker.STACallWrapper<IPmPlatforms>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmPlatforms>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.get_Platforms");
                    return m_STAInvoker.Call<IPmPlatforms>(invokeTarget);
                }
                using (AutomationFlag useAutomation = new AutomationFlag(true))
                {return Platforms;}
            }
        }

        /// <summary>
        /// Name, DisplayName and UniqueName below all return the inherited values through the same
        /// STA pattern.
        /// </summary>
        string PlatformManagement.Automation.IPmMultiProcessorPlatform.Name
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    STAInvoker.STACallWrapper<string> invokeTarget = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.get_Name");
                    return m_STAInvoker.Call<string>(invokeTarget);
                }
                using (AutomationFlag useAutomation = new AutomationFlag(true))
                {return Name;}
            }
        }
        string PlatformManagement.Automation.IPmMultiProcessorPlatform.DisplayName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    STAInvoker.STACallWrapper<string> invokeTarget = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.get_DisplayName");
                    return m_STAInvoker.Call<string>(invokeTarget);
                }
                using (AutomationFlag useAutomation = new AutomationFlag(true))
                {return DisplayName;}
            }
        }
        string PlatformManagement.Automation.IPmMultiProcessorPlatform.UniqueName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    STAInvoker.STACallWrapper<string> invokeTarget = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.get_UniqueName");
                    return m_STAInvoker.Call<string>(invokeTarget);
                }
                using (AutomationFlag useAutomation = new AutomationFlag(true))
                {return UniqueName;}
            }
        }
        /// <summary>
        /// Returns the inherited IsAssignable value on the STA thread.
        /// </summary>
        bool PlatformManagement.Automation.IPmMultiProcessorPlatform.IsAssignable
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    STAInvoker.STACallWrapper<bool> invokeTarget = (STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<bool>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.get_IsAssignable");
                    return m_STAInvoker.Call<bool>(invokeTarget);
                }
                using (AutomationFlag useAutomation = new AutomationFlag(true))
                {return IsAssignable;}
            }
        }
        /// <summary>
        /// ConnectionState, Capabilities, Type, CalibrationState, ProposedCalibrationState and
        /// MeasurementState below all forward to the inherited members of the same name.
        /// </summary>
        ConnectionState PlatformManagement.Automation.IPmMultiProcessorPlatform.ConnectionState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    STAInvoker.STACallWrapper<ConnectionState> invokeTarget = (STAInvoker.STACallWrapper<ConnectionState>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<ConnectionState>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.get_ConnectionState");
                    return m_STAInvoker.Call<ConnectionState>(invokeTarget);
                }
                using (AutomationFlag useAutomation = new AutomationFlag(true))
                {return ConnectionState;}
            }
        }
        Capabilities PlatformManagement.Automation.IPmMultiProcessorPlatform.Capabilities
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    STAInvoker.STACallWrapper<Capabilities> invokeTarget = (STAInvoker.STACallWrapper<Capabilities>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<Capabilities>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.get_Capabilities");
                    return m_STAInvoker.Call<Capabilities>(invokeTarget);
                }
                using (AutomationFlag useAutomation = new AutomationFlag(true))
                {return Capabilities;}
            }
        }
        /// <summary>
        /// Forwards to the inherited Type, which is a separate member from ProvidedPlatformType and
        /// MultiprocessorType of this class.
        /// </summary>
        PlatformType PlatformManagement.Automation.IPmMultiProcessorPlatform.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    STAInvoker.STACallWrapper<PlatformType> invokeTarget = (STAInvoker.STACallWrapper<PlatformType>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<PlatformType>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.get_Type");
                    return m_STAInvoker.Call<PlatformType>(invokeTarget);
                }
                using (AutomationFlag useAutomation = new AutomationFlag(true))
                {return Type;}
            }
        }
        PlatformCalibrationState PlatformManagement.Automation.IPmMultiProcessorPlatform.CalibrationState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    STAInvoker.STACallWrapper<PlatformCalibrationState> invokeTarget = (STAInvoker.STACallWrapper<PlatformCalibrationState>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<PlatformCalibrationState>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.get_CalibrationState");
                    return m_STAInvoker.Call<PlatformCalibrationState>(invokeTarget);
                }
                using (AutomationFlag useAutomation = new AutomationFlag(true))
                {return CalibrationState;}
            }
        }
        PlatformProposedCalibrationState PlatformManagement.Automation.IPmMultiProcessorPlatform.ProposedCalibrationState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    STAInvoker.STACallWrapper<PlatformProposedCalibrationState> invokeTarget = (STAInvoker.STACallWrapper<PlatformProposedCalibrationState>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<PlatformProposedCalibrationState>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.get_ProposedCalibrationState");
                    return m_STAInvoker.Call<PlatformProposedCalibrationState>(invokeTarget);
                }
                using (AutomationFlag useAutomation = new AutomationFlag(true))
                {return ProposedCalibrationState;}
            }
        }
        MeasurementState PlatformManagement.Automation.IPmMultiProcessorPlatform.MeasurementState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    STAInvoker.STACallWrapper<MeasurementState> invokeTarget = (STAInvoker.STACallWrapper<MeasurementState>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<MeasurementState>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.get_MeasurementState");
                    return m_STAInvoker.Call<MeasurementState>(invokeTarget);
                }
                using (AutomationFlag useAutomation = new AutomationFlag(true))
                {return MeasurementState;}
            }
        }
        /// <summary>
        /// Reaches the private RealTimeApplication, so it throws the disconnected COMException when
        /// no platform is assigned.
        /// </summary>
        IPmRealTimeApplication PlatformManagement.Automation.IPmMultiProcessorPlatform.RealTimeApplication
        {
            get
            {
                if (m_STAInvoker.InvokeRequired == true)
                {
                    STAInvoker.STACallWrapper<IPmRealTimeApplication> invokeTarget = (STAInvoker.STACallWrapper<IPmRealTimeApplication>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmRealTimeApplication>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.get_RealTimeApplication");
                    return m_STAInvoker.Call<IPmRealTimeApplication>(invokeTarget);
                }
                using (AutomationFlag useAutomation = new AutomationFlag(true))
                {return RealTimeApplication;}
            }
        }
        /// <summary>
        /// Calls the inherited StopOnlineCalibration. Void members return right after the invoker
        /// call, so the work is not repeated on the calling thread.
        /// </summary>
        void PlatformManagement.Automation.IPmMultiProcessorPlatform.StopOnlineCalibration()
        {
            if (m_STAInvoker.InvokeRequired == true)
            {
                STAInvoker.STACallWrapperVoid invokeTarget = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.StopOnlineCalibration");
                m_STAInvoker.Call(invokeTarget);
                return;
            }
            using (AutomationFlag useAutomation = new AutomationFlag(true))
            {StopOnlineCalibration();}
        }
        /// <summary>
        /// Note the lowercase t: this forwards to the inherited LoadRealtimeApplication, a
        /// different member from LoadRealTimeApplicationToFlash further down.
        /// </summary>
        void PlatformManagement.Automation.IPmMultiProcessorPlatform.LoadRealtimeApplication(string ApplicationFullPath)
        {
            if (m_STAInvoker.InvokeRequired == true)
            {
                STAInvoker.STACallWrapperVoid<string> invokeTarget = (STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<string>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.LoadRealtimeApplication");
                m_STAInvoker.Call(invokeTarget, ApplicationFullPath);
                return;
            }
            using (AutomationFlag useAutomation = new AutomationFlag(true))
            {LoadRealtimeApplication(ApplicationFullPath);}
        }

        /// <summary>
        /// Forwards to the private StopRTP, which throws the disconnected COMException without an
        /// assigned platform.
        /// </summary>
        void PlatformManagement.Automation.IPmMultiProcessorPlatform.StopRTP()
        {
            if (m_STAInvoker.InvokeRequired == true)
            {
                STAInvoker.STACallWrapperVoid invokeTarget = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.StopRTP");
                m_STAInvoker.Call(invokeTarget);
                return;
            }
            using (AutomationFlag useAutomation = new AutomationFlag(true))
            {StopRTP();}
        }
        /// <summary>
        /// The index is forwarded unchanged; the range and name checks happen in the private
        /// GetProcessorName.
        /// </summary>
        string PlatformManagement.Automation.IPmMultiProcessorPlatform.GetProcessorName(object index)
        {
            if (m_STAInvoker.InvokeRequired == true)
            {
                STAInvoker.STACallWrapper<string, object> invokeTarget = (STAInvoker.STACallWrapper<string, object>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string, object>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.GetProcessorName");
                return m_STAInvoker.Call(invokeTarget, index);
            }
            using (AutomationFlag useAutomation = new AutomationFlag(true))
            {return GetProcessorName(index);}
        }
        /// <summary>
        /// Index and name are passed to the invoker in the order the delegate type declares them,
        /// object first and string second.
        /// </summary>
        void PlatformManagement.Automation.IPmMultiProcessorPlatform.SetProcessorName(object index, string processorName)
        {
            if (m_STAInvoker.InvokeRequired == true)
            {
                STAInvoker.STACallWrapperVoid<object, string> invokeTarget = (STAInvoker.STACallWrapperVoid<object, string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<object, string>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.SetProcessorName");
                m_STAInvoker.Call(invokeTarget, index, processorName);
                return;
            }
            using (AutomationFlag useAutomation = new AutomationFlag(true))
            {SetProcessorName(index, processorName);}
        }
        /// <summary>
        /// CanStartMeasurement and CanStopMeasurement forward to the inherited checks and return
        /// their results unchanged.
        /// </summary>
        bool PlatformManagement.Automation.IPmMultiProcessorPlatform.CanStartMeasurement()
        {
            if (m_STAInvoker.InvokeRequired == true)
            {
                STAInvoker.STACallWrapper<bool> invokeTarget = (STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<bool>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.CanStartMeasurement");
                return m_STAInvoker.Call<bool>(invokeTarget);
            }
            using (AutomationFlag useAutomation = new AutomationFlag(true))
            {return CanStartMeasurement();}
        }
        bool PlatformManagement.Automation.IPmMultiProcessorPlatform.CanStopMeasurement()
        {
            if (m_STAInvoker.InvokeRequired == true)
            {
                STAInvoker.STACallWrapper<bool> invokeTarget = (STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<bool>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.CanStopMeasurement");
                return m_STAInvoker.Call<bool>(invokeTarget);
            }
            using (AutomationFlag useAutomation = new AutomationFlag(true))
            {return CanStopMeasurement();}
        }
        /// <summary>
        /// StartMeasurement and StopMeasurement forward to the inherited members without any extra
        /// check here.
        /// </summary>
        void PlatformManagement.Automation.IPmMultiProcessorPlatform.StartMeasurement()
        {
            if (m_STAInvoker.InvokeRequired == true)
            {
                STAInvoker.STACallWrapperVoid invokeTarget = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.StartMeasurement");
                m_STAInvoker.Call(invokeTarget);
                return;
            }
            using (AutomationFlag useAutomation = new AutomationFlag(true))
            {StartMeasurement();}
        }
        void PlatformManagement.Automation.IPmMultiProcessorPlatform.StopMeasurement()
        {
            if (m_STAInvoker.InvokeRequired == true)
            {
                STAInvoker.STACallWrapperVoid invokeTarget = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.StopMeasurement");
                m_STAInvoker.Call(invokeTarget);
                return;
            }
            using (AutomationFlag useAutomation = new AutomationFlag(true))
            {StopMeasurement();}
        }
        /// <summary>
        /// Connect and Disconnect forward to the inherited connection handling.
        /// </summary>
        void PlatformManagement.Automation.IPmMultiProcessorPlatform.Connect()
        {
            if (m_STAInvoker.InvokeRequired == true)
            {
                STAInvoker.STACallWrapperVoid invokeTarget = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.Connect");
                m_STAInvoker.Call(invokeTarget);
                return;
            }
            using (AutomationFlag useAutomation = new AutomationFlag(true))
            {Connect();}
        }
        void PlatformManagement.Automation.IPmMultiProcessorPlatform.Disconnect()
        {
            if (m_STAInvoker.InvokeRequired == true)
            {
                STAInvoker.STACallWrapperVoid invokeTarget = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.Disconnect");
                m_STAInvoker.Call(invokeTarget);
                return;
            }
            using (AutomationFlag useAutomation = new AutomationFlag(true))
            {Disconnect();}
        }
        /// <summary>
        /// Forwards to the private ClearCompleteFlash, which requires an assigned platform.
        /// </summary>
        void PlatformManagement.Automation.IPmMultiProcessorPlatform.ClearCompleteFlash()
        {
            if (m_STAInvoker.InvokeRequired == true)
            {
                STAInvoker.STACallWrapperVoid invokeTarget = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.ClearCompleteFlash");
                m_STAInvoker.Call(invokeTarget);
                return;
            }
            using (AutomationFlag useAutomation = new AutomationFlag(true))
            {ClearCompleteFlash();}
        }
        /// <summary>
        /// Forwards the path to the private LoadRealTimeApplicationToFlash, which requires an
        /// assigned platform.
        /// </summary>
        void PlatformManagement.Automation.IPmMultiProcessorPlatform.LoadRealTimeApplicationToFlash(string ApplicationFullPath)
        {
            if (m_STAInvoker.InvokeRequired == true)
            {
                STAInvoker.STACallWrapperVoid<string> invokeTarget = (STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<string>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.LoadRealTimeApplicationToFlash");
                m_STAInvoker.Call(invokeTarget, ApplicationFullPath);
                return;
            }
            using (AutomationFlag useAutomation = new AutomationFlag(true))
            {LoadRealTimeApplicationToFlash(ApplicationFullPath);}
        }
        /// <summary>
        /// CanStartOnlineCalibration and CanStopOnlineCalibration forward to the inherited checks.
        /// </summary>
        bool PlatformManagement.Automation.IPmMultiProcessorPlatform.CanStartOnlineCalibration()
        {
            if (m_STAInvoker.InvokeRequired == true)
            {
                STAInvoker.STACallWrapper<bool> invokeTarget = (STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<bool>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.CanStartOnlineCalibration");
                return m_STAInvoker.Call<bool>(invokeTarget);
            }
            using (AutomationFlag useAutomation = new AutomationFlag(true))
            {return CanStartOnlineCalibration();}
        }
        bool PlatformManagement.Automation.IPmMultiProcessorPlatform.CanStopOnlineCalibration()
        {
            if (m_STAInvoker.InvokeRequired == true)
            {
                STAInvoker.STACallWrapper<bool> invokeTarget = (STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<bool>), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.CanStopOnlineCalibration");
                return m_STAInvoker.Call<bool>(invokeTarget);
            }
            using (AutomationFlag useAutomation = new AutomationFlag(true))
            {return CanStopOnlineCalibration();}
        }
        /// <summary>
        /// Starts online calibration through the inherited member; its counterpart
        /// StopOnlineCalibration is implemented above.
        /// </summary>
        void PlatformManagement.Automation.IPmMultiProcessorPlatform.StartOnlineCalibration()
        {
            if (m_STAInvoker.InvokeRequired == true)
            {
                STAInvoker.STACallWrapperVoid invokeTarget = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmMultiProcessorPlatform.StartOnlineCalibration");
                m_STAInvoker.Call(invokeTarget);
                return;
            }
            using (AutomationFlag useAutomation = new AutomationFlag(true))
            {StartOnlineCalibration();}
        }

        #endregion
        #endregion


        #region INotifyObjectChanged

        /// <summary>
        /// Backing field of the ObjectChanged event; null while no handler is attached.
        /// </summary>
        private ObjectChangedEventHandler objectChanged;

        /// <summary>
        /// Raised by the VariableDescription setter and by SetAssignedPlatform, with this adapter
        /// as sender and empty EventArgs; does nothing when no handler is attached.
        /// </summary>
        protected void OnObjectChanged()
        {
            if (objectChanged != null)
            {
                objectChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Custom accessors keep the handlers in objectChanged. Delegate.Combine appends, so
        /// handlers run in subscription order. Delegate.Remove drops the last matching entry and
        /// leaves the list unchanged for a handler that was never added; removing the last handler
        /// leaves null.
        /// </summary>
        public event ObjectChangedEventHandler ObjectChanged
        {
            add
            {
                objectChanged = (ObjectChangedEventHandler)Delegate.Combine(objectChanged, value);
            }
            remove
            {
                objectChanged = (ObjectChangedEventHandler)Delegate.Remove(objectChanged, value);
            }
        }

        #endregion
    }
}
