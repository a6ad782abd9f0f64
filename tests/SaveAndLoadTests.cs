/*
 * Checks that an MPExperimentAdapter's members and their per-member assignment infos survive being
 * written to a DSSerializeStore and read back. One test writes a filled adapter to a temporary
 * file and loads it into a fresh adapter through SaveAndLoad. The other two build a store by hand:
 * one uses flat Assignment-prefixed keys inside the Member section, and one has no assignment data
 * at all. Members and infos are reached through the Samples helpers, so the assertions rely on
 * members keeping the processor order of the application.
 */
using System.IO;
using System.Linq;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesEnums;
using torneTec.Common.Serialization;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.PlatformManagement.Automation;
using Xunit;

namespace torneTec.MPExperimentAdapter.Tests
{
    /// <summary>
    /// Saving the system with the experiment and loading it again.
    /// </summary>
    public class SaveAndLoadTests
    {
        /// <summary>
        /// Serializes saved into a new store, saves it to a temporary file and deserializes a new
        /// adapter from the reloaded file, asserting that Serialize and Deserialize both report
        /// success. The finally block deletes the file even when an assertion throws, so no
        /// temporary file is left behind.
        /// </summary>
        private static MPExperimentAdapter SaveAndLoad(MPExperimentAdapter saved)
        {
            string path = Path.GetTempFileName();
            try
            {
                DSSerializeStore store = new DSSerializeStore();
                Assert.True(saved.Serialize(store));
                store.Save(path);
                // A fresh adapter, so anything found in the result can only have come through the
                // file.
                MPExperimentAdapter loaded = new MPExperimentAdapter();
                Assert.True(loaded.Deserialize(DSSerializeStore.Load(path)));
                return loaded;
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void MembersAndTheirAssignmentInfosComeBackFromTheFile()
        {
            MPExperimentAdapter saved = new MPExperimentAdapter();
            // Two processors give two members: CPU1 at index 0 and CPU2 at index 1.
            saved.VariableDescription = Samples.Application("DS1006", 0, "CPU1", "CPU2");
            MPMemberSubstitute[] members = Samples.Members(saved);
            IAssignmentInfo first = Samples.Info(members[0]);
            first.Mode = AssignmentMode.PortAddress;
            first.PortAddress = 0x310;
            first.ConnectionType = InterfaceConnectionType.Net;
            first.NetClient = "127.0.0.1";
            first.BoardName = "Board2";
            // A newline inside the alias checks that line breaks within a value survive the file.
            first.AliasName = "left\nright";
            first.MACAddress = "00-11-22-33-44-55";
            first.TopologyCheck = true;
            IAssignmentInfo second = Samples.Info(members[1]);
            second.Mode = AssignmentMode.SerialNumber;
            second.SerialNumber = "1234";
            // A null net client is expected to come back as an empty string, as asserted further
            // down.
            second.NetClient = null;

            MPExperimentAdapter loaded = SaveAndLoad(saved);

            MPMemberSubstitute[] back = Samples.Members(loaded);
            // Each member is rebuilt as the substitute type of the application's platform.
            Assert.All(back, m => Assert.IsType<DS1006MemberSubstitute>(m));
            Assert.Equal(new[] { "CPU1", "CPU2" }, back.Select(m => m.Name));
            IAssignmentInfo firstBack = Samples.Info(back[0]);
            Assert.Equal(AssignmentMode.PortAddress, firstBack.Mode);
            Assert.Equal(0x310, firstBack.PortAddress);
            Assert.Equal(InterfaceConnectionType.Net, firstBack.ConnectionType);
            Assert.Equal("127.0.0.1", firstBack.NetClient);
            Assert.Equal("Board2", firstBack.BoardName);
            Assert.Equal("left\nright", firstBack.AliasName);
            Assert.Equal("00-11-22-33-44-55", firstBack.MACAddress);
            Assert.Equal(PlatformType.DS1006, firstBack.PlatformType);
            Assert.Equal("CPU1", firstBack.ProcessorName);
            Assert.True(firstBack.TopologyCheck);
            IAssignmentInfo secondBack = Samples.Info(back[1]);
            Assert.Equal(AssignmentMode.SerialNumber, secondBack.Mode);
            Assert.Equal("1234", secondBack.SerialNumber);
            Assert.Equal("", secondBack.NetClient);
            Assert.False(secondBack.TopologyCheck);
            // The system-level info keeps its own mode and holds one child per loaded member.
            Assert.Equal(AssignmentMode.PortAddress, loaded.AssignmentInfo.Mode);
            Assert.Equal(2, loaded.AssignmentInfo.Children.Count());

            // A setting changed on one loaded member reaches the other and the system.
            ((MPMemberAssignmentFacade)back[1].Assignment).ConnectionTypeInternal = InterfaceConnectionType.Serial;
            // The change is set on the second member's facade but read from the first member's
            // info and from the system info. This shows that after loading, the members still
            // share one connection setting.
            Assert.Equal(InterfaceConnectionType.Serial, firstBack.ConnectionType);
            Assert.Equal(InterfaceConnectionType.Serial, loaded.AssignmentInfo.ConnectionType);
        }

        [Fact]
        public void AnOlderExperimentWithFlatKeysLoadsIntoTheMembersInfo()
        {
            // Builds a Member section whose assignment values are flat keys with an Assignment
            // prefix, not a nested assignment info section.
            DSSerializeStore store = new DSSerializeStore();
            store.NewSection("Member");
            store.WriteData("DeviceType", (int)DeviceTypes.DS1005);
            store.WriteData("Name", "CPU1");
            store.WriteData("AssignmentNetClient", "localhost");
            store.WriteData("AssignmentMode", (int)AssignmentMode.SerialNumber);
            // The port is written as a string here, and the assertions below expect 0x300 from it.
            store.WriteData("AssignmentPortAddress", "0x3x0");
            store.WriteData("AssignmentSerialNumber", "4711");
            store.WriteData("AssignmentBoardName", "Board1");
            store.CloseSection();

            MPExperimentAdapter loaded = new MPExperimentAdapter();
            // The return value is not checked here; only the values read into the member matter.
            loaded.Deserialize(store);

            // Exactly one member, of the type matching the written device type.
            MPMemberSubstitute member = Assert.IsType<DS1005MemberSubstitute>(Assert.Single(Samples.Members(loaded)));
            IAssignmentInfo info = Samples.Info(member);
            Assert.Equal("localhost", info.NetClient);
            Assert.Equal(AssignmentMode.SerialNumber, info.Mode);
            Assert.Equal(0x300, info.PortAddress);
            Assert.Equal("4711", info.SerialNumber);
            Assert.Equal("Board1", info.BoardName);
        }

        [Fact]
        public void AMissingAssignmentInfoSectionFailsTheMembersLoad()
        {
            // A Member section with only a device type and a name, and no assignment data in
            // either form.
            DSSerializeStore store = new DSSerializeStore();
            store.NewSection("Member");
            store.WriteData("DeviceType", (int)DeviceTypes.DS1006);
            store.WriteData("Name", "CPU1");
            store.CloseSection();

            MPExperimentAdapter loaded = new MPExperimentAdapter();
            // Deserialize reports failure, yet the member is still created and its info keeps
            // default values: port 0 and no board name.
            Assert.False(loaded.Deserialize(store));
            IAssignmentInfo info = Samples.Info(Assert.Single(Samples.Members(loaded)));
            Assert.Equal(0, info.PortAddress);
            Assert.Null(info.BoardName);
        }
    }
}
