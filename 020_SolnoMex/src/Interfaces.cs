/*
 * Declares the COM-visible object model a client works through. IObdalinObject64 is the root: its
 * Init, Login, OpenDossier and OpenBookYear return the numeric codes from Enums.cs, and its
 * properties hand out the account, transaction, analytical, table, SQL and utility objects. Each
 * interface is pinned to a fixed Guid and returns concrete classes. Several record objects share a
 * shape: Number, Type and a write-only Range, an Excel export taking a document name, and a
 * CancelOperation and IsThreadRunning pair.
 */
using System.Runtime.InteropServices;

namespace SolnoMex
{
	/// <summary>
	/// The Guid is the interface identifier clients bind to; renaming, removing or reordering
	/// members of these dual interfaces breaks already compiled early-bound clients, so new members
	/// go at the end.
	/// </summary>
	[Guid("62e14e88-f342-4e3c-915c-c4b34d70a205")]
	[ComVisible(true)]
	public interface IAccountTransaction
	{
		string Number
		{
			get;
		}
		int Type
		{
			get;
		}
		string Range
		{
			set;
		}
		void ExportXL();
		void ExportXL2(string docname);
		void ExportExcelWithReport2(string docname);
		/// <summary>
		/// The callback target is an MSForms TextBox from Microsoft.Vbe.Interop.Forms, a control
		/// the caller supplies.
		/// </summary>
		void InitializeCallBack(Microsoft.Vbe.Interop.Forms.TextBox CallbackObject);
		/// <summary>
		/// COM has no overloading, so the type-library export gives the second fieldvalue a
		/// decorated name such as fieldvalue_2, and COM callers of the int form use that name.
		/// </summary>
		object fieldvalue(string FieldName);
		object fieldvalue(int FieldNum);
		void CancelOperation();
		bool IsThreadRunning();
		/// <summary>
		/// Balance, FastBalance and BalanceCur return object rather than a typed value, which COM
		/// marshals as a VARIANT.
		/// </summary>
		object Balance(string Total);
		object FastBalance(string Total);
		object BalanceCur(string Total);
		object TurnoverAcc
		{
			get;
		}
		object Turnover
		{
			get;
		}
	}

	[Guid("08579639-c25b-42dd-9c08-bfce8ab5d08f")]
	[ComVisible(true)]
	public interface IAccountTransactions
	{
		Fields FieldS
		{
			get;
		}
		string GetThePathofExisintFile
		{
			get;
		}
		bool WithMatched
		{
			get;
			set;
		}
		/// <summary>
		/// Parameter names such as rage are part of the exported contract: late-bound clients
		/// passing named arguments must use them as spelled.
		/// </summary>
		AccountTransaction Item(string rage);
		string YearTransaction
		{
			set;
		}
		int SortOrder
		{
			set;
		}
		string CategoryFilter
		{
			set;
		}
		bool CalcSum
		{
			set;
		}
		string GetPathOfactFile
		{
			get;
		}
		bool PrecCalcACT(byte TypeChoice, Microsoft.Vbe.Interop.Forms.TextBox CallbackObject);
	}

	[Guid("3f1922f9-40eb-40b0-bb94-69bfd043f869")]
	[ComVisible(true)]
	public interface IAnalytical
	{
		string Number
		{
			get;
		}
		int Type
		{
			get;
		}
		string Range
		{
			set;
		}
		void ExportXL();
		void ExportXL2(string docname);
		void ExportBalAna2(string Deb_per, string End_per, string docname);
		void InitializeCallBack(Microsoft.Vbe.Interop.Forms.TextBox CallbackObject);
		void InitializeCancel();
		int DeterminePlan
		{
			set;
		}
		string PeriodStart
		{
			set;
		}
		string periodEnd
		{
			set;
		}
		bool AllBookyear
		{
			set;
		}
		void CancelOperation();
		bool IsThreadRunning();
	}

