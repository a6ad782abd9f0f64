using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.MPExperimentAdapter.Configuration.GeneralConfiguration;
using torneTec.MPExperimentAdapter.Configuration.MemberConfiguration;
using torneTec.PlatformAdapterObjects;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects;
using System.Linq;

namespace torneTec.MPExperimentAdapter.Configuration
{
    /// <summary>
    /// Provides methods available for use inside the MPSMemberCfgWindow and the MultiprocessorProxyWizard
    /// </summary>
    public class MPConfigurationCoordinator
    {
        #region Events
        public event System.EventHandler AssignmentModeChanged;
        public event System.EventHandler PlatformConfigurationChanged;
        public event System.EventHandler SelectedSystemChanged;

        #endregion

        #region Fields
        private AssignmentMode assignmentMode;
        private IPlatformObject selectedSystem;
        #endregion

        #region Properties

        /// <summary>
        /// The multiprocessor system that is configured.
        /// </summary>
        public MPExperimentAdapter CurrentSystem { get; set; }

        /// <summary>
        /// The container of the GridUserControl.
        /// </summary>
        private MPGeneralConfiguration GeneralConfiguration { get; set; }

        /// <summary>
        /// The container of the Configuration.
        /// </summary>
        private MPMemberConfiguration MemberConfiguration { get; set; }

        
        /// <summary>
        /// Assignment Mode for available boards
        /// </summary>
        public AssignmentMode AssignmentMode
        {
            get 
            { 
                return assignmentMode; 
            }
            set 
            { 
                assignmentMode = value;
                // Raised on every assignment, even when the mode does not change.
                if (AssignmentModeChanged != null)
                    AssignmentModeChanged(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Curretnly selected CLP
        /// </summary>
        public IPlatformObject SelectedSystem
        {
            get 
            { 
                return selectedSystem; 
            }
            set 
            { 
                selectedSystem = value;
                // Raised on every assignment, even when the same system is set again.
                if (SelectedSystemChanged != null)
                    SelectedSystemChanged(this, new System.EventArgs());
            } 
        }

        /// <summary>
        /// True if a variable description is loaded in the project - in this case, the wizard will not ask for additional processors, but will rely on the re-assignment info inside of the description.
        /// </summary>
        public bool VarDescPresent { get; set; }

        /// <summary>
        /// Number of members required by an implementation recognized behind the extension
        /// </summary>
        public int RequiredMemberCount
        {
            get
            {
                int count = 0;

                // Without a variable description and with no platforms, zero members are required
                // regardless of the assignment info.
                if (VarDescPresent || CurrentSystem.Platforms.Count > 0)
                {
                    count = CurrentSystem.AssignmentInfo.Children.Count();
                }
                return count;
            }
        }

        /// <summary>
        /// Stores a copy of the initial general settings and restores in the case of a wizard cancel
        /// </summary>
        private GeneralSettings GeneralSettingsCopy { get; set; }

        #endregion

        #region CTOR
        public MPConfigurationCoordinator(MPExperimentAdapter currentSystem, IFeatureManager featureManager)
        {
            // Captured once at construction; later changes to the variable description are not
            // reflected.
            VarDescPresent = currentSystem.VariableDescription != null;

            CurrentSystem = currentSystem;

            MemberConfiguration = new MPMemberConfiguration(this);
            GeneralConfiguration = new MPGeneralConfiguration(this, featureManager);
            // Equal mode is the default when there is no child assignment info; otherwise the
            // first child's mode wins, assuming all children share one mode.
            AssignmentMode = AssignmentMode.MODE_equal;
            if (currentSystem.AssignmentInfo.Children != null && currentSystem.AssignmentInfo.Children.Count() > 0)
                AssignmentMode = currentSystem.AssignmentInfo.Children.FirstOrDefault().Mode;
            // Assigned last so SelectedSystemChanged fires after the configurations exist.
            SelectedSystem = currentSystem;
        }

        #endregion
        #region Methods

        /// <summary>
        /// Needed by the extension to provide its wizard and gives the created gui elements 
        /// back to the run loader.
        /// </summary>
        /// <returns>The Wizard Pages</returns>
        public object[] ProvideWizardPages()
        {
            object[] retVal = new object[3];
            retVal[0] = GeneralConfiguration.ProvideWizardPage();
            retVal[1] = MemberConfiguration.ProvideWizardPage();
            //Store settings for optional cancel
            GeneralSettingsCopy = CurrentSystem.GeneralSettings.CreateCopyGeneralSettings();
            //Provide System as myself
            retVal[2] = CurrentSystem;

            return retVal;

        }
        /// <summary>
        /// Rebuilds the assignment info
        /// </summary>
        internal void RebuildAssignmentInfo()
        {
            if (GeneralConfiguration != null)
            {
                //Replace the Placeholder
                CurrentSystem.AssignmentInfo = new MPAssignmentInfo();
                CurrentSystem.AssignmentInfo.ConnectionType = GeneralConfiguration.GridObject.ConnectionType;
                CurrentSystem.AssignmentInfo.Mode = GeneralConfiguration.GridObject.AssignmentMode;
                CurrentSystem.AssignmentInfo.NetClient = GeneralConfiguration.GridObject.NetClient;
                CurrentSystem.AssignmentInfo.PlatformType = PlatformType.MP_DEVICES;
                // Assumes the settings are MPGeneralSettings; any other type makes the next line
                // fail with a null reference.
                var mpGeneralSettings = CurrentSystem.GeneralSettings as MPGeneralSettings;
                CurrentSystem.AssignmentInfo.TopologyCheck = mpGeneralSettings.EnableTopologyCheck;
                if (MemberConfiguration.container.Members.Count > 0)
                {
                    AssignmentInfo newAssignmentInfo;
                    foreach (Configuration.MemberConfiguration.MPMemberItems member in MemberConfiguration.container.Members.Members)
                    {
                        newAssignmentInfo = new AssignmentInfo();
                        newAssignmentInfo.ConnectionType = GeneralConfiguration.GridObject.ConnectionType;
                        newAssignmentInfo.Mode = GeneralConfiguration.GridObject.AssignmentMode;
                        newAssignmentInfo.NetClient = GeneralConfiguration.GridObject.NetClient;
                        newAssignmentInfo.PlatformType = GeneralConfiguration.GridObject.MultiprocessorType;
                        newAssignmentInfo.ProcessorName = member.ProcessorName;

                        // Equal mode identifies members by port address, the other mode by serial
                        // number; the unused identifier is cleared so only one is ever set.
                        if (CurrentSystem.AssignmentInfo.Mode == AssignmentMode.MODE_equal)
                        {
                            // An unparsable port address becomes 0.
                            newAssignmentInfo.PortAddress = torneTec.PlatformManagement.Foundation.Utils.FormatHelper.GetHexValue(member.PortAddress, 0);
                            newAssignmentInfo.SerialNumber = string.Empty;
                        }
                        else
                        {
                            newAssignmentInfo.SerialNumber = member.SerialNumber;
                            newAssignmentInfo.PortAddress = 0;
                        }

                        CurrentSystem.AssignmentInfo.Add(newAssignmentInfo);
                        //Inject the assignment info to the processors
                        foreach (var childProcessor in CurrentSystem.GetChildren(ChildrenSelection.All))
                        {
                            // Child processors are matched by processor name, ignoring case;
                            // children with no name keep their old assignment info.
                            if (childProcessor is IPlatformAssignment && ((IPlatformAssignment)childProcessor).AssignmentInfo != null && !string.IsNullOrEmpty(((IPlatformAssignment)childProcessor).AssignmentInfo.ProcessorName) &&
                                ((IPlatformAssignment)childProcessor).AssignmentInfo.ProcessorName.Equals(newAssignmentInfo.ProcessorName, System.StringComparison.InvariantCultureIgnoreCase))
                                ((IPlatformAssignment)childProcessor).AssignmentInfo = newAssignmentInfo;
                        }
                    }
                }
                else
                {
                    // With no members, the board name is taken from the selected system, unless
                    // that is the system itself.
                    if (SelectedSystem != null && SelectedSystem != CurrentSystem)
                        CurrentSystem.AssignmentInfo.BoardName = ((IPlatformRegister)SelectedSystem).RegisterInfo.Name;
                }
                
            }
        }
        /// <summary>
        /// Rises the platform configuration changed event
        /// </summary>
        internal void OnPlatformConfigurationChanged()
        {
            PlatformConfigurationChanged?.Invoke(this, new System.EventArgs());
        }

        /// <summary>
        /// Restores the GeneralSettings in the case of a wizard Cancel.
        /// Not every setting is stored inside of the general settings... e.g. different variables, etc.
        /// </summary>
        internal void CancelWizard()
        {
            //Restore the status of the original object
            CurrentSystem.GeneralSettings.RestoreGeneralSettingsFromCopy(GeneralSettingsCopy);
        }
        #endregion
    }
}
