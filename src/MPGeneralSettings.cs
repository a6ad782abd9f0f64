using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using torneTec.Visualization;
using torneTec.PlatformAdapterObjects;
using torneTec.PlatformManagement.Automation;
using torneTec.Common.Serialization;
using torneTec.Visualization.PropertyGrid;

namespace torneTec.MPExperimentAdapter
{
    /// <summary>
    /// General settings class for MP adapter
    /// </summary>
    [ComVisible(true), ComDefaultInterface(typeof(IPmMultiprocessorGeneralSettings)), TypeConverter(typeof(ExpandableObjectConverter))]
    public class MPGeneralSettings : GeneralSettings, IPmMultiprocessorGeneralSettings
    {
        #region serialization constants
        /// <summary>
        /// The flag that esables/disables the topology check of a system.
        /// </summary>
        protected const string DS_SERIALIZE_VALUES_TOPOLOGY = "TopologyCheckEnabled";
        #endregion

        #region member variables

        /// <summary>
        /// Defaults to false, so a stream without the topology entry leaves the check disabled.
        /// </summary>
        private bool enableTopologyCheck;

        #endregion

        #region construction / destruction / init
        /// <summary>
        /// The constructor for a multiprocessor general settings object.
        /// </summary>
        /// <param name="disconnected">Callback function to check for connection state</param>
        /// <param name="automated">Callback function to check if extension is in replace mode</param>
        /// <param name="parent">Parent reference</param>
        public MPGeneralSettings(IsDisconnectedDelegate disconnected, IsAutomatedDelegate automated, ExtensionNGBase parent)
            : base(disconnected, automated, parent)
        {

        }

        #endregion

        #region properties

