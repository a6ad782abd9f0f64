// Stand-in for the host program, written from the project's callers: the registered multiprocessor systems, their boards and the feature manager that serves them.
//
// Hardware file format (plain text, one entry per line; blank lines and lines starting with '#'
// are ignored; keys are case-insensitive; fields are separated by ';' and trimmed):
//   System=<name>;<system type DS1005|DS1006>;<connection type>;<IP address or empty>
//   Board=<name>;<board type DS1005|DS1006>;<serial number>;<hex port, e.g. 0x300>;<IP address or empty>;<connection type>;<processor name or empty>;<I/O board count>
// A Board line belongs to the System line before it. Connection types are the names of
// InterfaceConnectionType (Undefined, XIL, Serial, Net, NetworkConnection). System names are unique.
// Any other line throws a FormatException naming the file and line number.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.MPPlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.Platforms.Automation;
using torneTec.PlatformManagement.PlatformObjects;

namespace torneTec.Host
{
    /// <summary>A registered processor board of a multiprocessor system.</summary>
    public class RegisteredBoard : BasePlatformNG, IPlatformRegister, IMultiprocessorMember, IPlatformInformation, IFacadeFactory
    {
        public RegisteredBoard(string name, PlatformType type, string serialNumber, int portAddress, string ipAddress, InterfaceConnectionType connectionType, string processorName, int ioBoardCount)
        {
            RegisterInfo = new PlatformRegisterInfo
            {
                Name = name,
                BoardName = name,
                PlatformType = type.ToString(),
                SerialNumber = serialNumber,
                PortAddress = portAddress,
                IPAddress = ipAddress,
                ConnectionType = connectionType
            };
            ProcessorName = processorName;
            IOBoardCount = ioBoardCount;
            SubPlatformIndex = -1;
        }

        /// <summary>The registration data; the format's one board name serves as Name and BoardName.</summary>
        public PlatformRegisterInfo RegisterInfo { get; private set; }

        IPlatformRegisterInfo IPlatformRegister.RegisterInfo { get { return RegisterInfo; } }

        /// <summary>The processor name, kept in RegisterInfo.Configuration["ProcessorName"]; "" when unset.</summary>
        public string ProcessorName
        {
            get { return (RegisterInfo.Configuration["ProcessorName"] as string) ?? ""; }
            set { RegisterInfo.Configuration["ProcessorName"] = value ?? ""; }
        }

        public int IOBoardCount { get; private set; }

        /// <summary>The board's index in its system, -1 while it belongs to none.</summary>
        public int SubPlatformIndex { get; internal set; }

        /// <summary>The application file the board runs, or null when unknown.</summary>
        public string ExecutableFilePath { get; set; }

        public override string PoName { get { return RegisterInfo.Name; } }

        public override PlatformType ProvidedPlatformType { get { return (PlatformType)Enum.Parse(typeof(PlatformType), RegisterInfo.PlatformType); } }

        public object GetPlatformInformation(PlatformInformation poInformation)
        {
            switch (poInformation)
            {
                case PlatformInformation.PlatformName:
                case PlatformInformation.PlatformAliasname:
                    return RegisterInfo.Name;
                case PlatformInformation.ProcessorName:
                    return ProcessorName;
                case PlatformInformation.PhysicalBoardName:
                    return RegisterInfo.BoardName;
                case PlatformInformation.SubPlatformIndex:
                    return SubPlatformIndex < 0 ? (object)null : SubPlatformIndex;
                case PlatformInformation.ExecutableFilePath:
                    return ExecutableFilePath;
                case PlatformInformation.POMModuleShortName:
                    return RegisterInfo.PlatformType;
                default:
                    return null;
            }
        }

        public bool HasPlatformInformation(PlatformInformation poInformation)
        {
            return GetPlatformInformation(poInformation) != null;
        }

        /// <summary>A new automation facade of the board, of the interface its board type asks for.</summary>
        public object NewFacade(IHardwareNode node)
        {
            string details = string.Format(CultureInfo.InvariantCulture, "{0} serial {1} at 0x{2:X}", RegisterInfo.PlatformType, RegisterInfo.SerialNumber, RegisterInfo.PortAddress);
            if (!string.IsNullOrEmpty(RegisterInfo.IPAddress))
            {
                details += " via " + RegisterInfo.IPAddress;
            }
            BoardFacade facade = ProvidedPlatformType == PlatformType.DS1005 ? (BoardFacade)new DS1005Facade() : new DS1006Facade();
            facade.BoardDetails = details;
            facade.IOPlatforms = new IOPlatformList { Count = IOBoardCount };
            return facade;
        }

        private class IOPlatformList : IPmIOPlatforms
        {
            public int Count { get; set; }
        }

        private abstract class BoardFacade
        {
            public object BoardDetails { get; set; }
            public IPmIOPlatforms IOPlatforms { get; set; }
        }

        private class DS1005Facade : BoardFacade, IPmDS1005Platform { }

        private class DS1006Facade : BoardFacade, IPmDS1006Platform { }
    }

    /// <summary>A registered multiprocessor system and its boards.</summary>
    public class RegisteredSystem : IPlatformObject, IPlatformRegister, IMPConfiguration, IFacadeFactory
    {
        private readonly List<RegisteredBoard> boards = new List<RegisteredBoard>();
        private readonly BoardGroup group = new BoardGroup();

