// Stand-in for the host program's framework, written from the project's callers: torneTec.PlatformObjects.Common, torneTec.PlatformObjects.Controls, torneTec.PlatformObjects.UITypeEditors.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformObjects.Common;
using torneTec.PlatformObjects.Controls;
using torneTec.Visualization.PropertyGrid;

namespace torneTec.PlatformObjects.Common
{
    /// <summary>
    /// Keeps the network clients entered lately, most recent first, one list per entry name.
    /// </summary>
    public static class RecentNetworkClientsUCDHelper
    {
        /// <summary>The longest a list gets.</summary>
        public const int MaxEntries = 10;

        private static readonly Dictionary<string, List<string>> recent = new Dictionary<string, List<string>>();

        /// <summary>
        /// Puts <paramref name="value"/> first in the list of <paramref name="entryName"/>, dropping an
        /// earlier equal entry (ignoring case) and the oldest beyond <see cref="MaxEntries"/>.
        /// </summary>
        public static void AddToRecentNetworkClientsInUCD(string value, string entryName)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            lock (recent)
            {
                List<string> list;
                if (!recent.TryGetValue(entryName ?? string.Empty, out list))
                {
                    list = new List<string>();
                    recent.Add(entryName ?? string.Empty, list);
                }
                list.RemoveAll(x => string.Equals(x, value, StringComparison.OrdinalIgnoreCase));
                list.Insert(0, value);
                if (list.Count > MaxEntries)
                {
                    list.RemoveRange(MaxEntries, list.Count - MaxEntries);
                }
            }
        }

        /// <summary>
        /// The recent clients of <paramref name="entryName"/>, most recent first; null gives those of
        /// every entry.
        /// </summary>
        public static string[] GetRecentNetworkClients(string entryName)
        {
            lock (recent)
            {
                if (entryName == null)
                {
                    return recent.Values.SelectMany(x => x).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
                }
                List<string> list;
                return recent.TryGetValue(entryName, out list) ? list.ToArray() : new string[0];
            }
        }
    }
}

namespace torneTec.PlatformObjects.Controls
{
    /// <summary>
    /// The port address switch of a board.
    /// </summary>
    public class RotarySwitch
    {
        /// <summary>The highest port address.</summary>
        public const int MaxPortAddress = 0xFFF0;

        /// <summary>The step between port addresses.</summary>
        public const int PortAddressStep = 0x10;

        /// <summary>
        /// True if <paramref name="value"/> is hex text (optionally with 0x) of a port address:
        /// 0 to 0xFFF0 in steps of 0x10.
        /// </summary>
        public static bool IsValidPortString(string value)
        {
            int port = FormatHelper.GetHexValue(value, -1);
            return port >= 0 && port <= MaxPortAddress && port % PortAddressStep == 0;
        }
    }
}

namespace torneTec.PlatformObjects.UITypeEditors
{
    /// <summary>
    /// Drop-down of the sixteen switch positions from 0x300 for a port address.
    /// </summary>
    public class RotarySwitchTypeEditor : UITypeEditor
    {
        /// <summary>The editor shows a drop-down list.</summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>Shows the positions and returns the one chosen.</summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IEnumerable<object> positions = Enumerable.Range(0, 16).Select(i => (object)FormatHelper.GetHexString(0x300 + i * RotarySwitch.PortAddressStep));
            return EditorDropDown.Show(provider, positions, value);
        }
    }

    /// <summary>
    /// Drop-down of the recent network clients of the edited object's entry (all entries when it
    /// names none); the value can also be typed.
    /// </summary>
    public class RecentNetworkClientsTypeEditor : UITypeEditor
    {
        /// <summary>The editor shows a drop-down list.</summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>Shows the recent clients and returns the one chosen.</summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            object instance = context?.Instance;
            if (instance is GridObjectDescriptor shown)
            {
                instance = shown.Target;
            }

            // The edited object may name its list through a RecentNetworkClientsUCDEntryName property.
            PropertyInfo entry = instance?.GetType().GetProperty("RecentNetworkClientsUCDEntryName", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            string entryName = entry != null && entry.PropertyType == typeof(string) ? (string)entry.GetValue(instance, null) : null;
            return EditorDropDown.Show(provider, RecentNetworkClientsUCDHelper.GetRecentNetworkClients(entryName), value);
        }
    }
}
