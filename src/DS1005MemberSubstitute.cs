using System.Runtime.InteropServices;
using torneTec.PlatformManagement.Automation;

namespace torneTec.MPExperimentAdapter
{
    /// <summary>
    /// Implements the IPmSubstitutePlatform interface of DS1005.
    /// <para>Implementing IPmSubstitutePlatform interface for every supported device in its substitute member adapter, gives the flexibility to the substitute adapter to appear in a race with different platform types.</para>
    /// </summary>
    [ComVisible(true), ComDefaultInterface(typeof(IPmSubstitutePlatform))]
    public class DS1005MemberSubstitute : MPMemberSubstitute
    {
        /// <summary>
        /// Gets the platform type.
        /// </summary>
        public override PlatformType ProvidedPlatformType
        {
            // This value is the only thing distinguishing this substitute from the other member
            // substitutes; the shared behaviour lives in MPMemberSubstitute.
            get { return PlatformType.DS1005; }
        }
    }
}
