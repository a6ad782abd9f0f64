using System.Collections.Generic;
using System.Linq;
using Assignment = torneTec.InterfaceDefinitions.PlatformManagement.Assignment;

namespace torneTec.MPExperimentAdapter
{
    /// <summary>
    /// Helper methods for the Multiprocessor experiment adapter.
    /// </summary>
    internal class MPExperimentHelper
    {
        /// <summary>
        /// Helper method to find the desired default port for a specific platform to use this port as 
        /// the initial port.
        /// </summary>
        /// <param name="currentAssignInfos">List of known platforms</param>
        /// <returns>Free port address</returns>
        public static int GetFreeDefaultPort(IEnumerable<Assignment.IAssignmentInfo> currentAssignInfos)
        {
            // Null entries are dropped first, so a list with gaps still yields ports and never
            // throws on PortAddress.
            currentAssignInfos = currentAssignInfos.Where(x => x != null);
            var usedPorts = from x in currentAssignInfos select x.PortAddress;
            return GetFreeDefaultPort(usedPorts.ToArray());
        }

        /// <summary>
        /// Helper method to find the desired default port for a specific platform to use this port as 
        /// the initial port.
        /// </summary>
        /// <param name="usedPorts">Ports already in use</param>
        /// <returns>Free port address</returns>
        public static int GetFreeDefaultPort(int[] usedPorts)
        {
            // Candidates start at 0x300 and step by 0x10; with 0x300 and 0x310 taken the result is
            // 0x320. An empty list gives 0x300.
            int target = 0x300;
            // Each step scans the whole array, so the cost grows with the square of the number of
            // used ports.
            while (usedPorts.Contains(target))
            {
                target += 0x10;
            }

            return target;
        }
    }
}
