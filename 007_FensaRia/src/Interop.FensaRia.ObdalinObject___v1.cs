/*
 * Declares, for .NET callers, the binding to a native COM automation object. That object exposes
 * customer, supplier and account collections, transaction and analytical sets, tables, import,
 * book years, options, SQL and company lists. It also offers session calls such as Login,
 * OpenDossier and OpenBookYear. The runtime wraps the native object, and each member call crosses
 * into unmanaged code, with strings passed as BSTR and sub-objects as COM interface pointers. A
 * caller gets this object and then walks its properties to reach the other interop objects. Both
 * the member order and the DispIds are part of the binding.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FensaRia
{
	/// <summary>
	/// The Guid is the interface ID the runtime asks for when a COM object is cast to this type,
	/// and ComImport marks the type as defined in native code. With no InterfaceType attribute the
	/// interface is treated as dual, so the declaration order fixes the vtable slots. Inserting,
	/// removing or reordering a member shifts every later call onto the wrong native method.
	/// </summary>
	[Guid("113AF565-A3D5-4A16-BD15-049123BD0567")]
	[ComImport]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public interface ObdalinObject___v1
	{
		/// <summary>
		/// Each accessor repeats its property's DispId, so late-bound IDispatch callers and vtable
		/// callers reach the same member. These object-property DispIds rise by one per property
		/// and must match the native type library exactly.
		/// </summary>
		[DispId(1073938432)]
		Comptes Customers
		{
			// InternalCall leaves the body to the runtime, which routes the call through the COM
			// wrapper. Because PreserveSig is absent, a failing HRESULT is thrown as an exception,
			// and the declared return value is the native out-retval.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1073938432)]
			get;
			// The setter marshals the managed wrapper back to an interface pointer, and assigning
			// null passes a null pointer.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1073938432)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(1073938433)]
		Comptes Suppliers
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1073938433)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1073938433)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(1073938434)]
		Comptes Accounts
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1073938434)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1073938434)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(1073938435)]
		SocAnalyticalParam Analytical
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1073938435)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1073938435)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(1073938436)]
		Transactions CustomerTrans
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1073938436)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1073938436)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		/// <summary>
		/// Unlike its neighbours, which use the plural collection types, this property is typed as
		/// a single Transaction, so it marshals a different interface.
		/// </summary>
		[DispId(1073938437)]
		Transaction CustTrans
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1073938437)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1073938437)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(1073938438)]
		Transactions SupplierTrans
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1073938438)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1073938438)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(1073938439)]
		Transactions AccountTrans
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1073938439)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1073938439)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(1073938440)]
		Analytiques AnalyticalTrans
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1073938440)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1073938440)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(1073938441)]
		Tables Tables
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1073938441)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1073938441)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(1073938442)]
		Import Import
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1073938442)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1073938442)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(1073938443)]
		BookYears BookYear
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1073938443)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1073938443)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(1073938444)]
		Options Options
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1073938444)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1073938444)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(1073938445)]
		SqlClass Sql
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1073938445)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1073938445)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(1073938446)]
		Param Param
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1073938446)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1073938446)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(1073938447)]
		WbApiUtilities Utilities
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1073938447)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1073938447)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		[DispId(1073938448)]
		Dossiers Companies
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[DispId(1073938448)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1073938448)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		/// <summary>
		/// Only a getter is declared, so the message can be read but not set from managed code. The
		/// BSTR is converted to a managed string by the marshaler.
		/// </summary>
		[DispId(1745027077)]
		string LastErrorMessage
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(1745027077)]
			get;
		}

		/// <summary>
		/// With no getter, managed code can assign this property but cannot read it back. No
		/// MarshalAs is given, so LanguageDll's default marshaling applies.
		/// </summary>
		[DispId(1745027076)]
		LanguageDll ActiveLanguage
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027076)]
			[param: In]
			set;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809350)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string ReturnLanguage();

		/// <summary>
		/// Init, InitLocal, Login, OpenDossier and OpenBookYear return a 16-bit value, not void. A
		/// failing HRESULT already raises an exception, so this value is a separate result from the
		/// native code, and this declaration does not define its meaning.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809351)]
		short Init();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809352)]
		short InitLocal();

		/// <summary>
		/// UserLanguage is marked Optional, so callers may leave it out. All three strings are [In]
		/// only, so nothing is marshaled back after the call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809353)]
		short Login([In][MarshalAs(UnmanagedType.BStr)] string UserName, [In][MarshalAs(UnmanagedType.BStr)] string UserPassword, [In][Optional][MarshalAs(UnmanagedType.BStr)] string UserLanguage);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809354)]
		short OpenDossier([In][MarshalAs(UnmanagedType.BStr)] string ShortName);

		/// <summary>
		/// With a void return and no PreserveSig, the only way failure reaches the caller is an
		/// exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809356)]
		void LoadFieldDefs();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809358)]
		short OpenBookYear([In][MarshalAs(UnmanagedType.BStr)] string BookYearShortName);

		/// <summary>
		/// Despite its verb name this is a write-only string property: callers assign to it and
		/// cannot read the stored value through this interface.
		/// </summary>
		[DispId(1745027075)]
		string SetPath
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027075)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// Like LoadFieldDefs, CloseDossier signals failure only by an exception.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809362)]
		void CloseDossier();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809363)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDossierPath([In][MarshalAs(UnmanagedType.BStr)] string ShortName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809364)]
		void FreeClipBoard();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809365)]
		void PutInClipBoard([In][MarshalAs(UnmanagedType.BStr)] string Str_buffer1);

		[DispId(1745027074)]
		string Version
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(1745027074)]
			get;
		}

		/// <summary>
		/// A null BSTR returned by the native side arrives as a null managed string, so callers
		/// should allow for null.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809367)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDllVersion();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809368)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDllCompilDate();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809369)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDllInstallationPath();

		/// <summary>
		/// GetEncryptionPwd is a setter-only property, not a method, so it is used by assignment.
		/// </summary>
		[DispId(1745027073)]
		string GetEncryptionPwd
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027073)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// With no MarshalAs, a bool on a COM interface marshals as a 2-byte VARIANT_BOOL (0 false,
		/// -1 true), not a 4-byte Win32 BOOL.
		/// </summary>
		[DispId(1745027072)]
		bool IsFullAccess
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027072)]
			get;
		}

		/// <summary>
		/// This string property sits in the same DispId run as the object properties. Its position
		/// and DispId must still stay as declared.
		/// </summary>
		[DispId(1073938458)]
		string logSkipRecord
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(1073938458)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1073938458)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// SkipRecordLocked and DirectImport are read-write VARIANT_BOOL flags.
		/// </summary>
		[DispId(1745027098)]
		bool SkipRecordLocked
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027098)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027098)]
			[param: In]
			set;
		}

		[DispId(1745027099)]
		bool DirectImport
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027099)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027099)]
			[param: In]
			set;
		}

		/// <summary>
		/// Struct on an object return means a VARIANT. The managed value is whatever the variant
		/// holds (a boxed number, a string, an array, a COM object, or null for an empty variant),
		/// so callers must check its runtime type before casting.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809374)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object SaftOpenBookYearPath([In][MarshalAs(UnmanagedType.BStr)] string Path);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809378)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetObdaLinSerial();

		/// <summary>
		/// The value is a 16-bit short on both sides. An int such as 40000 cast unchecked to short
		/// wraps to -25536 before it is sent.
		/// </summary>
		[DispId(1745027103)]
		short TypeOfVATDecl
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027103)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027103)]
			[param: In]
			set;
		}
	}
}
