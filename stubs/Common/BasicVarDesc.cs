// Stand-in for the host program's framework, written from the project's callers: torneTec.Common.BasicVarDesc, torneTec.Common.DataTypes.
using System.Collections;

namespace torneTec.Common.BasicVarDesc
{
    /// <summary>
    /// Common base of the variable description interfaces.
    /// </summary>
    public interface IVDBase
    {
    }

    /// <summary>
    /// A variable description of a real-time application.
    /// </summary>
    public interface VariableDescription : IVDVariableDescription
    {
    }

    /// <summary>
    /// The devices of a variable description.
    /// </summary>
    public interface DeviceInfos : IEnumerable
    {
        int Count { get; }

        IVDDeviceInfo this[int index] { get; }
    }

    /// <summary>
    /// The variable descriptions of a description group.
    /// </summary>
    public interface VariableDescriptions : IEnumerable
    {
        int Count { get; }

        VariableDescription this[int index] { get; }
    }

    /// <summary>
    /// The related files of a variable description; its elements are IVDRelatedFile.
    /// </summary>
    public interface RelatedFiles : IEnumerable
    {
    }
}

namespace torneTec.Common.DataTypes
{
    /// <summary>
    /// An enumerable collection of arbitrary objects.
    /// </summary>
    public interface IUnknowns : IEnumerable
    {
    }
}
