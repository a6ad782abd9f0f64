using System.Runtime.InteropServices;
using torneTec.PlatformManagement.Automation;

namespace torneTec.MPExperimentAdapter
{
    /// <summary>
    /// Implements the IPmSubstitutePlatform interface of DS1006.
    /// <para>Implementing IPmSubstitutePlatform interface for every supported device in its substitute member adapter, gives the flexibility to the substitute adapter to appear in a race with different platform types.</para>
    /// </summary>
    [ComVisible(true), ComDefaultInterface(typeof(IPmSubstitutePlatform))]
    public class DS1006MemberSubstitute : MPMemberSubstitute
    {
        /// <summary>
        /// Gets the platform type.
        /// </summary>
        public override PlatformType ProvidedPlatformType
        {
            // Same pattern as the DS1005 substitute; only the reported platform type differs, so a
            // new board type needs just another subclass like this.
            get { return PlatformType.DS1006; }
        }
    }
}
