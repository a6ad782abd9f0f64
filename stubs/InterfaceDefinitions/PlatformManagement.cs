// Stand-in for the host program's framework, written from the project's callers: torneTec.InterfaceDefinitions.PlatformManagement.
using System;
using System.Collections.Generic;
using torneTec.PlatformManagement.Automation;

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    /// <summary>
    /// An object of the host's platform tree.
    /// </summary>
    public interface IPlatformObject
    {
        string PoName { get; }

        PlatformType ProvidedPlatformType { get; }
    }

    /// <summary>
    /// A platform that is registered with the host.
    /// </summary>
    public interface IPlatformRegister
    {
        IPlatformRegisterInfo RegisterInfo { get; }
    }

    /// <summary>
    /// The registration data of a platform.
    /// </summary>
    public interface IPlatformRegisterInfo
    {
        string Name { get; }

        string BoardName { get; }

        string SerialNumber { get; }

        int PortAddress { get; }

        string IPAddress { get; }

        InterfaceConnectionType ConnectionType { get; }

        /// <summary>
        /// The name of a PlatformType value.
        /// </summary>
        string PlatformType { get; }

        IEnumerable<IPlatformRegisterInfo> Children { get; }

        IDictionary<string, object> Configuration { get; }
    }

    /// <summary>
    /// A searchable group of platform objects.
    /// </summary>
    public interface IPlatformObjectGroup : IEnumerable<IPlatformObject>
    {
        IPlatformObject Find(Predicate<IPlatformObject> match);

        IEnumerable<IPlatformObject> FindAll(Predicate<IPlatformObject> match);
    }

    /// <summary>
    /// Access to the host's platform objects by name.
    /// </summary>
    public interface IPlatformObjectAccess
    {
        Dictionary<string, IPlatformObject> GetPlatformObjects();
    }

    /// <summary>
    /// The host's feature manager.
    /// </summary>
    public interface IFeatureManager
    {
        object GetPlatformObjectAccess();
    }

    /// <summary>
    /// Which children of a platform are selected.
    /// </summary>
    public enum ChildrenSelection
    {
        All,
        OneStep
    }

    /// <summary>
    /// Gives information about a platform.
    /// </summary>
    public interface IPlatformInformation
    {
        object GetPlatformInformation(PlatformInformation poInformation);

        bool HasPlatformInformation(PlatformInformation poInformation);
    }

    /// <summary>
    /// The kinds of platform information.
    /// </summary>
    public enum PlatformInformation
    {
        POMModuleShortName,
        PlatformName,
        ProcessorName,
        SubPlatformIndex,
        PlatformAliasname,
        PhysicalBoardName,
        ExecutableFilePath
    }

    /// <summary>
    /// Keeps additional properties of a platform.
    /// </summary>
    public interface IPlatformProperties
    {
        bool AddProperty(PlatformProperty propertyType, object property);

        bool GetProperty(PlatformProperty propertyType, out object property);

        bool RemoveProperty(PlatformProperty propertyType);

        bool SetProperty(PlatformProperty propertyType, object property);
    }

    /// <summary>
    /// The kinds of additional platform properties.
    /// </summary>
    public enum PlatformProperty
    {
        DeviceInterface
    }

    /// <summary>
    /// A node of the hardware tree.
    /// </summary>
    public interface IHardwareNode
    {
    }

    /// <summary>
    /// Why the host asks for wizard pages.
    /// </summary>
    public enum WizardPurpose
    {
        Configure,
        Create
    }

    /// <summary>
    /// The wizard pages a platform supports.
    /// </summary>
    public enum SupportedPages
    {
        MeasurementHWSetup
    }

    /// <summary>
    /// Tells whether a platform class can be configured.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ConfigureAttribute : Attribute
    {
        public ConfigureAttribute(bool configure)
        {
            Configure = configure;
        }

        public bool Configure { get; }
    }

    /// <summary>
    /// Names the wizard pages a platform class supports.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class WizardPagesAttribute : Attribute
    {
        public WizardPagesAttribute(SupportedPages pages)
        {
            Pages = pages;
        }

        public SupportedPages Pages { get; }
    }
}
