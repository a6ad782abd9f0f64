// Stand-in for the host program, written from the project's callers: the variable description of a loaded multiprocessor application.
//
// Application file format (plain text, one entry per line; blank lines and lines starting with '#'
// are ignored; keys are case-insensitive; fields are separated by ';' and trimmed):
//   Name=<application name>                          optional; defaults to the file name
//   Options=<unsigned decimal options bitfield>      optional; defaults to 0 (bit 2: initial values)
//   File=<file type>;<path>                          a file of the application, e.g. sdf
//   Processor=<processor name>;<board type>;<service id>    one description per processor
//   ProcessorFile=<file type>;<path>                 a file of the processor before it, e.g. ApplicationImage
// Any other line throws a FormatException naming the file and line number.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.DataTypes;

namespace torneTec.Host
{
    /// <summary>One device (processor board) of a variable description.</summary>
    public class DeviceInfo : IVDDeviceInfo
    {
        public string ProcessorName { get; set; }
        public int ServiceID { get; set; }
        public string TypeName { get; set; }
    }

    /// <summary>A file that belongs to a variable description.</summary>
    public class RelatedFile : IVDRelatedFile
    {
        public string FilePathName { get; set; }
        public string FileType { get; set; }
    }

    /// <summary>Name and option flags of a variable description.</summary>
    public class DescriptionInfo : IVDVariableDescriptionInfo
    {
        public uint OptionsBitfield { get; set; }
        public string Name { get; set; }
    }

    /// <summary>An ordered list that the variable description collections are built on.</summary>
    public class HostList<T> : IEnumerable
    {
        private readonly List<T> items = new List<T>();

        public int Count { get { return items.Count; } }
        public T this[int index] { get { return items[index]; } }

