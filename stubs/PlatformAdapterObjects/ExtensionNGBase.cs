// Stand-in for the host program's framework, written from the project's callers:
// torneTec.PlatformAdapterObjects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesEnums;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.Common.Serialization;
using torneTec.DAQServices;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.Platforms.Automation;
using torneTec.PlatformObjects.Common.Resources;

namespace torneTec.PlatformAdapterObjects
{
    /// <summary>
    /// Base of an extension: a system of members that the host assigns to a registered platform,
    /// connects, measures with and saves with the experiment.
    /// </summary>
    public abstract class ExtensionNGBase : IPlatformObject, IPlatformAssignment2, IPlatformGroup, IMultiprocessorPlatform
    {
        private const string DS_SERIALIZE_NAME = "Name";
        private const string DS_SERIALIZE_DEVICE_TYPE = "DeviceType";
        private const string DS_SERIALIZE_GENERAL_SETTINGS = "GeneralSettings";
        private const string DS_SERIALIZE_ASSIGNMENT = "RootAssignmentInfo";
        private const string DS_SERIALIZE_MEMBER = "Member";

        protected Type assignmentFacadeType;
        protected ExtensionNGExperimentFacade experimentFacade;
        protected ServiceType measurementServiceType;
        protected Type substituteType;
        protected GeneralSettings generalSettings;
        protected string applicationPath;
        protected SubstituteCollection memberCollection = new SubstituteCollection();
        protected DAQSystem daqSystem;

        private IPlatformAssignment2 assignmentFacade;
        private object variableDescription;

        protected ExtensionNGBase()
        {
            Name = "MPSystem";
            ConnectionState = ConnectionState.Disconnected;
            MeasurementState = MeasurementState.Stopped;
            CalibrationState = PlatformCalibrationState.Offline;
        }

        #region Properties

        /// <summary>
        /// The name of the extension in the experiment.
        /// </summary>
        [Browsable(false)]
        public string Name { get; set; }

        [Browsable(false)]
        public string DisplayName
        {
            get { return Name; }
        }

        [Browsable(false)]
        public string UniqueName
        {
            get { return Name; }
        }

        [Browsable(false)]
        public string PoName
        {
            get { return Name; }
        }

        /// <summary>
        /// The host's feature manager, which serves the registered hardware.
        /// </summary>
        [Browsable(false)]
        public IFeatureManager FeatureManager { get; set; }

        [Browsable(false)]
        public GeneralSettings GeneralSettings
        {
            get { return generalSettings; }
        }

        /// <summary>
        /// The experiment attributes of the extension.
        /// </summary>
        [Browsable(false)]
        public ExtensionNGExperimentFacade ExperimentFacade
        {
            get { return experimentFacade; }
        }

        /// <summary>
        /// The real-time application file of the loaded description.
        /// </summary>
        [Browsable(false)]
        public string ApplicationPath
        {
            get { return applicationPath; }
        }

        /// <summary>
        /// The DAQ system that measurements run in, once a measurement was started.
        /// </summary>
        [Browsable(false)]
        public DAQSystem MeasurementSystem
        {
            get { return daqSystem; }
        }

        /// <summary>
        /// The assignment of the system, created from assignmentFacadeType on first use.
        /// </summary>
        [Browsable(false)]
        public IPlatformAssignment2 AssignmentFacade
        {
            get
            {
                if (assignmentFacade == null)
                {
                    assignmentFacade = (IPlatformAssignment2)Activator.CreateInstance(assignmentFacadeType,
                        new IsDisconnectedDelegate(() => ConnectionState == ConnectionState.Disconnected),
                        new IsAutomatedDelegate(() => AutomationFlag.IsSet),
                        this);
                }
                return assignmentFacade;
            }
        }

        [Browsable(false)]
        public AssignmentInfo AssignmentInfo
        {
            get { return (AssignmentInfo)AssignmentFacade.AssignmentInfo; }
            set { AssignmentFacade.AssignmentInfo = value; }
        }

        IAssignmentInfo IPlatformAssignment.AssignmentInfo
        {
            get { return AssignmentInfo; }
            set { AssignmentInfo = (AssignmentInfo)value; }
        }

