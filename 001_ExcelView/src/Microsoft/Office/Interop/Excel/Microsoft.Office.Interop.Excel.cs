/*
 * Declares COM interfaces for Excel's range, sheet collection, workbook collection, workbook and
 * worksheet objects. The Guid attribute ties each one to its Excel type-library interface, and
 * TypeIdentifier lets the runtime treat it as equivalent to the same interface declared elsewhere.
 * Calls on these interfaces go to the running Excel instance through COM, and the DispId numbers
 * name the member to invoke. A worksheet yields Range objects through Cells or its Range indexer,
 * and those ranges are read and written through the default indexer, Value and NumberFormat.
 */
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel {

  /// <summary>
  /// Range is dispatched through IDispatch only, so every member is invoked by its DispId rather
  /// than by a vtable slot.
  /// </summary>
  [TypeIdentifier]
  [Guid("00020846-0000-0000-C000-000000000046")]
  [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
  [ComImport]
  public interface Range : IEnumerable {
    /// <summary>
    /// Because this default member has DispId 0, C# can write sheet.Cells[row, column] = value.
    /// Excel rows and columns count from 1, so Cells[1, 1] is cell A1.
    /// </summary>
    [IndexerName("_Default")]
    [DispId(0)]
    object this[[Optional] [MarshalAs(UnmanagedType.Struct)] [In] object RowIndex, [Optional] [MarshalAs(UnmanagedType.Struct)] [In] object ColumnIndex] { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] [DispId(0)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] [DispId(0)] [param: Optional] [param: MarshalAs(UnmanagedType.Struct)] [param: In] set; }

    [DispId(246)]
    Range EntireColumn { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] [DispId(246)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    [DispId(193)]
    object NumberFormat { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] [DispId(193)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] [DispId(193)] [param: MarshalAs(UnmanagedType.Struct)] [param: In] set; }

    /// <summary>
    /// get_Resize and the Value accessors are declared as plain methods marked SpecialName because
    /// each takes an optional argument, and a C# property cannot take arguments.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [SpecialName]
    [DispId(256)]
    Range get_Resize([Optional] [MarshalAs(UnmanagedType.Struct)] [In] object RowSize, [Optional] [MarshalAs(UnmanagedType.Struct)] [In] object ColumnSize);

    /// <summary>
    /// The Value getter and setter share DispId 6. The setter takes the optional data-type argument
    /// first and the new value second.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(6)]
    [return: MarshalAs(UnmanagedType.Struct)]
    [SpecialName]
    object get_Value([Optional] [MarshalAs(UnmanagedType.Struct)] [In] object RangeValueDataType);

    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
    [DispId(6)]
    [SpecialName]
    void set_Value([Optional] [MarshalAs(UnmanagedType.Struct)] [In] object RangeValueDataType, [Optional] [MarshalAs(UnmanagedType.Struct)] [In] object p1);
  }
  [TypeIdentifier]
  [Guid("000208D7-0000-0000-C000-000000000046")]
  [ComImport]
  public interface Sheets : IEnumerable {
    /// <summary>
    /// LCIDConversion(4) makes the marshaller pass the thread's locale ID as the fifth argument,
    /// after the four optional ones.
    /// </summary>
    [LCIDConversion(4)]
    [DispId(181)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    object Add([Optional] [MarshalAs(UnmanagedType.Struct)] [In] object Before, [Optional] [MarshalAs(UnmanagedType.Struct)] [In] object After, [Optional] [MarshalAs(UnmanagedType.Struct)] [In] object Count, [Optional] [MarshalAs(UnmanagedType.Struct)] [In] object Type);

    /// <summary>
    /// Index may be a 1-based position or a sheet name. The result comes back as IDispatch, so
    /// callers cast it to the worksheet interface they need.
    /// </summary>
    [DispId(170)]
    object this[[MarshalAs(UnmanagedType.Struct)] [In] object Index] { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(170)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
  }
  [Guid("000208DB-0000-0000-C000-000000000046")]
  [DefaultMember("_Default")]
  [TypeIdentifier]
  [ComImport]
  public interface Workbooks : IEnumerable {
    /// <summary>
    /// Template is optional, and LCIDConversion(1) places the locale ID after it as the second
    /// argument.
    /// </summary>
    [LCIDConversion(1)]
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(181)]
    [return: MarshalAs(UnmanagedType.Interface)]
    Workbook Add([Optional] [MarshalAs(UnmanagedType.Struct)] [In] object Template);
  }
  [Guid("000208DA-0000-0000-C000-000000000046")]
  [TypeIdentifier]
  [ComImport]
  public interface _Workbook {
    [DispId(494)]
    Sheets Worksheets { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(494)] get; }
  }
  [TypeIdentifier]
  [Guid("000208D8-0000-0000-C000-000000000046")]
  [ComImport]
  public interface _Worksheet {
    /// <summary>
    /// Excel rejects a sheet name that is longer than 31 characters or contains characters such as
    /// : \ / ? * [ ], so setting this can fail at run time.
    /// </summary>
    [DispId(110)]
    string Name { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(110)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(110)] [param: MarshalAs(UnmanagedType.BStr)] [param: In] set; }

    [DispId(238)]
    Range Cells { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(238)] get; }

    /// <summary>
    /// IndexerName("Range") exposes Excel's Range property as a C# indexer, so sheet["A1"] or
    /// sheet["A1", "B5"] returns that block of cells.
    /// </summary>
    [DispId(197)]
    [IndexerName("Range")]
    Range this[[MarshalAs(UnmanagedType.Struct)] [In] object Cell1, [Optional] [MarshalAs(UnmanagedType.Struct)] [In] object Cell2] { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(197)] [return: MarshalAs(UnmanagedType.Interface)] get; }
  }
}