	[Guid("8127b3d8-f43f-4e5b-a245-ff6f35054f17")]
	[ComVisible(true)]
	public interface IAnalyticals
	{
		Fields FieldS
		{
			get;
		}
		Analytical Item(string range);
		string[] EnumCategory
		{
			get;
		}
		string[] FromWichNumber(string tipe);
		string[] FromWichAccount();
		string[] FromPeriods
		{
			get;
		}
		/// <summary>
		/// Parameters with defaults export as optional arguments, so clients may omit trailing ones
		/// and receive the declared empty strings or zero bytes.
		/// </summary>
		void ExportListeOfAnalyticalPlan2(int SectionAna, string StartAccount = "", string EndAccount = "", string Category = "", string docname = "");
		string PeriodRange
		{
			get;
			set;
		}
		/// <summary>
		/// BalanceCum, BalanceCum2 and BalancePerEx place their optional arguments in different
		/// orders, for example Typeofbal comes before PlanAna2 in BalanceCum2 but after EndAccount2
		/// in BalancePerEx, so positional callers must follow each signature.
		/// </summary>
		object BalanceCum(string PlanAna, string Periode, string StartAccount = "", string EndAccount = "", string StartAccountG = "", string EndAccountG = "", byte Typeofbal = 0, string Total = "");
		object BalanceCum2(string PlanAna, string Periode, string StartAccount = "", string EndAccount = "", string StartAccountG = "", string EndAccountG = "", byte Typeofbal = 0, string PlanAna2 = "", string StartAccount2 = "", string EndAccount2 = "");
		object BalancePerEx(string PlanAna, string Periode, string StartAccount = "", string EndAccount = "", string StartAccountG = "", string EndAccountG = "", string PlanAna2 = "", string StartAccount2 = "", string EndAccount2 = "", byte Typeofbal = 0, string Total = "");
	}

	[Guid("3f134d42-0a13-4b88-bab2-73839457e708")]
	[ComVisible(true)]
	public interface IBookYears
	{
		int Count
		{
			get;
		}
		Bookyear Item(int nIndex);
	}

	[Guid("6e12890d-9504-48e6-9ca8-30d33f99274a")]
	[ComVisible(true)]
	public interface IBookyear
	{
		string ShortName
		{
			get;
			set;
		}
		string LongName
		{
			get;
			set;
		}
		bool IsArchive
		{
			get;
			set;
		}
		int Num
		{
			get;
			set;
		}
		int getPeriodsCount
		{
			get;
		}
		Period getPeriod(int nIndex);
	}

	[Guid("14d6b22a-9db0-4fd4-9045-84d2dc56eef5")]
	[ComVisible(true)]
	public interface ICompte
	{
		string Number
		{
			get;
		}
		int AccountType
		{
			get;
		}
		string Range
		{
			set;
		}
		void ExportXL();
		void ExportXL2(string docname);
		void InitializeCallBack(Microsoft.Vbe.Interop.Forms.TextBox CallbackObject);
		void InitializeCancel();
		/// <summary>
		/// Unlike IAccountTransaction.fieldvalue, which returns object, this fieldvalue returns
		/// string; both overload on field name versus field number.
		/// </summary>
		string fieldvalue(string FieldName);
		string fieldvalue(int FieldNum);
		void CancelOperation();
		bool IsThreadRunning();
	}

	[Guid("69114d27-5721-43cd-94fa-d458f3241d8f")]
	[ComVisible(true)]
	public interface IComptes
	{
		Fields FieldS
		{
			get;
		}
		bool OnlyBooked
		{
			get;
			set;
		}
		bool CalcSum
		{
			get;
			set;
		}
		bool WithInvisible
		{
			get;
			set;
		}
		int SortOrder
		{
			get;
			set;
		}
		Compte Item(string rage);
		void LoadAllAccount();
		Compte GetAccount(int nIndex);
		/// <summary>
		/// Returns the account count as a double, not an int like the Count members elsewhere.
		/// </summary>
		double GetAccountsNumber();
		void UnloadAllAccount();
	}

	[Guid("2ff97277-ac81-457a-b096-f8a0c1f06120")]
	[ComVisible(true)]
	public interface IDossiers
	{
		bool ShowArchivedBookyears
		{
			get;
			set;
		}
		string[] GetCompanyListSorted();
	}

	[Guid("2350db7a-9270-4295-91ae-6438234b15d7")]
	[ComVisible(true)]
	public interface IFieldDef
	{
		string Name
		{
			get;
		}
		string Caption
		{
			get;
		}
		bool Visible
		{
			get;
			set;
		}
		string Format
		{
			get;
		}
		string Expression
		{
			get;
		}
		string Decimals
		{
			get;
		}
	}

	[Guid("e409b202-c157-47c8-a6b5-ff965e5c361d")]
	[ComVisible(true)]
	public interface IFields
	{
		int Count
		{
			get;
		}
		FieldDef Item(int nIndex);
	}

