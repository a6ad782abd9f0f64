/*
 * Wraps one MPMemberList in a Members property so a property grid shows it under a localized
 * member-configuration category.
 */
using torneTec.Visualization.PropertyGrid;

namespace torneTec.MPExperimentAdapter.Configuration.MemberConfiguration
{
    internal class ListContainer
    {
        [LocalizableCategoryAttribute("IDS_DISPLAY_NAME_MP_MEMBER_CONFIGURATION", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        public MPMemberList Members { get; set; }

    }
}