        public RegisteredSystem(string name, PlatformType systemType, InterfaceConnectionType connectionType, string ipAddress)
        {
            SystemType = systemType;
            RegisterInfo = new PlatformRegisterInfo
            {
                Name = name,
                BoardName = name,
                PlatformType = systemType.ToString(),
                IPAddress = ipAddress,
                ConnectionType = connectionType
            };
            AutomationFacade = new BasePlatformNGAutomation();
        }

        public string Name { get { return RegisterInfo.Name; } }
        public string PoName { get { return Name; } }
        public PlatformType ProvidedPlatformType { get { return PlatformType.MPCExperimentAdapter; } }
        public PlatformType SystemType { get; private set; }

        /// <summary>The system's registration data; its Children are the boards' registration data.</summary>
        public PlatformRegisterInfo RegisterInfo { get; private set; }

        IPlatformRegisterInfo IPlatformRegister.RegisterInfo { get { return RegisterInfo; } }

        public IPlatformObjectGroup Platforms { get { return group; } }
        public IList<RegisteredBoard> Boards { get { return boards.AsReadOnly(); } }

        /// <summary>The system's one automation facade; it records what it was asked to load, flash and stop.</summary>
        public BasePlatformNGAutomation AutomationFacade { get; private set; }

        public void AddBoard(RegisteredBoard board)
        {
            board.SubPlatformIndex = boards.Count;
            boards.Add(board);
            group.Add(board);
            RegisterInfo.Children.Add(board.RegisterInfo);
        }

        public object NewFacade(IHardwareNode node)
        {
            return AutomationFacade;
        }

        /// <summary>The boards as the platform group the project searches; Find and enumeration come from the list.</summary>
        private class BoardGroup : List<IPlatformObject>, IPlatformObjectGroup
        {
            IEnumerable<IPlatformObject> IPlatformObjectGroup.FindAll(Predicate<IPlatformObject> match)
            {
                return FindAll(match);
            }
        }
    }

    /// <summary>The host's feature manager: serves the registered multiprocessor systems by name.</summary>
    public class FeatureManager : IFeatureManager, IPlatformObjectAccess
    {
        private readonly List<RegisteredSystem> systems = new List<RegisteredSystem>();

        public IList<RegisteredSystem> Systems { get { return systems.AsReadOnly(); } }

        /// <summary>Registers a system; its name must be unique.</summary>
        public void AddSystem(RegisteredSystem system)
        {
            if (systems.Any(s => s.Name == system.Name))
                throw new ArgumentException("A system named '" + system.Name + "' is already registered.");
            systems.Add(system);
        }

        public object GetPlatformObjectAccess()
        {
            return this;
        }

        public Dictionary<string, IPlatformObject> GetPlatformObjects()
        {
            return systems.ToDictionary(s => s.Name, s => (IPlatformObject)s);
        }

        /// <summary>Reads a hardware file in the format described at the top of this file.</summary>
        public static FeatureManager Load(string path)
        {
            var manager = new FeatureManager();
            RegisteredSystem system = null;
            foreach (HostTextFile.Entry entry in HostTextFile.Read(path))
            {
                switch (entry.Key.ToLowerInvariant())
                {
                    case "system":
                        string[] s = entry.Fields(4);
                        if (manager.systems.Any(x => x.Name == s[0]))
                            throw entry.Error("a system named '" + s[0] + "' is already registered");
                        system = new RegisteredSystem(s[0], ParseBoardType(entry, s[1]), ParseConnection(entry, s[2]), s[3]);
                        manager.AddSystem(system);
                        break;
                    case "board":
                        if (system == null)
                            throw entry.Error("Board comes before any System");
                        string[] b = entry.Fields(8);
                        int ioBoards;
                        if (!int.TryParse(b[7], NumberStyles.None, CultureInfo.InvariantCulture, out ioBoards))
                            throw entry.Error("the I/O board count must be a whole number of 0 or more");
                        system.AddBoard(new RegisteredBoard(b[0], ParseBoardType(entry, b[1]), b[2], ParsePort(entry, b[3]), b[4], ParseConnection(entry, b[5]), b[6], ioBoards));
                        break;
                    default:
                        throw entry.Error("unknown key '" + entry.Key + "'");
                }
            }
            return manager;
        }

        private static PlatformType ParseBoardType(HostTextFile.Entry entry, string text)
        {
            if (text.Equals("DS1005", StringComparison.OrdinalIgnoreCase))
                return PlatformType.DS1005;
            if (text.Equals("DS1006", StringComparison.OrdinalIgnoreCase))
                return PlatformType.DS1006;
            throw entry.Error("the board type must be DS1005 or DS1006, found '" + text + "'");
        }

        private static InterfaceConnectionType ParseConnection(HostTextFile.Entry entry, string text)
        {
            string name = Enum.GetNames(typeof(InterfaceConnectionType)).FirstOrDefault(n => n.Equals(text, StringComparison.OrdinalIgnoreCase));
            if (name == null)
                throw entry.Error("unknown connection type '" + text + "'");
            return (InterfaceConnectionType)Enum.Parse(typeof(InterfaceConnectionType), name);
        }

        private static int ParsePort(HostTextFile.Entry entry, string text)
        {
            string digits = text.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? text.Substring(2) : text;
            int port;
            if (!int.TryParse(digits, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out port) || port < 0)
                throw entry.Error("the port address must be a hexadecimal number, found '" + text + "'");
            return port;
        }
    }
}