        [Browsable(false)]
        public IPlatformObject AssignedPlatform { get; private set; }

        /// <summary>
        /// The automation facade of the assigned platform.
        /// </summary>
        [Browsable(false)]
        public object AssignedAutomationFacade { get; private set; }

        [Browsable(false)]
        public bool AssignmentNG
        {
            get { return true; }
        }

        [Browsable(false)]
        public bool IsAssignable
        {
            get { return ConnectionState == ConnectionState.Disconnected; }
        }

        [Browsable(false)]
        public ConnectionState ConnectionState { get; private set; }

        [Browsable(false)]
        public MeasurementState MeasurementState { get; private set; }

        [Browsable(false)]
        public PlatformCalibrationState CalibrationState { get; private set; }

        /// <summary>
        /// Online calibration is proposed while connected, unless the general settings say none.
        /// </summary>
        [Browsable(false)]
        public PlatformProposedCalibrationState ProposedCalibrationState
        {
            get
            {
                return ConnectionState == ConnectionState.Connected && generalSettings != null && generalSettings.StartOnlineCalibrationBehavior != OnlineCalibrationBehavior.None
                    ? PlatformProposedCalibrationState.Online : PlatformProposedCalibrationState.Offline;
            }
        }

        /// <summary>
        /// What can be done now: connect while disconnected, disconnect while connected.
        /// </summary>
        [Browsable(false)]
        public Capabilities Capabilities
        {
            get { return ConnectionState == ConnectionState.Disconnected ? Capabilities.Connect : Capabilities.Disconnect; }
        }

        [Browsable(false)]
        public PlatformType Type
        {
            get { return ProvidedPlatformType; }
        }

        [Browsable(false)]
        public abstract PlatformType ProvidedPlatformType { get; }

        [Browsable(false)]
        public object ActiveVariableDescription
        {
            get { return variableDescription; }
        }

        /// <summary>
        /// The descriptions of the loaded group, or null.
        /// </summary>
        [Browsable(false)]
        public object VariableDescriptions
        {
            get
            {
                IVDVariableDescriptionGroup group = variableDescription as IVDVariableDescriptionGroup;
                return group == null ? null : group.VariableDescriptions;
            }
        }

        [Browsable(false)]
        public virtual string ActiveVariableDescriptionInternal
        {
            get
            {
                IVDVariableDescription description = variableDescription as IVDVariableDescription;
                return description != null && description.Information != null ? description.Information.Name : "---";
            }
        }

        /// <summary>
        /// The application's variable description group; one member is made per description that
        /// this extension accepts. Null unloads the members.
        /// </summary>
        [Browsable(false)]
        public virtual object VariableDescription
        {
            get { return variableDescription; }
            set
            {
                variableDescription = value;
                List<PlatformBaseSubstitute> previous = memberCollection.Cast<PlatformBaseSubstitute>().ToList();
                List<KeyValuePair<PlatformBaseSubstitute, VariableDescription>> loaded = new List<KeyValuePair<PlatformBaseSubstitute, VariableDescription>>();
                IVDVariableDescriptionGroup group = value as IVDVariableDescriptionGroup;
                if (group != null && group.VariableDescriptions != null)
                {
                    for (int i = 0; i < group.VariableDescriptions.Count; i++)
                    {
                        VariableDescription description = group.VariableDescriptions[i];
                        if (!CheckVarDescType(description) && !CheckVarDescTypeMP(description))
                        {
                            continue;
                        }
                        // A member that was loaded from the experiment under the same processor
                        // name takes the description; otherwise a new member is made.
                        string processorName = description.DeviceInfos[0].ProcessorName;
                        PlatformBaseSubstitute member = previous.FirstOrDefault(m => m.GetType() == substituteType
                            && string.Equals(ProcessorNameOf(m), processorName, StringComparison.InvariantCultureIgnoreCase));
                        if (member != null)
                        {
                            previous.Remove(member);
                        }
                        else
                        {
                            member = CreateMember(processorName);
                        }
                        loaded.Add(new KeyValuePair<PlatformBaseSubstitute, VariableDescription>(member, description));
                    }
                }
                foreach (PlatformBaseSubstitute member in previous)
                {
                    RemoveMember(member);
                }
                foreach (KeyValuePair<PlatformBaseSubstitute, VariableDescription> pair in loaded)
                {
                    pair.Key.VariableDescription = pair.Value;
                }
                GetApplicatonFileFromVarDesc();
                AllMembersFinishedVarDescHandling();
            }
        }

