/*
 * Exercises a member's assignment facade through its two surfaces: the IPmMPMemberAssignment
 * automation setters and the string-valued Internal properties the property grid edits. Automation
 * setters check an AppDomain flag first and then validate ranges, modes and host names, throwing
 * InvalidOperationException or COMException. The grid surface shows "---" for unset values, parses
 * and prints ports in hexadecimal, and flips the editable flags when the mode or connection type
 * changes.
 */
using System;
using System.Runtime.InteropServices;
using torneTec.MPExperimentAdapter;
using torneTec.PlatformManagement.Automation;
using Xunit;

namespace torneTec.MPExperimentAdapter.Tests
{
    /// <summary>
    /// A member's assignment settings, as automation and the property grid reach them.
    /// </summary>
    public class MemberAssignmentFacadeTests
    {
        /// <summary>
        /// AppDomain data key read by the setters; its value is an object array of an allowed flag
        /// and a message.
        /// </summary>
        private const string ConfigurationAllowed = "torneTec.PlatformManagement.Automation.ConfigurationAllowed";

        private static MPMemberAssignmentFacade NewFacade()
        {
            // A member created on its own, without an adapter or application.
            return (MPMemberAssignmentFacade)new DS1006MemberSubstitute().Assignment;
        }

        [Fact]
        public void AutomationSettersAreRefusedWhileConfigurationIsNotAllowed()
        {
            IPmMPMemberAssignment assignment = NewFacade();
            // Refuses configuration; the second element becomes the exception message.
            AppDomain.CurrentDomain.SetData(ConfigurationAllowed, new object[] { false, "locked by the host" });
            try
            {
                Assert.Equal("locked by the host", Assert.Throws<InvalidOperationException>(() => assignment.PortAddress = 0x300).Message);
                Assert.Throws<InvalidOperationException>(() => assignment.SerialNumber = 12);
                Assert.Throws<InvalidOperationException>(() => assignment.ConnectionType = InterfaceConnectionType.Net);
                Assert.Throws<InvalidOperationException>(() => assignment.NetClient = "localhost");
                Assert.Throws<InvalidOperationException>(() => assignment.Mode = AssignmentMode.SerialNumber);
            }
            finally
            {
                // Reset in finally so a failed assertion cannot leave configuration locked for
                // later tests.
                AppDomain.CurrentDomain.SetData(ConfigurationAllowed, null);
            }
            assignment.PortAddress = 0x300;
            // Surrounding blanks are trimmed from the net client.
            assignment.NetClient = " 127.0.0.1 ";
            Assert.Equal(0x300, assignment.PortAddress);
            Assert.Equal("127.0.0.1", assignment.NetClient);
        }

        [Fact]
        public void AutomationKeepsPortsInRangeAndRefusesModeNone()
        {
            IPmMPMemberAssignment assignment = NewFacade();
            // 65520 is accepted; 65521 and -1 are refused with COMException and the stored value
            // stays 65520.
            assignment.PortAddress = 65520;
            Assert.Throws<COMException>(() => assignment.PortAddress = 65521);
            Assert.Throws<COMException>(() => assignment.PortAddress = -1);
            Assert.Equal(65520, assignment.PortAddress);
            // Mode None is refused, and SupportsAssignmentMode reports it as unsupported as well.
            Assert.Throws<COMException>(() => assignment.Mode = AssignmentMode.None);
            // Text that is not a valid host name is refused.
            Assert.Throws<COMException>(() => assignment.NetClient = "not a host!");
            Assert.False(assignment.SupportsAssignmentMode(AssignmentMode.None));
            assignment.Mode = AssignmentMode.SerialNumber;
            assignment.SerialNumber = 4711;
            Assert.Equal(4711, assignment.SerialNumber);
        }

        [Fact]
        public void GridSurfaceShowsHexPortsAndPlaceholders()
        {
            MPMemberAssignmentFacade facade = NewFacade();
            // An unset port, IP address or serial number shows as the placeholder "---".
            Assert.Equal("---", facade.PortAddressInternal);
            Assert.Equal("---", facade.IPAddressInternal);
            Assert.Equal("---", facade.SerialNumberInternal);

            // Hex text "0x310" is parsed to 784 and printed back in the same form.
            facade.PortAddressInternal = "0x310";
            Assert.Equal(0x310, facade.PortAddress);
            Assert.Equal("0x310", facade.PortAddressInternal);
            // Text that cannot be parsed is ignored and the previous port stays.
            facade.PortAddressInternal = "no port";
            Assert.Equal(0x310, facade.PortAddress);
            // Typing the placeholder resets the port to 0.
            facade.PortAddressInternal = "---";
            Assert.Equal(0, facade.PortAddress);

            facade.IPAddressInternal = "localhost";
            Assert.Equal("localhost", facade.NetClient);
            // For the net client the placeholder means an empty string.
            facade.IPAddressInternal = "---";
            Assert.Equal(string.Empty, facade.NetClient);

            // Text that is no number, typed in the grid, reads as 0 over automation.
            facade.SerialNumberInternal = "12a";
            Assert.Equal(0, ((IPmMPMemberAssignment)facade).SerialNumber);
        }

        [Fact]
        public void SwitchingModeClearsTheOtherKeyAndMovesTheEditableFlags()
        {
            MPMemberAssignmentFacade facade = NewFacade();
            facade.ModeInternal = AssignmentMode.PortAddress;
            facade.PortAddressInternal = "0x300";
            Assert.True(facade.PortAddressEditable);
            Assert.False(facade.SerialNumberEditable);

            facade.ModeInternal = AssignmentMode.SerialNumber;
            // Switching to serial number mode clears the port address set before.
            Assert.Equal(0, facade.PortAddress);
            facade.SerialNumberInternal = "1234";
            Assert.True(facade.SerialNumberEditable);
            Assert.False(facade.PortAddressEditable);

            facade.ModeInternal = AssignmentMode.PortAddress;
            // Switching back clears the serial number, which then shows as "---".
            Assert.Equal("---", facade.SerialNumberInternal);

            // The net client is only editable when the connection type is Net.
            Assert.False(facade.NetClientEditable);
            facade.ConnectionTypeInternal = InterfaceConnectionType.Net;
            Assert.True(facade.NetClientEditable);
        }

        [Fact]
        public void OnlyPortAddressAndSerialNumberAreOfferedAsModes()
        {
            MPMemberAssignmentFacade facade = NewFacade();
            // For ModeInternal the grid offers only PortAddress and SerialNumber; Explicit is
            // filtered out.
            Assert.True(facade.IsValidEnumValue("ModeInternal", typeof(AssignmentMode), AssignmentMode.PortAddress));
            Assert.True(facade.IsValidEnumValue("ModeInternal", typeof(AssignmentMode), AssignmentMode.SerialNumber));
            Assert.False(facade.IsValidEnumValue("ModeInternal", typeof(AssignmentMode), AssignmentMode.Explicit));
            // Other enum properties are not narrowed: any connection type value, here XIL, is
            // accepted.
            Assert.True(facade.IsValidEnumValue("ConnectionTypeInternal", typeof(InterfaceConnectionType), InterfaceConnectionType.XIL));
        }
    }
}
