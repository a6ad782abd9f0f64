/*
 * Covers how loading an application description creates one member per processor, how the board
 * type picks the member class, and how members are matched to boards of a registered system.
 * Assignment is traced through RegisteredBoard state (ProcessorName, AssociatedExtension) and
 * through the BoardDevice each member holds. The board layout comes from Samples.System, so boards
 * sit at ports 0x300, 0x310, … with serial numbers 1234, 1235, … in order. The last test checks
 * that assignment settings edited on one member are copied to its siblings and to the system's own
 * AssignmentInfo.
 */
using System.Linq;
using System.Runtime.InteropServices;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.Host;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.PlatformManagement.Automation;
using Xunit;

namespace torneTec.MPExperimentAdapter.Tests
{
    /// <summary>
    /// Loading an application into the system and assigning the system to registered hardware.
    /// </summary>
    public class LoadAndAssignTests
    {
        /// <summary>
        /// Reads the board a member is currently assigned to; null after the assignment is
        /// dissolved.
        /// </summary>
        private static RegisteredBoard BoardOf(MPMemberSubstitute member)
        {
            return (RegisteredBoard)((IPlatformAssignment2)member).AssignedPlatform;
        }

        [Fact]
        public void AnApplicationGivesOneMemberPerProcessor()
        {
            MPExperimentAdapter adapter = new MPExperimentAdapter();
            // Options 2 and two processors; the members come back in the order the processors were
            // added.
            adapter.VariableDescription = Samples.Application("DS1006", 2, "CPU1", "CPU2");

            MPMemberSubstitute[] members = Samples.Members(adapter);
            Assert.All(members, m => Assert.IsType<DS1006MemberSubstitute>(m));
            Assert.Equal(new[] { "CPU1", "CPU2" }, members.Select(m => m.ProcessorName));
            // The expected path joins the folder of the processor images (/build/app) and the sdf
            // file name with a backslash, not the folder the sdf file was added from.
            Assert.Equal("/build/app" + @"\" + "app.sdf", adapter.ApplicationPath);
            // With options 2 both the system and its first member report InitialValExperiment as
            // true.
            Assert.Equal(true, adapter.ExperimentFacade.GetProperty("InitialValExperiment"));
            Assert.Equal(true, members[0].GetProperty("InitialValExperiment"));

            // Loading a new description replaces the members: one processor and options 1 gives a
            // single member and a false flag.
            adapter.VariableDescription = Samples.Application("DS1006", 1, "CPU1");
            Assert.Equal(false, adapter.ExperimentFacade.GetProperty("InitialValExperiment"));
            Assert.Single(Samples.Members(adapter));

            // Clearing the description leaves no members.
            adapter.VariableDescription = null;
            Assert.Empty(Samples.Members(adapter));
        }

        [Fact]
        public void TheBoardTypeOfTheApplicationChoosesTheMembers()
        {
            MPExperimentAdapter ds1005 = new MPExperimentAdapter();
            // Lower-case "ds1005" still yields a DS1005 member, so the board type is matched
            // without regard to case.
            ds1005.VariableDescription = Samples.Application("ds1005", 0, "CPU1");
            Assert.IsType<DS1005MemberSubstitute>(Assert.Single(Samples.Members(ds1005)));

            MPExperimentAdapter other = new MPExperimentAdapter();
            other.VariableDescription = Samples.Application("DS1103", 0, "CPU1");
            // A board type that is neither DS1005 nor DS1006 yields no members at all.
            Assert.Empty(Samples.Members(other));
        }

        [Fact]
        public void EthernetMembersWithoutBoardNameOrPortGetFreePorts()
        {
            MPExperimentAdapter adapter = new MPExperimentAdapter();
            adapter.AssignmentInfo.Mode = AssignmentMode.Ethernet;
            adapter.VariableDescription = Samples.Application("DS1006", 0, "CPU1", "CPU2");
            // Members in Ethernet mode with no board name or port get 0x300 and 0x310 in processor
            // order, 16 apart.
            Assert.Equal(new[] { 0x300, 0x310 }, Samples.Members(adapter).Select(m => Samples.Info(m).PortAddress));
        }

        [Fact]
        public void MembersTakeTheirBoardsByProcessorNameThenTheFreeOnes()
        {
            // Board1 has no processor name and Board2 is named CPU1.
            RegisteredSystem system = Samples.System("", "CPU1");
            MPExperimentAdapter adapter = Samples.AssignedAdapter(system, "CPU1", "CPU2");

            MPMemberSubstitute[] members = Samples.Members(adapter);
            // CPU1 finds Board2 by name; CPU2 then takes the remaining free Board1, which is
            // renamed CPU2 and tied to that member.
            Assert.Same(system.Boards[1], BoardOf(members[0]));
            Assert.Same(system.Boards[0], BoardOf(members[1]));
            Assert.Equal("CPU2", system.Boards[0].ProcessorName);
            Assert.Same(members[1], system.Boards[0].AssociatedExtension);

            BoardDevice device = (BoardDevice)members[1].ComDevice;
            // The device is registered with the values of Board1: serial 1234, port 0x300 and its
            // board name, and is connected.
            Assert.Equal(1234, device.GetProperty("RegisterSerialNumber"));
            Assert.Equal(0x300, device.GetProperty("RegisterPortAddress"));
            Assert.Equal("Board1", device.GetProperty("RegisterBoardName"));
            Assert.True(device.Connected);

            // While assigned, a member's port address cannot be changed over automation.
            Assert.Throws<COMException>(() => members[0].Assignment.PortAddress = 0x320);
        }

        [Fact]
        public void ABoardThatClashesWithAMembersNameIsRenamed()
        {
            RegisteredSystem system = Samples.System("CPU1", "");
            // Board1 already carries the name CPU1 but belongs to another system, so it is not
            // free.
            system.Boards[0].AssociatedExtension = "another system";
            MPExperimentAdapter adapter = Samples.AssignedAdapter(system, "CPU1");

            // CPU1 takes the free Board2, which receives the name CPU1; Board1 must lose that name
            // so no two boards share it.
            Assert.Same(system.Boards[1], BoardOf(Samples.Members(adapter)[0]));
            Assert.Equal("CPU1", system.Boards[1].ProcessorName);
            Assert.NotEqual("CPU1", system.Boards[0].ProcessorName);
        }

        [Fact]
        public void MoreMembersThanBoardsDissolveTheAssignment()
        {
            RegisteredSystem system = Samples.System("CPU1");
            // Two members and one board: instead of a partial assignment, the adapter ends up
            // unassigned and the board is released.
            MPExperimentAdapter adapter = Samples.AssignedAdapter(system, "CPU1", "CPU2");

            Assert.Null(adapter.AssignedPlatform);
            Assert.All(Samples.Members(adapter), m => Assert.Null(BoardOf(m)));
            Assert.Null(system.Boards[0].AssociatedExtension);
        }

        [Fact]
        public void AssigningNullDissolvesTheAssignmentAndFreesTheBoards()
        {
            RegisteredSystem system = Samples.System("CPU1", "CPU2");
            MPExperimentAdapter adapter = Samples.AssignedAdapter(system, "CPU1", "CPU2");

            // Null unassigns the whole system: members lose their boards, their devices disconnect
            // and no board stays tied to an extension.
            adapter.SetAssignedPlatform(null);
            Assert.All(Samples.Members(adapter), m => Assert.Null(BoardOf(m)));
            Assert.All(Samples.Members(adapter), m => Assert.False(((BoardDevice)m.ComDevice).Connected));
            Assert.All(system.Boards, b => Assert.Null(b.AssociatedExtension));
        }

        [Fact]
        public void AssigningALoadedSystemMatchesMembersByRegisterInfoUnderTheirMode()
        {
            // Both boards unnamed, so only the register info can decide the match.
            RegisteredSystem system = Samples.System("", "");
            MPExperimentAdapter adapter = Samples.Adapter(system);
            adapter.VariableDescription = Samples.Application("DS1006", 0, "CPU1");
            MPMemberSubstitute member = Samples.Members(adapter)[0];
            // The application is loaded first and the member set to port address 0x310 before the
            // system is assigned.
            member.Assignment.Mode = AssignmentMode.PortAddress;
            member.Assignment.PortAddress = 0x310;

            adapter.SetAssignedPlatform(system);
            // The member lands on Board2, the board at port 0x310, not on the first free board.
            Assert.Same(system.Boards[1], BoardOf(member));
        }

        [Fact]
        public void ASettingChangedOnOneMemberReachesEveryMemberAndTheSystem()
        {
            MPExperimentAdapter adapter = new MPExperimentAdapter();
            adapter.VariableDescription = Samples.Application("DS1006", 0, "CPU1", "CPU2");
            MPMemberSubstitute[] members = Samples.Members(adapter);
            MPMemberAssignmentFacade first = (MPMemberAssignmentFacade)members[0].Assignment;

            // The three internal setters are the ones the property grid uses.
            first.ConnectionTypeInternal = InterfaceConnectionType.Net;
            first.ModeInternal = AssignmentMode.SerialNumber;
            first.IPAddressInternal = "127.0.0.2";

            // The second member receives connection type, mode and net client from the first.
            Assert.Equal(InterfaceConnectionType.Net, Samples.Info(members[1]).ConnectionType);
            Assert.Equal(AssignmentMode.SerialNumber, Samples.Info(members[1]).Mode);
            Assert.Equal("127.0.0.2", Samples.Info(members[1]).NetClient);
            // The system-wide AssignmentInfo follows as well.
            Assert.Equal(InterfaceConnectionType.Net, adapter.AssignmentInfo.ConnectionType);
            Assert.Equal("127.0.0.2", adapter.AssignmentInfo.NetClient);
        }
    }
}
