namespace FensaRia
{
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable CS1591

#if !WBLINK_INTERFACES // 007 (Interop.FensaRia) builds this file without these: it holds the fuller _X, the FormatLink enum and the coclass types the callers use
  /// <summary>
  /// Marshalled by value to the COM side in field order, so fields must not be reordered, added or
  /// removed without the native layout changing to match.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct FormatLink
  {
    public FieldFormatTypes FieldForm;
    public MatchingFieldTypes MatchingField;
    public PeriodFormatTypes PeriodForm;
    public double Num;
    public double Str;
    public DateTime DateToFormat;
    public double Number;
    public double Montant;
    /// <summary>
    /// Strings in a sequential struct are marshalled by the default string rules for structs, not
    /// as the BStr used by the method parameters in this file.
    /// </summary>
    public string Period;
    public string Format;
    public string Locale;
  }

  /// <summary>
  /// Coclass declaration. Creating one with new asks COM for the class by this CLSID, so the class
  /// must be registered on the machine.
  /// </summary>
  [Guid("1606E6F7-D9EA-4F12-817B-268C195BC309")]
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(TypeLibTypeFlags.FCanCreate)]
  [ComImport]
  public class Comptes : FensaRia._Comptes
  {
  }

  [Guid("9C4B1030-6A0A-460D-BC73-21A5AAD16AF4")]
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(TypeLibTypeFlags.FCanCreate)]
  [ComImport]
  public class BookYears : FensaRia._BookYears
  {
  }

  [Guid("59F60C71-AFC1-461C-ACF9-FBE76ED4463C")]
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(TypeLibTypeFlags.FCanCreate)]
  [ComImport]
  public class Import : FensaRia._Import
  {
  }

  [Guid("1E259046-1573-4358-B274-2ED2E0015C6A")]
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(TypeLibTypeFlags.FCanCreate)]
  [ComImport]
  public class Dossiers : FensaRia._Dossiers
  {
  }

  [Guid("D2C107EB-A1A2-401B-A626-28A0E4413779")]
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(TypeLibTypeFlags.FCanCreate)]
  [ComImport]
  public class Options : FensaRia._Options
  {
  }

  [Guid("608F07E1-5063-4A08-86E3-E22DB8860E8D")]
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(TypeLibTypeFlags.FCanCreate)]
  [ComImport]
  public class Param : FensaRia._Param
  {
  }

  [Guid("55B9B7E4-6E14-4A96-9BB7-C5D6836F5555")]
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(TypeLibTypeFlags.FCanCreate)]
  [ComImport]
  public class Warnings : FensaRia._Warnings
  {
  }

  [Guid("528B2C3D-E510-42C2-813A-C5F8B776D84F")]
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(TypeLibTypeFlags.FCanCreate)]
  [ComImport]
  public class ErrorCodes : FensaRia._ErrorCodes
  {
  }

  [Guid("D1317AB4-6E6D-4E6E-9D06-3F28FE335AC4")]
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(TypeLibTypeFlags.FCanCreate)]
  [ComImport]
  public class FatalErrors : FensaRia._FatalErrors
  {
  }

  [Guid("A587CBFF-179F-4A5E-8AE5-BEF1D1DAB0A7")]
  [ClassInterface(ClassInterfaceType.None)]
  [TypeLibType(TypeLibTypeFlags.FCanCreate)]
  [ComImport]
  public class SocAnalyticalParam : FensaRia._SocAnalyticalParam
  {
  }

  /// <summary>
  /// These interfaces have no members, so only IDispatch or a cast to another interface can reach
  /// their members.
  /// </summary>
  [Guid("F89F51D2-8C45-481B-8D58-9B08C4489B4F")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComImport]
  public interface _Comptes
  {
  }

  [Guid("54D0F35A-EC38-4196-8D35-5FEE174FBCF1")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComImport]
  public interface _BookYears
  {
  }
