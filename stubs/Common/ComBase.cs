// Stand-in for the host program's framework, written from the project's callers: torneTec.Common.ComBase.
using System.Collections.Generic;

namespace torneTec.Common.ComBase
{
    /// <summary>
    /// A list of strings, such as the selectable texts of a property.
    /// </summary>
    public class Strings
    {
        private readonly List<string> m_Items = new List<string>();

        /// <summary>
        /// Creates an empty list.
        /// </summary>
        public Strings()
        {
        }

        /// <summary>
        /// Appends a string.
        /// </summary>
        public void Add(string item)
        {
            m_Items.Add(item);
        }
    }
}
