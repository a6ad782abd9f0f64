// Stand-in for the host program's framework, written from the project's callers:
// torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess.

namespace torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess
{
    /// <summary>
    /// The processor board types the board access library tells apart.
    /// </summary>
    public enum ClibPlatformType
    {
        /// <summary>A DS1005 processor board.</summary>
        DS1005 = 1,
        /// <summary>A DS1006 processor board.</summary>
        DS1006 = 2
    }
}
