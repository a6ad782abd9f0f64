// Stand-in for the host program's framework, written from the project's callers: torneTec.PlatformObjects.Common.Resources, torneTec.PlatformObjects.RDV.Resources.
namespace torneTec.PlatformObjects.Common.Resources
{
    /// <summary>
    /// English texts of the common platform resources, one per key the project names.
    /// </summary>
    public static class CommonResources
    {
        /// <summary>"Access is not possible while disconnected."</summary>
        public static string IDS_ACCESS_NOTPOSSIBLE_IF_DISCONNECTED { get { return "Access is not possible while disconnected."; } }

        /// <summary>"Common"</summary>
        public static string IDS_CATEGORY_COMMON { get { return "Common"; } }

        /// <summary>"General Settings"</summary>
        public static string IDS_CATEGORY_GENERAL_SETTINGS { get { return "General Settings"; } }

        /// <summary>"The variable description that is currently active."</summary>
        public static string IDS_DESCRIPTION_ACTIVE_VARIABLE_DESCRIPTION { get { return "The variable description that is currently active."; } }

        /// <summary>"The name of the platform in the experiment."</summary>
        public static string IDS_DESCRIPTION_EXPERIMENT_NAME { get { return "The name of the platform in the experiment."; } }

        /// <summary>"The type of the platform."</summary>
        public static string IDS_DESCRIPTION_PLATFORM_TYPE { get { return "The type of the platform."; } }

        /// <summary>"What happens to calibration data when online calibration starts."</summary>
        public static string IDS_DESCRIPTION_START_ONLINE_CALIBRATION_BEHAVIOUR { get { return "What happens to calibration data when online calibration starts."; } }

        /// <summary>"Active Variable Description"</summary>
        public static string IDS_DISPLAY_NAME_ACTIVE_VARIABLE_DESCRIPTION { get { return "Active Variable Description"; } }

        /// <summary>"Platform Type"</summary>
        public static string IDS_DISPLAY_NAME_PLATFORM_TYPE { get { return "Platform Type"; } }

        /// <summary>"Start Online Calibration Behaviour"</summary>
        public static string IDS_DISPLAY_NAME_START_ONLINE_CALIBRATION_BEHAVIOUR { get { return "Start Online Calibration Behaviour"; } }

        /// <summary>"The method is not available while the device is disconnected."</summary>
        public static string IDS_EXCEPT_METHOD_NOT_AVAILABLE_DEVICE_DISCONNECTED { get { return "The method is not available while the device is disconnected."; } }

        /// <summary>"The argument is out of range."</summary>
        public static string IDS_EXCEPT_PROP_ARGUMENT_OUT_OF_RANGE { get { return "The argument is out of range."; } }

        /// <summary>"The property cannot be read while disconnected."</summary>
        public static string IDS_EXCEPT_PROP_NOT_READABLE_WHILE_DISCONNECTED { get { return "The property cannot be read while disconnected."; } }

        /// <summary>"The property cannot be written while online."</summary>
        public static string IDS_EXCEPT_PROP_NOT_WRITABLE_WHILE_ONLINE { get { return "The property cannot be written while online."; } }

        /// <summary>"The property is not available."</summary>
        public static string IDS_EXCEPTION_PROPERTY_NOT_AVAILABLE { get { return "The property is not available."; } }

        /// <summary>"Experiment Name"</summary>
        public static string IDS_EXPERIMENT_PLATFORM_DISPLAYNAME { get { return "Experiment Name"; } }
    }
}

namespace torneTec.PlatformObjects.RDV.Resources
{
    /// <summary>
    /// English texts of the board platform resources, one per key the project names.
    /// </summary>
    public static class RDVResources
    {
        /// <summary>"Assignment"</summary>
        public static string IDS_CATEGORY_ASSIGNMENT { get { return "Assignment"; } }

        /// <summary>"---"</summary>
        public static string IDS_DEFAULT_VALUE { get { return "---"; } }

        /// <summary>"How the board is connected to the host computer."</summary>
        public static string IDS_DESCRIPTION_ASSIGNMENT_CONNECTIONTYPE { get { return "How the board is connected to the host computer."; } }

        /// <summary>"How the board is identified: by port address or by serial number."</summary>
        public static string IDS_DESCRIPTION_ASSIGNMENT_MODE { get { return "How the board is identified: by port address or by serial number."; } }

        /// <summary>"The network client (IP address or host name) the board is reached through."</summary>
        public static string IDS_DESCRIPTION_ASSIGNMENT_NETCLIENT { get { return "The network client (IP address or host name) the board is reached through."; } }

