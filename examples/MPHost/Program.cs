/*
 * Walks one multiprocessor system through a full console session. It loads the registered
 * hardware, picks a system and assigns it with an application description, and prints the members,
 * the member overview and the automation view. It can also run the configuration wizard. It then
 * connects, starts and stops a measurement, saves the experiment and loads it into a second
 * adapter. Both adapters are given the same feature manager before anything else is set on them.
 * The adapter is used directly, through its automation interface, and through each member's
 * assignment interface.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using torneTec.Common.Serialization;
using torneTec.DAQServices;
using torneTec.Host;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.MPExperimentAdapter;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;

namespace MPHost
{
    /// <summary>
    /// Does the host's part: registers the hardware, creates the system, loads the application,
    /// assigns the system, optionally configures it in the wizard, scripts it, measures, and saves
    /// and reloads the experiment.
    /// Usage, from the project's root:
    /// MPHost [--wizard] [application file] [hardware file] [experiment file] [system name]
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] arguments)
        {
            // "--wizard" is stripped before the positional arguments are read, so it may appear
            // anywhere. For example, "MPHost a.txt --wizard" leaves args as ["a.txt"], so the
            // application is a.txt and every other setting uses its default.
            bool wizard = arguments.Contains("--wizard");
            string[] args = arguments.Where(a => a != "--wizard").ToArray();
            // Each missing positional argument falls back to a default. The application and
            // hardware defaults are relative paths, so they resolve against the current directory.
            string application = args.Length > 0 ? args[0] : Path.Combine("examples", "twoproc.app.txt");
            string hardware = args.Length > 1 ? args[1] : Path.Combine("examples", "hardware.txt");
            // The default experiment file sits in the temp directory, and DSSerializeStore.Save
            // overwrites it on every run.
            string experiment = args.Length > 2 ? args[2] : Path.Combine(Path.GetTempPath(), "mpsystem.experiment.txt");

            FeatureManager featureManager = FeatureManager.Load(hardware);
            // A fourth argument picks the platform object by name from the feature manager.
            // Without it, the first registered system is used.
            IPlatformObject system = args.Length > 3 ? featureManager.GetPlatformObjects()[args[3]] : featureManager.Systems[0];
            MPExperimentAdapter adapter = new MPExperimentAdapter { FeatureManager = featureManager };
            adapter.SetAssignedPlatform(system);
            adapter.VariableDescription = ApplicationDescription.Load(application);
            // The assigned platform is checked for null here, because the code allows a system
            // with no assignment.
            Console.WriteLine("System {0} assigned to {1}, application file {2}", adapter.Name,
                adapter.AssignedPlatform == null ? "nothing" : adapter.AssignedPlatform.PoName, adapter.ApplicationPath);
            Show(adapter);

            MPMemberOverview overview = adapter.MemberOverview;
            Console.WriteLine("Member overview ({0}):", overview.ListItemType.Name);
            for (int i = 0; i < overview.Count; i++)
            {
                // Each row is built by reflecting over the property descriptors of ListItemType.
                // The printed columns therefore follow whatever properties the item type exposes.
                Console.WriteLine("  " + string.Join(", ", TypeDescriptor.GetProperties(overview.ListItemType).Cast<PropertyDescriptor>()
                    .Select(p => p.DisplayName + " " + p.GetValue(overview.Item(i)))));
            }

            IPmMultiProcessorPlatform automation = adapter;
            // The numeric MultiprocessorType is cast to PlatformType so the enum name is printed
            // instead of the number.
            Console.WriteLine("Automation: MultiprocessorType {0}, processor names {1}", (PlatformType)automation.MultiprocessorType,
                string.Join(", ", Enumerable.Range(0, automation.Platforms.Count).Select(i => automation.GetProcessorName(i))));

            if (wizard)
            {
                // The wizard's pages are requested for the Configure purpose. The using block
                // disposes the window after the dialog closes.
                using (WizardWindow window = new WizardWindow(adapter.ProvideWizardPages(WizardPurpose.Configure, 0)))
                {
                    if (window.ShowDialog() == DialogResult.OK)
                    {
                        // Assignment info is read only after Finish, when the pages have been told
                        // that the wizard finished.
                        IAssignmentInfo info = adapter.AssignmentInfo;
                        Console.WriteLine("Wizard finished, assignment info: mode {0}, connection {1}, net client {2}, topology check {3}",
                            info.Mode, info.ConnectionType, info.NetClient, info.TopologyCheck);
                        foreach (IAssignmentInfo child in info.Children)
                        {
                            Console.WriteLine("  {0}: {1}, port 0x{2:X}, serial {3}", child.ProcessorName, child.PlatformType,
                                child.PortAddress, child.SerialNumber);
                        }
                        // The search only runs when the wizard left the system unassigned; an
                        // existing assignment is kept.
                        if (adapter.AssignedPlatform == null)
                        {
                            // The host assigns the system to the registered system whose boards
                            // match every member's new assignment info.
                            RegisteredSystem configured = featureManager.Systems.FirstOrDefault(registered => adapter.GetChildren(ChildrenSelection.All)
                                .Select(member => ((IPlatformAssignment2)member).AssignmentInfo)
                                .All(memberInfo => registered.Boards.Any(board => new PlatformRegisterInfoComparer(memberInfo.Mode)
                                    .Equals(PlatformRegisterInfo.Create(memberInfo), board.RegisterInfo))));
                            // The comparer is built from each member's own Mode, so matching
                            // depends on that member's assignment mode. The first system that
                            // matches every member wins; if none matches, the system stays
                            // unassigned.
                            if (configured != null)
                            {
                                adapter.SetAssignedPlatform(configured);
                                Console.WriteLine("System {0} assigned to {1}", adapter.Name, configured.PoName);
                                Show(adapter);
                            }
                        }
                    }
                    else
                    {
                        Console.WriteLine("Wizard canceled");
                    }
                }
            }

            // A COMException from Connect ends the process with exit code 1, before any
            // measurement or saving. Any other exception propagates.
            try
            {
                automation.Connect();
            }
            catch (COMException e)
            {
                Console.Error.WriteLine("Cannot connect system {0}: {1}", adapter.Name, e.Message);
                Environment.Exit(1);
            }
            Console.WriteLine("Connected: {0}", automation.ConnectionState);
            automation.StartMeasurement();
            // The measurement members are listed while the measurement runs, between
            // StartMeasurement and StopMeasurement.
            foreach (DAQMember member in adapter.MeasurementSystem.Members)
            {
                Console.WriteLine("DAQ member {0}: {1} {2} {3} port 0x{4:X} serial {5} service {6}", member.Identifier,
                    member.Platform, member.Connection, member.IPAddress, member.PortAddress, member.SerialNumber, member.ServiceId);
            }
            automation.StopMeasurement();
            automation.Disconnect();

            // The store starts at its root section. Serialize writes the adapter's sections into
            // it, and Save writes them as tab-indented text.
            DSSerializeStore store = new DSSerializeStore();
            adapter.Serialize(store);
            store.Save(experiment);
            MPExperimentAdapter reloaded = new MPExperimentAdapter { FeatureManager = featureManager };
            // The store is read back from disk, so the reload goes through the text format rather
            // than reusing the in-memory store.
            reloaded.Deserialize(DSSerializeStore.Load(experiment));
            Console.WriteLine("Saved to {0} and loaded into a new system:", experiment);
            Show(reloaded);
        }

        /// <summary>
        /// For each member, prints its board or "no board". When the mode is PortAddress it prints
        /// the port in hex, otherwise the serial number, followed by the connection state. The
        /// foreach casts every child to MPMemberSubstitute, so a child of any other type throws
        /// InvalidCastException.
        /// </summary>
        private static void Show(MPExperimentAdapter adapter)
        {
            foreach (MPMemberSubstitute member in adapter.GetChildren(ChildrenSelection.All))
            {
                IPlatformAssignment2 assignment = member;
                IAssignmentInfo info = assignment.AssignmentInfo;
                Console.WriteLine("  member {0} ({1}) on {2}: {3}, {4}", member.ProcessorName, member.GetType().Name,
                    assignment.AssignedPlatform == null ? "no board" : assignment.AssignedPlatform.PoName,
                    info.Mode == AssignmentMode.PortAddress ? string.Format("port 0x{0:X}", info.PortAddress) : "serial " + info.SerialNumber,
                    member.ConnectionState);
            }
        }
    }
}