        public void Add(T item)
        {
            items.Add(item);
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    /// <summary>The devices of a variable description.</summary>
    public class DeviceInfoList : HostList<IVDDeviceInfo>, DeviceInfos { }

    /// <summary>The related files of a variable description, enumerable through both file collection interfaces.</summary>
    public class RelatedFileList : HostList<IVDRelatedFile>, RelatedFiles, IVDRelatedFiles { }

    /// <summary>The variable descriptions of a group.</summary>
    public class DescriptionList : HostList<VariableDescription>, VariableDescriptions { }

    /// <summary>The user objects attached to a variable description.</summary>
    public class UserObjectList : HostList<object>, IUnknowns { }

    /// <summary>What a processor description and a description group share: information, devices and files.</summary>
    public abstract class DescriptionBase : VariableDescription
    {
        private readonly DescriptionInfo information;
        protected readonly DeviceInfoList deviceInfos = new DeviceInfoList();
        protected readonly RelatedFileList files = new RelatedFileList();

        protected DescriptionBase(string name, uint options)
        {
            information = new DescriptionInfo { Name = name, OptionsBitfield = options };
        }

        public VariableDescription VariableDescription { get { return this; } }
        public IVDVariableDescriptionInfo Information { get { return information; } }
        public DeviceInfos DeviceInfos { get { return deviceInfos; } }
        public RelatedFiles RelatedFiles { get { return files; } }

        public void AddFile(string fileType, string filePathName)
        {
            files.Add(new RelatedFile { FileType = fileType, FilePathName = filePathName });
        }
    }

    /// <summary>The variable description of one processor of a multiprocessor application.</summary>
    public class ProcessorDescription : DescriptionBase, IVDUserData
    {
        private readonly UserObjectList dataObjects = new UserObjectList();

        /// <summary>Describes the processor; the description is named after the processor.</summary>
        public ProcessorDescription(string processorName, string typeName, int serviceId, uint options)
            : base(processorName, options)
        {
            deviceInfos.Add(new DeviceInfo { ProcessorName = processorName, TypeName = typeName, ServiceID = serviceId });
            dataObjects.Add(files);
        }

        /// <summary>Holds one user object: the processor's own files (the same list as RelatedFiles).</summary>
        public IUnknowns DataObjects { get { return dataObjects; } }
    }

    /// <summary>The variable description group of a multiprocessor application: one description per processor.</summary>
    public class ApplicationDescription : DescriptionBase, IVDVariableDescriptionGroup
    {
        private readonly DescriptionList processors = new DescriptionList();

        public ApplicationDescription(string name, uint options)
            : base(name, options)
        {
        }

        public VariableDescriptions VariableDescriptions { get { return processors; } }

        public void AddProcessor(ProcessorDescription processor)
        {
            processors.Add(processor);
        }

        /// <summary>Reads an application file (format at the top of this file); processors take the application's options.</summary>
        public static ApplicationDescription Load(string path)
        {
            var application = new ApplicationDescription(Path.GetFileNameWithoutExtension(path), 0);
            var info = (DescriptionInfo)application.Information;
            ProcessorDescription processor = null;
            foreach (HostTextFile.Entry entry in HostTextFile.Read(path))
            {
                switch (entry.Key.ToLowerInvariant())
                {
                    case "name":
                        info.Name = entry.Fields(1)[0];
                        break;
                    case "options":
                        uint options;
                        if (!uint.TryParse(entry.Value, NumberStyles.None, CultureInfo.InvariantCulture, out options))
                            throw entry.Error("Options must be an unsigned decimal number");
                        info.OptionsBitfield = options;
                        break;
                    case "file":
                        string[] file = entry.Fields(2);
                        application.AddFile(file[0], file[1]);
                        break;
                    case "processor":
                        string[] cpu = entry.Fields(3);
                        int serviceId;
                        if (!int.TryParse(cpu[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out serviceId))
                            throw entry.Error("the service id must be a whole number");
                        processor = new ProcessorDescription(cpu[0], cpu[1], serviceId, 0);
                        application.AddProcessor(processor);
                        break;
                    case "processorfile":
                        if (processor == null)
                            throw entry.Error("ProcessorFile comes before any Processor");
                        string[] own = entry.Fields(2);
                        processor.AddFile(own[0], own[1]);
                        break;
                    default:
                        throw entry.Error("unknown key '" + entry.Key + "'");
                }
            }
            foreach (ProcessorDescription each in application.processors)
            {
                ((DescriptionInfo)each.Information).OptionsBitfield = info.OptionsBitfield;
            }
            return application;
        }
    }

    /// <summary>Reads the host's plain text files: Key=Value lines with ';' separated fields.</summary>
    internal static class HostTextFile
    {
        internal class Entry
        {
            public string Path, Key, Value;
            public int Line;

            public FormatException Error(string message)
            {
                return new FormatException(string.Format("{0}, line {1}: {2}", Path, Line, message));
            }

            /// <summary>Splits the value into exactly <paramref name="count"/> trimmed fields; the first must not be empty.</summary>
            public string[] Fields(int count)
            {
                string[] fields = count == 1 ? new[] { Value } : Value.Split(';');
                if (fields.Length != count)
                    throw Error(string.Format("{0} expects {1} fields separated by ';', found {2}", Key, count, fields.Length));
                for (int i = 0; i < fields.Length; i++)
                    fields[i] = fields[i].Trim();
                if (fields[0].Length == 0)
                    throw Error("the first field of " + Key + " is empty");
                return fields;
            }
        }

        public static IEnumerable<Entry> Read(string path)
        {
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                string text = lines[i].Trim();
                if (text.Length == 0 || text.StartsWith("#"))
                    continue;
                var entry = new Entry { Path = path, Line = i + 1 };
                int equals = text.IndexOf('=');
                if (equals <= 0)
                    throw entry.Error("expected Key=Value, found '" + text + "'");
                entry.Key = text.Substring(0, equals).Trim();
                entry.Value = text.Substring(equals + 1).Trim();
                yield return entry;
            }
        }
    }
}
