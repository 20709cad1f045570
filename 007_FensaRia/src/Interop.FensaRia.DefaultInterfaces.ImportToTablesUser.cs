using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FensaRia
{
#if !WBLINK_INTERFACES // left out: 031's FensaRia/WbLinkInterface.net8.cs, built here, holds _Import and _Param with the members the callers use
	/// <summary>
	/// Only the members declared here can be called, and each is bound by its DispId. Reordering
	/// the members or changing an attribute can change which call reaches the importer.
	/// </summary>
	[ComImport]
	[Guid("069CCD5D-A337-4E34-9E51-8EC49D42A646")]
	[TypeLibType((short)4304)]
	public interface _Import
	{
		/// <summary>
		/// The setter and getter share one DispId, so COM treats them as a single property; their
		/// DispIds must stay identical and the setter must keep its by-reference parameter.
		/// </summary>
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027072)]
		void set_LinkFormat([In] [Out] ref FormatLink p0);

		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027072)]
		FormatLink get_LinkFormat();

		/// <summary>
		/// The return value tells whether the period was accepted. Check it before relying on the
		/// default period in later calls.
		/// </summary>
		[DispId(1610809345)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool SetDefaultPeriod([MarshalAs(UnmanagedType.BStr)] [In] string sNewPeriod);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809346)]
		bool FileFormat([MarshalAs(UnmanagedType.BStr)] [In] string FileType);

		[DispId(1610809347)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool Directory([MarshalAs(UnmanagedType.BStr)] [In] string vNewValue);

		/// <summary>
		/// Both parameters are optional by-reference values; the importer may read and overwrite
		/// them. When EraseExisting is omitted, the declared default is true.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809348)]
		bool Backup([Optional] [In] [MarshalAs(UnmanagedType.BStr)] [Out] ref string WayForBackup, [Optional] [In] [DefaultParameterValue(true)] [Out] ref bool EraseExisting);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809349)]
		bool SigFieldToExclude([MarshalAs(UnmanagedType.BStr)] [In] string sigFieldString);

		[DispId(1610809350)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool SigParamFieldLink([MarshalAs(UnmanagedType.BStr)] [In] string sigFieldString);

		/// <summary>
		/// The call result is a short status code, not a boolean, so callers must not treat it as a
		/// success flag.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809351)]
		short Execute();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809352)]
		bool test();
	}