        IEnumerable IMultiprocessorPlatform.Platforms
        {
            get { return memberCollection; }
        }

        #endregion

        #region Members

        /// <summary>
        /// The members of the system; members have no children of their own, so both selections
        /// give the same members.
        /// </summary>
        public IEnumerable<IPlatformObject> GetChildren(ChildrenSelection selection)
        {
            return memberCollection.ToArray();
        }

        IPlatformObject[] IPlatformGroup.GetChildren()
        {
            return memberCollection.ToArray();
        }

        private static string ProcessorNameOf(PlatformBaseSubstitute member)
        {
            IExtensionInformation information = member as IExtensionInformation;
            return information == null ? null : information.GetInformation(ExtensionInformation.ProcessorName) as string;
        }

        private PlatformBaseSubstitute CreateMember(string name)
        {
            PlatformBaseSubstitute member = (PlatformBaseSubstitute)Activator.CreateInstance(substituteType);
            member.Attach(this, FeatureManager, new BoardDevice());
            member.Name = name;
            // A new member starts with the system's common assignment settings.
            IAssignmentInfo info = ((IPlatformAssignment)member).AssignmentInfo;
            info.Mode = AssignmentInfo.Mode;
            info.ConnectionType = AssignmentInfo.ConnectionType;
            info.NetClient = AssignmentInfo.NetClient;
            memberCollection.Add(member);
            return member;
        }

        private void RemoveMember(PlatformBaseSubstitute member)
        {
            IPlatformAssignment2 assignment = member as IPlatformAssignment2;
            if (assignment != null && assignment.AssignedPlatform != null)
            {
                assignment.SetAssignedPlatform(null);
            }
            memberCollection.Remove(member);
        }

        #endregion

        #region Overridables

        /// <summary>
        /// Tells whether a single variable description is one of this extension's.
        /// </summary>
        public virtual bool CheckVarDescType(object oVarDesc)
        {
            return CheckVarDescTypeMP(oVarDesc as VariableDescription);
        }

        protected abstract bool CheckVarDescTypeMP(VariableDescription variableDescription);

        protected abstract void GetApplicatonFileFromVarDesc();

        protected abstract void AllMembersFinishedVarDescHandling();

        protected abstract void ManageCOMDeviceConnection();

        protected abstract void SetSubstituteTypeByPlatformTypeEnum(PlatformType platformType);

        protected abstract void SetSubstituteTypeByDeviceTypeEnum(DeviceTypes platformType);

        public abstract object[] ProvideWizardPages(WizardPurpose purpose, int commandID);

        /// <summary>
        /// Connects the members' boards before a measurement.
        /// </summary>
        protected virtual void PrepareMemberDevices()
        {
            foreach (PlatformBaseSubstitute member in memberCollection)
            {
                HandleStack(member.ComDevice.ConnectDevice());
            }
        }

        /// <summary>
        /// The extension's name; other facts are answered by the extension's class.
        /// </summary>
        public virtual object GetInformation(ExtensionInformation information)
        {
            return information == ExtensionInformation.Name ? Name : null;
        }

        #endregion

        #region Assignment

        /// <summary>
        /// Keeps the platform and its automation facade, or dissolves the assignment for null,
        /// and lets the extension manage its devices.
        /// </summary>
        public virtual void SetAssignedPlatform(IPlatformObject platform)
        {
            AssignedPlatform = platform;
            if (platform == null)
            {
                AssignedAutomationFacade = null;
                MeasurementState = MeasurementState.Stopped;
                CalibrationState = PlatformCalibrationState.Offline;
                ConnectionState = ConnectionState.Disconnected;
            }
            else
            {
                IFacadeFactory factory = platform as IFacadeFactory;
                AssignedAutomationFacade = factory == null ? null : factory.NewFacade(null);
                IPlatformRegister register = platform as IPlatformRegister;
                AssignmentFacade.AssignFromRegisterInfo(AssignmentInfo.Mode, register == null ? null : register.RegisterInfo);
            }
            ManageCOMDeviceConnection();
        }

