// Stand-in for the host program's framework, written from the project's callers:
// torneTec.PlatformAdapterObjects.
namespace torneTec.PlatformAdapterObjects
{
    /// <summary>
    /// Tells whether the owner of a setting is disconnected.
    /// </summary>
    public delegate bool IsDisconnectedDelegate();

    /// <summary>
    /// Tells whether the owner of a setting is driven by automation.
    /// </summary>
    public delegate bool IsAutomatedDelegate();

    /// <summary>
    /// The facts an extension can be asked for.
    /// </summary>
    public enum ExtensionInformation
    {
        Name,
        SystemType,
        ProcessorName
    }

    /// <summary>
    /// Answers requests for facts of an extension.
    /// </summary>
    public interface IExtensionInformation
    {
        object GetInformation(ExtensionInformation information);

        bool HasInformation(ExtensionInformation information);
    }
}
