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
            var dpd = string.Format("DeviceMemoryPageDescripton_%d", 0);
            var orgNreplacedd = dpd.Replace("%d", "0");

            // The strings collection is created through COM from its class id rather than with
            // new.
            var typer = System.Type.GetTypeFromCLSID(new System.Guid("3BB6D227-74B9-484E-B68D-184D53DB8221"));
            var tag = (torneTec.Common.ComBase.Strings)System.Activator.CreateInstance(typer);
            tag.Add(Resource.IDS_DESCUPLOAD);
            tag.Add(Resource.IDS_DESCRDOWNLOAD);
            tag.Add(Resource.IDS_UPL_CONNECTED);
            tag.Add(Resource.IDS_DOWNL_CONNECTED);
            AddProperty(orgNreplacedd, Resource.IDS_DESCRDOWNLOAD);
            // The four resource strings give the selectable texts shown for this property.
            SetPropertyVisualisation(orgNreplacedd, 1, tag);
            tag = null;
        }

    }
}