        void IPlatformAssignment.AssignFromRegisterInfo(AssignmentMode mode, IPlatformRegisterInfo registerInfo)
        {
            AssignmentFacade.AssignFromRegisterInfo(mode, registerInfo);
        }

        #endregion

        #region Connection, measurement and calibration

        public void Connect()
        {
            if (AssignedPlatform == null)
            {
                throw new COMException(CommonResources.IDS_EXCEPT_METHOD_NOT_AVAILABLE_DEVICE_DISCONNECTED);
            }
            ConnectionState = ConnectionState.Connected;
            ManageCOMDeviceConnection();
        }

        public void Disconnect()
        {
            MeasurementState = MeasurementState.Stopped;
            CalibrationState = PlatformCalibrationState.Offline;
            ConnectionState = ConnectionState.Disconnected;
            ManageCOMDeviceConnection();
        }

        public bool CanStartMeasurement()
        {
            return ConnectionState == ConnectionState.Connected && MeasurementState == MeasurementState.Stopped;
        }

        public bool CanStopMeasurement()
        {
            return MeasurementState == MeasurementState.Running;
        }

        public void StartMeasurement()
        {
            if (!CanStartMeasurement())
            {
                throw new COMException(CommonResources.IDS_EXCEPT_METHOD_NOT_AVAILABLE_DEVICE_DISCONNECTED);
            }
            daqSystem = new DAQSystem(measurementServiceType);
            PrepareMemberDevices();
            MeasurementState = MeasurementState.Running;
        }

        public void StopMeasurement()
        {
            MeasurementState = MeasurementState.Stopped;
        }

        public bool CanStartOnlineCalibration()
        {
            return ConnectionState == ConnectionState.Connected && CalibrationState == PlatformCalibrationState.Offline;
        }

        public bool CanStopOnlineCalibration()
        {
            return CalibrationState == PlatformCalibrationState.Online;
        }

        public void StartOnlineCalibration()
        {
            if (!CanStartOnlineCalibration())
            {
                throw new COMException(CommonResources.IDS_EXCEPT_METHOD_NOT_AVAILABLE_DEVICE_DISCONNECTED);
            }
            CalibrationState = PlatformCalibrationState.Online;
        }

        public void StopOnlineCalibration()
        {
            CalibrationState = PlatformCalibrationState.Offline;
        }

        /// <summary>
        /// Loads a real-time application onto the assigned platform.
        /// </summary>
        public void LoadRealtimeApplication(string applicationFullPath)
        {
            BasePlatformNGAutomation automation = AssignedAutomationFacade as BasePlatformNGAutomation;
            if (automation == null)
            {
                throw new COMException(CommonResources.IDS_EXCEPT_METHOD_NOT_AVAILABLE_DEVICE_DISCONNECTED);
            }
            automation.LoadRealtimeApplication(applicationFullPath);
        }

