// Stand-in for the host program's framework, written from the project's callers: torneTec.Common.Serialization.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace torneTec.Common.Serialization
{
    /// <summary>
    /// The host's experiment stream: nested named sections of key/value pairs.
    /// </summary>
    public interface IDSSerializeExt
    {
        /// <summary>Creates a child section of the current one and enters it; 0 on success.</summary>
        int NewSection(string name);
        /// <summary>Enters the next unopened child section and returns its name; 0 on success, 1 when none is left.</summary>
        int OpenSection(ref string name);
        /// <summary>Leaves the current section for its parent; 0 on success.</summary>
        int CloseSection();
        /// <summary>Reads a value of the current section as a string; 0 when found, else 1 and null.</summary>
        int ReadData(ref string name, out object value);
        /// <summary>Writes a value, as invariant text, into the current section; 0 on success.</summary>
        int WriteData(string name, object value);
    }

    /// <summary>
    /// The host's experiment file. A root section (name "") holds entries and child sections in
    /// write order. Text format, one item a line, nesting given by leading tabs (depth 0 = root):
    /// "[name]" starts a child section of the section one level up, "key=value" is an entry,
    /// lines starting with "#" and empty lines are ignored. In names, keys and values a backslash
    /// escapes the next character; \n, \r and \t stand for newline, return and tab.
    /// </summary>
    public class DSSerializeStore : IDSSerializeExt
    {
        private class Section
        {
            public string Name;
            public Section Parent;
            public int NextChild;
            public readonly List<KeyValuePair<string, string>> Entries = new List<KeyValuePair<string, string>>();
            public readonly List<Section> Children = new List<Section>();
        }

        private readonly Section m_Root = new Section { Name = "" };
        private Section m_Current;

        /// <summary>Creates an empty store positioned at the root section.</summary>
        public DSSerializeStore()
        {
            m_Current = m_Root;
        }

        /// <summary>A copy of the current section's entries, in write order.</summary>
        public IEnumerable<KeyValuePair<string, string>> Entries
        {
            get { return m_Current.Entries.ToArray(); }
        }

        /// <inheritdoc/>
        public int NewSection(string name)
        {
            var section = new Section { Name = name ?? "", Parent = m_Current };
            m_Current.Children.Add(section);
            m_Current = section;
            return 0;
        }

        /// <inheritdoc/>
        public int OpenSection(ref string name)
        {
            if (m_Current.NextChild >= m_Current.Children.Count)
                return 1;
            m_Current = m_Current.Children[m_Current.NextChild++];
            name = m_Current.Name;
            return 0;
        }

        /// <inheritdoc/>
        public int CloseSection()
        {
            if (m_Current.Parent == null)
                return 1;
            m_Current = m_Current.Parent;
            return 0;
        }

        /// <inheritdoc/>
        public int ReadData(ref string name, out object value)
        {
            string key = name;
            int index = m_Current.Entries.FindIndex(e => e.Key == key);
            value = index < 0 ? null : m_Current.Entries[index].Value;
            return index < 0 ? 1 : 0;
        }

        /// <inheritdoc/>
        public int WriteData(string name, object value)
        {
            string key = name ?? "";
            var entry = new KeyValuePair<string, string>(key, Convert.ToString(value, CultureInfo.InvariantCulture));
            int index = m_Current.Entries.FindIndex(e => e.Key == key);
            if (index < 0)
                m_Current.Entries.Add(entry);
            else
                m_Current.Entries[index] = entry;
            return 0;
        }

        /// <summary>Writes all sections to <paramref name="path"/> (UTF-8).</summary>
        public void Save(string path)
        {
            var text = new StringBuilder("# experiment file\n");
            Write(text, m_Root, 0);
            File.WriteAllText(path, text.ToString(), new UTF8Encoding(false));
        }

        /// <summary>Reads a file written by <see cref="Save"/>; the store starts at its root section.</summary>
        public static DSSerializeStore Load(string path)
        {
            var store = new DSSerializeStore();
            var open = new List<Section> { store.m_Root };
            string[] lines = File.ReadAllText(path, Encoding.UTF8).Split('\n');
            for (int number = 1; number <= lines.Length; number++)
            {
                string content = lines[number - 1].TrimStart('\t').TrimEnd('\r');
                int depth = lines[number - 1].Length - lines[number - 1].TrimStart('\t').Length;
                if (content.Length == 0 || content[0] == '#')
                    continue;
                if (depth >= open.Count)
                    throw new InvalidDataException(path + ":" + number + ": line nested below no section");
                open.RemoveRange(depth + 1, open.Count - depth - 1);
                if (content.Length > 1 && content[0] == '[' && content[content.Length - 1] == ']')
                {
                    var section = new Section { Name = Unescape(content.Substring(1, content.Length - 2)), Parent = open[depth] };
                    open[depth].Children.Add(section);
                    open.Add(section);
                    continue;
                }
                int split = 0;
                while (split < content.Length && content[split] != '=')
                    split += content[split] == '\\' ? 2 : 1;
                if (split >= content.Length)
                    throw new InvalidDataException(path + ":" + number + ": entry without '='");
                open[depth].Entries.Add(new KeyValuePair<string, string>(
                    Unescape(content.Substring(0, split)), Unescape(content.Substring(split + 1))));
            }
            return store;
        }

        private static void Write(StringBuilder text, Section section, int depth)
        {
            string indent = new string('\t', depth);
            foreach (var entry in section.Entries)
                text.Append(indent).Append(Escape(entry.Key, "=[#")).Append('=').Append(Escape(entry.Value, "")).Append('\n');
            foreach (Section child in section.Children)
            {
                text.Append(indent).Append('[').Append(Escape(child.Name, "")).Append("]\n");
                Write(text, child, depth + 1);
            }
        }

        private static string Escape(string s, string specials)
        {
            var text = new StringBuilder();
            foreach (char c in s ?? "")
            {
                int code = "\n\r\t".IndexOf(c);
                if (code >= 0)
                    text.Append('\\').Append("nrt"[code]);
                else if (c == '\\' || specials.IndexOf(c) >= 0)
                    text.Append('\\').Append(c);
                else
                    text.Append(c);
            }
            return text.ToString();
        }

        private static string Unescape(string s)
        {
            var text = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length)
                {
                    text.Append(s[i]);
                    continue;
                }
                int code = "nrt".IndexOf(s[++i]);
                text.Append(code >= 0 ? "\n\r\t"[code] : s[i]);
            }
            return text.ToString();
        }
    }
}
