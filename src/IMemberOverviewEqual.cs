/*
 * Declares the read-only properties that a property grid shows for a member overview: processor
 * name, port address, platform name and trace file. Each is browsable, with a localized name and
 * description, a help ID and a sort order. The first three take their text from the RDVResources
 * set. TraceFile uses the Properties.Resource set in the torneTec.MPExperimentAdapter assembly.
 */
using System;
using torneTec.PlatformObjects.RDV.Resources;
using torneTec.Visualization.PropertyGrid;
using torneTec.MPExperimentAdapter.Properties;


namespace torneTec.MPExperimentAdapter
{
    /// <summary>
    /// With only getters, the grid can show these values but not edit them. ProcessorName and
    /// PortAddress reuse the same resource keys as the editable IDialogMemberEqual. Sort orders run
    /// from 500 for ProcessorName down to 200 for TraceFile, in steps of 100.
    /// </summary>
    public interface IMemberOverviewEqual
    {
        /// <summary>
        /// Description of the property.
        /// </summary>
        [LocalizableDisplayName("IDS_DISPLAY_NAME_MP_PROCESSORNAME", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [LocalizableDescription("IDS_DESCRIPTION_MP_PROCESSORNAME", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [System.ComponentModel.Browsable(true)]
        [torneTec.Visualization.HelpID(50479109)]
        [SortOrder(500)]
        string ProcessorName { get; }

        /// <summary>
        /// Port address of the member.
        /// </summary>
        [LocalizableDisplayName("IDS_DISPLAY_NAME_ASSIGNMENT_PORTADDRESS", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [LocalizableDescription("IDS_DESCRIPTION_ASSIGNMENT_PORTADDRESS", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [System.ComponentModel.Browsable(true)]
        [torneTec.Visualization.HelpID(50384910)]
        [SortOrder(400)]
        string PortAddress { get; }


        /// <summary>
        /// Display name of the member.
        /// </summary>
        [LocalizableDisplayName("IDS_DISPLAY_NAME_DISPLAY_NAME", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [LocalizableDescription("IDS_DESCRIPTION_DISPLAY_NAME", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [System.ComponentModel.Browsable(true)]
        [torneTec.Visualization.HelpID(50479110)]
        [SortOrder(300)]
        string PlatformName { get; }

        /// <summary>
        /// Trace file.
        /// </summary>
        [LocalizableDisplayName("IDS_DISPLAY_NAME_TRACE_FILE_NAME", "torneTec.MPExperimentAdapter.Properties.Resource", "torneTec.MPExperimentAdapter")]
        [LocalizableDescription("IDS_DESCRIPTION_TRACE_FILE_NAME", "torneTec.MPExperimentAdapter.Properties.Resource", "torneTec.MPExperimentAdapter")]
        [System.ComponentModel.Browsable(true)]
        [torneTec.Visualization.HelpID(50479111)]
        [SortOrder(200)]
        String TraceFile { get; }

    }
}