	[Guid("512409c1-e214-4df9-bc1e-eda19608d7c3")]
	[ComVisible(true)]
	public interface IOptions
	{
		/// <summary>
		/// Lang is a getter and a setter written as two overloaded methods rather than a property,
		/// so in COM the setter overload is exported under a decorated name.
		/// </summary>
		string Lang();
		void Lang(string strLang);
		bool NewSheet
		{
			get;
			set;
		}
		bool WithTitle
		{
			get;
			set;
		}
		bool ClearSheet
		{
			get;
			set;
		}
	}

	[Guid("0babdf43-a7d9-4387-b061-71132a5da917")]
	[ComVisible(true)]
	public interface IParam
	{
		BookYears BookYears
		{
			get;
		}
		bool IsAsset
		{
			get;
		}
		string PathName
		{
			get;
		}
		int CurrentBookYearNumBis(string ExName);
		string PathExcel
		{
			get;
		}
		bool IsFolderOpen
		{
			get;
		}
	}

	[Guid("6c5adbdd-43d7-43a1-983c-7cb5e66d22ba")]
	[ComVisible(true)]
	public interface IPeriod
	{
		string Name
		{
			get;
		}
	}

	[Guid("f8477dec-b2d3-460a-8d50-95b4dcc3b094")]
	[ComVisible(true)]
	public interface ISQLError
	{
		string Description
		{
			get;
		}
		void Clear();
	}

	[Guid("969cfb5d-e0ed-4e58-9cb3-6d665f50b349")]
	[ComVisible(true)]
	public interface ISocParam
	{
		bool IsSQL
		{
			get;
			set;
		}
	}

	[Guid("0c283c9b-4c41-414a-b587-c7beafe300f1")]
	[ComVisible(true)]
	public interface ISocParamAnalytical
	{
		bool IsInstalled();
		int SectionsCount
		{
			get;
		}
		string SectionType(int sectionnum);
		string SectionName(int sectionnum);
	}

	[Guid("aa5bfcf2-ece9-435d-8d34-4fba9d7c57cc")]
	[ComVisible(true)]
	public interface ISqlClass
	{
		SQLError Error();
		int ExecuteSqlQuery2(string QueryStatement, bool WithCallBack = false, string docname = "");
		object WbSqlFunction(string QueryStatement, bool WithCallBack = false);
	}

	/// <summary>
	/// ITableUser is the only interface in this file declared IDispatch-only, so clients reach it
	/// late-bound, while the others take the default dual layout.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("4d9992fc-8312-407e-aa66-8fa251bff034")]
	[ComVisible(true)]
	public interface ITableUser
	{
		string Number
		{
			get;
		}
		int Type
		{
			get;
		}
		string Range
		{
			set;
		}
		void ExportXL2(string docname);
		void CancelOperation();
		bool IsThreadRunning();
	}

	[Guid("1e6890a0-7272-4cea-8bb8-d9a27dc77300")]
	[ComVisible(true)]
	public interface ITables
	{
		/// <summary>
		/// Each table property is read-write and typed as the concrete TablesUser class;
		/// ITablesUser below configures one through write-only TableType and SortOrder.
		/// </summary>
		TablesUser ZipCode
		{
			get;
			set;
		}
		TablesUser Countries
		{
			get;
			set;
		}
		TablesUser Civilities
		{
			get;
			set;
		}
		TablesUser Languages
		{
			get;
			set;
		}
		TablesUser PayCodes
		{
			get;
			set;
		}
		TablesUser MoneyRates
		{
			get;
			set;
		}
		TablesUser Diaries
		{
			get;
			set;
		}
		TablesUser CatAccountGen
		{
			get;
			set;
		}
		TablesUser CatCustomer
		{
			get;
			set;
		}
		TablesUser CatSupplier
		{
			get;
			set;
		}
		TablesUser CatAnalytique
		{
			get;
			set;
		}
		TablesUser CatAssets
		{
			get;
			set;
		}
	}

	[Guid("89411e27-e739-48d0-89ce-81c46a2d45bf")]
	[ComVisible(true)]
	public interface ITablesUser
	{
		int TableType
		{
			set;
		}
		int SortOrder
		{
			set;
		}
	}

