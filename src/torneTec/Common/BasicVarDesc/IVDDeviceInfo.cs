/*
 * Declares managed views of COM interfaces for device info, related files, user data and variable
 * descriptions, so that .NET code can read and write them through COM interop. Each is marked
 * ComImport with a fixed GUID and TypeIdentifier, so the runtime identifies it by that GUID rather
 * than by its assembly. The members have no managed bodies; the runtime's interop layer supplies
 * them. Strings cross the boundary as BSTR. IVDUserData is declared IUnknown-only and is called
 * through its vtable rather than by dispatch ID.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using torneTec.Common.DataTypes;

namespace torneTec.Common.BasicVarDesc
{
    #region VD IDeviceInfo

    /// <summary>
    /// The Guid must match the COM interface exactly; changing it breaks the cast from the COM
    /// object to this type.
    /// </summary>
    [ComImport]
    [CompilerGenerated]
    [Guid("42B394BB-DA0A-4733-871D-1A00E5BC7CDB")]
    [TypeIdentifier]
    public interface IVDDeviceInfo : IVDBase
    {
        /// <summary>
        /// The DispId on the property and on each accessor must agree and must match the COM
        /// component's. The same value appears in IVDRelatedFile, which causes no conflict because
        /// dispatch IDs are scoped per interface.
        /// </summary>
        [DispId(0x60030004)]
        string ProcessorName { [DispId(0x60030004), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x60030004), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// ServiceID is a plain int and needs no MarshalAs, unlike the string properties.
        /// </summary>
        [DispId(0x60030008)]
        int ServiceID { [DispId(0x60030008), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [DispId(0x60030008), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In] set; }

        [DispId(0x6003000C)]
        string TypeName { [DispId(0x6003000C), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6003000C), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }

    /// <summary>
    /// Shares the IVDBase base with IVDDeviceInfo. FilePathName and FileType are both read-write
    /// BSTR properties.
    /// </summary>
    [ComImport]
    [CompilerGenerated]
    [Guid("146C1264-88E8-4E5A-8450-3627DCA080FD")]
    [TypeIdentifier]
    public interface IVDRelatedFile : IVDBase
    {
        [DispId(0x60030004)]
        string FilePathName { [DispId(0x60030004), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x60030004), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x60030012)]
        string FileType { [DispId(0x60030012), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x60030012), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }

    [ComImport]
    [CompilerGenerated]
    [Guid("95A8095E-188B-4141-989F-F5F7F4FF125C")]
    [TypeIdentifier]
    public interface IVDRelatedFiles : IEnumerable
    {
        /// <summary>
        /// The custom marshaler turns the COM enumerator into a .NET IEnumerator, so foreach over
        /// IVDRelatedFiles works. The new modifier hides IEnumerable.GetEnumerator with this
        /// marshaled version.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Declared InterfaceIsIUnknown, so calls go by vtable position: member order here must match
    /// the COM definition, and no DispIds are used.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    [Guid("36AC4AC9-98E9-4B65-911C-6DDD9970E008")]
    public interface IVDUserData
    {
        /// <summary>
        /// Read-only; the returned object is marshaled as a COM interface pointer.
        /// </summary>
        IUnknowns DataObjects { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// Every property here is read-only and returns a COM interface, marshaled as
    /// UnmanagedType.Interface.
    /// </summary>
    [ComImport]
    [CompilerGenerated]
    [Guid("7BEE4EB6-89B0-4547-AC62-009C861BEC08")]
    [TypeIdentifier]
    public interface IVDVariableDescription : IVDBase
    {
        [DispId(0x60020001)]
        VariableDescription VariableDescription { [DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(0x60030000)]
        IVDVariableDescriptionInfo Information { [DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(0x60030001)]
        DeviceInfos DeviceInfos { [DispId(0x60030001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(0x60030007)]
        RelatedFiles RelatedFiles { [DispId(0x60030007), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// Repeats IVDBase in its base list alongside IVDVariableDescription, and adds the nested
    /// VariableDescriptions collection as one more read-only property.
    /// </summary>
    [ComImport]
    [TypeIdentifier, Guid("92C11A4B-F535-4E90-9A89-6260E0FCBC5F"), CompilerGenerated]
    public interface IVDVariableDescriptionGroup : IVDVariableDescription, IVDBase
    {
        [DispId(0x60040000)]
        VariableDescriptions VariableDescriptions { [DispId(0x60040000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport]
    [TypeIdentifier]
    [CompilerGenerated]
    [Guid("AF061CDB-E5A0-4F0B-AC27-180F7FF96F8A")]
    public interface IVDVariableDescriptionInfo : IVDBase
    {
        /// <summary>
        /// OptionsBitfield is an unsigned 32-bit value passed by value; its setter takes the value
        /// as [In] only.
        /// </summary>
        [DispId(0x6003000A)]
        uint OptionsBitfield { [DispId(0x6003000A), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [DispId(0x6003000A), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In] set; }

        [DispId(0x6003000E)]
        string Name { [DispId(0x6003000E), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x6003000E), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }

    #endregion
}
