using System;
using System.IO;
using torneTec.Common.Serialization;
using torneTec.DAQServices;
using torneTec.Host;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.MPExperimentAdapter;
using torneTec.PlatformManagement.Automation;

namespace HostExample
{
    /// <summary>
    /// Does the host's part: registers the hardware, creates the system, assigns it, loads the
    /// application, scripts it, measures, and saves and reloads the experiment.
    /// Usage, from the project's root: HostExample [application file] [hardware file] [system name]
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string application = args.Length > 0 ? args[0] : Path.Combine("examples", "twoproc.app.txt");
            string hardware = args.Length > 1 ? args[1] : Path.Combine("examples", "hardware.txt");
            string systemName = args.Length > 2 ? args[2] : "MP1";

            FeatureManager featureManager = FeatureManager.Load(hardware);
            IPlatformObject system = featureManager.GetPlatformObjects()[systemName];
            MPExperimentAdapter adapter = new MPExperimentAdapter { FeatureManager = featureManager };
            adapter.SetAssignedPlatform(system);
            adapter.VariableDescription = ApplicationDescription.Load(application);
            Console.WriteLine("System {0} assigned to {1}, application file {2}", adapter.Name,
                adapter.AssignedPlatform == null ? "nothing" : adapter.AssignedPlatform.PoName, adapter.ApplicationPath);
            Show(adapter);

            IPmMultiProcessorPlatform automation = adapter;
            Console.WriteLine("Automation: type {0}, {1} platforms, processor 0 is {2}",
                (PlatformType)automation.MultiprocessorType, automation.Platforms.Count, automation.GetProcessorName(0));
            foreach (IPlatformObject child in adapter.GetChildren(ChildrenSelection.All))
            {
                IPmMPMemberSubstitute member = (IPmMPMemberSubstitute)((MPMemberSubstitute)child).AutomationFacade;
                Console.WriteLine("  {0}: {1}", member.Name, member.BoardDetails ?? "no board");
            }

            automation.Connect();
            automation.StartMeasurement();
            foreach (DAQMember member in adapter.MeasurementSystem.Members)
            {
                Console.WriteLine("DAQ member {0}: {1} {2} port 0x{3:X} serial {4} service {5}", member.Identifier,
                    member.Platform, member.IPAddress, member.PortAddress, member.SerialNumber, member.ServiceId);
            }
            automation.StopMeasurement();
            automation.Disconnect();

            string experiment = Path.Combine(Path.GetTempPath(), "mpsystem.experiment.txt");
            DSSerializeStore store = new DSSerializeStore();
            adapter.Serialize(store);
            store.Save(experiment);
            MPExperimentAdapter reloaded = new MPExperimentAdapter { FeatureManager = featureManager };
            reloaded.Deserialize(DSSerializeStore.Load(experiment));
            Console.WriteLine("Saved to {0} and loaded again:", experiment);
            Show(reloaded);
        }

        private static void Show(MPExperimentAdapter adapter)
        {
            foreach (IPlatformObject child in adapter.GetChildren(ChildrenSelection.All))
            {
                MPMemberSubstitute member = (MPMemberSubstitute)child;
                IPlatformAssignment2 assignment = member;
                IAssignmentInfo info = assignment.AssignmentInfo;
                Console.WriteLine("  member {0} ({1}) on {2}: mode {3}, port 0x{4:X}, serial {5}", member.ProcessorName,
                    member.GetType().Name, assignment.AssignedPlatform == null ? "no board" : assignment.AssignedPlatform.PoName,
                    info.Mode, info.PortAddress, info.SerialNumber);
            }
        }
    }
}
