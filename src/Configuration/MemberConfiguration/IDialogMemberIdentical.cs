using torneTec.Visualization;
using torneTec.Visualization.PropertyGrid;
using System.ComponentModel;

namespace torneTec.MPExperimentAdapter.Configuration.MemberConfiguration
{
    /// <summary>
    /// The dialog to configure a certain member.
    /// </summary>
    public interface IDialogMemberIdentical
    {

        /// <summary>
        /// Gets a value indicating whether the processor name of the current member is editable or not.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        bool IsProcessorNameEditable
        {
            // Browsable(false) keeps this flag out of the grid. ProcessorName's binding refers to
            // it by name.
            get;
        }

        /// <summary>
        /// Gets or sets the name of the member's processor.
        /// </summary>
        [LocalizableCategory("IDS_CATEGORY_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 1000)]
        [LocalizableDisplayName("IDS_DISPLAY_NAME_MP_PROCESSORNAME", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [Browsable(true)]
        [SortOrder(500)]
        [LocalizableDescription("IDS_DESCRIPTION_MP_PROCESSORNAME", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [DependencyInvokeBinding("IsProcessorNameEditable", true)]
        string ProcessorName
        {
            get;
            // The setter is declared even though IsProcessorNameEditable can be false. The
            // DependencyInvokeBinding names that flag only by string, so renaming the flag means
            // changing the attribute text too, or the link between them breaks.
            set;
        }

        #region SerialNumber

        /// <summary>
        /// Gets a value indicating whether the serial number of the current member is editable or not.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        bool IsSerialNumberEditable
        {
            // This flag is hidden from the grid. SerialNumber's binding names it.
            get;
        }

        /// <summary>
        /// Gets or sets the serial number of the hardware component.
        /// </summary>
        [LocalizableCategory("IDS_CATEGORY_ASSIGNMENT", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase", 100)]
        [LocalizableDisplayName("IDS_DISPLAY_NAME_ASSIGNMENT_SERIALNUMBER", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [Browsable(true)]
        [SortOrder(100)]
        [LocalizableDescription("IDS_DESCRIPTION_ASSIGNMENT_SERIALNUMBER", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [HelpID(50384907)]
        [DependencyInvokeBinding("IsSerialNumberEditable", true)]
        string SerialNumber
        {
            get;
            // The binding refers to IsSerialNumberEditable only by its name as a string, so the
            // two names must be kept in step when either is renamed.
            set;
        }

        #endregion
    }

}
