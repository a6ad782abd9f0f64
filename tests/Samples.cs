/*
 * Builds the inputs the tests feed to MPExperimentAdapter: application descriptions with one
 * processor entry per name, DS1006 systems with numbered boards, and adapters tied to a system
 * through a FeatureManager. The remaining helpers read a member's assignment info and list the
 * adapter's members as MPMemberSubstitute.
 */
using System.Linq;
using torneTec.Host;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.PlatformManagement.Automation;

namespace torneTec.MPExperimentAdapter.Tests
{
    /// <summary>
    /// Applications and registered hardware as the host hands them to the adapter.
    /// </summary>
    internal static class Samples
    {
        public static ApplicationDescription Application(string boardType, uint options, params string[] processors)
        {
            // The options go into both the application and each processor description.
            ApplicationDescription application = new ApplicationDescription("app", options);
            application.AddFile("sdf", "/apps/app/app.sdf");
            // Service ids run 3, 4, 5, … in processor order.
            int serviceId = 3;
            foreach (string processor in processors)
            {
                ProcessorDescription description = new ProcessorDescription(processor, boardType, serviceId++, options);
                // Every image sits in /build/app, the folder the expected ApplicationPath starts
                // with.
                description.AddFile("ApplicationImage", "/build/app/" + processor + ".img");
                application.AddProcessor(description);
            }
            return application;
        }

        /// <summary>
        /// A DS1006 system whose boards carry the given processor names, at ports 0x300, 0x310, …
        /// with serial numbers 1234, 1235, ….
        /// </summary>
        public static RegisteredSystem System(params string[] processorNames)
        {
            RegisteredSystem system = new RegisteredSystem("MP1", PlatformType.DS1006, InterfaceConnectionType.Net, "127.0.0.1");
            for (int i = 0; i < processorNames.Length; i++)
            {
                // Board i is named Board(i+1), with serial 1234+i and port 0x300+16·i; e.g. the
                // second board is Board2, 1235, 0x310.
                system.AddBoard(new RegisteredBoard("Board" + (i + 1), PlatformType.DS1006, (1234 + i).ToString(), 0x300 + 16 * i,
                    "127.0.0.1", InterfaceConnectionType.Net, processorNames[i], 2));
            }
            return system;
        }

        public static MPExperimentAdapter Adapter(RegisteredSystem system)
        {
            FeatureManager featureManager = new FeatureManager();
            // The system is registered in the feature manager handed to the adapter before any
            // assignment is made.
            featureManager.AddSystem(system);
            return new MPExperimentAdapter { FeatureManager = featureManager };
        }

        /// <summary>
        /// A system assigned to <paramref name="system"/> that then loads a DS1006 application of
        /// the given processors.
        /// </summary>
        public static MPExperimentAdapter AssignedAdapter(RegisteredSystem system, params string[] processors)
        {
            MPExperimentAdapter adapter = Adapter(system);
            // Assigns first and loads afterwards, so the assignment checks run as members are
            // created for a system already assigned.
            adapter.SetAssignedPlatform(system);
            adapter.VariableDescription = Application("DS1006", 0, processors);
            return adapter;
        }

        public static IAssignmentInfo Info(MPMemberSubstitute member)
        {
            return ((IPlatformAssignment2)member).AssignmentInfo;
        }

        public static MPMemberSubstitute[] Members(MPExperimentAdapter adapter)
        {
            // Every child is cast to MPMemberSubstitute; a child of another type would throw here.
            return adapter.GetChildren(torneTec.InterfaceDefinitions.PlatformManagement.ChildrenSelection.All).Cast<MPMemberSubstitute>().ToArray();
        }
    }
}
