// Stand-in for the host program's framework, written from the project's callers: torneTec.PlatformManagement.Automation.
using System;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// How a platform is assigned to registered hardware.
    /// </summary>
    public enum AssignmentMode
    {
        None = 0,
        SerialNumber = 1,
        Exact = SerialNumber,
        PortAddress = 2,
        MODE_equal = PortAddress,
        AddByPortAddress = PortAddress,
        Explicit = 3,
        AutomaticAssignment = 4,
        Ethernet = 5
    }

    /// <summary>
    /// How the host connects to a platform.
    /// </summary>
    public enum InterfaceConnectionType
    {
        Undefined = 0,
        XIL = 1,
        Serial = 2,
        Net = 3,
        NetworkConnection = Net
    }

    /// <summary>
    /// The kinds of platforms.
    /// </summary>
    public enum PlatformType
    {
        DS1005,
        DS1006,
        XilAPI,
        MP_DEVICES,
        MPC2xx2,
        MPCExperimentAdapter,
        MultiprocessorPlatform,
        MLPrototype,
        eDrive
    }

    /// <summary>
    /// What a platform can do through automation.
    /// </summary>
    [Flags]
    public enum Capabilities
    {
        None = 0,
        Connect = 1,
        Disconnect = 2
    }

    /// <summary>
    /// Whether a platform is connected.
    /// </summary>
    public enum ConnectionState
    {
        Disconnected,
        Connected
    }

    /// <summary>
    /// Whether a measurement runs.
    /// </summary>
    public enum MeasurementState
    {
        Stopped,
        Running
    }

    /// <summary>
    /// The calibration state of a platform.
    /// </summary>
    public enum PlatformCalibrationState
    {
        Offline,
        Online
    }

    /// <summary>
    /// The calibration state a platform is about to reach.
    /// </summary>
    public enum PlatformProposedCalibrationState
    {
        Offline,
        Online
    }

    /// <summary>
    /// What starting online calibration does.
    /// </summary>
    public enum OnlineCalibrationBehavior
    {
        None,
        OfflineCalibration,
        StartMeasurement,
        NotAvailable,
        StopControlDesk
    }

    /// <summary>
    /// Automation interface of a multiprocessor platform.
    /// </summary>
    [ComVisible(true)]
    public interface IPmMultiProcessorPlatform
    {
        IPmMultiprocessorGeneralSettings GeneralSettings { get; }

        int MultiprocessorType { get; }

        object ActiveVariableDescription { get; }

        object VariableDescriptions { get; }

        IPmPlatforms Platforms { get; }

        string Name { get; }

        string DisplayName { get; }

        string UniqueName { get; }

        bool IsAssignable { get; }

        ConnectionState ConnectionState { get; }

        Capabilities Capabilities { get; }

        PlatformType Type { get; }

        PlatformCalibrationState CalibrationState { get; }

        PlatformProposedCalibrationState ProposedCalibrationState { get; }

        MeasurementState MeasurementState { get; }

        IPmRealTimeApplication RealTimeApplication { get; }

        void StopOnlineCalibration();

        void LoadRealtimeApplication(string ApplicationFullPath);

        void StopRTP();

        string GetProcessorName(object index);

        void SetProcessorName(object index, string processorName);

        bool CanStartMeasurement();

        bool CanStopMeasurement();

        void StartMeasurement();

        void StopMeasurement();

        void Connect();

        void Disconnect();

        void ClearCompleteFlash();

        void LoadRealTimeApplicationToFlash(string ApplicationFullPath);

        bool CanStartOnlineCalibration();

        bool CanStopOnlineCalibration();

        void StartOnlineCalibration();
    }

    /// <summary>
    /// Automation interface of a multiprocessor member's assignment.
    /// </summary>
    [ComVisible(true)]
    public interface IPmMPMemberAssignment
    {
        int PortAddress { get; set; }

        int SerialNumber { get; set; }

        InterfaceConnectionType ConnectionType { get; set; }

        string NetClient { get; set; }

        AssignmentMode Mode { get; set; }

        bool SupportsAssignmentMode(AssignmentMode Mode);
    }

    /// <summary>
    /// Automation interface of a multiprocessor member.
    /// </summary>
    [ComVisible(true)]
    public interface IPmMPMemberSubstitute
    {
        IPmMPMemberAssignment Assignment { get; }

        object BoardDetails { get; }

        string Name { get; }

        string DisplayName { get; }

        string UniqueName { get; }

        bool IsAssignable { get; }

        ConnectionState ConnectionState { get; }

        Capabilities Capabilities { get; }

        PlatformType Type { get; }

        object VariableDescriptions { get; }

        object ActiveVariableDescription { get; }

        IPmIOPlatforms IOPlatforms { get; }

        void Connect();

        void Disconnect();
    }

    /// <summary>
    /// Automation interface of a substitute platform.
    /// </summary>
    [ComVisible(true)]
    public interface IPmSubstitutePlatform
    {
        string Name { get; }

        string DisplayName { get; }

        string UniqueName { get; }

        bool IsAssignable { get; }

        ConnectionState ConnectionState { get; }

        PlatformType Type { get; }

        object VariableDescriptions { get; }

        object ActiveVariableDescription { get; }

        void Connect();

        void Disconnect();
    }

    /// <summary>
    /// Automation interface of the general settings of a multiprocessor platform.
    /// </summary>
    [ComVisible(true)]
    public interface IPmMultiprocessorGeneralSettings
    {
        OnlineCalibrationBehavior StartOnlineCalibrationBehavior { get; set; }

        bool EnableTopologyCheck { get; set; }
    }

    /// <summary>
    /// Automation interface of a collection of platforms.
    /// </summary>
    [ComVisible(true)]
    public interface IPmPlatforms
    {
        int Count { get; }
    }

    /// <summary>
    /// Automation interface of a real-time application.
    /// </summary>
    [ComVisible(true)]
    public interface IPmRealTimeApplication
    {
    }

    /// <summary>
    /// Automation interface of the I/O platforms of a processor board.
    /// </summary>
    [ComVisible(true)]
    public interface IPmIOPlatforms
    {
        int Count { get; }
    }

    /// <summary>
    /// Automation interface of a processor board of the older kind.
    /// </summary>
    [ComVisible(true)]
    public interface IPmDS1005Platform
    {
        object BoardDetails { get; }

        IPmIOPlatforms IOPlatforms { get; }
    }

    /// <summary>
    /// Automation interface of a processor board of the newer kind.
    /// </summary>
    [ComVisible(true)]
    public interface IPmDS1006Platform
    {
        object BoardDetails { get; }

        IPmIOPlatforms IOPlatforms { get; }
    }
}
