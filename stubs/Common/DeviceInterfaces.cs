// Stand-in for the host program's framework, written from the project's callers:
// torneTec.Common.InterfaceDefinitions.DeviceInterfacesEnums, torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace torneTec.Common.InterfaceDefinitions.DeviceInterfacesEnums
{
    /// <summary>
    /// The kinds of device the host tells apart.
    /// </summary>
    public enum DeviceTypes
    {
        /// <summary>A multiprocessor system.</summary>
        SSF_MCD_DEVICE_MP = 1,
        /// <summary>A DS1005 processor board.</summary>
        DS1005 = 2,
        /// <summary>A DS1006 processor board.</summary>
        DS1006 = 3
    }

    /// <summary>
    /// The device interface a platform belongs to.
    /// </summary>
    public enum DeviceMembershipValue
    {
        /// <summary>No device interface is known.</summary>
        Unknown = 0
    }
}

namespace torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib
{
    /// <summary>
    /// A board's driver as the host creates it. Methods return 0 on success.
    /// </summary>
    public interface _Device
    {
        /// <summary>Creates the driver's objects.</summary>
        int Create();

        /// <summary>The host's feature manager (registered hardware).</summary>
        object FeatureManager { set; }

        /// <summary>First initialization step.</summary>
        int PreInit();

        /// <summary>Second initialization step.</summary>
        int Initialize();

        /// <summary>The name the driver shows for the device.</summary>
        string DeviceName { set; }

        /// <summary>Looks for the board named by the register properties; retValue becomes a boxed bool.</summary>
        int DetectDevice(ref object retValue, ref object messageInfo, ref object exceptionInfo, ref object portList);

        /// <summary>Connects to the board.</summary>
        int ConnectDevice();

        /// <summary>Disconnects from the board.</summary>
        int DisconnectDevice();
    }

    /// <summary>
    /// Named properties of a driver.
    /// </summary>
    public interface IDeviceProperties
    {
        /// <summary>Sets a property; 0 on success.</summary>
        int SetProperty(string name, object value);
    }

    /// <summary>
    /// Stand-in for a board's driver: keeps its properties and connection state; opens no connection.
    /// </summary>
    public class BoardDevice : _Device, IDeviceProperties
    {
        private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        /// <summary>The feature manager given by the host.</summary>
        public object FeatureManager { get; set; }

        /// <summary>The device name given by the host.</summary>
        public string DeviceName { get; set; }

        /// <summary>True between <see cref="ConnectDevice"/> and <see cref="DisconnectDevice"/>.</summary>
        public bool Connected { get; private set; }

        /// <summary>The properties set so far.</summary>
        public IReadOnlyDictionary<string, object> Properties
        {
            get { return m_Properties; }
        }

        /// <summary>The value of a property, or null when it was never set.</summary>
        public object GetProperty(string name)
        {
            object value;
            return name != null && m_Properties.TryGetValue(name, out value) ? value : null;
        }

        /// <inheritdoc/>
        public int SetProperty(string name, object value)
        {
            if (name == null)
                return 1;
            m_Properties[name] = value;
            return 0;
        }

        /// <inheritdoc/>
        public int Create()
        {
            return 0;
        }

        /// <inheritdoc/>
        public int PreInit()
        {
            return 0;
        }

        /// <inheritdoc/>
        public int Initialize()
        {
            return 0;
        }

        /// <summary>
        /// retValue becomes true when the register properties name a board (a board name, or a
        /// non-zero port address or serial number), else false. Returns 0.
        /// </summary>
        public int DetectDevice(ref object retValue, ref object messageInfo, ref object exceptionInfo, ref object portList)
        {
            retValue = Detected();
            return 0;
        }

        /// <summary>
        /// Connects to the detected board; returns 1 when the register properties name none.
        /// </summary>
        public int ConnectDevice()
        {
            if (!Detected())
                return 1;
            Connected = true;
            return 0;
        }

        private bool Detected()
        {
            return !string.IsNullOrEmpty(GetProperty("RegisterBoardName") as string)
                || NumberOf("RegisterPortAddress") != 0
                || NumberOf("RegisterSerialNumber") != 0;
        }

        /// <inheritdoc/>
        public int DisconnectDevice()
        {
            Connected = false;
            return 0;
        }

        /// <summary>A numeric property as a number; 0 when missing or not a number.</summary>
        private long NumberOf(string name)
        {
            object value = GetProperty(name);
            long number;
            if (value is string text)
                return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) ? number : 0;
            try
            {
                return value == null ? 0 : Convert.ToInt64(value, CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is OverflowException || ex is FormatException)
            {
                return 0;
            }
        }
    }
}
