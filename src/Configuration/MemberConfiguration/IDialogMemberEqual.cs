/*
 * Describes the two editable member settings that a property grid shows: the processor name and
 * the port address. Each has a localized name and description from the RDVResources set, the
 * shared assignment category, a sort order and a help ID. Each is paired with a hidden read-only
 * flag, which its DependencyInvokeBinding attribute names as a string. The port address is edited
 * through RotarySwitchTypeEditor rather than by plain text entry.
 */
using System;
using torneTec.PlatformObjects.RDV.Resources;
using torneTec.Visualization.PropertyGrid;
using torneTec.PlatformObjects.UITypeEditors;

namespace torneTec.MPExperimentAdapter.Configuration.MemberConfiguration
{
    /// <summary>
    /// The flag names in the DependencyInvokeBinding attributes are matched as strings, so renaming
    /// IsProcessorNameEditable or IsPortAddressEditable must be mirrored in those attribute
    /// arguments. Both editable properties use the IDS_CATEGORY_ASSIGNMENT key but pass different
    /// trailing values to LocalizableCategory: 1000 for ProcessorName and 300 for PortAddress.
    /// </summary>
    public interface IDialogMemberEqual
    {
        /// <summary>
        /// Reveals the state of the Edit - Flag
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        Boolean IsProcessorNameEditable { get; }
        
        /// <summary>
        /// Assigned Processor Name
        /// </summary>
        [LocalizableDisplayName("IDS_DISPLAY_NAME_MP_PROCESSORNAME", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [LocalizableDescription("IDS_DESCRIPTION_MP_PROCESSORNAME", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [SortOrder(500)]
        [torneTec.Visualization.HelpIDAttribute(50479107)]
        [LocalizableCategory("IDS_CATEGORY_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 1000)]
        [DependencyInvokeBinding("IsProcessorNameEditable", true)]
        [System.ComponentModel.Browsable(true)]
        string ProcessorName { get; set; }

        /// <summary>
        /// Reveals the state of the Edit - Flag
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        Boolean IsPortAddressEditable { get; }

        /// <summary>
        /// Specifies the physical port address of the concerned target processor where
        /// configured realtime applications should be downloaded to.
        /// </summary>
        [LocalizableDisplayName("IDS_DISPLAY_NAME_ASSIGNMENT_PORTADDRESS", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [LocalizableDescription("IDS_DESCRIPTION_ASSIGNMENT_PORTADDRESS", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [torneTec.Visualization.HelpIDAttribute(50384910)]
        [System.ComponentModel.Editor(typeof(RotarySwitchTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.Browsable(true)]
        [SortOrder(300)]
        [LocalizableCategory("IDS_CATEGORY_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 300)]
        [DependencyInvokeBinding("IsPortAddressEditable", true)]
        string PortAddress { get; set; }

    }
}
