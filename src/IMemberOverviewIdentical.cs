/*
 * Declares the read-only properties of a member overview: processor name, platform name, serial
 * number and trace file. Unlike IMemberOverviewEqual, it shows a serial number in place of a port
 * address. Only ProcessorName and SerialNumber carry help IDs.
 */
using torneTec.PlatformObjects.RDV.Resources;
using torneTec.Visualization.PropertyGrid;
using torneTec.MPExperimentAdapter.Properties;

namespace torneTec.MPExperimentAdapter
{
    /// <summary>
    /// ProcessorName takes its display name from IDS_DISPLAY_NAME_PROCESSOR_NAME but its
    /// description from IDS_DESCRIPTION_MP_PROCESSORNAME, so the two texts come from differently
    /// named resource entries. The SortOrder values, not declaration order, carry the ordering:
    /// SerialNumber has 400 though it is declared after PlatformName, which has 300.
    /// </summary>
    public interface IMemberOverviewIdentical
    {
        /// <summary>
        /// Description of the property.
        /// </summary>
        [LocalizableDisplayName("IDS_DISPLAY_NAME_PROCESSOR_NAME", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [LocalizableDescription("IDS_DESCRIPTION_MP_PROCESSORNAME", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [System.ComponentModel.Browsable(true)]
        [torneTec.Visualization.HelpID(50479112)]
        [SortOrder(500)]
        string ProcessorName { get; }

        /// <summary>
        /// A more readable overview of the assigned processors. (ReadOnly)
        /// </summary>
        [LocalizableDisplayName("IDS_DISPLAY_NAME_DISPLAY_NAME", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [LocalizableDescription("IDS_DESCRIPTION_DISPLAY_NAME", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [System.ComponentModel.Browsable(true)]
        [SortOrder(300)]
        string PlatformName { get; }

        /// <summary>
        /// Serial number of the member.
        /// </summary>
        [LocalizableDisplayName("IDS_DISPLAY_NAME_ASSIGNMENT_SERIALNUMBER", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [LocalizableDescription("IDS_DESCRIPTION_ASSIGNMENT_SERIALNUMBER", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [System.ComponentModel.Browsable(true)]
        [torneTec.Visualization.HelpID(50384907)]
        [SortOrder(400)]
        string SerialNumber { get; }

        /// <summary>
        /// Trace file.
        /// </summary>
        [LocalizableDisplayName("IDS_DISPLAY_NAME_TRACE_FILE_NAME", "torneTec.MPExperimentAdapter.Properties.Resource", "torneTec.MPExperimentAdapter")]
        [LocalizableDescription("IDS_DESCRIPTION_TRACE_FILE_NAME", "torneTec.MPExperimentAdapter.Properties.Resource", "torneTec.MPExperimentAdapter")]
        [System.ComponentModel.Browsable(true)]
        [ SortOrder(200)]
        string TraceFile { get; }
    }
}
