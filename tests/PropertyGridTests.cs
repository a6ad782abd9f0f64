/*
 * Reads the multiprocessor system and its members the way the host's property grid does, through
 * TypeDescriptor and the XGrid control. Checks cover display texts and categories, system values
 * taken from the first member, the member overview list, board information and per-member platform
 * properties, and editing assignment rows. System-level values are derived from the first member,
 * so changing that member's settings changes what the system shows. The last test builds a real
 * form on an STA thread to show that the grid can render the system and a member without throwing.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesEnums;
using torneTec.Host;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformAdapterObjects;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.Common.Resources;
using torneTec.Visualization.PropertyGrid;
using Xunit;

namespace torneTec.MPExperimentAdapter.Tests
{
    /// <summary>
    /// The system and its members as the host's property grid reads them.
    /// </summary>
    public class PropertyGridTests
    {
        /// <summary>
        /// Goes through TypeDescriptor, so it reads exactly what the grid would see, including
        /// custom descriptors.
        /// </summary>
        private static object Read(object component, string property)
        {
            return TypeDescriptor.GetProperties(component)[property].GetValue(component);
        }

        [Fact]
        public void TheSystemShowsItsTypeAndItsFirstMembersSettings()
        {
            MPExperimentAdapter adapter = new MPExperimentAdapter();
            PropertyDescriptor type = TypeDescriptor.GetProperties(adapter)["TypeInternal"];
            // A new adapter with no application shows the DS1006 description and the common
            // resource texts for name, category and help text.
            Assert.Equal("The DS1006 Multiprocessor hardware device.", type.GetValue(adapter));
            Assert.Equal(CommonResources.IDS_DISPLAY_NAME_PLATFORM_TYPE, type.DisplayName);
            Assert.Equal(CommonResources.IDS_CATEGORY_COMMON, type.Category);
            Assert.Equal(CommonResources.IDS_DESCRIPTION_PLATFORM_TYPE, type.Description);
            Assert.Equal("DS1006", Read(adapter, "SystemTypeInternal"));
            // Without members the common connection type is Undefined and the net client shows
            // "---".
            Assert.Equal(InterfaceConnectionType.Undefined, Read(adapter, "CommonConnectionTypeInternal"));
            Assert.Equal("---", Read(adapter, "CommonNetClientInternal"));
            // The grid row hands out the same GeneralSettings object, so edits in the grid change
            // it directly.
            Assert.Same(adapter.GeneralSettings, Read(adapter, "GeneralSettingsInternal"));
            Assert.Equal("Multiprocessor System", adapter.GetInformation(ExtensionInformation.SystemType));
            Assert.Equal("MPSystem", adapter.GetInformation(ExtensionInformation.Name));

            adapter.VariableDescription = Samples.Application("DS1005", 0, "CPU1", "CPU2");
            MPMemberAssignmentFacade first = (MPMemberAssignmentFacade)Samples.Members(adapter)[0].Assignment;
            first.ConnectionTypeInternal = InterfaceConnectionType.Net;
            first.IPAddressInternal = "127.0.0.1";
            // After a DS1005 application is loaded, the system type and the common connection
            // values follow the first member.
            Assert.Equal("DS1005", Read(adapter, "SystemTypeInternal"));
            Assert.Equal(InterfaceConnectionType.Net, Read(adapter, "CommonConnectionTypeInternal"));
            Assert.Equal("127.0.0.1", Read(adapter, "CommonNetClientInternal"));
        }

        [Fact]
        public void TheMemberOverviewFollowsTheFirstMembersMode()
        {
            RegisteredSystem system = Samples.System("CPU1", "CPU2");
            MPExperimentAdapter adapter = Samples.Adapter(system);
            adapter.VariableDescription = Samples.Application("DS1006", 0, "CPU1", "CPU2");
            MPMemberSubstitute[] members = Samples.Members(adapter);
            // Port address mode on the first member gives a list typed IMemberOverviewEqual.
            members[0].Assignment.Mode = AssignmentMode.PortAddress;
            members[0].Assignment.PortAddress = 0x300;

            MPMemberOverview overview = (MPMemberOverview)Read(adapter, "MemberOverview");
            Assert.Equal(typeof(IMemberOverviewEqual), overview.ListItemType);
            MPMemberOverviewItem item = (MPMemberOverviewItem)overview.Item(0);
            // Rows show the port in hex, "unassigned" while no board is assigned, and the
            // processor name as trace file.
            Assert.Equal("0x300", item.PortAddress);
            Assert.Equal("CPU1", item.ProcessorName);
            Assert.Equal("unassigned", item.PlatformName);
            Assert.Equal("CPU1", item.TraceFile);
            // Indexes past the last member return null instead of throwing.
            Assert.Null(overview.Item(2));

            // After switching the first member to serial number mode and assigning the system, the
            // list type becomes IMemberOverviewIdentical and rows show the serial number and the
            // board name.
            members[0].Assignment.Mode = AssignmentMode.SerialNumber;
            members[0].Assignment.SerialNumber = 1234;
            adapter.SetAssignedPlatform(system);
            overview = (MPMemberOverview)Read(adapter, "MemberOverview");
            Assert.Equal(typeof(IMemberOverviewIdentical), overview.ListItemType);
            item = (MPMemberOverviewItem)overview.Item(0);
            Assert.Equal("1234", item.SerialNumber);
            Assert.Equal("Board1", item.PlatformName);
        }

        [Fact]
        public void AMemberShowsItsNamesDescriptionAndAssignment()
        {
            MPMemberSubstitute lone = new DS1006MemberSubstitute();
            // A member with no application shows "---" for its names and description.
            Assert.Equal("---", Read(lone, "ExperimentName"));
            Assert.Equal("---", Read(lone, "ProcessorNameInternal"));
            Assert.Equal("---", Read(lone, "ActiveVariableDescriptionInternal"));

            MPExperimentAdapter adapter = new MPExperimentAdapter();
            adapter.VariableDescription = Samples.Application("DS1006", 0, "CPU1");
            MPMemberSubstitute member = Samples.Members(adapter)[0];
            Assert.Equal("CPU1", Read(member, "ExperimentName"));
            Assert.Equal("CPU1", Read(member, "ProcessorNameInternal"));
            Assert.Equal("CPU1", Read(member, "ActiveVariableDescriptionInternal"));
            // The grid row returns the member's own assignment facade, not a copy.
            Assert.Same(member.Assignment, Read(member, "AssignmentInternal"));

            IExtensionInformation information = member;
            Assert.Equal("CPU1", information.GetInformation(ExtensionInformation.ProcessorName));
            Assert.True(information.HasInformation(ExtensionInformation.ProcessorName));
            // A member answers for its processor name but has no system type.
            Assert.Null(information.GetInformation(ExtensionInformation.SystemType));
            Assert.False(information.HasInformation(ExtensionInformation.SystemType));
        }

        [Fact]
        public void BoardFactsComeFromTheAssignedBoardOnly()
        {
            RegisteredSystem system = Samples.System("CPU1");
            MPExperimentAdapter adapter = Samples.AssignedAdapter(system, "CPU1");
            IPlatformInformation member = Samples.Members(adapter)[0];
            // The short module name is reported as present yet has the value Unknown.
            Assert.Equal(DeviceMembershipValue.Unknown, member.GetPlatformInformation(PlatformInformation.POMModuleShortName));
            Assert.True(member.HasPlatformInformation(PlatformInformation.POMModuleShortName));
            Assert.Equal("Board1", member.GetPlatformInformation(PlatformInformation.PhysicalBoardName));
            Assert.Equal("CPU1", member.GetPlatformInformation(PlatformInformation.ProcessorName));
            Assert.True(member.HasPlatformInformation(PlatformInformation.PlatformName));

            // Once unassigned, board facts are gone: null values and HasPlatformInformation false.
            adapter.SetAssignedPlatform(null);
            Assert.Null(member.GetPlatformInformation(PlatformInformation.PhysicalBoardName));
            Assert.False(member.HasPlatformInformation(PlatformInformation.PhysicalBoardName));
        }

        [Fact]
        public void PlatformPropertiesAreKeptPerMember()
        {
            RegisteredSystem system = Samples.System("CPU1");
            MPExperimentAdapter adapter = Samples.AssignedAdapter(system, "CPU1");
            IPlatformProperties member = Samples.Members(adapter)[0];
            object value;

            // Reading a missing property returns false and sets the value to Unknown.
            Assert.False(member.GetProperty(PlatformProperty.DeviceInterface, out value));
            Assert.Equal(DeviceMembershipValue.Unknown, value);
            Assert.True(member.AddProperty(PlatformProperty.DeviceInterface, "first"));
            // AddProperty does not overwrite; the second add fails and the first value stays.
            Assert.False(member.AddProperty(PlatformProperty.DeviceInterface, "second"));
            Assert.True(member.GetProperty(PlatformProperty.DeviceInterface, out value));
            Assert.Equal("first", value);

            int refreshes = system.Boards[0].Node.RefreshCount;
            // SetProperty replaces the value and refreshes the assigned board's node exactly once.
            Assert.True(member.SetProperty(PlatformProperty.DeviceInterface, "third"));
            Assert.Equal(refreshes + 1, system.Boards[0].Node.RefreshCount);
            Assert.True(member.GetProperty(PlatformProperty.DeviceInterface, out value));
            Assert.Equal("third", value);

            Assert.True(member.RemoveProperty(PlatformProperty.DeviceInterface));
            // Removing twice: only the first call succeeds.
            Assert.False(member.RemoveProperty(PlatformProperty.DeviceInterface));
        }

        [Fact]
        public void AMembersAssignmentRowsInTheGridEditEveryMember()
        {
            RegisteredSystem system = Samples.System("CPU1", "CPU2");
            MPExperimentAdapter adapter = Samples.AssignedAdapter(system, "CPU1", "CPU2");
            MPMemberSubstitute[] members = Samples.Members(adapter);
            using (XGrid grid = new XGrid())
            {
                grid.SetSelectedObject(members[0], null);
                PropertyDescriptorCollection rows = grid.GetShownProperties();
                // The COM device is kept out of the grid.
                Assert.Null(rows["ComDevice"]);
                // Child rows of the assignment come back in this order with these display names.
                PropertyDescriptorCollection settings = rows["AssignmentInternal"].GetChildProperties(null, new Attribute[] { BrowsableAttribute.Yes });
                Assert.Equal(new[] { "Assignment Mode", "Port Address", "Serial Number", "Connection Type", "Net Client" },
                    settings.Cast<PropertyDescriptor>().Select(p => p.DisplayName));
                // Connection type is read-only while the system is assigned and becomes editable
                // once it is unassigned.
                Assert.True(settings["ConnectionTypeInternal"].IsReadOnly);

                adapter.SetAssignedPlatform(null);
                Assert.False(settings["ConnectionTypeInternal"].IsReadOnly);
                // Set through the grid with no component; the value still reaches every member and
                // the system's AssignmentInfo.
                settings["ConnectionTypeInternal"].SetValue(null, InterfaceConnectionType.Serial);
            }
            Assert.All(members, member => Assert.Equal(InterfaceConnectionType.Serial, member.Assignment.ConnectionType));
            Assert.Equal(InterfaceConnectionType.Serial, adapter.AssignmentInfo.ConnectionType);
        }

        [Fact]
        public void APropertyGridShowsTheSystem()
        {
            RegisteredSystem system = Samples.System("CPU1", "CPU2");
            MPExperimentAdapter adapter = Samples.AssignedAdapter(system, "CPU1", "CPU2");
            Exception failure = null;
            int rows = 0;
            // WinForms controls need an STA thread; xUnit threads are not guaranteed to be STA, so
            // the form runs on its own thread.
            Thread ui = new Thread(() =>
            {
                try
                {
                    using (Form form = new Form())
                    {
                        XGrid grid = new XGrid { Dock = DockStyle.Fill };
                        form.Controls.Add(grid);
                        form.Show();
                        grid.SetSelectedObject(adapter, null);
                        grid.ExpandAllGridItems();
                        // Lets pending messages run so painting and expansion actually happen
                        // inside the try block.
                        Application.DoEvents();
                        // Two members give two child rows under the member overview.
                        rows = grid.GetShownProperties()["MemberOverview"].GetChildProperties().Count;
                        grid.SetSelectedObject(Samples.Members(adapter)[0], null);
                        grid.ExpandAllGridItems();
                        Application.DoEvents();
                    }
                }
                catch (Exception e)
                {
                    // Exceptions are carried back to the test thread, since an exception on this
                    // thread would not fail the test by itself.
                    failure = e;
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ui.Join();
            Assert.Null(failure);
            Assert.Equal(2, rows);
        }
    }
}