	[Guid("d3486015-abfd-4d55-a823-fb2cb7ec771b")]
	[ComVisible(true)]
	public interface ITreeViewObject
	{
		string Selectedimage
		{
			get;
		}
		string Image
		{
			get;
		}
		string Text
		{
			get;
		}
		string Key
		{
			get;
		}
		string Relationship
		{
			get;
		}
		string Relative
		{
			get;
		}
		int GetChildCount();
		/// <summary>
		/// Child lookups by index, key and text all return the concrete TreeViewOject class,
		/// letting clients walk the tree one level at a time from FillTreeView.
		/// </summary>
		TreeViewOject getChildAtIndex(int nIndex);
		TreeViewOject getChild(string strWithKey);
		TreeViewOject getChildWithText(string strWithText);
	}

	[Guid("114d95cb-63a0-4eb1-994f-2f1f4893b4db")]
	[ComVisible(true)]
	public interface IUser
	{
		string GetLanguageOfCurrentUser(string strUser);
	}

	[Guid("7f6ed340-6a72-4192-9e49-0c2266a9e004")]
	[ComVisible(true)]
	public interface IWbApiUtilities
	{
		TreeViewOject FillTreeView
		{
			get;
		}
		bool SaveExistingQuery(string Id_query, string ID_statement);
		string SeekSelectedQuery(string Id_query);
		bool DeleteQuery(string Id_query);
		string GetFieldCommentForTreeView(string the_objNOd, string[] parentName);
		/// <summary>
		/// LoadExistingQuery takes an MSForms ComboBox, so loading stored queries is tied to a
		/// control the caller supplies.
		/// </summary>
		bool LoadExistingQuery(Microsoft.Vbe.Interop.Forms.ComboBox _combobox);
		bool SaveNewQuery(string Id_query, string ID_statement);
	}

	[Guid("25de6e2c-c810-4023-ae3e-63b25cc2559b")]
	[ComVisible(true)]
	public interface IObdalinObject64
	{
		string LastErrorMessage();
		/// <summary>
		/// Every log level flag defaults to false, so calling InitLogMode with no arguments passes
		/// all five as false.
		/// </summary>
		void InitLogMode(bool bSetDebug = false, bool bSetError = false, bool bSetWarning = false, bool bSetInfo = false, bool bSetFatal = false);
		void CloseDossier();
		/// <summary>
		/// Init and InitLocal return InitializationReturnValue, Login returns LoginReturnValue,
		/// OpenDossier returns DossierReturnValue and OpenBookYear returns BookYearReturnValue,
		/// each 0 on success.
		/// </summary>
		InitializationReturnValue Init();
		InitializationReturnValue InitLocal();
		LoginReturnValue Login(string UserName, string Password, string Language = "");
		DossierReturnValue OpenDossier(string ShortName);
		BookYearReturnValue OpenBookYear(string bookyearshortname);
		Options Options
		{
			get;
		}
		BookYears Bookyear
		{
			get;
		}
		Dossiers Companies
		{
			get;
		}
		Param Param
		{
			get;
		}
		WbApiUtilities Utilities
		{
			get;
		}
		string setpath
		{
			set;
		}
		bool IsFullAccess();
		/// <summary>
		/// ActiveLanguage is write-only and typed LanguageDll, while Login takes its Language as a
		/// free string defaulting to empty.
		/// </summary>
		LanguageDll ActiveLanguage
		{
			set;
		}
		void LoadFieldDefs();
		SocParamAnalytical Analytical
		{
			get;
		}
		string Version
		{
			get;
		}
		/// <summary>
		/// AccountTrans, SupplierTrans and CustomerTrans share the AccountTransactions type, just
		/// as Accounts, Customers and Suppliers share Comptes.
		/// </summary>
		AccountTransactions AccountTrans
		{
			get;
		}
		AccountTransactions SupplierTrans
		{
			get;
		}
		AccountTransactions CustomerTrans
		{
			get;
		}
		Comptes Accounts
		{
			get;
		}
		Comptes Customers
		{
			get;
		}
		Comptes Suppliers
		{
			get;
		}
		User User
		{
			get;
		}
		Tables Tables
		{
			get;
		}
		Analyticals AnalyticalTrans
		{
			get;
		}
		SqlClass Sql
		{
			get;
		}
		string PutInClipBoard
		{
			set;
		}
		void ReleaseExcel();
		SocParam Socparam
		{
			get;
		}
	}
}
