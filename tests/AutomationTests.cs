/*
 * Tests drive an MPExperimentAdapter through its IPmMultiProcessorPlatform automation interface
 * and its members' IPmMPMemberSubstitute facades. They check that many calls throw COMException
 * until SetAssignedPlatform is given a system, and that after assignment the calls reach that
 * system's automation facade, the connection, measurement and calibration states and the DAQ
 * measurement system. Most tests build a RegisteredSystem and adapter through the Samples helpers,
 * then assert after each call, so the order of Connect, StartMeasurement, StopMeasurement and
 * calibration calls is part of what is tested. One test runs the adapter on its own STA thread
 * with a message loop and a counting SynchronizationContext, so calls from the test thread can be
 * counted as they are sent to that thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesEnums;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.Common.Serialization;
using torneTec.DAQServices;
using torneTec.Host;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.PlatformManagement.Automation;
using Xunit;

namespace torneTec.MPExperimentAdapter.Tests
{
    /// <summary>
    /// Scripts driving the system and its members, connection and measurement.
    /// </summary>
    public class AutomationTests
    {
        private static MPExperimentAdapter AssignedAdapter(RegisteredSystem system)
        {
            MPExperimentAdapter adapter = Samples.AssignedAdapter(system, "CPU1", "CPU2");
            return adapter;
        }

        [Fact]
        public void ProcessorNamesAreReadAndWrittenByIndex()
        {
            // A fresh adapter has no variable description, so reading processor 0 throws
            // COMException while MultiprocessorType already reports DS1006.
            IPmMultiProcessorPlatform automation = new MPExperimentAdapter();
            Assert.Equal((int)PlatformType.DS1006, automation.MultiprocessorType);
            Assert.Throws<COMException>(() => automation.GetProcessorName(0));

            MPExperimentAdapter adapter = (MPExperimentAdapter)automation;
            // With a DS1005 description of two processors, names are read and written by zero
            // based index: index 1 gives CPU2 and can be renamed, index 2 is past the end and
            // throws, and the reported type and platform count follow the description.
            adapter.VariableDescription = Samples.Application("DS1005", 0, "CPU1", "CPU2");
            Assert.Equal("CPU2", automation.GetProcessorName(1));
            automation.SetProcessorName(1, "Slave");
            Assert.Equal("Slave", automation.GetProcessorName(1));
            Assert.Throws<COMException>(() => automation.SetProcessorName(2, "Other"));
            Assert.Equal((int)PlatformType.DS1005, automation.MultiprocessorType);
            Assert.Equal(2, automation.Platforms.Count);
            // Assert.Same shows the interface hands out the adapter's own GeneralSettings object,
            // not a copy.
            Assert.Same(adapter.GeneralSettings, automation.GeneralSettings);
        }

        [Fact]
        public void ApplicationAndFlashCallsReachTheAssignedSystemOnly()
        {
            RegisteredSystem system = Samples.System("CPU1", "CPU2");
            IPmMultiProcessorPlatform automation = Samples.Adapter(system);
            // Before assignment every application and flash call here throws, even though the
            // adapter was made for this system.
            Assert.Throws<COMException>(() => automation.RealTimeApplication);
            Assert.Throws<COMException>(() => automation.StopRTP());
            Assert.Throws<COMException>(() => automation.ClearCompleteFlash());
            Assert.Throws<COMException>(() => automation.LoadRealTimeApplicationToFlash("/apps/app.sdf"));
            Assert.Throws<COMException>(() => automation.LoadRealtimeApplication("/apps/app.sdf"));

            ((MPExperimentAdapter)automation).SetAssignedPlatform(system);
            // After assignment each call is checked on system.AutomationFacade: loading sets
            // ApplicationPath, StopRTP clears IsRunning, flashing sets FlashApplicationPath and
            // ClearCompleteFlash sets it back to null.
            automation.LoadRealtimeApplication("/apps/app.sdf");
            Assert.NotNull(automation.RealTimeApplication);
            Assert.Equal("/apps/app.sdf", system.AutomationFacade.ApplicationPath);
            automation.StopRTP();
            Assert.False(system.AutomationFacade.IsRunning);
            automation.LoadRealTimeApplicationToFlash("/apps/flash.sdf");
            Assert.Equal("/apps/flash.sdf", system.AutomationFacade.FlashApplicationPath);
            automation.ClearCompleteFlash();
            Assert.Null(system.AutomationFacade.FlashApplicationPath);
        }

        [Fact]
        public void ConnectionMeasurementAndCalibrationFollowTheirStates()
        {
            RegisteredSystem system = Samples.System("CPU1", "CPU2");
            IPmMultiProcessorPlatform automation = Samples.Adapter(system);
            // Unassigned, Connect throws and CanStartMeasurement is false.
            Assert.Throws<COMException>(() => automation.Connect());
            Assert.False(automation.CanStartMeasurement());

            ((MPExperimentAdapter)automation).SetAssignedPlatform(system);
            Assert.True(automation.IsAssignable);
            // Once connected the only capability offered is Disconnect; a measurement can be
            // started, after which only stopping is allowed, and after stopping it cannot be
            // stopped again.
            automation.Connect();
            Assert.Equal(ConnectionState.Connected, automation.ConnectionState);
            Assert.Equal(Capabilities.Disconnect, automation.Capabilities);
            Assert.True(automation.CanStartMeasurement());
            automation.StartMeasurement();
            Assert.Equal(MeasurementState.Running, automation.MeasurementState);
            Assert.False(automation.CanStartMeasurement());
            Assert.True(automation.CanStopMeasurement());
            automation.StopMeasurement();
            Assert.False(automation.CanStopMeasurement());

            // Calibration is checked after the measurement has stopped: the state goes Online on
            // start and back to Offline on stop, and after Disconnect it can no longer be started.
            Assert.True(automation.CanStartOnlineCalibration());
            automation.StartOnlineCalibration();
            Assert.Equal(PlatformCalibrationState.Online, automation.CalibrationState);
            Assert.True(automation.CanStopOnlineCalibration());
            automation.StopOnlineCalibration();
            Assert.Equal(PlatformCalibrationState.Offline, automation.CalibrationState);

            automation.Disconnect();
            Assert.Equal(ConnectionState.Disconnected, automation.ConnectionState);
            Assert.False(automation.CanStartOnlineCalibration());
        }

        /// <summary>
        /// A WinForms UI thread's context that counts the calls sent to it. It marshals through a
        /// control of its own thread: under Mono, WindowsFormsSynchronizationContext goes to the
        /// thread that made the process's first control, which may be another test's.
        /// </summary>
        private class CountingContext : SynchronizationContext
        {
            /// <summary>
            /// The control is created on the thread that builds the context, so Invoke and
            /// BeginInvoke run callbacks on that thread's message loop.
            /// </summary>
            private readonly Control ui = new Control();
            /// <summary>
            /// Counts Send calls only; Post calls are not counted, and Interlocked is used because
            /// Send is called from other threads.
            /// </summary>
            public int Sent;

            public CountingContext()
            {
                ui.CreateControl();
            }

            /// <summary>
            /// Blocks the calling thread until the callback has run on the control's thread.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state)
            {
                Interlocked.Increment(ref Sent);
                ui.Invoke(d, state);
            }

            /// <summary>
            /// Queues the callback on the control's thread without waiting and without counting it.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                ui.BeginInvoke(d, state);
            }
        }

        [Fact]
        public void CallsFromAnotherThreadAreMarshalledToTheUiThread()
        {
            RegisteredSystem system = Samples.System("CPU1", "CPU2");
            MPExperimentAdapter adapter = null;
            CountingContext context = null;
            // The test thread waits on this until the UI thread has set context and adapter, so
            // neither is read while still null.
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                context = new CountingContext();
                SynchronizationContext.SetSynchronizationContext(context);
                // The adapter is created on the UI thread with the counting context already
                // current; the Sent totals below are what show calls from the test thread passing
                // through it.
                adapter = Samples.AssignedAdapter(system, "CPU1", "CPU2");
                ready.Set();
                // Mono ends the loop on ExitThread through the main form, when another thread
                // made the process's first control.
                Application.Run(new ApplicationContext(new Form()));
            });
            // WinForms controls and the message loop need a single-threaded apartment.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ready.WaitOne();
            try
            {
                IPmMultiProcessorPlatform automation = adapter;
                Assert.Equal("CPU1", automation.GetProcessorName(0));
                automation.SetProcessorName(0, "Master");
                Assert.Equal("Master", automation.GetProcessorName(0));
                Assert.Equal(2, automation.Platforms.Count);
                Assert.Equal((int)PlatformType.DS1006, automation.MultiprocessorType);
                Assert.Same(adapter.GeneralSettings, automation.GeneralSettings);
                Assert.Equal("MPSystem", automation.Name);
                Assert.Equal("MPSystem", automation.DisplayName);
                Assert.Equal("MPSystem", automation.UniqueName);
                Assert.NotNull(automation.ActiveVariableDescription);
                Assert.NotNull(automation.VariableDescriptions);
                Assert.Equal(PlatformType.MultiprocessorPlatform, automation.Type);
                Assert.True(automation.IsAssignable);
                Assert.Equal(Capabilities.Connect, automation.Capabilities);
                automation.Connect();
                Assert.Equal(ConnectionState.Connected, automation.ConnectionState);
                Assert.True(automation.CanStartMeasurement());
                automation.StartMeasurement();
                Assert.Equal(MeasurementState.Running, automation.MeasurementState);
                Assert.True(automation.CanStopMeasurement());
                automation.StopMeasurement();
                Assert.True(automation.CanStartOnlineCalibration());
                automation.StartOnlineCalibration();
                Assert.Equal(PlatformCalibrationState.Online, automation.CalibrationState);
                Assert.Equal(PlatformProposedCalibrationState.Offline, automation.ProposedCalibrationState);
                Assert.True(automation.CanStopOnlineCalibration());
                automation.StopOnlineCalibration();
                automation.LoadRealtimeApplication("/apps/app.sdf");
                Assert.NotNull(automation.RealTimeApplication);
                automation.StopRTP();
                automation.LoadRealTimeApplicationToFlash("/apps/app.sdf");
                automation.ClearCompleteFlash();
                automation.Disconnect();
                // The total rises with each automation call made above from the test thread; the
                // three member reads below (Assignment, Capabilities, IOPlatforms) take it from 33
                // to exactly 36.
                Assert.Equal(33, context.Sent);

                IPmMPMemberSubstitute member = (IPmMPMemberSubstitute)Samples.Members(adapter)[0].AutomationFacade;
                Assert.NotNull(member.Assignment);
                Assert.Equal(Capabilities.Connect | Capabilities.Disconnect, member.Capabilities);
                Assert.Equal(2, member.IOPlatforms.Count);
                Assert.Equal(36, context.Sent);
            }
            finally
            {
                // ExitThread is sent to the UI thread so its message loop ends and Join can
                // return; without it the test would hang on Join.
                context.Send(_ => Application.ExitThread(), null);
                ui.Join();
            }
        }

        [Fact]
        public void MemberAutomationAnswersFromTheMembersBoard()
        {
            // Member 1 is CPU2; its facade answers with that member's assignment, board details,
            // type and name.
            RegisteredSystem system = Samples.System("CPU1", "CPU2");
            MPExperimentAdapter adapter = Samples.AssignedAdapter(system, "CPU1", "CPU2");
            MPMemberSubstitute member = Samples.Members(adapter)[1];
            IPmMPMemberSubstitute automation = (IPmMPMemberSubstitute)member.AutomationFacade;

            Assert.Same(member.Assignment, automation.Assignment);
            Assert.Equal("DS1006 serial 1235 at 0x310 via 127.0.0.1", automation.BoardDetails);
            Assert.Equal(2, automation.IOPlatforms.Count);
            Assert.Equal(Capabilities.Connect | Capabilities.Disconnect, automation.Capabilities);
            Assert.Equal(PlatformType.DS1006, automation.Type);
            Assert.Equal("CPU2", automation.Name);

            // After unassignment the member has no board, so BoardDetails is null and IOPlatforms
            // throws.
            adapter.SetAssignedPlatform(null);
            Assert.Null(automation.BoardDetails);
            Assert.Throws<COMException>(() => automation.IOPlatforms);
        }

        [Fact]
        public void StartingAMeasurementInitialisesTheActiveMembersInTheDaqSystem()
        {
            // Starting a measurement adds one DAQMember per member to the adapter's
            // MeasurementSystem; the second one is named system name, a dot, then member name, and
            // carries its board's Ethernet address, platform, port, serial number and service id.
            RegisteredSystem system = Samples.System("CPU1", "CPU2");
            MPExperimentAdapter adapter = Samples.AssignedAdapter(system, "CPU1", "CPU2");
            adapter.Connect();
            adapter.StartMeasurement();

            DAQMember[] initialised = adapter.MeasurementSystem.Members.ToArray();
            Assert.Equal(2, initialised.Length);
            DAQMember second = initialised[1];
            Assert.Equal("MPSystem.CPU2", second.Identifier);
            Assert.Equal(ConnectionType.Ethernet, second.Connection);
            Assert.Equal("127.0.0.1", second.IPAddress);
            Assert.Equal(ClibPlatformType.DS1006, second.Platform);
            Assert.Equal(0x310, second.PortAddress);
            Assert.Equal(1235, second.SerialNumber);
            Assert.Equal(3, second.ServiceId);
        }

        [Fact]
        public void ADriverFailureFailsAnAutomationCallAndIsReportedOtherwise()
        {
            // The experiment holds a single DS1006 member named CPU9 while the system only has
            // CPU1, so starting a measurement fails in the driver after a normal connect.
            DSSerializeStore experiment = new DSSerializeStore();
            experiment.NewSection("Member");
            experiment.WriteData("DeviceType", (int)DeviceTypes.DS1006);
            experiment.WriteData("Name", "CPU9");
            experiment.CloseSection();
            RegisteredSystem system = Samples.System("CPU1");
            MPExperimentAdapter adapter = Samples.Adapter(system);
            adapter.Deserialize(experiment);
            adapter.SetAssignedPlatform(system);
            adapter.Connect();

            // Through the automation interface the failure surfaces as COMException; the adapter's
            // own StartMeasurement must not throw and instead writes a message containing code 1
            // to standard error.
            Assert.Throws<COMException>(() => ((IPmMultiProcessorPlatform)adapter).StartMeasurement());
            // Standard error is captured in a StringWriter and restored in finally, so later tests
            // write to the real stream even if the call throws.
            TextWriter output = Console.Error;
            StringWriter messages = new StringWriter();
            Console.SetError(messages);
            try
            {
                adapter.StartMeasurement();
            }
            finally
            {
                Console.SetError(output);
            }
            Assert.Contains("code 1", messages.ToString());
        }

        [Fact]
        public void WhileUnassignedConnectionManagementDisconnectsTheMembersDevices()
        {
            // While assigned every member's BoardDevice is connected; assigning null disconnects
            // all of them.
            RegisteredSystem system = Samples.System("CPU1", "CPU2");
            MPExperimentAdapter adapter = Samples.AssignedAdapter(system, "CPU1", "CPU2");
            Assert.All(Samples.Members(adapter), m => Assert.True(((BoardDevice)m.ComDevice).Connected));
            adapter.SetAssignedPlatform(null);
            Assert.All(Samples.Members(adapter), m => Assert.False(((BoardDevice)m.ComDevice).Connected));
        }
    }
}
