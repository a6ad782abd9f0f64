/*
 * Drives the configure wizard of MPExperimentAdapter as a host would run it.
 * ProvideWizardPages(Configure) returns the general and member pages, and the nested Wizard class
 * places them in a shown Form and reaches them through their child controls and property grids.
 * Run executes each scenario on its own STA thread, which Windows Forms controls need, and
 * rethrows any failure on the test thread. Pane calls follow the host's order: PaneEntered on the
 * general page when the wizard opens, then PaneLeft and the member page's PaneEntered, and finally
 * WizardFinished or WizardCanceled on both pages. Adapter and System build sample adapters and
 * registered systems whose boards get predictable names, serial numbers and ports.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using torneTec.Host;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.MPExperimentAdapter.Configuration.GeneralConfiguration;
using torneTec.MPExperimentAdapter.Configuration.MemberConfiguration;
using torneTec.PlatformManagement.Automation;
using torneTec.Visualization.PropertyGrid;
using Xunit;

namespace torneTec.MPExperimentAdapter.Tests
{
    /// <summary>
    /// The configure wizard as the host runs it: the pages of ProvideWizardPages(Configure) shown in
    /// a window, the general page, the member page, Finish and Cancel.
    /// </summary>
    public class WizardTests
    {
        /// <summary>The two pages of one configure wizard, shown in a window.</summary>
        private sealed class Wizard : IDisposable
        {
            /// <summary>
            /// Hosts both pages so their handles exist, and so layout, selection and clicks behave
            /// as in a visible wizard.
            /// </summary>
            private readonly Form window = new Form();

            /// <summary>
            /// Expects the general page at index 0 and the member page at index 1. The member page
            /// is placed below the general page so both fit in the window, and calling PaneEntered
            /// on the general page opens it the way the host does when the wizard starts.
            /// </summary>
            public Wizard(MPExperimentAdapter adapter)
            {
                Pages = adapter.ProvideWizardPages(WizardPurpose.Configure, 0);
                General = (GeneralConfigurationControl)Pages[0];
                Member = (MemberConfigurationControl)Pages[1];
                Member.Top = General.Bottom;
                window.Controls.Add(General);
                window.Controls.Add(Member);
                window.Show();
                General.PaneEntered();
            }

            public object[] Pages { get; }
            public GeneralConfigurationControl General { get; }
            public MemberConfigurationControl Member { get; }

            /// <summary>
            /// The general page must hold exactly one combo box, the system selector; Single throws
            /// otherwise.
            /// </summary>
            public ComboBox Systems { get { return General.Controls.OfType<ComboBox>().Single(); } }
            /// <summary>
            /// Item texts in display order; in these tests the first entry is always the
            /// placeholder "---".
            /// </summary>
            public string[] Offered { get { return Systems.Items.Cast<object>().Select(i => i.ToString()).ToArray(); } }
            public XGrid GeneralGrid { get { return General.Controls.OfType<XGrid>().Single(); } }
            /// <summary>
            /// The object the general grid is currently editing.
            /// </summary>
            public MPGeneralConfigurationItem Item { get { return (MPGeneralConfigurationItem)GeneralGrid.ShownObject; } }
            /// <summary>
            /// Reads the member list from the grid's Members property rather than from the adapter,
            /// so it reflects the list the page holds.
            /// </summary>
            public MPMemberList List { get { return (MPMemberList)Member.Grid.GetShownProperties()["Members"].GetValue(null); } }

            /// <summary>The member rows as the grid shows them.</summary>
            public ListRowDescriptor[] Rows
            {
                // Each child of the Members property is one row; the cast throws if the grid shows
                // any other kind of descriptor there.
                get { return Member.Grid.GetShownProperties()["Members"].GetChildProperties().Cast<ListRowDescriptor>().ToArray(); }
            }

            /// <summary>The members as "name@port#serial".</summary>
            public string[] Shown { get { return List.Members.Select(m => m.ProcessorName + "@" + m.PortAddress + "#" + m.SerialNumber).ToArray(); } }

            /// <summary>
            /// Display names of one row's columns, in grid order; these change with the assignment
            /// mode.
            /// </summary>
            public string[] Columns(int row)
            {
                return Rows[row].GetChildProperties().Cast<PropertyDescriptor>().Select(p => p.DisplayName).ToArray();
            }

            public void Select(string system)
            {
                // Sets the page's SelectedPlatform to the offered item with this text; a name
                // offered twice or not offered at all makes Single throw.
                General.SelectedPlatform = Systems.Items.Cast<object>().Single(i => i.ToString() == system);
            }

            public void Edit(int row, string property, object value)
            {
                // Writes through the row's child descriptor, the same way a grid edit does, so a
                // port can be given as a string such as "0x300".
                Rows[row].GetChildProperties()[property].SetValue(null, value);
            }

            /// <summary>The grid's items of <paramref name="grid"/>, from its root down.</summary>
            public static IEnumerable<GridItem> Items(XGrid grid)
            {
                // Climbs from the selected item up to the root, so the walk covers the whole grid
                // whichever item is selected.
                GridItem root = grid.SelectedGridItem;
                while (root.Parent != null)
                {
                    root = root.Parent;
                }
                return Below(root);
            }

            /// <summary>Selects the row in the grid, as a click on it does.</summary>
            public void SelectRow(int row)
            {
                // Finds the single grid item whose descriptor is the row with this index and
                // selects it, which gives the member page the selected member that remove acts on.
                Items(Member.Grid).Single(i => (i.PropertyDescriptor as ListRowDescriptor)?.Index == row).Select();
            }

            public void Click(string button)
            {
                // Finds the button by control name, such as addButton or removeButton, and clicks
                // it with PerformClick so its handlers run.
                Member.Controls.OfType<Button>().Single(b => b.Name == button).PerformClick();
            }

            /// <summary>
            /// Follows the host's order on Finish: leave the general page, enter the member page,
            /// then finish both pages, general first.
            /// </summary>
            public void Finish()
            {
                General.PaneLeft();
                Member.PaneEntered();
                General.WizardFinished();
                Member.WizardFinished();
            }

            public void Dispose()
            {
                // Disposing the form also disposes the pages it holds as child controls.
                window.Dispose();
            }

            private static IEnumerable<GridItem> Below(GridItem item)
            {
                // Depth-first, with each item listed before its children.
                return new[] { item }.Concat(item.GridItems.Cast<GridItem>().SelectMany(Below));
            }
        }

        /// <summary>
        /// Opens the configure wizard of <paramref name="adapter"/> on a UI thread of its own, as the
        /// host shows it, runs <paramref name="steps"/> there and rethrows what failed.
        /// </summary>
        private static void Run(MPExperimentAdapter adapter, Action<Wizard> steps)
        {
            // Written on the UI thread and read only after Join, so no further synchronization is
            // needed.
            Exception failure = null;
            Thread ui = new Thread(() =>
            {
                try
                {
                    using (Wizard wizard = new Wizard(adapter))
                    {
                        steps(wizard);
                    }
                }
                catch (Exception e)
                {
                    failure = e;
                }
            });
            // The apartment state can only be set before Start, and Windows Forms controls and
            // grids need STA.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ui.Join();
            if (failure != null)
            {
                // Rethrows while keeping the UI thread's stack trace, so the test fails with the
                // original assertion.
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }

        /// <summary>
        /// Builds a system with one board per processor name, each board on a Net connection to
        /// 127.0.0.1. Board i gets the name plus "B" plus i, serial 1234 + i and port 0x300 + 16·i.
        /// For example, the second board of "MP1" is "MP1B1", with serial 1235 at port 0x310.
        /// </summary>
        private static RegisteredSystem System(string name, PlatformType type, params string[] processorNames)
        {
            RegisteredSystem system = new RegisteredSystem(name, type, InterfaceConnectionType.Net, "127.0.0.1");
            for (int i = 0; i < processorNames.Length; i++)
            {
                system.AddBoard(new RegisteredBoard(name + "B" + i, type, (1234 + i).ToString(), 0x300 + 16 * i, "127.0.0.1", InterfaceConnectionType.Net, processorNames[i], 0));
            }
            return system;
        }

        /// <summary>An adapter with the application of the given processors (none: no application) and MP1 of two boards, "" and CPU1.</summary>
        private static MPExperimentAdapter Adapter(params string[] processors)
        {
            // With no processors the adapter has no application, so its members come only from the
            // add button.
            MPExperimentAdapter adapter = Samples.Adapter(Samples.System("", "CPU1"));
            if (processors.Length > 0)
            {
                adapter.VariableDescription = Samples.Application("DS1006", 0, processors);
            }
            return adapter;
        }

        #region Job 9: the general page

        [Fact]
        public void SelectingASystemFillsTheItemAndRebuildsTheMembersFromItsRegisterInfo()
        {
            Run(Adapter("CPU2", "CPU1"), wizard =>
            {
                Assert.Equal("General Configuration", wizard.General.CaptionString);
                // Before a system is selected, the item shows the XIL connection and every member
                // has port 0x0 and no serial number.
                Assert.Equal(new[] { "---", "MP1" }, wizard.Offered);
                Assert.Equal(InterfaceConnectionType.XIL, wizard.Item.ConnectionType);
                Assert.Equal(new[] { "CPU2@0x0#", "CPU1@0x0#" }, wizard.Shown);

                // Selecting MP1 copies its connection, net client and processor type into the item
                // and reassigns the members to its boards.
                wizard.Select("MP1");
                Assert.Equal(InterfaceConnectionType.Net, wizard.Item.ConnectionType);
                Assert.Equal("127.0.0.1", wizard.Item.NetClient);
                Assert.Equal(PlatformType.DS1006, wizard.Item.MultiprocessorType);
                // CPU1 takes the board of its name, CPU2 the free one.
                Assert.Equal(new[] { "CPU2@0x300#1234", "CPU1@0x310#1235" }, wizard.Shown);
                // Once boards are assigned, the general page counts as complete.
                Assert.True(wizard.General.PaneConfigurationComplete);
            });
        }

        [Fact]
        public void MembersLeftWithoutABoardOfTheSelectedSystemKeepTheirGeneratedPorts()
        {
            // Both runs use the same adapter, so the three members added and finished in the first
            // run are what the second run opens with.
            MPExperimentAdapter adapter = Adapter();
            Run(adapter, wizard =>
            {
                // Without an application, the processor type is set on the item directly before
                // any members are added.
                wizard.Item.MultiprocessorType = PlatformType.DS1006;
                wizard.Click("addButton");
                wizard.Click("addButton");
                wizard.Click("addButton");
                wizard.Finish();
            });
            // MP1 has two boards for the three members.
            Run(adapter, wizard =>
            {
                wizard.Select("MP1");
                // Processor1 and Processor2 take the ports and serials of MP1's two boards.
                // Processor3 has no board, so it keeps port 0x320, generated when it was added,
                // and has no serial.
                Assert.Equal(new[] { "Processor1@0x300#1234", "Processor2@0x310#1235", "Processor3@0x320#" }, wizard.Shown);
                // The rebuilt list reports its edits again, which drops the selection.
                wizard.Edit(2, "PortAddress", "0x330");
                // After the edit the selection is back at the placeholder.
                Assert.Equal("---", wizard.General.SelectedPlatform.ToString());
            });
        }

        [Fact]
        public void TheGeneralPageOffersTheAssignableSystemsOfTheFixedType()
        {
            // Four systems: MP2 has another processor type, MP3 has one board, and one board of
            // MP4 is associated with another extension.
            FeatureManager hardware = new FeatureManager();
            hardware.AddSystem(System("MP1", PlatformType.DS1006, "", ""));
            hardware.AddSystem(System("MP2", PlatformType.DS1005, "", ""));
            hardware.AddSystem(System("MP3", PlatformType.DS1006, ""));
            RegisteredSystem held = System("MP4", PlatformType.DS1006, "", "");
            held.Boards[1].AssociatedExtension = "another system";
            hardware.AddSystem(held);

            Run(new MPExperimentAdapter { FeatureManager = hardware }, wizard =>
            {
                // Without an application, MP1, MP2 and MP3 are offered despite their differing
                // types and board counts, while MP4, with a board held by another extension, is
                // left out.
                Assert.Equal(new[] { "---", "MP1", "MP2", "MP3" }, wizard.Offered);
                Assert.Equal("---", wizard.General.SelectedPlatform.ToString());
            });
            MPExperimentAdapter loaded = new MPExperimentAdapter { FeatureManager = hardware };
            loaded.VariableDescription = Samples.Application("DS1006", 0, "CPU1", "CPU2");
            // Once a two-processor application fixes the type, only MP1 is offered.
            Run(loaded, wizard => Assert.Equal(new[] { "---", "MP1" }, wizard.Offered));
        }

        [Fact]
        public void WithoutApplicationOrMembersNothingIsCompleteUntilASystemIsSelected()
        {
            Run(Adapter(), wizard =>
            {
                // With no application and no members, the page cannot move on until a system is
                // chosen.
                Assert.False(wizard.General.IsSwitchToNextPageAllowed);
                Assert.False(wizard.General.PaneConfigurationComplete);

                wizard.Select("MP1");
                Assert.True(wizard.General.IsSwitchToNextPageAllowed);
                Assert.True(wizard.General.PaneConfigurationComplete);
            });
        }

        [Fact]
        public void ANetConnectionWithoutAValidNetClientBlocksNextAndFinish()
        {
            Run(Adapter("CPU1"), wizard =>
            {
                // While the connection is not Net, as it is at the start here, the net client
                // field is read-only; after the switch to Net the grid accepts a value for it.
                Assert.True(wizard.GeneralGrid.GetShownProperties()["NetClient"].IsReadOnly);
                wizard.GeneralGrid.GetShownProperties()["ConnectionType"].SetValue(null, InterfaceConnectionType.Net);
                // The item is given a value the page rejects, which blocks both next and finish
                // and sets the information text.
                wizard.Item.NetClient = "no client";
                Assert.False(wizard.General.IsSwitchToNextPageAllowed);
                Assert.False(wizard.General.PaneConfigurationComplete);
                Assert.Equal("Invalid configuration: Net client undefined or invalid", wizard.General.InformationText);

                // A valid client clears the message and completes the page.
                wizard.GeneralGrid.GetShownProperties()["NetClient"].SetValue(null, "localhost");
                Assert.True(wizard.General.PaneConfigurationComplete);
                Assert.Equal("", wizard.General.InformationText);
            });
        }

        [Fact]
        public void TheGridOffersTheRestrictedModesAndTypes()
        {
            Run(Adapter("CPU1"), wizard =>
            {
                // Maps each property row by name to its grid item, which serves as the type
                // descriptor context that the restricted editor reads its allowed values from.
                Dictionary<string, ITypeDescriptorContext> rows = Wizard.Items(wizard.GeneralGrid).Where(i => i.GridItemType == GridItemType.Property)
                    .ToDictionary(i => i.PropertyDescriptor.Name, i => (ITypeDescriptorContext)i);

                Assert.Equal(new object[] { AssignmentMode.None, AssignmentMode.SerialNumber, AssignmentMode.PortAddress, AssignmentMode.Explicit, AssignmentMode.Ethernet },
                    RestrictedEnumUITypeEditor.GetAllowedValues(rows["AssignmentMode"]));
                // Both processor types are listed as allowed even though the application makes the
                // property read-only.
                Assert.Equal(new object[] { PlatformType.DS1005, PlatformType.DS1006 }, RestrictedEnumUITypeEditor.GetAllowedValues(rows["MultiprocessorType"]));
                // An application fixes the processor type.
                Assert.True(rows["MultiprocessorType"].PropertyDescriptor.IsReadOnly);
            });
        }

        #endregion

        #region Job 10: the member page

        [Fact]
        public void TheMemberPageShowsARowPerMemberInTheViewOfTheMode()
        {
            Run(Adapter("CPU2", "CPU1"), wizard =>
            {
                wizard.Select("MP1");
                // Switches pages the way the host does before the member grid is inspected.
                wizard.General.PaneLeft();
                wizard.Member.PaneEntered();
                Assert.Equal("Member Configuration", wizard.Member.CaptionString);
                // Rows are labelled with one-based indexes.
                Assert.Equal(new[] { "[1]", "[2]" }, wizard.Rows.Select(r => r.DisplayName));
                PropertyDescriptorCollection row = wizard.Rows[0].GetChildProperties();
                // In the starting mode a row shows the name and the serial number; the serial 1234
                // comes from MP1's first board.
                Assert.Equal(new[] { "Processor Name", "Serial Number" }, wizard.Columns(0));
                Assert.Equal("1234", row["SerialNumber"].GetValue(null));
                // The application's processor names are fixed.
                Assert.True(row["ProcessorName"].IsReadOnly);
                Assert.False(row["SerialNumber"].IsReadOnly);

                // Switching the item to MODE_equal replaces the serial number column with the port
                // address.
                wizard.Item.AssignmentMode = AssignmentMode.MODE_equal;
                Assert.Equal(new[] { "Processor Name", "Port Address" }, wizard.Columns(0));
                Assert.True(wizard.Member.PaneConfigurationComplete);
            });
        }

        [Fact]
        public void DuplicatePortsOrNamesAndInExactModeSerialNumbersBlockNext()
        {
            Run(Adapter(), wizard =>
            {
                wizard.Click("addButton");
                wizard.Click("addButton");
                // The two added members get distinct generated names and ports, so next is
                // allowed.
                Assert.True(wizard.Member.IsSwitchToNextPageAllowed);

                // Giving the second member the first member's port 0x300 blocks next.
                wizard.Edit(1, "PortAddress", "0x300");
                Assert.False(wizard.Member.IsSwitchToNextPageAllowed);
                wizard.Edit(1, "PortAddress", "0x310");
                // PROCESSOR1 clashes with the first member's generated name Processor1, so the
                // name check ignores case.
                wizard.Edit(1, "ProcessorName", "PROCESSOR1");
                Assert.False(wizard.Member.IsSwitchToNextPageAllowed);
                wizard.Edit(1, "ProcessorName", "Processor2");
                Assert.True(wizard.Member.PaneConfigurationComplete);

                // In exact mode the two empty serial numbers clash.
                wizard.Item.AssignmentMode = AssignmentMode.Exact;
                Assert.False(wizard.Member.IsSwitchToNextPageAllowed);
                // A distinct serial number on one member clears the clash.
                wizard.Edit(1, "SerialNumber", "1235");
                Assert.True(wizard.Member.IsSwitchToNextPageAllowed);
            });
        }

        [Fact]
        public void AddGivesAMemberWithAGeneratedNameAndTheNextFreePort()
        {
            Run(Adapter(), wizard =>
            {
                wizard.Click("addButton");
                // The first member moves to 0x310, so the next member added takes 0x300, which is
                // free again.
                wizard.Edit(0, "PortAddress", "0x310");
                wizard.Click("addButton");
                Assert.Equal(new[] { "Processor1@0x310#", "Processor2@0x300#" }, wizard.Shown);
            });
            // The application's processors are the members.
            Run(Adapter("CPU1"), wizard =>
            {
                // With an application, add creates no member beyond its processors, so CPU1 stays
                // the only one.
                wizard.Click("addButton");
                Assert.Equal(new[] { "CPU1@0x0#" }, wizard.Shown);
            });
        }

        [Fact]
        public void RemoveTakesTheSelectedMemberWhileMoreThanTwoAreLeft()
        {
            Run(Adapter(), wizard =>
            {
                wizard.Click("addButton");
                wizard.Click("addButton");
                wizard.Click("addButton");
                // Selecting row 1 makes Processor2 the member that remove takes.
                wizard.SelectRow(1);
                wizard.Click("removeButton");
                Assert.Equal(new[] { "Processor1@0x300#", "Processor3@0x320#" }, wizard.Shown);

                wizard.SelectRow(0);
                // With only two members left, remove leaves the list unchanged.
                wizard.Click("removeButton");
                Assert.Equal(2, wizard.List.Count);
            });
        }

        #endregion

        #region Finish and Cancel

        [Fact]
        public void FinishRebuildsTheAssignmentInfoByModeAndHandsItToTheMembers()
        {
            MPExperimentAdapter adapter = Adapter("CPU2", "CPU1");
            ((MPGeneralSettings)adapter.GeneralSettings).EnableTopologyCheck = true;
            Run(adapter, wizard =>
            {
                wizard.Select("MP1");
                // MODE_equal is chosen with MP1 selected, then the wizard is finished as the host
                // would finish it.
                wizard.Item.AssignmentMode = AssignmentMode.MODE_equal;
                wizard.Finish();
            });
            // Finish rebuilds the system info with the chosen mode, MP1's Net connection, the
            // MP_DEVICES platform type and the topology check taken from the general settings.
            Assert.Equal(AssignmentMode.MODE_equal, adapter.AssignmentInfo.Mode);
            Assert.Equal(InterfaceConnectionType.Net, adapter.AssignmentInfo.ConnectionType);
            Assert.Equal(PlatformType.MP_DEVICES, adapter.AssignmentInfo.PlatformType);
            Assert.True(adapter.AssignmentInfo.TopologyCheck);
            // In MODE_equal each child keeps its member's port and has no serial number.
            Assert.Equal(new[] { "CPU2 0x300 ", "CPU1 0x310 " }, adapter.AssignmentInfo.Children.Select(c => c.ProcessorName + " 0x" + c.PortAddress.ToString("X") + " " + c.SerialNumber));
            IAssignmentInfo[] children = adapter.AssignmentInfo.Children.ToArray();
            MPMemberSubstitute[] members = Samples.Members(adapter);
            // Each member holds the same child object as the system info, not an equal copy.
            Assert.Same(children[0], ((IPlatformAssignment2)members[0]).AssignmentInfo);
            Assert.Same(children[1], ((IPlatformAssignment2)members[1]).AssignmentInfo);

            Run(adapter, wizard =>
            {
                wizard.Select("MP1");
                wizard.Item.AssignmentMode = AssignmentMode.Exact;
                wizard.Finish();
            });
            // In Exact mode the children carry serial numbers and a zero port instead.
            Assert.Equal(new[] { "CPU2 0x0 1234", "CPU1 0x0 1235" }, adapter.AssignmentInfo.Children.Select(c => c.ProcessorName + " 0x" + c.PortAddress.ToString("X") + " " + c.SerialNumber));
        }

        [Fact]
        public void CancelRestoresTheGeneralSettingsOfWhenThePagesWereProvided()
        {
            MPExperimentAdapter adapter = Adapter("CPU1");
            // Keeps the settings object so it can be checked after the wizard has closed.
            MPGeneralSettings settings = (MPGeneralSettings)adapter.GeneralSettings;
            settings.StartOnlineCalibrationBehavior = OnlineCalibrationBehavior.StartMeasurement;
            Run(adapter, wizard =>
            {
                // The third provided page is the adapter itself.
                Assert.Same(adapter, wizard.Pages[2]);
                // Both settings are changed after the pages were provided, so cancelling on both
                // pages must bring back StartMeasurement and a disabled topology check.
                settings.EnableTopologyCheck = true;
                settings.StartOnlineCalibrationBehavior = OnlineCalibrationBehavior.None;
                wizard.General.WizardCanceled();
                wizard.Member.WizardCanceled();
            });
            Assert.False(settings.EnableTopologyCheck);
            Assert.Equal(OnlineCalibrationBehavior.StartMeasurement, settings.StartOnlineCalibrationBehavior);
        }

        [Fact]
        public void OnlyTheConfigurePurposeGivesPages()
        {
            // The Create purpose gets null rather than an empty array.
            Assert.Null(Adapter().ProvideWizardPages(WizardPurpose.Create, 0));
        }

        #endregion
    }
}