        /// <summary>"The port address of the board."</summary>
        public static string IDS_DESCRIPTION_ASSIGNMENT_PORTADDRESS { get { return "The port address of the board."; } }

        /// <summary>"The serial number of the board."</summary>
        public static string IDS_DESCRIPTION_ASSIGNMENT_SERIALNUMBER { get { return "The serial number of the board."; } }

        /// <summary>"How the system is connected to the host computer."</summary>
        public static string IDS_DESCRIPTION_CONNECTION_TYPE { get { return "How the system is connected to the host computer."; } }

        /// <summary>"The name of the platform the member is assigned to."</summary>
        public static string IDS_DESCRIPTION_DISPLAY_NAME { get { return "The name of the platform the member is assigned to."; } }

        /// <summary>"The general settings of the multiprocessor system."</summary>
        public static string IDS_DESCRIPTION_GENERAL_SETTINGS { get { return "The general settings of the multiprocessor system."; } }

        /// <summary>"The processor board type of the multiprocessor system."</summary>
        public static string IDS_DESCRIPTION_MPSYSTEM_TYPE { get { return "The processor board type of the multiprocessor system."; } }

        /// <summary>"The name of the processor in the multiprocessor system."</summary>
        public static string IDS_DESCRIPTION_MP_PROCESSORNAME { get { return "The name of the processor in the multiprocessor system."; } }

        /// <summary>"The network client (IP address or host name) the system is reached through."</summary>
        public static string IDS_DESCRIPTION_NETCLIENT { get { return "The network client (IP address or host name) the system is reached through."; } }

        /// <summary>"Whether the topology of the system is checked."</summary>
        public static string IDS_DESCRIPTION_TOPOLOGY_CHECK { get { return "Whether the topology of the system is checked."; } }

        /// <summary>"Connection Type"</summary>
        public static string IDS_DISPLAY_NAME_ASSIGNMENT_CONNECTIONTYPE { get { return "Connection Type"; } }

        /// <summary>"Assignment Mode"</summary>
        public static string IDS_DISPLAY_NAME_ASSIGNMENT_MODE { get { return "Assignment Mode"; } }

        /// <summary>"Net Client"</summary>
        public static string IDS_DISPLAY_NAME_ASSIGNMENT_NETCLIENT { get { return "Net Client"; } }

        /// <summary>"Port Address"</summary>
        public static string IDS_DISPLAY_NAME_ASSIGNMENT_PORTADDRESS { get { return "Port Address"; } }

        /// <summary>"Serial Number"</summary>
        public static string IDS_DISPLAY_NAME_ASSIGNMENT_SERIALNUMBER { get { return "Serial Number"; } }

        /// <summary>"Connection Type"</summary>
        public static string IDS_DISPLAY_NAME_CONNECTION_TYPE { get { return "Connection Type"; } }

        /// <summary>"Display Name"</summary>
        public static string IDS_DISPLAY_NAME_DISPLAY_NAME { get { return "Display Name"; } }

        /// <summary>"General Settings"</summary>
        public static string IDS_DISPLAY_NAME_GENERAL_SETTINGS { get { return "General Settings"; } }

        /// <summary>"IP Address"</summary>
        public static string IDS_DISPLAY_NAME_IPADDRESS { get { return "IP Address"; } }

        /// <summary>"Multiprocessor Type"</summary>
        public static string IDS_DISPLAY_NAME_MPSYSTEM_TYPE { get { return "Multiprocessor Type"; } }

        /// <summary>"Member Configuration"</summary>
        public static string IDS_DISPLAY_NAME_MP_MEMBER_CONFIGURATION { get { return "Member Configuration"; } }

        /// <summary>"Processor Name"</summary>
        public static string IDS_DISPLAY_NAME_MP_PROCESSORNAME { get { return "Processor Name"; } }

        /// <summary>"Name"</summary>
        public static string IDS_DISPLAY_NAME_NAME { get { return "Name"; } }

        /// <summary>"Net Client"</summary>
        public static string IDS_DISPLAY_NAME_NETCLIENT { get { return "Net Client"; } }

        /// <summary>"Processor Name"</summary>
        public static string IDS_DISPLAY_NAME_PROCESSOR_NAME { get { return "Processor Name"; } }

        /// <summary>"Topology Check"</summary>
        public static string IDS_DISPLAY_NAME_TOPOLOGY_CHECK { get { return "Topology Check"; } }
    }
}