#endif

	[ComImport]
	[TypeLibType((short)4304)]
	[DefaultMember("NewSheet")]
	[Guid("B4367929-275C-4A77-B306-FD08B1C760EB")]
	public interface _Options
	{
		[DispId(1610809347)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Save();

		[DispId(1610809348)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void LoadDefault();
	}

#if !WBLINK_INTERFACES
	[ComImport]
	[Guid("4D934226-A202-4A64-9578-B96F1038C2A3")]
	[TypeLibType((short)4304)]
	public interface _Param
	{
		/// <summary>
		/// This property getter takes the parameter name as its index and shares the first property
		/// DispId used elsewhere in this file.
		/// </summary>
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(1745027072)]
		string get_value([MarshalAs(UnmanagedType.BStr)] [In] string ParamName);

		[DispId(1610809350)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetParamValue([MarshalAs(UnmanagedType.BStr)] [In] string StrID);

		/// <summary>
		/// Langue is optional and passed by reference, so the caller's string may be replaced after
		/// the call.
		/// </summary>
		[DispId(1610809351)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string VATInternalCode([MarshalAs(UnmanagedType.BStr)] [In] string CodeUser, [MarshalAs(UnmanagedType.BStr)] [In] string CliFou, [MarshalAs(UnmanagedType.BStr)] [Optional] [In] [Out] ref string Langue);

		[DispId(1610809352)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string PeriodInternalCode([In] DateTime ccDate);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809353)]
		bool IsFolderOpen();

		[DispId(1610809354)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string IsNetwork();

		[DispId(1610809355)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool IsAsset();

		/// <summary>
		/// The rate comes back as a VARIANT, so its runtime type is decided by the caller side and
		/// must be checked before converting.
		/// </summary>
		[DispId(1610809356)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object VatRate([MarshalAs(UnmanagedType.BStr)] [In] string InternCodeVat);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809357)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string VatAcc1([MarshalAs(UnmanagedType.BStr)] [In] string InternCodeVat);

		[DispId(1610809358)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string VatAcc2([MarshalAs(UnmanagedType.BStr)] [In] string InternCodeVat);

		/// <summary>
		/// If no language is given, the French variant is requested. The result is a VARIANT rather
		/// than a string.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809359)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object VATExternalCode([MarshalAs(UnmanagedType.BStr)] [In] string InternalCode, [In] LangueforVat lLanguage = LangueforVat.wbFrench);
	}
#endif

	[ComImport]
	[TypeLibType((short)4304)]
	[Guid("099C39AF-17B0-4ECC-936C-4D47CE2BF8CA")]
	public interface _Period
	{
		[DispId(1610809348)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string NumOfPeriod([MarshalAs(UnmanagedType.BStr)] [In] string NamePeriod);
	}

	[ComImport]
	[DefaultMember("Item")]
	[Guid("864D25BA-A31D-4E28-A41E-334834CB8D50")]
	[TypeLibType((short)4304)]
	public interface _Periods
	{
		/// <summary>
		/// DispId 0 makes Item the default member, so indexed access in late-bound callers goes
		/// through this method with a short index.
		/// </summary>
		[DispId(0)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Period Item([In] short index);
	}

	[ComImport]
	[Guid("A5FBA90C-E3E6-4065-835F-9E7FAFCB0151")]
	[TypeLibType((short)4304)]
	public interface _SocAnalyticalParam
	{
		/// <summary>
		/// Section numbers are passed as short; SectionsCount returns the same type, so loops over
		/// the sections should use that count as the bound.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809345)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string SectionName([In] short sectionnum);

		[DispId(1610809346)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string SectionType([In] short sectionnum);

		[DispId(1610809347)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string SectionLength([In] short sectionnum);

		[DispId(1610809348)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		short SectionsCount();
	}

	[ComImport]
	[TypeLibType((short)4304)]
	[Guid("9FE88D0B-23E1-4F60-A3DE-A013950EE1A7")]
	public interface _SqlClass
	{
		[DispId(1610809352)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Initialize();

		/// <summary>
		/// WithCallBack is optional and passed by reference, with a declared default of false; the
		/// callee may write back to it.
		/// </summary>
		[DispId(1610809353)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object WbSqlFunction([MarshalAs(UnmanagedType.BStr)] [In] string QueryStatement, [Optional] [DefaultParameterValue(false)] [In] [Out] ref bool WithCallBack);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809354)]
		short ExecuteSqlQuery([MarshalAs(UnmanagedType.BStr)] [In] string QueryStatement, [Optional] [DefaultParameterValue(false)] [In] [Out] ref bool WithCallBack);

		/// <summary>
		/// TypeLibFunc 64 marks this member as hidden in the type library. It stays callable
		/// through the interface.
		/// </summary>
		[DispId(1610809355)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc((short)64)]
		bool WanTotCallBack();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809360)]
		bool ValidateQueryStatement([MarshalAs(UnmanagedType.Struct)] [In] object SqlStatement);

		/// <summary>
		/// This overload adds a document name, also optional and passed by reference, that the
		/// callee may change.
		/// </summary>
		[DispId(1610809364)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object WbSqlFunction2([MarshalAs(UnmanagedType.BStr)] [In] string QueryStatement, [Optional] [DefaultParameterValue(false)] [In] [Out] ref bool WithCallBack, [MarshalAs(UnmanagedType.BStr)] [Optional] [In] [Out] ref string docname);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809365)]
		short ExecuteSqlQuery2([MarshalAs(UnmanagedType.BStr)] [In] string QueryStatement, [Optional] [DefaultParameterValue(false)] [In] [Out] ref bool WithCallBack, [Optional] [DefaultParameterValue("")] [MarshalAs(UnmanagedType.BStr)] [In] [Out] ref string docname);

		[DispId(1610809369)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		short SetFilter([MarshalAs(UnmanagedType.BStr)] [In] string tableName, [MarshalAs(UnmanagedType.BStr)] [In] string condition);

		[DispId(1610809370)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object ClearCurrentFilter();

		/// <summary>
		/// All string arguments are required. Only nFormNum is optional, and it is passed as a
		/// by-reference VARIANT.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809397)]
		int AddQuery([MarshalAs(UnmanagedType.BStr)] [In] string AliasName, [MarshalAs(UnmanagedType.BStr)] [In] string QueryName, [MarshalAs(UnmanagedType.BStr)] [In] string QueryIndexName, [MarshalAs(UnmanagedType.BStr)] [In] string QueryFilterExpr, [In] int QueryRecNum, [MarshalAs(UnmanagedType.BStr)] [In] string QueryBegScope, [MarshalAs(UnmanagedType.BStr)] [In] string QueryEndScope, [MarshalAs(UnmanagedType.BStr)] [In] string QueryComment, [Optional] [MarshalAs(UnmanagedType.Struct)] [In] [Out] ref object nFormNum);

		/// <summary>
		/// The navigation calls return VARIANTs; their meaning is decided by the importer, not by
		/// this declaration.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[DispId(1610809398)]
		object MoveTop();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[DispId(1610809399)]
		object MoveNext();

		[DispId(1610809400)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object ActivateQuery([MarshalAs(UnmanagedType.BStr)] [In] string AliasName, [MarshalAs(UnmanagedType.BStr)] [In] string QueryName);

		[DispId(1610809401)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object GetFieldValue([MarshalAs(UnmanagedType.BStr)] [In] string FieldName);

		/// <summary>
		/// When AliasName is omitted, the record position applies to whatever alias the importer
		/// treats as current.
		/// </summary>
		[DispId(1610809402)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object MoveAbsolutePos([In] int Recno, [MarshalAs(UnmanagedType.BStr)] [Optional] [In] [Out] ref string AliasName);

		[DispId(1610809403)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object CloseAlias([MarshalAs(UnmanagedType.BStr)] [In] string AliasName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809404)]
		int GetRecNo([MarshalAs(UnmanagedType.BStr)] [Optional] [In] [Out] ref string AliasName);

		/// <summary>
		/// The count returns as a short, so it cannot represent totals above 32767.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809405)]
		short GetSQLCountForQuery([MarshalAs(UnmanagedType.BStr)] [In] string QueryStatement, [Optional] [DefaultParameterValue(false)] [In] [Out] ref bool WithCallBack);
	}

	[ComImport]
	[Guid("3C578363-4969-430C-A62C-8E0275A69F8B")]
	[TypeLibType((short)4304)]
	public interface _SqlError
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809345)]
		void Clear();
	}

	[ComImport]
	[TypeLibType((short)4304)]
	[Guid("61194574-8FCA-4482-80B0-76FA0CC1E5B8")]
	public interface _TableUser
	{
		[DispId(1610809349)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ExportXL();

		[DispId(1610809352)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void ExportXL2([MarshalAs(UnmanagedType.BStr)] [In] string docname);
	}

	/// <summary>
	/// ComConversionLoss means some type information could not be represented when this interface
	/// was imported, so not every member may be reachable from managed code.
	/// </summary>
	[ComImport]
	[ComConversionLoss]
	[TypeLibType((short)4304)]
	[DefaultMember("Item")]
	[Guid("B537B733-0707-4ABD-8EFF-4356012F4150")]
	public interface _TablesUser
	{
		/// <summary>
		/// Item is the default member and takes a string range rather than a numeric index.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc((short)64)]
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		TableUser Item([MarshalAs(UnmanagedType.BStr)] [In] string Range);
	}
}
