/*
 * Declares the enums of the object model, each with an explicit underlying type of int, short or
 * byte. Most carry one or more EnumProperty attributes, so several named properties can share one
 * enum. Some members are aliases with the same number as another member (ResultState,
 * UpgradeTarget). Members often leave gaps or run out of declaration order, so their numbers are
 * ranks or codes rather than counts. A second namespace holds the DTO enum MET.
 */
namespace Obdalin.CYTELIO.OM {

    /// <summary>
    /// Both property names are bound to this one enum. The values run 0 to 27 with no gaps, so the
    /// next free number is 28.
    /// </summary>
    [EnumProperty(Name = "OM.Accounting.GLAccountStatistic.JournalType")]
    [EnumProperty(Name = "OM.Accounting.Journal.Type")]
    public enum JournalType : int {
        Purchase = 0,
        PurchaseCreditNote = 1,
        Sales = 2,
        SalesCreditNote = 3,
        Cashbook = 4,
        MiscellaneousOperation = 5,
        CostAccounting = 6,
        // the names the DAL (029) uses
        General = 7,
        Provisions = 8,
        Financial = 9,
        FinancialClosing = 10,
        Analytic = 11,
        AnalyticEndYear = 12,
        Generic = 13,
        GenericClosing = 14,
        SalesClosing = 15,
        Income = 16,
        Expenses = 17,
        Other = 18,
        Memorandum = 19,
        TreasurySimulation = 20,
        GJNormalGL = 21,
        DomesticTransferCNAB = 22,
        InternationalTransferCNAB = 23,
        // journal kinds the entity API client (026's Wow classes) names
        Auto = 24,
        Forecast = 25,
        CashRegister = 26,
        Reversed = 27,
    }
    /// <summary>
    /// Stored as short. Members 0 to 5 are ordinary editions and 6 marks the maker's own licences.
    /// </summary>
    [EnumProperty(Name = "OM.Global.Licence.Edition")]
    [EnumProperty(Name = "OM.Global.LicenceModuleHistory.Edition")]
    public enum LicenceEdition : short {
        Accountant = 0,
        Free = 1,
        Business = 2,
        Enterprise = 3,
        Advanced = 4,
        One = 5,
        // licences of the maker itself (Licence.IsObdalinLicence), numbered in their own code sequence
        ObdalinLicence = 6,
    }
    /// <summary>
    /// One enum serves both the debit note header and the licence, so both properties read the same
    /// numbers.
    /// </summary>
    [EnumProperty(Name = "OM.Global.DebitNoteHeader.InoivceBy")]
    [EnumProperty(Name = "OM.Global.Licence.InvoicingBy")]
    public enum LicenceInvoicingBy : short {
        NA = 0,
        Obdalin = 1,
        Dealer = 2,
    }
    [EnumProperty(Name = "OM.Global.Licence.Locking")]
    public enum LicenceLocking : short {
        None = 0,
        ReadOnly = 1,
        NoAccess = 2,
    }
    [EnumProperty(Name = "OM.Global.DebitNoteHeader.LicenceProduct")]
    [EnumProperty(Name = "OM.Global.Licence.Product")]
    public enum LicenceProduct : short {
        Wow = 0,
        Zalrinex = 1,
        Flex = 2,
        VI = 3,
    }
    [EnumProperty(Name = "OM.Global.Licence.ReasonFree")]
    public enum LicenceReasonFree : short {
        NA = 0,
        Education = 1,
        Starter = 2,
        Dealer = 3,
        Test = 4,
        Partner = 5,
        Friend = 6,
        Trial = 7,
    }
    /// <summary>
    /// The numbers follow a fixed pattern: StringN is N+3, LargeStringN is N+9 and BigStringN is
    /// N+13. For example, String4 is 7, LargeString2 is 11 and BigString1 is 14.
    /// </summary>
    [EnumProperty(Name = "OM.Persistent.Localization")]
    public enum LocalizableIdent : int {
        None = 0,
        Code = 1,
        Name = 2,
        String0 = 3,
        String1 = 4,
        String2 = 5,
        String3 = 6,
        String4 = 7,
        String5 = 8,
        LargeString0 = 9,
        LargeString1 = 10,
        LargeString2 = 11,
        LargeString3 = 12,
        BigString0 = 13,
        BigString1 = 14,
    }
    /// <summary>
    /// Rises with severity from ALL (0) to OFF (6). A test such as level &gt;= WARN therefore
    /// selects WARN, ERROR, FATAL and OFF.
    /// </summary>
    public enum Log4netLogLevel : int {
        ALL = 0,
        DEBUG = 1,
        INFO = 2,
        WARN = 3,
        ERROR = 4,
        FATAL = 5,
        OFF = 6,
    }
    /// <summary>
    /// LoginFailed is 0 and LoginSucceeded is 5, so the numeric order does not follow the order of
    /// a login.
    /// </summary>
    [EnumProperty(Name = "OM.Global.Login.Action")]
    public enum LoginAction : short {
        LoginFailed = 0,
        AppCreateLogin = 1,
        FreeCreateLogin = 2,
        OpenFolder = 3,
        CreateFolder = 4,
        LoginSucceeded = 5,
    }
    // This single enum is bound to every memo type property listed, across the DTO, accounting,
    // logistics and global entities.
    [EnumProperty(Name = "DAL.DTO.Memo.Type")]
    [EnumProperty(Name = "OM.Logistics.Brand.MemoType")]
    [EnumProperty(Name = "OM.Accounting.CodeNAEDAO.MemoType")]
    [EnumProperty(Name = "OM.FolderCategory.MemoType")]
    [EnumProperty(Name = "OM.Logistics.Agent.MemoType")]
    [EnumProperty(Name = "OM.Logistics.Prospect.MemoType")]
    [EnumProperty(Name = "OM.Accounting.Template.MemoType")]
    [EnumProperty(Name = "OM.Accounting.ALDimension.MemoType")]
    [EnumProperty(Name = "OM.Address.MemoType")]
    [EnumProperty(Name = "OM.Accounting.Asset.MemoType")]
    [EnumProperty(Name = "OM.Global.Dealer.MemoType")]
    [EnumProperty(Name = "OM.Global.Licence.MemoType")]
    [EnumProperty(Name = "OM.Accounting.Supplier.MemoType")]
    [EnumProperty(Name = "OM.Licence.MemoType")]
    [EnumProperty(Name = "OM.Accounting.GLAccount.MemoType")]
    [EnumProperty(Name = "OM.Accounting.CodeNAE.MemoType")]
    [EnumProperty(Name = "OM.Accounting.DisallowedExpense.MemoType")]
    [EnumProperty(Name = "OM.BankAccount.MemoType")]
    [EnumProperty(Name = "OM.Accounting.GLTransactionHeader.MemoType")]
    [EnumProperty(Name = "OM.Accounting.GLTransHeader.MemoType")]
    [EnumProperty(Name = "OM.Accounting.Customer.MemoType")]
    [EnumProperty(Name = "OM.BankAccount.MemoType")]
    [EnumProperty(Name = "OM.Contact.MemoType")]
    [EnumProperty(Name = "OM.Accounting.ALAccount.MemoType")]
    [EnumProperty(Name = "OM.Accounting.ALTransaction.MemoType")]
    [EnumProperty(Name = "OM.Accounting.ALAccount.MemoType")]
    [EnumProperty(Name = "OM.Accounting.ALAccount.MemoType")]
    [EnumProperty(Name = "OM.Accounting.ALTrans.MemoType")]
    [EnumProperty(Name = "OM.Folder.MemoType")]
    [EnumProperty(Name = "OM.BaseAddress.MemoType")]
    [EnumProperty(Name = "OM.BaseCustomer.MemoType")]
    [EnumProperty(Name = "OM.BaseSupplier.MemoType")]
    [EnumProperty(Name = "OM.Customer.MemoType")]
    [EnumProperty(Name = "OM.Supplier.MemoType")]
    [EnumProperty(Name = "OM.Global.Folder.MemoType")]
    public enum MemoType : short {
        // The values are spaced by four (0, 1, 5, 9), so they rise with the colour's urgency and
        // Red compares highest.
        None = 0,
        Green = 1,
        Yellow = 5,
        Red = 9,
    }
    /// <summary>
    /// Only MigrationOK is 10. A test status &gt;= MigrationKO therefore catches both finished
    /// outcomes, and status == MigrationInProgress catches the one running state.
    /// </summary>
    [EnumProperty(Name = "OM.Folder.MigrationStatus")]
    public enum MigrationStatusEnum : short {
        NotMigrated = 0,
        MigrationInProgress = 5,
        MigrationKO = 9,
        MigrationOK = 10,
    }
    /// <summary>
    /// There is no zero member, so default(ModuleType) is 0 and matches no declared name.
    /// </summary>
    [EnumProperty(Name = "OM.Global.ProcessModule.Type")]
    [EnumProperty(Name = "OM.Global.Module.Type")]
    public enum ModuleType : short {
        ExecuteNow = 1,
        Scheduled = 2,
    }
    /// <summary>
    /// The numbers 0 to 11 mix comparisons, logical joins and date functions in one list of
    /// expression operators.
    /// </summary>
    public enum OperatorExpress : int {
        Eq = 0,
        IsNull = 1,
        IsNotNull = 2,
        Or = 3,
        And = 4,
        Not = 5,
        Ge = 6,
        Gt = 7,
        Lt = 8,
        Now = 9,
        DateDiff = 10,
        DateAdd = 11,
    }
    /// <summary>
    /// Tells which kind of persistent property a value describes, from plain strings (0 to 3) to
    /// references, enums and the two collection kinds (4 to 7).
    /// </summary>
    public enum PersistentPropertyType : int {
        CodeString = 0,
        NameString = 1,
        DescriptionString = 2,
        NoteString = 3,
        Reference = 4,
        Enum = 5,
        CollectionOneToMany = 6,
        CollectionManyToMany = 7,
    }
    /// <summary>
    /// Every non-zero value is a single bit (1, 2, 4, 8, 16, 128), so values can be combined. For
    /// example, Business | Mobile gives 5, which matches no declared member.
    /// </summary>
    [EnumProperty(Name = "OM.PhoneNumber._type")]
    [EnumProperty(Name = "OM.PhoneNumber.Type")]
    public enum PhoneNumberType : short {
        NA = 0,
        Business = 1,
        Fax = 2,
        Mobile = 4,
        Home = 8,
        SIP = 16,
        Other = 128,
    }
    /// <summary>
    /// Names the type that a preference value holds. NotSet (0) is the default when none is given.
    /// </summary>
    [EnumProperty(Name = "OM.Global.Preference.Type")]
    [EnumProperty(Name = "OM.Preference.Type")]
    public enum PreferenceType : short {
        NotSet = 0,
        Int32 = 1,
        Int64 = 2,
        Decimal = 3,
        DateTime = 4,
        String = 5,
        Binary = 6,
        Guid = 7,
        // the names the DAL (029) uses
        Boolean = 8,
    }
    /// <summary>
    /// The only two orders are by reference (0) and by name (1).
    /// </summary>
    [EnumProperty(Name = "DAL.Reporting.HistoricsPagedReportSpecification.OrderType")]
    public enum PrimaryEntitiesOrderType : int {
        Reference = 0,
        Name = 1,
    }
    /// <summary>
    /// Ignore, CascadeOnly and All rise from 0 to 2, so a larger value takes in more of the
    /// hierarchy.
    /// </summary>
    [EnumProperty(Name = "DAL.BulkOperations.DataMetaInfo.ProcessHierarchy")]
    public enum ProcessHierarchy : int {
        Ignore = 0,
        CascadeOnly = 1,
        All = 2,
    }
    /// <summary>
    /// Has the same 0-to-2 layout as ProcessHierarchy, with ByType lying between Ignore and All.
    /// </summary>
    [EnumProperty(Name = "DAL.BulkOperations.DataMetaInfo.ProcessReferences")]
    public enum ProcessReferences : int {
        Ignore = 0,
        ByType = 1,
        All = 2,
    }
    [EnumProperty(Name = "OM.Global.ProcessSchedule.Type")]
    public enum ProcessScheduleType : short {
        /// <summary>
        /// The numbers mix units: 5 to 60 read as minutes, yet OnceADay is 24, OnceAWeek 7,
        /// OnceAMonth 31 and Once 1. So a value is no interval, and sorting by it does not sort by
        /// frequency: EveryHour at 60 ranks above OnceADay at 24. Now (0) is no schedule: the
        /// process runs at once.
        /// </summary>
        Now = 0,
        Every5Minutes = 5,
        Every10Minutes = 10,
        Every15Minutes = 15,
        Every30Minutes = 30,
        EveryHour = 60,
        OnceADay = 24,
        OnceAWeek = 7,
        OnceAMonth = 31,
        Once = 1,
    }
    [EnumProperty(Name = "DAL.DatabaseCreation._state")]
    [EnumProperty(Name = "DAL.DatabaseCreation.State")]
    public enum ProcessState : int {
        NotStarted = 0,
        Started = 1,
        Running = 2,
        Finished = 4,
        Canceled = 8,
        Failed = 16,
    }
    [EnumProperty(Name = "OM.Global.Process.Type")]
    public enum ProcessType : short {
        ExecuteNow = 1,
        Scheduled = 2,
    }
    [EnumProperty(Name = "OM.Logistics.ItemTariff.PromoType")]
    public enum PromoType : short {
        None = 0,
        LowerPrice = 1,
        FreeItem = 2,
    }
    [EnumProperty(Name = "OM.Global.Licence.RentingInvoicingFrequency")]
    public enum RentingInvoicingFrequency : short {
        NA = 0,
        Monthly = 1,
        Quarterly = 2,
        Yearly = 5,
    }
    [EnumProperty(Name = "DatabaseCreation.RestoreType")]
    public enum RestoreFolderType : int {
        IntoEmptyFolder = 0,
        CreateNewFolder = 1,
        RestorePreviousState = 2,
    }
    public enum ResultState : short {
        /// <summary>
        /// Default, Processed and Normal below all equal None (0). A switch can therefore name only
        /// one of these four, since two case labels with the same value do not compile. Converting
        /// 0 to text may also give any of the four names.
        /// </summary>
        None = 0,
        Insert = 1,
        Update = 2,
        // states the DAL gives its queries: Default, and Processed (a custom entity's own
        // loader), are a plain load; Off binds projected results in one span; ReadOnly and
        // LoadSomeProperties load objects not meant for saving
        Default = None,
        Processed = None,
        // the entity API client's "no state asked"
        Normal = None,
        Off = 3,
        ReadOnly = 4,
        LoadSomeProperties = 5,
    }
    /// <summary>
    /// Net is 0, so an unset category reads as Net.
    /// </summary>
    public enum SalaryCategory : short {
        Net = 0,
        Gross = 1,
    }
    /// <summary>
    /// The four attribute names bind the HTTP and thread session storage to this one enum. Unset
    /// (0) is the value before any mode is chosen.
    /// </summary>
    [EnumProperty(Name = "HttpSessionStorage.SessionOpenMode")]
    [EnumProperty(Name = "HttpSessionStorage.sessionOpenMode")]
    [EnumProperty(Name = "ThreadSessionStorage.SessionOpenMode")]
    [EnumProperty(Name = "ThreadSessionStorage.sessionOpenMode")]
    public enum SessionOpenModeType : int {
        Unset = 0,
        HttpRequest = 1,
        AutoTransactionScope = 2,
        Manual = 3,
    }
    /// <summary>
    /// WindowsAuth is 0, so it is the default when no type is set.
    /// </summary>
    public enum SqlAuthenticationType : int {
        WindowsAuth = 0,
        SqlAuthentication = 1,
    }
    /// <summary>
    /// Simple is 0 and is the default. Full is the only other choice.
    /// </summary>
    public enum SqlRecoveryModel : int {
        Simple = 0,
        Full = 1,
    }
    [EnumProperty(Name = "OM.Logistics.Item.StockManagementType")]
    public enum StockManagementType : short {
        NA = 0,
        OutOfStock = 1,
        InStock = 2,
        Serial = 3,
        Batch = 4,
    }
    [EnumProperty(Name = "OM.Logistics.StockTransaction.Type")]
    [EnumProperty(Name = "OM.Logistics.JournalLogType.StockTransactionType")]
    public enum StockTransactionType : short {
        None = 0,
        Input = 1,
        Output = 2,
        InternalTransfer = 3,
        Consumed = 4,
        Inventory = 5,
        Adjustment = 6,
        Reservation = 7,
    }
    [EnumProperty(Name = "OM.Logistics.Item.StockValuationMethod")]
    public enum StockValuationMethod : short {
        NA = 0,
        CurrentPurchasePrice = 1,
        AveragePurchasePrice = 2,
        FIFO = 3,
        WeightedAveragePeriod = 4,
    }
    [EnumProperty(Name = "OM.Accounting.Vat.TaxCompute")]
    public enum TaxComputation : short {
        NA = 0,
        ByRate = 1,
        Plugin = 9,
    }
    [EnumProperty(Name = "OM.Logistics.JournalLogTypeNext.Transformation")]
    public enum TransformationType : short {
        Next = 0,
        Cumulate = 1,
    }
    /// <summary>
    /// Database below is an alias with the value of Root (1). A switch can list only one of the
    /// two, and Minor follows at 2.
    /// </summary>
    public enum UpgradeTarget : int {
        Global = 0,
        Root = 1,
        // the names the DAL (029) uses
        Database = Root,
        Minor = 2,
    }
    [EnumProperty(Name = "OM.Global.User.AccountingLevel")]
    public enum UserAccountingLevel : short {
        NoAccess = 0,
        ReadOnly = 3,
        Input = 5,
        Accountant = 7,
        Administrator = 10,
        Support = 13,
    }
    [EnumProperty(Name = "OM.Global.User.LogisticsLevel")]
    public enum UserLogisticsLevel : short {
        NoAccess = 0,
        ReadOnly = 3,
        Task = 1,
        POS = 2,
        RegularAccess = 5,
        Accountant = 7,
        Administrator = 10,
        Support = 13,
    }
    [EnumProperty(Name = "OM.Global.User.StabilityLevel")]
    public enum UserStabilityLevel : short {
        AlphaTester = 1,
        BetaTester = 3,
        EarlyAdopter = 5,
        Follower = 7,
        LastAdopter = 9,
    }
    [EnumProperty(Name = "OM.Customer.VatApplicable")]
    [EnumProperty(Name = "OM.Supplier.VatApplicable")]
    public enum VatApplicable : byte {
        Undefined = 0,
        Subject = 1,
        Exempt = 2,
        NotSubject = 3,
    }
    [EnumProperty(Name = "OM.Accounting.GLTrans.VatEvent")]
    public enum VatEvent : short {
        Unknown = 0,
        Delivery = 1,
        Payment = 2,
    }
    [EnumProperty(Name = "OM.Accounting.GLTransHeader.VatStatus")]
    public enum VatStatus : short {
        None = 0,
        Partial = 1,
        All = 2,
        NA = 3,
    }
}

namespace Obdalin.CYTELIO.OM.DTO {
    using Obdalin.CYTELIO.OM;

    using System;
    /// <summary>
    /// Has no explicit values, so Duplication is 0, BlankValue is 1 and Invalid is 2. Inserting a
    /// member in front would shift every later number.
    /// </summary>
    public enum MET : int {
        Duplication,
        BlankValue,
        Invalid,
    }
}
