/*
 * Drives the general-configuration wizard page. It fills a combo box of selectable platforms and a
 * property-grid item holding connection type, net client and processor type, and keeps both in
 * step with the coordinator. The constructor loads the grid from the coordinator's current system
 * before it builds the platform list, because the list filter reads the grid's processor type.
 * Picking a combo entry sets the coordinator's selected system, and that change event reloads the
 * grid; grid edits are passed back to the coordinator and the page. The page's Next and Finish
 * checks both run IsValidConfiguration, and a wizard finish or cancel is forwarded to the
 * coordinator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.InterfaceDefinitions.PlatformManagement.MPPlatformInterfaces;
using torneTec.PlatformAdapterObjects;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects;

namespace torneTec.MPExperimentAdapter.Configuration.GeneralConfiguration
{
    public class MPGeneralConfiguration
    {
        /// <summary>
        /// The grid item this page edits; assign it through the GridObject property so the control
        /// receives it too.
        /// </summary>
        private MPGeneralConfigurationItem gridObject;

        /// <summary>
        /// The wizard page returned by ProvideWizardPage; every handler here reads or updates it.
        /// </summary>
        private GeneralConfigurationControl control = new GeneralConfigurationControl();

        public MPGeneralConfiguration( MPConfigurationCoordinator coordinator, IFeatureManager featureManager )
        {
            Coordinator = coordinator;
            FeatureManager = featureManager;
            control.CaptionStringFunctor = new StringProvider(() =>
                {
                    return "General Configuration";
                });

            SelectableItems = new List<MPSelectablePlatform> ();
            // The first entry wraps a null platform. SelectableDisplayProvider shows it as ---,
            // and picking it clears the coordinator's selected system.
            SelectableItems.Add(new MPSelectablePlatform(null, new SingleParamStringProvider(SelectableDisplayProvider)));
            // Gives the control a list before any platforms are added;
            // InitializeSelectablePlatforms later replaces it with the full array.
            control.ComboBoxItems = SelectableItems.ToArray();


            GridObject = new MPGeneralConfigurationItem();
            GridObject.Parent = this;
            // The serial and MPC2xx2 defaults stay only if InitializeFromGivenPlatform finds no
            // summary or registration entry to copy.
            GridObject.ConnectionType = InterfaceConnectionType.Serial;
            GridObject.MultiprocessorType = PlatformType.MPC2xx2;
            GridObject.ProcessortypeEditableFunctor = new BoolProvider(IsProcessortypeEditable);
            GridObject.ObjectChanged += GridObject_ObjectChanged;

            control.SelectedPlatformChanged += control_SelectedPlatformChanged;

            Coordinator.SelectedSystemChanged += Coordinator_SelectedSystemChanged;

            control.PaneAction += control_PaneAction;

            control.NextPageAllowedFunctor = new BoolProvider(IsValidConfiguration);
            control.ConfigurationCompleteFunctor = new BoolProvider(IsValidConfiguration);
            
            
            // Must run before InitializeSelectablePlatforms, because when the processor type is
            // locked the platform filter compares against the MultiprocessorType set here.
            InitializeFromGivenPlatform(Coordinator.CurrentSystem);
            InitializeSelectablePlatforms();

            // Subscribed only after the list exists, since this handler selects the list's first
            // entry.
            Coordinator.PlatformConfigurationChanged += Coordinator_PlatformConfigurationChanged;
        }

        /// <summary>
        /// Returns false in two cases: there is nothing to configure against, or a net connection
        /// has no usable client address. Example: with no variable description, no platforms in the
        /// current system and the --- entry selected, SelectedSystem is null, so Next and Finish
        /// are blocked.
        /// </summary>
        private bool IsValidConfiguration()
        {
            // Cleared on every check so that a message from an earlier failure does not remain
            // after the input is corrected.
            control.InformationText = string.Empty;
            /* there must at least exist one valid platform i.e. if no variable description was passed and if there also exist no platform assigned*/
            if (!Coordinator.VarDescPresent && Coordinator.CurrentSystem.Platforms.Count == 0)
            {
                /* dependent on selected platform */
                if (Coordinator.SelectedSystem == null || Coordinator.SelectedSystem == Coordinator.CurrentSystem)
                {
                    // Choosing any other platform in the combo box lets this check pass.
                    return false;
                }
            }

            // Serial connections need no address, so only Net is checked.
            if (GridObject.ConnectionType == InterfaceConnectionType.Net)
            {
                // The helper takes the address by ref, so a local copy is passed to keep the grid
                // value unchanged.
                string netClient = GridObject.NetClient;
                if (!NetworkClientsHelper.IsValidIpAddressOrHostName(ref netClient))
                {
                    control.InformationText = "Invalid configuration: Net client undefined or invalid";
                    return false;
                }
            }

            return true;
        }

        private void GridObject_ObjectChanged(object sender, EventArgs e)
        {
            Coordinator.OnPlatformConfigurationChanged();
            control.OnConfigurationChanged(control, new EventArgs());
        }

        private void Coordinator_PlatformConfigurationChanged(object sender, EventArgs e)
        {
            // Resets the combo box to its first entry, the --- placeholder with no platform.
            control.SelectedPlatform = SelectableItems.FirstOrDefault();
        }
        private void control_PaneAction(object sender, WizardPaneEventArgs e)
        {
            // Other pane actions are ignored.
            if ( e.Action == WizardPaneAction.WizardFinished )
            {
                Coordinator.RebuildAssignmentInfo ();
            }
            else if ( e.Action == WizardPaneAction.WizardCanceled )
            {
                Coordinator.CancelWizard ();
            }
        }

        private void control_SelectedPlatformChanged( object sender, EventArgs e )
        {
            // The placeholder entry yields null here, so the coordinator's selected system becomes
            // null.
            Coordinator.SelectedSystem = ((MPSelectablePlatform)control.SelectedPlatform).Platform;
        }

        /// <summary>
        /// The processor type is locked when a variable description is present or when the current
        /// system's assignment info already has children. Otherwise it stays editable, including
        /// when there is no current system.
        /// </summary>
        private bool IsProcessortypeEditable()
        {
            if ( Coordinator.VarDescPresent == true )
            {
                return false;
            }

            // check whether summary info is available
            if ( Coordinator.CurrentSystem != null &&
                Coordinator.CurrentSystem.AssignmentInfo != null )
            {
                IAssignmentInfo summary = Coordinator.CurrentSystem.AssignmentInfo;

                // if a platform has been already assigned, the processor type cannot be changed.
                if ( summary.Children != null &&
                    summary.Children.Count () > 0 )
                {
                    return false;
                }
            }

            return true;
        }

        private void InitializeSelectablePlatforms()
        {
            var platformObjectAccess = FeatureManager.GetPlatformObjectAccess() as IPlatformObjectAccess;
            // Only experiment-adapter platforms that AssignmentHelper accepts as assignable are
            // offered.
            var validplatforms = from p in platformObjectAccess.GetPlatformObjects ().Values
                                    where p.ProvidedPlatformType == PlatformType.MPCExperimentAdapter
                                    && AssignmentHelper.IsAssignablePlatform(p, FeatureManager)
                                    select p;

            // When the processor type is locked, a platform must also match the grid's type and
            // register at least RequiredMemberCount children. For example, with a required count
            // of 3, a matching platform with 2 registered children is dropped.
            if ( IsProcessortypeEditable () == false )
            {
                 validplatforms = from p in validplatforms
                                     where ( (IMPConfiguration)p ).SystemType == GridObject.MultiprocessorType
                                     &&  ((IPlatformRegister) p).RegisterInfo.Children.Count () >= Coordinator.RequiredMemberCount
                                     select p;
            }
            foreach ( var platform in validplatforms )
            {
                SelectableItems.Add( new MPSelectablePlatform( platform, new SingleParamStringProvider( SelectableDisplayProvider ) ) );
            }

            control.ComboBoxItems = SelectableItems.ToArray();
            // Selects the first entry, the --- placeholder, so no platform is picked after setup.
            control.SelectedPlatform = SelectableItems.FirstOrDefault();
        }

        private IFeatureManager FeatureManager { get; set; }
        /// <summary>
        /// Reloads the grid whenever the coordinator reports a new selected system, including null
        /// from the placeholder.
        /// </summary>
        private void Coordinator_SelectedSystemChanged( object sender, EventArgs e )
        {
            InitializeFromGivenPlatform(Coordinator.SelectedSystem);
        }

        /// <summary>
        /// Copies connection type, net client and processor type from the first child of the
        /// platform's assignment info. When there is no assignment info, it copies them from the
        /// first child of the registration info instead. A null platform, or one with assignment
        /// info but no children, leaves the grid values unchanged.
        /// </summary>
        private void InitializeFromGivenPlatform(IPlatformObject platform)
        {
            // Detached during copying so that loading a platform is not reported to the
            // coordinator as a configuration change; afterwards the page is notified once instead.
            GridObject.ObjectChanged -= GridObject_ObjectChanged;
            var sumInfo = platform as IPlatformAssignment;
            if ( sumInfo != null &&
                sumInfo.AssignmentInfo != null )
            {
                // take values from platform summary
                if ( sumInfo.AssignmentInfo.Children.Count () > 0 )
                {
                    GridObject.ConnectionType = sumInfo.AssignmentInfo.Children.FirstOrDefault ().ConnectionType;
                    // A null or empty net client is stored as an empty string rather than null.
                    if ( string.IsNullOrEmpty ( sumInfo.AssignmentInfo.Children.FirstOrDefault ().NetClient ) )
                    {
                        GridObject.NetClient = string.Empty;
                    }
                    else
                    {
                        GridObject.NetClient = sumInfo.AssignmentInfo.Children.FirstOrDefault ().NetClient;
                    }
                    GridObject.MultiprocessorType = sumInfo.AssignmentInfo.Children.FirstOrDefault ().PlatformType;
                }
            }
            else
            {
                // platform has not been assigned yet -> take values from internal registration info
                var register = (IPlatformRegister)platform;
                if ( register != null &&
                    register.RegisterInfo != null &&
                    register.RegisterInfo.Children.Count () > 0 )
                {
                    GridObject.ConnectionType = register.RegisterInfo.Children.FirstOrDefault ().ConnectionType;
                    if ( string.IsNullOrEmpty ( register.RegisterInfo.Children.FirstOrDefault ().IPAddress ) )
                    {
                        GridObject.NetClient = string.Empty;
                    }
                    else
                    {
                        GridObject.NetClient = register.RegisterInfo.Children.FirstOrDefault ().IPAddress;
                    }
                    // Registration stores the processor type as text, which must name a
                    // PlatformType member or Enum.Parse throws.
                    GridObject.MultiprocessorType = (PlatformType)Enum.Parse ( typeof ( PlatformType ), register.RegisterInfo.Children.FirstOrDefault ().PlatformType );
                }
            }
            GridObject.ObjectChanged += GridObject_ObjectChanged;
            control.OnConfigurationChanged( control, new EventArgs() );
        }

        public MPGeneralConfigurationItem GridObject
        {
            get
            {
                return gridObject;
            }
            set
            {
                gridObject = value;
                // Passes the new item on, so the control always displays the same object this
                // class edits.
                control.GridObject = GridObject;

            }
        }

        public MPConfigurationCoordinator Coordinator { get; set; }

        /// <summary>
        /// Provide wizard page as control /usercontrol
        /// </summary>
        /// <returns></returns>
        public object ProvideWizardPage()
        {
            // Always returns the single control created with this object.
            return control;
        }

        private List<MPSelectablePlatform> SelectableItems { get; set; }

        /// <summary>
        /// Receives the platform wrapped by a combo entry and shows its PoName, or --- for the null
        /// placeholder.
        /// </summary>
        private string SelectableDisplayProvider(object current)
        {
            IPlatformObject platform = (IPlatformObject)current;
            if (platform != null)
            {
                return platform.PoName;
            }
            else
            {
                return "---";
            }
        }
    }
}
