/*
 * Assignment info whose Clear method removes every sub-item it holds.
 */
using torneTec.PlatformManagement.PlatformObjects;

namespace torneTec.MPExperimentAdapter
{
    public class MPAssignmentInfo : AssignmentInfo
    {
        public void Clear()
        {
            this.SubItems.Clear();
        }
    }
}
