// Stand-in for the host program's framework, written from the project's callers:
// torneTec.PlatformAdapterObjects.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects;

namespace torneTec.PlatformAdapterObjects
{
    /// <summary>
    /// A member of an extension that stands in for one board, driven through the board's driver.
    /// </summary>
    public abstract class PlatformBaseSubstitute : IPlatformObject, IPmSubstitutePlatform
    {
        private readonly PropertyTable properties = new PropertyTable();
        private object variableDescription;
        private ConnectionState connectionState = ConnectionState.Disconnected;

        /// <summary>
        /// The host's feature manager, handed to the driver.
        /// </summary>
        protected object featureManager;

        protected PlatformBaseSubstitute()
        {
            Node = new PlatformNode();
        }

        /// <summary>
        /// The extension this member belongs to.
        /// </summary>
        [Browsable(false)]
        public ExtensionNGBase Parent { get; private set; }

        /// <summary>
        /// The driver of the board.
        /// </summary>
        [Browsable(false)]
        public _Device ComDevice { get; set; }

        /// <summary>
        /// The node of this member in the platform tree.
        /// </summary>
        [Browsable(false)]
        public PlatformNode Node { get; private set; }

        /// <summary>
        /// The name of the member within its extension.
        /// </summary>
        [Browsable(false)]
        public string Name { get; internal set; }

        [Browsable(false)]
        public string DisplayName
        {
            get { return Name; }
        }

        [Browsable(false)]
        public string UniqueName
        {
            get { return PoExperimentName; }
        }

        /// <summary>
        /// The name of the member within the experiment.
        /// </summary>
        [Browsable(false)]
        public string PoExperimentName
        {
            get { return Parent == null ? Name : Parent.Name + "." + Name; }
        }

        /// <summary>
        /// The name the driver is created with.
        /// </summary>
        [Browsable(false)]
        public string DeviceName
        {
            get { return PoExperimentName; }
        }

        [Browsable(false)]
        public bool IsVarDescActive
        {
            get { return variableDescription != null; }
        }

        [Browsable(false)]
        public bool IsAssignable
        {
            get { return Parent != null && Parent.AssignedPlatform != null; }
        }

        [Browsable(false)]
        public ConnectionState ConnectionState
        {
            get { return connectionState; }
        }

        PlatformType IPmSubstitutePlatform.Type
        {
            get { return ProvidedPlatformType; }
        }

        [Browsable(false)]
        public object VariableDescriptions
        {
            get { return variableDescription; }
        }

        [Browsable(false)]
        public object ActiveVariableDescription
        {
            get { return variableDescription; }
        }

        /// <summary>
        /// The automation facade of this member, created from FacadeType when the member joins
        /// its extension.
        /// </summary>
        [Browsable(false)]
        public object AutomationFacade { get; private set; }

        /// <summary>
        /// The variable description of the processor this member stands for.
        /// </summary>
        [Browsable(false)]
        public virtual object VariableDescription
        {
            get { return variableDescription; }
            set
            {
                variableDescription = value;
                GetIDFromVarDesc();
            }
        }

        [Browsable(false)]
        public abstract string Identifier { get; set; }

        [Browsable(false)]
        public abstract string PoName { get; set; }

        [Browsable(false)]
        public abstract PlatformType ProvidedPlatformType { get; }

        [Browsable(false)]
        public abstract Type FacadeType { get; }

        public abstract void CreateComDevice();

        protected abstract void GetIDFromVarDesc();

        protected abstract bool DeserializeSpecialItems(object stream);

        protected abstract bool SerializeSpecialItems(object stream);

        protected abstract void DeserializeOldAssignment(string section, string sPropertyValue);

        public void Connect()
        {
            if (ComDevice.ConnectDevice() == 0)
            {
                connectionState = ConnectionState.Connected;
            }
        }

        public void Disconnect()
        {
            if (ComDevice.DisconnectDevice() == 0)
            {
                connectionState = ConnectionState.Disconnected;
            }
        }

        /// <summary>
        /// Adds a member attribute; an existing one is kept.
        /// </summary>
        public void AddProperty(string name, object value)
        {
            properties.AddIfMissing(name, value);
        }

        public void SetProperty(string name, object value)
        {
            properties[name] = value;
        }

        /// <summary>
        /// The value of a member attribute, or null.
        /// </summary>
        public object GetProperty(string name)
        {
            return properties.Get(name);
        }

        /// <summary>
        /// A member knows no platform facts of its own beyond those its class answers.
        /// </summary>
        public object GetPlatformInformation(PlatformInformation information)
        {
            return null;
        }

        public bool HasPlatformInformation(PlatformInformation information)
        {
            return false;
        }

        internal void Attach(ExtensionNGBase parent, object featureManager, _Device device)
        {
            Parent = parent;
            this.featureManager = featureManager;
            ComDevice = device;
            AutomationFacade = Activator.CreateInstance(FacadeType);
            SubstituteAutomationFacade facade = AutomationFacade as SubstituteAutomationFacade;
            if (facade != null)
            {
                facade.AutomatedObject = this;
            }
        }

        internal bool Serialize(object stream)
        {
            return SerializeSpecialItems(stream);
        }

        internal bool Deserialize(object stream)
        {
            return DeserializeSpecialItems(stream);
        }

        internal void DeserializeOldFormat(IEnumerable<KeyValuePair<string, string>> entries)
        {
            foreach (KeyValuePair<string, string> entry in entries)
            {
                DeserializeOldAssignment(entry.Key, entry.Value);
            }
        }
    }
}