        /// <summary>
        /// A non-zero result code of a driver call fails an automation call and is reported on
        /// the host's message output otherwise.
        /// </summary>
        protected void HandleStack(int stack)
        {
            if (stack == 0)
            {
                return;
            }
            string message = string.Format("{0}: driver call failed with code {1}.", Name, stack);
            if (AutomationFlag.IsSet)
            {
                throw new COMException(message, stack);
            }
            Console.Error.WriteLine(message);
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Writes the general settings, the system's assignment info and a section per member.
        /// </summary>
        public virtual bool Serialize(object stream)
        {
            IDSSerializeExt ds = stream as IDSSerializeExt;
            if (ds == null)
            {
                return false;
            }
            bool ok = true;
            ds.WriteData(DS_SERIALIZE_NAME, Name);
            ds.NewSection(DS_SERIALIZE_GENERAL_SETTINGS);
            ok &= generalSettings.Serialize(ds);
            ds.CloseSection();
            ds.NewSection(DS_SERIALIZE_ASSIGNMENT);
            ds.WriteData("Mode", (int)AssignmentInfo.Mode);
            ds.WriteData("ConnectionType", (int)AssignmentInfo.ConnectionType);
            ds.WriteData("NetClient", AssignmentInfo.NetClient ?? "");
            ds.WriteData("PlatformType", AssignmentInfo.PlatformType);
            ds.WriteData("BoardName", AssignmentInfo.BoardName ?? "");
            ds.WriteData("TopologyCheck", AssignmentInfo.TopologyCheck ? 1 : 0);
            ds.CloseSection();
            foreach (PlatformBaseSubstitute member in memberCollection)
            {
                ds.NewSection(DS_SERIALIZE_MEMBER);
                ds.WriteData(DS_SERIALIZE_DEVICE_TYPE, (int)(DeviceTypes)Enum.Parse(typeof(DeviceTypes), member.ProvidedPlatformType.ToString()));
                ds.WriteData(DS_SERIALIZE_NAME, member.Name ?? "");
                ok &= member.Serialize(ds);
                ds.CloseSection();
            }
            return ok;
        }

        /// <summary>
        /// Reads what Serialize wrote, recreating the members; keys of the older flat format go
        /// to the general settings and to the members.
        /// </summary>
        public virtual bool Deserialize(object stream)
        {
            DSSerializeStore ds = stream as DSSerializeStore;
            if (ds == null)
            {
                return false;
            }
            foreach (PlatformBaseSubstitute member in memberCollection.Cast<PlatformBaseSubstitute>().ToList())
            {
                RemoveMember(member);
            }
            bool ok = true;
            string name = DS_SERIALIZE_NAME;
            object value;
            if (ds.ReadData(ref name, out value) == 0)
            {
                Name = (string)value;
            }
            generalSettings.DeserializeOldFormat(ds.Entries.Where(e => e.Key != DS_SERIALIZE_NAME));
            string section = "";
            while (ds.OpenSection(ref section) == 0)
            {
                switch (section)
                {
                    case DS_SERIALIZE_GENERAL_SETTINGS:
                        ok &= generalSettings.Deserialize(ds);
                        break;
                    case DS_SERIALIZE_ASSIGNMENT:
                        DeserializeRootAssignment(ds);
                        break;
                    case DS_SERIALIZE_MEMBER:
                        ok &= DeserializeMember(ds);
                        break;
                }
                ds.CloseSection();
                section = "";
            }
            return ok;
        }

        private void DeserializeRootAssignment(DSSerializeStore ds)
        {
            Dictionary<string, string> entries = ds.Entries.ToDictionary(e => e.Key, e => e.Value);
            int number;
            PlatformType platformType;
            string text;
            if (entries.TryGetValue("Mode", out text) && int.TryParse(text, out number))
            {
                AssignmentInfo.Mode = (AssignmentMode)number;
            }
            if (entries.TryGetValue("ConnectionType", out text) && int.TryParse(text, out number))
            {
                AssignmentInfo.ConnectionType = (InterfaceConnectionType)number;
            }
            if (entries.TryGetValue("PlatformType", out text) && Enum.TryParse(text, out platformType))
            {
                AssignmentInfo.PlatformType = platformType;
            }
            if (entries.TryGetValue("TopologyCheck", out text))
            {
                AssignmentInfo.TopologyCheck = text == "1";
            }
            entries.TryGetValue("NetClient", out text);
            AssignmentInfo.NetClient = text;
            entries.TryGetValue("BoardName", out text);
            AssignmentInfo.BoardName = text;
        }

        private bool DeserializeMember(DSSerializeStore ds)
        {
            Dictionary<string, string> entries = ds.Entries.ToDictionary(e => e.Key, e => e.Value);
            string text;
            int deviceType;
            if (entries.TryGetValue(DS_SERIALIZE_DEVICE_TYPE, out text) && int.TryParse(text, out deviceType))
            {
                SetSubstituteTypeByDeviceTypeEnum((DeviceTypes)deviceType);
            }
            if (substituteType == null)
            {
                return false;
            }
            entries.TryGetValue(DS_SERIALIZE_NAME, out text);
            PlatformBaseSubstitute member = CreateMember(text);
            bool ok = member.Deserialize(ds);
            member.DeserializeOldFormat(entries.Where(e => e.Key != DS_SERIALIZE_NAME && e.Key != DS_SERIALIZE_DEVICE_TYPE));
            return ok;
        }

        #endregion
    }
}
