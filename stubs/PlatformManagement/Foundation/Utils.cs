// Stand-in for the host program's framework, written from the project's callers: torneTec.PlatformManagement.Foundation.Utils.
using System;
using System.Globalization;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.MPPlatformInterfaces;
using torneTec.PlatformManagement.PlatformObjects;

namespace torneTec.PlatformManagement.Foundation.Utils
{
    /// <summary>
    /// Reads and writes hex text such as "0x300".
    /// </summary>
    public static class FormatHelper
    {
        /// <summary>
        /// The value of hex <paramref name="text"/> (with or without a 0x prefix, blanks around it
        /// ignored), or <paramref name="fallback"/> when the text is no hex number.
        /// </summary>
        public static int GetHexValue(string text, int fallback)
        {
            if (text == null)
            {
                return fallback;
            }

            string digits = text.Trim();
            if (digits.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                digits = digits.Substring(2);
            }

            int value;
            return int.TryParse(digits, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value) ? value : fallback;
        }

        /// <summary>
        /// "0x" and the upper case hex digits of <paramref name="value"/>, for example "0x300".
        /// </summary>
        public static string GetHexString(int value)
        {
            return "0x" + value.ToString("X", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Checks the network clients that boards are reached through.
    /// </summary>
    public static class NetworkClientsHelper
    {
        /// <summary>
        /// Trims <paramref name="value"/> in place and tells whether it is a dotted IPv4 address or a
        /// host name (labels of letters, digits and hyphens, 1 to 63 characters, not starting or
        /// ending with a hyphen, 253 characters at most). Null or empty is not valid.
        /// </summary>
        public static bool IsValidIpAddressOrHostName(ref string value)
        {
            if (value == null)
            {
                return false;
            }

            value = value.Trim();
            if (value.Length == 0 || value.Length > 253)
            {
                return false;
            }

            string[] labels = value.Split('.');
            if (labels.All(label => label.Length > 0 && label.All(char.IsDigit)))
            {
                int part;
                return labels.Length == 4 && labels.All(label => label.Length <= 3 && int.TryParse(label, out part) && part <= 255);
            }

            return labels.All(IsValidLabel);
        }

        private static bool IsValidLabel(string label)
        {
            return label.Length >= 1 && label.Length <= 63
                && label[0] != '-' && label[label.Length - 1] != '-'
                && label.All(c => (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '-');
        }
    }

    /// <summary>
    /// Makes and checks processor names such as "Processor1".
    /// </summary>
    public static class ProcessorNameGenerator
    {
        /// <summary>The stem of generated names.</summary>
        public const string NameStem = "Processor";

        /// <summary>The longest valid processor name.</summary>
        public const int MaxNameLength = 32;

        /// <summary>
        /// The first name "Processor" + n, n counting up from <paramref name="start"/> (at least 1),
        /// that <paramref name="isTaken"/> does not report as taken.
        /// </summary>
        public static string GetProcessorName(int start, Func<string, bool> isTaken)
        {
            for (int n = Math.Max(start, 1); n < int.MaxValue; n++)
            {
                string name = NameStem + n.ToString(CultureInfo.InvariantCulture);
                if (isTaken == null || !isTaken(name))
                {
                    return name;
                }
            }
            throw new InvalidOperationException("No free processor name is left.");
        }

        /// <summary>
        /// True if <paramref name="name"/> is 1 to 32 characters of letters, digits and underscores,
        /// starting with a letter.
        /// </summary>
        public static bool IsValidProcessorName(string name)
        {
            return !string.IsNullOrEmpty(name) && name.Length <= MaxNameLength
                && IsAsciiLetter(name[0])
                && name.All(c => IsAsciiLetter(c) || (c >= '0' && c <= '9') || c == '_');
        }

        private static bool IsAsciiLetter(char c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
        }
    }

    /// <summary>
    /// Decides which registered platforms an experiment may be assigned to.
    /// </summary>
    public static class AssignmentHelper
    {
        /// <summary>
        /// True if <paramref name="platform"/> exists and no extension holds it: for a multiprocessor
        /// system none of its boards, else the platform itself, has an associated extension.
        /// </summary>
        public static bool IsAssignablePlatform(IPlatformObject platform, IFeatureManager featureManager)
        {
            if (platform == null)
            {
                return false;
            }

            IMPConfiguration system = platform as IMPConfiguration;
            if (system == null)
            {
                return IsFree(platform);
            }
            foreach (IPlatformObject board in system.Platforms)
            {
                if (!IsFree(board))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool IsFree(IPlatformObject platform)
        {
            BasePlatformNG board = platform as BasePlatformNG;
            return board == null || board.AssociatedExtension == null;
        }
    }
}