#endif

  [Guid("069CCD5D-A337-4E34-9E51-8EC49D42A646")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComImport]
  public interface _Import
  {
    /// <summary>
    /// Dispatch ids of the form 0x4003xxxx belong to settable object properties. The same id must
    /// stay on the property and on both accessors so late-bound and early-bound calls agree.
    /// </summary>
    [DispId(1073938432)]
    ErrorCodes ErrorCodes
    {
      [DispId(1073938432), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get;
      [DispId(1073938432), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    /// <summary>
    /// Placeholder that keeps the vtable slot count in step with the COM interface. Removing it
    /// shifts every later method onto the wrong slot, so early-bound calls would reach the wrong
    /// native entry.
    /// </summary>
    [SpecialName]
    void _VtblGap1_1();
    [DispId(1073938433)]
    Warnings Warnings
    {
      [DispId(1073938433), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get;
      [DispId(1073938433), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [SpecialName]
    void _VtblGap2_1();
    [DispId(1073938434)]
    FatalErrors FatalErrors
    {
      [DispId(1073938434), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get;
      [DispId(1073938434), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [SpecialName]
    void _VtblGap3_1();
    /// <summary>
    /// Write-only property: there is no getter, so the struct can be handed to the import object
    /// but not read back through this interface.
    /// </summary>
    FormatLink LinkFormat { [DispId(1745027072), MethodImpl(MethodImplOptions.InternalCall)] set; }
    [SpecialName]
    void _VtblGap4_1();
    [DispId(1610809345), MethodImpl(MethodImplOptions.InternalCall)]
    bool SetDefaultPeriod([In, MarshalAs(UnmanagedType.BStr)] string sNewPeriod);

    [DispId(1610809346), MethodImpl(MethodImplOptions.InternalCall)]
    bool FileFormat([In, MarshalAs(UnmanagedType.BStr)] string FileType);

    [DispId(1610809347), MethodImpl(MethodImplOptions.InternalCall)]
    bool Directory([In, MarshalAs(UnmanagedType.BStr)] string vNewValue);

    /// <summary>
    /// Both arguments are optional and passed by reference, so the COM side may write back a
    /// changed path or flag. EraseExisting is true when the caller omits it.
    /// </summary>
    [DispId(1610809348), MethodImpl(MethodImplOptions.InternalCall)]
    bool Backup([Optional, In, Out, MarshalAs(UnmanagedType.BStr)] ref string WayForBackup, [Optional, DefaultParameterValue(true), In, Out] ref bool EraseExisting);

    [DispId(1610809349), MethodImpl(MethodImplOptions.InternalCall)]
    bool SigFieldToExclude([In, MarshalAs(UnmanagedType.BStr)] string sigFieldString);

    [DispId(1610809350), MethodImpl(MethodImplOptions.InternalCall)]
    bool SigParamFieldLink([In, MarshalAs(UnmanagedType.BStr)] string sigFieldString);

    /// <summary>
    /// Returns a short status rather than throwing. Callers look at ErrorCodes, Warnings and
    /// FatalErrors on this object for details.
    /// </summary>
    [DispId(1610809351), MethodImpl(MethodImplOptions.InternalCall)]
    short Execute();

    [DispId(1610809352), MethodImpl(MethodImplOptions.InternalCall)]
    bool test();
  }

#if !WBLINK_INTERFACES
  [Guid("DF0934B9-9252-4C05-806B-383C4C136055")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComImport]
  public interface _Dossiers
  {
  }

  /// <summary>
  /// Marked dual and dispatchable, so it can be reached both through IDispatch and through the
  /// vtable.
  /// </summary>
  [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("7A7C48FF-15E6-4367-9679-7B9B38AE568E"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComImport]
  public interface _Options
  {
  }
#endif

  [Guid("4D934226-A202-4A64-9578-B96F1038C2A3")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComImport]
  public interface _Param
  {
    [DispId(1073938432)]
    BookYears BookYears
    {
      [DispId(1073938432), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get;
      [DispId(1073938432), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [SpecialName]
    void _VtblGap1_1();
    [DispId(1745027077)]
    string ShortName
    {
      [DispId(1745027077), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get;
    }

    [DispId(1745027076)]
    string PathName
    {
      [DispId(1745027076), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get;
    }

    [SpecialName]
    void _VtblGap2_1();
    [DispId(1745027074)]
    short CurrentBookYearNumber
    {
      [DispId(1745027074), MethodImpl(MethodImplOptions.InternalCall)] get;
    }

    [SpecialName]
    void _VtblGap3_1();
    /// <summary>
    /// The indexer is exposed to COM under the name Value. Changing IndexerName would break callers
    /// that bind to Value by name.
    /// </summary>
    [IndexerName("Value")]
    [DispId(1745027072)]
    string this[[In, MarshalAs(UnmanagedType.BStr)] string ParamName]
    {
      [DispId(1745027072), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get;
    }

    [SpecialName]
    void _VtblGap4_1();
    /// <summary>
    /// Langue is optional and by reference, so the COM side may update it. CodeUser and CliFou are
    /// passed in only.
    /// </summary>
    [DispId(1610809351), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)]
    string VATInternalCode([In, MarshalAs(UnmanagedType.BStr)] string CodeUser, [In, MarshalAs(UnmanagedType.BStr)] string CliFou, [Optional, In, Out, MarshalAs(UnmanagedType.BStr)] ref string Langue);

    /// <summary>
    /// DateTime is marshalled as an OLE Automation DATE, so accuracy below the millisecond and the
    /// DateTimeKind are not carried across.
    /// </summary>
    [DispId(1610809352), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)]
    string PeriodInternalCode([In] DateTime ccDate);

    [SpecialName]
    void _VtblGap5_1();
    [DispId(1610809354), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)]
    string IsNetwork();

    [SpecialName]
    void _VtblGap6_1();
    /// <summary>
    /// Returned as a VARIANT, so the caller receives whatever numeric or empty type the COM side
    /// puts there and must convert it itself.
    /// </summary>
    [DispId(1610809356), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Struct)]
    object VatRate([In, MarshalAs(UnmanagedType.BStr)] string InternCodeVat);

    [DispId(1610809357), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)]
    string VatAcc1([In, MarshalAs(UnmanagedType.BStr)] string InternCodeVat);

    [DispId(1610809358), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)]
    string VatAcc2([In, MarshalAs(UnmanagedType.BStr)] string InternCodeVat);
  }

  [Guid("A0D469CB-2A86-44D7-8106-796CAD730A95")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComImport]
  public interface _Warnings
  {
  }

#if !WBLINK_INTERFACES
  [Guid("4DD60FCB-64DF-4A56-A9D3-32B54A852A47")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComImport]
  public interface _ErrorCodes
  {
  }

  [Guid("5694B5F8-28F6-44F2-8C8E-14C721475F48")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComImport]
  public interface _FatalErrors
  {
  }
#endif

  [Guid("7717FD5F-8F88-408C-B566-75123F2D9E5E")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComImport]
  public interface _ObdalinObject
  {
    /// <summary>
    /// Customers, Suppliers and Accounts all use the same Comptes coclass type. Only the dispatch
    /// id tells them apart.
    /// </summary>
    [DispId(1073938432)]
    Comptes Customers
    {
      [DispId(1073938432), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get;
      [DispId(1073938432), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [SpecialName]
    void _VtblGap1_1();
    [DispId(1073938433)]
    Comptes Suppliers
    {
      [DispId(1073938433), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get;
      [DispId(1073938433), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [SpecialName]
    void _VtblGap2_1();
    [DispId(1073938434)]
    Comptes Accounts
    {
      [DispId(1073938434), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get;
      [DispId(1073938434), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [SpecialName]
    void _VtblGap3_1();
    [DispId(1073938435)]
    SocAnalyticalParam Analytical
    {
      [DispId(1073938435), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get;
      [DispId(1073938435), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [SpecialName]
    void _VtblGap4_1();
    /// <summary>
    /// Holds eighteen slots between Analytical and Import. The count must match the native
    /// interface exactly, or every later member is called through the wrong slot.
    /// </summary>
    [SpecialName]
    void _VtblGap5_18();
    [DispId(1073938442)]
    Import Import
    {
      [DispId(1073938442), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get;
      [DispId(1073938442), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [SpecialName]
    void _VtblGap6_1();
    /// <summary>
    /// Leaves three slots open between Import and Options. Keep these counts as they are so later
    /// members line up with the native vtable.
    /// </summary>
    [SpecialName]
    void _VtblGap7_3();
    [DispId(1073938444)]
    Options Options
    {
      [DispId(1073938444), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get;
      [DispId(1073938444), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [SpecialName]
    void _VtblGap8_1();
    [SpecialName]
    void _VtblGap9_3();
    [DispId(1073938446)]
    Param Param
    {
      [DispId(1073938446), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get;
      [DispId(1073938446), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [SpecialName]
    void _VtblGap10_1();
    [SpecialName]
    void _VtblGap11_3();
    [DispId(1073938448)]
    Dossiers Companies
    {
      [DispId(1073938448), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get;
      [DispId(1073938448), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [SpecialName]
    void _VtblGap12_1();
    [DispId(1745027077)]
    string LastErrorMessage {[DispId(1745027077), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }

    [SpecialName]
    void _VtblGap13_2();
    /// <summary>
    /// Init, InitLocal, Login, OpenDossier and OpenBookYear return short status codes instead of
    /// throwing. LastErrorMessage holds the matching text.
    /// </summary>
    [DispId(1610809351), MethodImpl(MethodImplOptions.InternalCall)]
    short Init();

    [DispId(1610809352), MethodImpl(MethodImplOptions.InternalCall)]
    short InitLocal();

    /// <summary>
    /// UserLanguage is optional. When it is omitted, the COM side gets a missing-argument value
    /// instead of a string.
    /// </summary>
    [DispId(1610809353), MethodImpl(MethodImplOptions.InternalCall)]
    short Login([In, MarshalAs(UnmanagedType.BStr)] string UserName, [In, MarshalAs(UnmanagedType.BStr)] string UserPassword, [Optional, In, MarshalAs(UnmanagedType.BStr)] string UserLanguage);

    [DispId(1610809354), MethodImpl(MethodImplOptions.InternalCall)]
    short OpenDossier([In, MarshalAs(UnmanagedType.BStr)] string ShortName);

    [DispId(1610809356), MethodImpl(MethodImplOptions.InternalCall)]
    void LoadFieldDefs();

    [DispId(1610809358), MethodImpl(MethodImplOptions.InternalCall)]
    short OpenBookYear([In, MarshalAs(UnmanagedType.BStr)] string BookYearShortName);

    [SpecialName]
    void _VtblGap14_1();
    [DispId(1610809362), MethodImpl(MethodImplOptions.InternalCall)]
    void CloseDossier();

    [SpecialName]
    void _VtblGap15_4();
    [DispId(1610809367), MethodImpl(MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)]
    string GetDllVersion();

    /// <summary>
    /// Holds six slots before SkipRecordLocked. The gap counts must keep adding up to the native
    /// slot numbers.
    /// </summary>
    [SpecialName]
    void _VtblGap16_6();
    [DispId(1745027098)]
    bool SkipRecordLocked
    {
      [DispId(1745027098), MethodImpl(MethodImplOptions.InternalCall)] get;
      [DispId(1745027098), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [DispId(1745027099)]
    bool DirectImport
    {
      [DispId(1745027099), MethodImpl(MethodImplOptions.InternalCall)] get;
      [DispId(1745027099), MethodImpl(MethodImplOptions.InternalCall)] set;
    }

    [SpecialName]
    void _VtblGap17_4();
    [DispId(1745027107)]
    bool FolderSQL {[DispId(1745027107), MethodImpl(MethodImplOptions.InternalCall)] get; }

  }

#if !WBLINK_INTERFACES
  [Guid("FF0A355F-8ED0-48CB-9A9F-139D2BE6F18E")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
  [ComImport]
  public interface _SocAnalyticalParam
  {
  }
#endif
#pragma warning restore
}
