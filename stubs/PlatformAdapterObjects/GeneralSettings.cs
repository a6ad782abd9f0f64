// Stand-in for the host program's framework, written from the project's callers:
// torneTec.PlatformAdapterObjects.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using torneTec.Common.Serialization;
using torneTec.PlatformManagement.Automation;
using torneTec.Visualization.PropertyGrid;

namespace torneTec.PlatformAdapterObjects
{
    /// <summary>
    /// The general settings of an extension.
    /// </summary>
    public abstract class GeneralSettings : INotifyPropertyChanged, IRestrictEnumeration
    {
        private const string DS_SERIALIZE_VALUES_ONLINE_CALIBRATION = "StartOnlineCalibrationBehavior";

        private OnlineCalibrationBehavior startOnlineCalibrationBehavior;

        protected GeneralSettings(IsDisconnectedDelegate isDisconnected, IsAutomatedDelegate isAutomated, ExtensionNGBase parent)
        {
            IsDisconnected = isDisconnected;
            IsAutomated = isAutomated;
            Parent = parent;
        }

        [Browsable(false)]
        public IsDisconnectedDelegate IsDisconnected { get; private set; }

        [Browsable(false)]
        public IsAutomatedDelegate IsAutomated { get; private set; }

        [Browsable(false)]
        public ExtensionNGBase Parent { get; private set; }

        /// <summary>
        /// What happens with online calibration when a measurement starts or stops.
        /// </summary>
        public OnlineCalibrationBehavior StartOnlineCalibrationBehavior
        {
            get { return startOnlineCalibrationBehavior; }
            set
            {
                startOnlineCalibrationBehavior = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Tells whether an enum value may be chosen for a property: any defined value may.
        /// </summary>
        public virtual bool IsValidEnumValue(string propertyName, Type enumType, object enumValue)
        {
            return Enum.IsDefined(enumType, enumValue);
        }

        public abstract GeneralSettings CreateCopyGeneralSettings();

        public virtual void RestoreGeneralSettingsFromCopy(GeneralSettings copyGeneralSettings)
        {
            StartOnlineCalibrationBehavior = copyGeneralSettings.StartOnlineCalibrationBehavior;
        }

        /// <summary>
        /// Reads the settings from the current section of the experiment file; false when the
        /// stream is no experiment file or a value is no number.
        /// </summary>
        protected virtual bool DeserializeMemberGeneralSettings(object stream)
        {
            IDSSerializeExt ds = stream as IDSSerializeExt;
            if (ds == null)
            {
                return false;
            }
            string name = DS_SERIALIZE_VALUES_ONLINE_CALIBRATION;
            object value;
            ds.ReadData(ref name, out value);
            if (value != null)
            {
                int behavior;
                if (!int.TryParse((string)value, out behavior))
                {
                    return false;
                }
                StartOnlineCalibrationBehavior = (OnlineCalibrationBehavior)behavior;
            }
            return true;
        }

        /// <summary>
        /// Writes the settings into the current section of the experiment file.
        /// </summary>
        protected virtual bool SerializeMemberGeneralSettings(object stream)
        {
            IDSSerializeExt ds = stream as IDSSerializeExt;
            if (ds == null)
            {
                return false;
            }
            ds.WriteData(DS_SERIALIZE_VALUES_ONLINE_CALIBRATION, (int)StartOnlineCalibrationBehavior);
            return true;
        }

        /// <summary>
        /// Reads one setting of the older flat format; unknown names are ignored.
        /// </summary>
        protected virtual void DeserializePlatformGeneralSettings(string section, string sValue)
        {
            int behavior;
            if (section == DS_SERIALIZE_VALUES_ONLINE_CALIBRATION && int.TryParse(sValue, out behavior))
            {
                StartOnlineCalibrationBehavior = (OnlineCalibrationBehavior)behavior;
            }
        }

        internal bool Serialize(object stream)
        {
            return SerializeMemberGeneralSettings(stream);
        }

        internal bool Deserialize(object stream)
        {
            return DeserializeMemberGeneralSettings(stream);
        }

        internal void DeserializeOldFormat(IEnumerable<KeyValuePair<string, string>> entries)
        {
            foreach (KeyValuePair<string, string> entry in entries)
            {
                DeserializePlatformGeneralSettings(entry.Key, entry.Value);
            }
        }
    }
}
