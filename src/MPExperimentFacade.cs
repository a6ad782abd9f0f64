using System.Runtime.InteropServices;
using torneTec.Common.ComBase;
using torneTec.PlatformAdapterObjects;
using torneTec.MPExperimentAdapter.Properties;

namespace torneTec.MPExperimentAdapter
{
    /// <summary>
    /// Maps the attributes defined by a persistant ILS description to an instance of a member adapter - experimentation pass code.
    /// </summary>
    [ComVisible(true)]
    public class MPExperimentFacade : ExtensionNGExperimentFacade
    {
        /// <summary>
        /// Constructor for MPExperimentFacade
        /// </summary>
        /// <param name="owner">The owner of this collection</param>
        public MPExperimentFacade(MPExperimentAdapter owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Initializes the attributes
        /// </summary>
        protected override void InitializeProperties()
        {
            base.InitializeProperties();

            AddProperty("DeviceTypeValue", torneTec.Common.InterfaceDefinitions.DeviceInterfacesEnums.DeviceTypes.SSF_MCD_DEVICE_MP);
            AddProperty("DeviceType", (int)torneTec.Common.InterfaceDefinitions.DeviceInterfacesEnums.DeviceTypes.SSF_MCD_DEVICE_MP);
            // Formatting with index 0 leaves the "%d" placeholder untouched, and the replace then
            // turns it into "0".
            var pageDescriptionName = string.Format("DeviceMemoryPageDescripton_%d", 0).Replace("%d", "0");

            // The strings collection is created through COM from its class id rather than with
            // new.
            var stringsType = System.Type.GetTypeFromCLSID(new System.Guid("3BB6D227-74B9-484E-B68D-184D53DB8221"));
            var selectableTexts = (Strings)System.Activator.CreateInstance(stringsType);
            selectableTexts.Add(Resource.IDS_DESCUPLOAD);
            selectableTexts.Add(Resource.IDS_DESCRDOWNLOAD);
            selectableTexts.Add(Resource.IDS_UPL_CONNECTED);
            selectableTexts.Add(Resource.IDS_DOWNL_CONNECTED);
            AddProperty(pageDescriptionName, Resource.IDS_DESCRDOWNLOAD);
            // The four resource strings give the selectable texts shown for this property.
            SetPropertyVisualisation(pageDescriptionName, 1, selectableTexts);
        }

    }
}
