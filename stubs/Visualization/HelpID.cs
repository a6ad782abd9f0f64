// Stand-in for the host program's framework, written from the project's callers: torneTec.Visualization.
using System;

namespace torneTec.Visualization
{
    /// <summary>
    /// Names the help topic that the property grid opens for a property.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class HelpIDAttribute : Attribute
    {
        /// <summary>
        /// Creates the attribute for the help topic <paramref name="helpID"/>.
        /// </summary>
        public HelpIDAttribute(int helpID)
        {
            HelpID = helpID;
        }

        /// <summary>
        /// The help topic id.
        /// </summary>
        public int HelpID { get; }
    }
}