        /// <summary>
        /// This occurs when a measurement stops (or could not run) and the 'Type to start' settings is set to one of the online calibration options: 'None' remains online calibration inactive, 'Table Values/Markers' starts online calibration automatically, 'Calibration Memory changes only' starts online calibration automatically, but only if the calibration memory has changed.
        /// </summary>
        [Editor(typeof(RestrictedEnumUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DependencyInvokeBinding("GeneralSettingsModeEditable", true)]
        [LocalizableDescription("IDS_DESCRIPTION_START_ONLINE_CALIBRATION_BEHAVIOUR", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase")]
        [HelpID(50344009)]
        [Browsable(true)]
        [SortOrder(-10200)]
        [LocalizableDisplayName("IDS_DISPLAY_NAME_START_ONLINE_CALIBRATION_BEHAVIOUR", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase")]
        [LocalizableCategory("IDS_CATEGORY_GENERAL_SETTINGS", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase", -10000)]
        public new OnlineCalibrationBehavior StartOnlineCalibrationBehavior
        {
            // Redeclared with new only to attach editor and grid attributes; storage stays in the
            // base class.
            get { return base.StartOnlineCalibrationBehavior; }
            set { base.StartOnlineCalibrationBehavior = value; }
        }

        /// <summary>
        /// The ISettings interface needs the GetEnumValues function, which only allows the 3 options none, table values, calib mem changes, and not able to show all the enums that are planed for a new application, so we need to create our simple function here to bypass this.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="enumType"></param>
        /// <param name="enumValue"></param>
        /// <returns></returns>
        public override bool IsValidEnumValue(string propertyName, Type enumType, object enumValue)
        {
            if (enumType == typeof(OnlineCalibrationBehavior))
            {
                // Any value outside these five cases is rejected for this property, even if the
                // enum defines it; the base check is bypassed entirely for this enum type.
                switch ((OnlineCalibrationBehavior)enumValue)
                    {
                        case OnlineCalibrationBehavior.None:
                        case OnlineCalibrationBehavior.OfflineCalibration:
                        case OnlineCalibrationBehavior.StartMeasurement:
                        case OnlineCalibrationBehavior.NotAvailable:
                        case OnlineCalibrationBehavior.StopControlDesk:
                            return true;
                        default:
                            return false;
                    }        
            }

            // Other enum types keep the base validation rules.
            return base.IsValidEnumValue(propertyName, enumType, enumValue);
        }


        /// <summary>
        /// Gets the general settings view mode editable or not
        /// </summary>
        [Browsable(false)]
        public bool GeneralSettingsModeEditable
        {
            get
            {
                // Settings are editable only while disconnected; both grid properties bind to this
                // through DependencyInvokeBinding.
                return (IsDisconnected());
            }
        }

        /// <summary>
        /// Enables / disables the topology check of the system.
        /// </summary>
        [HelpID(50384896)]
        [LocalizableDescription("IDS_DESCRIPTION_TOPOLOGY_CHECK", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [DependencyInvokeBinding("GeneralSettingsModeEditable", true)]
        [Browsable(true)]
        [LocalizableDisplayName("IDS_DISPLAY_NAME_TOPOLOGY_CHECK", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
        [LocalizableCategory("IDS_CATEGORY_GENERAL_SETTINGS", "torneTec.PlatformObjects.Common.Resources.CommonResources", "torneTec.PlatformBase", 98000)]
        public bool EnableTopologyCheck
        {
            get
            {
                return enableTopologyCheck;
            }
            set
            {
                enableTopologyCheck = value;
                // Raising the change notification here means copying, restoring and loading all
                // notify listeners, since they go through this setter.
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Needed to create the copy of this general settings object in a generic way.
        /// </summary>
        /// <returns></returns>
        public override GeneralSettings CreateCopyGeneralSettings()
        {
            // The copy has no parent, so it is a detached snapshot meant only for later restoring.
            MPGeneralSettings ldGeneralSettingsCopy = new MPGeneralSettings(this.IsDisconnected, this.IsAutomated, null);
            ldGeneralSettingsCopy.StartOnlineCalibrationBehavior = this.StartOnlineCalibrationBehavior;
            ldGeneralSettingsCopy.EnableTopologyCheck = this.EnableTopologyCheck;
            return ldGeneralSettingsCopy;
        }

        /// <summary>
        /// Used for restoring the original general settings object data.
        /// </summary>
        /// <param name="copyGeneralSettings"></param>
        public override void RestoreGeneralSettingsFromCopy(GeneralSettings copyGeneralSettings)
        {
            // A copy of any other settings type is ignored entirely, including the base settings.
            if (copyGeneralSettings is MPGeneralSettings ldCopyGeneralSettingsTyped)
            {
                base.RestoreGeneralSettingsFromCopy(copyGeneralSettings);
                this.EnableTopologyCheck = ldCopyGeneralSettingsTyped.EnableTopologyCheck;
            }
        }



        /// <summary>
        /// Deserializes all settings in member general settings.
        /// </summary>
        protected override bool DeserializeMemberGeneralSettings(object stream)
        {
            bool memberLoadOk = base.DeserializeMemberGeneralSettings(stream);

            // The topology value is only read when the base load succeeded; a failed base load is
            // returned unchanged.
            if (memberLoadOk && stream is IDSSerializeExt serializeStream)
            {
                // handle global data
                string section = DS_SERIALIZE_VALUES_TOPOLOGY;
                serializeStream.ReadData(ref section, out object valueObject);
                // A missing entry keeps the current value and does not count as a failure.
                if (valueObject != null)
                {
                    int topo = 0;
                    // A non-numeric entry makes the whole load report failure, unlike the
                    // per-setting path below, which ignores bad values.
                    memberLoadOk = int.TryParse((string)valueObject, out topo);

                    if (memberLoadOk)
                    {
                        // Only exactly 1 enables the check here, whereas the per-setting path
                        // treats any nonzero value as enabled; for example 2 disables here but
                        // enables there.
                        EnableTopologyCheck = (topo == 1);
                    }
                }
            }

            return memberLoadOk;
        }

        /// <summary>
        /// Serializes all settings in member general settings.
        /// </summary>
        protected override bool SerializeMemberGeneralSettings(object stream)
        {
            bool memberSaveOk = base.SerializeMemberGeneralSettings(stream);

            // Written as 1 or 0 so it round-trips through the int parse on load.
            if (memberSaveOk && stream is IDSSerializeExt serializeStream)
            {
                // handle global data
                serializeStream.WriteData(DS_SERIALIZE_VALUES_TOPOLOGY, this.EnableTopologyCheck ? 1 : 0);
            }

            return memberSaveOk;
        }


        /// <summary>
        /// Deserialize a single setting specific for a platform. Settings with same section name are handled by own platform implementations.
        /// </summary>
        protected override void DeserializePlatformGeneralSettings(string section, string sValue)
        {
            // Section names match case-insensitively, so "enabletopologycheck" is handled here
            // too.
            if (section.Equals("EnableTopologyCheck", StringComparison.InvariantCultureIgnoreCase))
            {
                int intEnableTopoCheck = 0;
                var topoCheckSucces = Int32.TryParse(sValue, out intEnableTopoCheck);
                // An unparsable value is silently ignored and the current setting kept.
                if (topoCheckSucces)
                {
                    EnableTopologyCheck = intEnableTopoCheck != 0;
                }
            }
            else
            {
                base.DeserializePlatformGeneralSettings(section, sValue);
            }

        }

        #endregion
    }
}
