-- Global database: one table per global entity the DAL persists, with the columns the DAL maps
-- (MetaModel.GetEditableProperties); run by DatabaseUtility.CreateGlobal in the new database.
CREATE TABLE [dbo].[AuditLog] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Data] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [LogType] INT NULL,
    [OSLogin] NVARCHAR(MAX) NULL,
    [ObjectId] UNIQUEIDENTIFIER NULL,
    [ObjectType] NVARCHAR(MAX) NULL,
    [ObjectVersion] INT NULL,
    [TimeStamp] DATETIME2 NULL,
    [User] UNIQUEIDENTIFIER NULL,
    [UserIp] NVARCHAR(MAX) NULL,
    [UserLogin] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Backup] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Comment] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [Licence_Id] UNIQUEIDENTIFIER NULL,
    [Path] NVARCHAR(MAX) NULL,
    [Type] INT NULL
)
GO
CREATE TABLE [dbo].[Bank] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Bic] NVARCHAR(MAX) NULL,
    [Country_Id] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[BankNumber] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Bank_Id] UNIQUEIDENTIFIER NULL,
    [Country_Id] UNIQUEIDENTIFIER NULL,
    [Number] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[BatchOfStatements] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [IsDeclared] BIT NULL,
    [Licence_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Month] INT NULL,
    [Note] NVARCHAR(MAX) NULL,
    [Type] INT NULL,
    [Version] INT NULL,
    [Year] INT NULL
)
GO
CREATE TABLE [dbo].[Client] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Callback] NVARCHAR(MAX) NULL,
    [ClientIdentifier] NVARCHAR(MAX) NULL,
    [ClientSecret] NVARCHAR(MAX) NULL,
    [ClientType] SMALLINT NULL,
    [IsTrusted] BIT NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ClientAuthorization] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Authorization_Id] UNIQUEIDENTIFIER NULL,
    [Client_Id] UNIQUEIDENTIFIER NULL,
    [CreatedUtc] DATETIME2 NULL,
    [Email] NVARCHAR(MAX) NULL,
    [ExpiredUtc] DATETIME2 NULL,
    [Language] NVARCHAR(MAX) NULL,
    [Scope] NVARCHAR(MAX) NULL,
    [User_Id] UNIQUEIDENTIFIER NULL,
    [UsernameAndPassword] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Component] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [EntityType] NVARCHAR(MAX) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Country] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Country281] NVARCHAR(MAX) NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [EUEntryDate] DATETIME2 NULL,
    [IsCountry] BIT NULL,
    [Name] NVARCHAR(MAX) NULL,
    [NameDutch] NVARCHAR(MAX) NULL,
    [NameFrench] NVARCHAR(MAX) NULL,
    [NameKorean] NVARCHAR(MAX) NULL,
    [NameSpanish] NVARCHAR(MAX) NULL,
    [NameVietnamese] NVARCHAR(MAX) NULL,
    [PhoneCode] NVARCHAR(MAX) NULL,
    [VatNumberMask] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[Country_Language] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Country_Id] UNIQUEIDENTIFIER NULL,
    [Language_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[Currency] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CodeISO] NVARCHAR(MAX) NULL,
    [Name] NVARCHAR(MAX) NULL,
    [NumberOfDecimals] SMALLINT NULL
)
GO
CREATE TABLE [dbo].[CustomAssembly] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Licence_Id] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [PartialName] NVARCHAR(MAX) NULL,
    [XmlMappings] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[CustomAssembly_Folder] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CustomAssembly_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[CustomClassEntry] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ClassName] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [SqlTableName] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[CustomPropertyEntry] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ColumnIndex] INT NULL,
    [ColumnName] NVARCHAR(MAX) NULL,
    [CustomClassEntry_Id] UNIQUEIDENTIFIER NULL,
    [PropertyName] NVARCHAR(MAX) NULL,
    [ReferencedTypeName] NVARCHAR(MAX) NULL,
    [Type] SMALLINT NULL
)
GO
CREATE TABLE [dbo].[DALEventEntry] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ClassName] NVARCHAR(MAX) NULL,
    [IsCoreEvent] BIT NULL,
    [IsEnabled] BIT NULL
)
GO
CREATE TABLE [dbo].[DALEventEntry_Folder] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [DALEventEntry_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [OrderIndex] SMALLINT NULL
)
GO
CREATE TABLE [dbo].[Dealer] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Address1] NVARCHAR(MAX) NULL,
    [Address2] NVARCHAR(MAX) NULL,
    [CodeObdalin] NVARCHAR(MAX) NULL,
    [Comment] NVARCHAR(MAX) NULL,
    [Contact] NVARCHAR(MAX) NULL,
    [Country] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CultureInfo] NVARCHAR(MAX) NULL,
    [CultureInfoUI] NVARCHAR(MAX) NULL,
    [EmailAddress] NVARCHAR(MAX) NULL,
    [EmailBilling] NVARCHAR(MAX) NULL,
    [EmailSupport] NVARCHAR(MAX) NULL,
    [GuidObdalin] UNIQUEIDENTIFIER NULL,
    [IsHidden] BIT NULL,
    [IsLocked] BIT NULL,
    [JournalCode] NVARCHAR(MAX) NULL,
    [LanguageReporting_Id] UNIQUEIDENTIFIER NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [MobileNo] NVARCHAR(MAX) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [PhoneNo] NVARCHAR(MAX) NULL,
    [State] NVARCHAR(MAX) NULL,
    [Town] NVARCHAR(MAX) NULL,
    [VatCountry] NVARCHAR(MAX) NULL,
    [VatNumber] NVARCHAR(MAX) NULL,
    [Version] INT NULL,
    [Zip] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[DebitNoteDetail] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CustomerAmount] DECIMAL(28, 8) NULL,
    [CustomerDebitNoteVat_Id] UNIQUEIDENTIFIER NULL,
    [CustomerDiscountRate] DECIMAL(28, 8) NULL,
    [DealerAmount] DECIMAL(28, 8) NULL,
    [DealerDebitNoteVat_Id] UNIQUEIDENTIFIER NULL,
    [DealerDiscountRate] DECIMAL(28, 8) NULL,
    [DebitNoteDetail_Id] UNIQUEIDENTIFIER NULL,
    [DebitNoteHeader_Id] UNIQUEIDENTIFIER NULL,
    [ItemCode] NVARCHAR(MAX) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Quantity] DECIMAL(28, 8) NULL,
    [RowNumber] INT NULL,
    [UnitPrice] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[DebitNoteHeader] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CurrencyRate] DECIMAL(28, 8) NULL,
    [CustomerCommunication] NVARCHAR(MAX) NULL,
    [CustomerCurrency] NVARCHAR(MAX) NULL,
    [CustomerIsBalanced] BIT NULL,
    [CustomerTotalCorrections] DECIMAL(28, 8) NULL,
    [CustomerTotalPaid] DECIMAL(28, 8) NULL,
    [CustomerTotalToPay] DECIMAL(28, 8) NULL,
    [Date] DATETIME2 NULL,
    [DateExportDealer] DATETIME2 NULL,
    [DateExportGlobal] DATETIME2 NULL,
    [DealerCommunication] NVARCHAR(MAX) NULL,
    [DealerCurrency] NVARCHAR(MAX) NULL,
    [DealerIsBalanced] BIT NULL,
    [DealerTotalCorrections] DECIMAL(28, 8) NULL,
    [DealerTotalPaid] DECIMAL(28, 8) NULL,
    [DealerTotalToPay] DECIMAL(28, 8) NULL,
    [Dealer_Id] UNIQUEIDENTIFIER NULL,
    [DueDate] DATETIME2 NULL,
    [InoivceBy] SMALLINT NULL,
    [IsDealerPaid] BIT NULL,
    [IsObdalinPaid] BIT NULL,
    [IsPrinted] BIT NULL,
    [IsSent] BIT NULL,
    [LicenceProduct] SMALLINT NULL,
    [Licence_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Number] BIGINT NULL,
    [PeriodInvoicedFrom] DATETIME2 NULL,
    [PeriodInvoicedTo] DATETIME2 NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[DebitNoteStatus] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Comment] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Date] DATETIME2 NULL,
    [DebitNoteHeader_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Status] SMALLINT NULL,
    [User] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[DebitNoteVat] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Country] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Rate] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[DeletedFolder] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Deleted] DATETIME2 NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[DeletedRoot] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Deleted] DATETIME2 NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Root_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[Domain] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Active] BIT NULL,
    [Auditable] BIT NULL,
    [Customizable] BIT NULL,
    [Name] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[DomainType] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Customizable] BIT NULL,
    [DomainType_Id] UNIQUEIDENTIFIER NULL,
    [Domain_Id] UNIQUEIDENTIFIER NULL,
    [TypeHC] INT NULL,
    [TypeName] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[FileEntry] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Comment] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Deleted] BIT NULL,
    [Extension] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IType] NVARCHAR(MAX) NULL,
    [IsMain] BIT NULL,
    [IsMetaData] BIT NULL,
    [Licence_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [OrderNumber] INT NULL,
    [Parent_Id] UNIQUEIDENTIFIER NULL,
    [Size] BIGINT NULL,
    [Storage] SMALLINT NULL,
    [Thumbnail] VARBINARY(MAX) NULL,
    [User_Id] UNIQUEIDENTIFIER NULL,
    [Visibility] INT NULL
)
GO
CREATE TABLE [dbo].[Folder] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Country_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Currency2_Id] UNIQUEIDENTIFIER NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [Deleted] BIT NULL,
    [IsBatchSerial] BIT NULL,
    [IsCompoundItem] BIT NULL,
    [IsHidden] BIT NULL,
    [IsInvoicing] BIT NULL,
    [IsOrderManagement] BIT NULL,
    [IsStock] BIT NULL,
    [IsSubscription] BIT NULL,
    [IsSupportAllowed] BIT NULL,
    [Language_Id] UNIQUEIDENTIFIER NULL,
    [LastModified] DATETIME2 NULL,
    [LastVersionNumber] NVARCHAR(MAX) NULL,
    [Licence_Id] UNIQUEIDENTIFIER NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [MigrationStatus] INT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Password] NVARCHAR(MAX) NULL,
    [PreviousVersionNumber] NVARCHAR(MAX) NULL,
    [Root_Id] UNIQUEIDENTIFIER NULL,
    [Signature] UNIQUEIDENTIFIER NULL,
    [SignatureOriginal] UNIQUEIDENTIFIER NULL,
    [Type] SMALLINT NULL,
    [ValidFrom] DATETIME2 NULL,
    [ValidTo] DATETIME2 NULL,
    [VatNumber] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Folder_Backup] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Backup_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[Global] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [DBCurrVersion] NVARCHAR(MAX) NULL,
    [DBOrigVersion] NVARCHAR(MAX) NULL,
    [IsUpgradeLocked] BIT NULL
)
GO
CREATE TABLE [dbo].[GlobalParam] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [GlobalParamGroup_Id] UNIQUEIDENTIFIER NULL,
    [Key] NVARCHAR(MAX) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [OrderNumber] INT NULL,
    [ValueDateTime] DATETIME2 NULL,
    [ValueDecimal] DECIMAL(28, 8) NULL,
    [ValueInt64] BIGINT NULL,
    [ValueLongString] NVARCHAR(MAX) NULL,
    [ValueString] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[GlobalParamGroup] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Group] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Description] NVARCHAR(MAX) NULL,
    [Licence_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Group_Component_Restrictions] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Component_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DeleteLevel] BIT NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Group_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [ReadLevel] BIT NULL,
    [WriteLevel] BIT NULL
)
GO
CREATE TABLE [dbo].[Group_DomainType_Restrictions] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [DeleteLevel] INT NULL,
    [DomainType_Id] UNIQUEIDENTIFIER NULL,
    [Group_Id] UNIQUEIDENTIFIER NULL,
    [ReadLevel] INT NULL,
    [WriteLevel] INT NULL
)
GO
CREATE TABLE [dbo].[Group_ObjectItem_Restrictions] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DeleteLevel] BIT NULL,
    [EntityType] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Group_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [ObjectItem_Guid] UNIQUEIDENTIFIER NULL,
    [ReadLevel] BIT NULL,
    [WriteLevel] BIT NULL
)
GO
CREATE TABLE [dbo].[Group_User] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Group_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [User_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[HttpRequestLog] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [DurationServer] INT NULL,
    [FolderCode] NVARCHAR(MAX) NULL,
    [Login] NVARCHAR(MAX) NULL,
    [Request] NVARCHAR(MAX) NULL,
    [SessionId] NVARCHAR(MAX) NULL,
    [TimeBegin] DATETIME2 NULL,
    [TimeEnd] DATETIME2 NULL
)
GO
CREATE TABLE [dbo].[InstallationToken] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ComputerCode] NVARCHAR(MAX) NULL,
    [ComputerDetail] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [Expired] DATETIME2 NULL,
    [Host_Id] UNIQUEIDENTIFIER NULL,
    [LicenceToken_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ReceiverPrivateKey] NVARCHAR(MAX) NULL,
    [ReceiverPublicKey] NVARCHAR(MAX) NULL,
    [SenderPrivateKey] NVARCHAR(MAX) NULL,
    [SenderPublicKey] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[InstallationTrace] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Accessed] DATETIME2 NULL,
    [AccessedEntity] NVARCHAR(MAX) NULL,
    [ClientAuthorization_Id] UNIQUEIDENTIFIER NULL,
    [Controller] NVARCHAR(MAX) NULL,
    [ErrorCode] NVARCHAR(MAX) NULL,
    [ErrorDescription] NVARCHAR(MAX) NULL,
    [InstallationToken_Id] UNIQUEIDENTIFIER NULL,
    [Method] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[InstalledAssembly] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Deleted] BIT NULL,
    [Description] NVARCHAR(MAX) NULL,
    [DisplayName] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Index] INT NULL,
    [Level] INT NULL,
    [Licence_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Parent_Id] UNIQUEIDENTIFIER NULL,
    [Size] BIGINT NULL,
    [Type] SMALLINT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[InstalledAssemblyStatus] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Description] NVARCHAR(MAX) NULL,
    [InstalledAssembly_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Status] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[IntrastatCommodity] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BeginYear] INT NULL,
    [Code] NVARCHAR(MAX) NULL,
    [NameDe] NVARCHAR(MAX) NULL,
    [NameEn] NVARCHAR(MAX) NULL,
    [NameFr] NVARCHAR(MAX) NULL,
    [NameNl] NVARCHAR(MAX) NULL,
    [NewCode] NVARCHAR(MAX) NULL,
    [Unit] NVARCHAR(MAX) NULL,
    [UntilYear] INT NULL,
    [Version] INT NULL,
    [WeightOptional] BIT NULL
)
GO
CREATE TABLE [dbo].[Language] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Name] NVARCHAR(MAX) NULL,
    [NameNative] NVARCHAR(MAX) NULL,
    [TS] VARBINARY(MAX) NULL,
    [ZALRINEXCode] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[Licence] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Address1] NVARCHAR(MAX) NULL,
    [Address2] NVARCHAR(MAX) NULL,
    [AddressCountry] NVARCHAR(MAX) NULL,
    [AddressTown] NVARCHAR(MAX) NULL,
    [AddressZip] NVARCHAR(MAX) NULL,
    [AdministratorCode] NVARCHAR(MAX) NULL,
    [AmountPaidBack] DECIMAL(28, 8) NULL,
    [AmountToPayBack] DECIMAL(28, 8) NULL,
    [Checksum] NVARCHAR(MAX) NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Comment] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CurrencyRate] DECIMAL(28, 8) NULL,
    [CustomerCodeForDealer] NVARCHAR(MAX) NULL,
    [CustomerCodeForObdalin] NVARCHAR(MAX) NULL,
    [DateLastInvoice] DATETIME2 NULL,
    [DateLastPayment] DATETIME2 NULL,
    [DealerHostingDiscountRate] DECIMAL(28, 8) NULL,
    [Dealer_Id] UNIQUEIDENTIFIER NULL,
    [DebitNoteVat_Id] UNIQUEIDENTIFIER NULL,
    [Deleted] BIT NULL,
    [DiscountRate] DECIMAL(28, 8) NULL,
    [DiscountRatePayBack] DECIMAL(28, 8) NULL,
    [DueDate] DATETIME2 NULL,
    [Edition] SMALLINT NULL,
    [EnterpriseNumber] NVARCHAR(MAX) NULL,
    [FreeFrom] DATETIME2 NULL,
    [FreeTo] DATETIME2 NULL,
    [HostingItemCode] NVARCHAR(MAX) NULL,
    [InvoicingBy] SMALLINT NULL,
    [InvoicingMonth] SMALLINT NULL,
    [IsDealer] BIT NULL,
    [IsHosting] BIT NULL,
    [IsNPO] BIT NULL,
    [IsObdalinLicence] BIT NULL,
    [IsPrivateHosting] BIT NULL,
    [IsPurchased] BIT NULL,
    [IsRenting] BIT NULL,
    [IsUpdate] BIT NULL,
    [LocalSupportPassword] NVARCHAR(MAX) NULL,
    [Locking] SMALLINT NULL,
    [MaxCountOfToken] INT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Pool] NVARCHAR(MAX) NULL,
    [Product] SMALLINT NULL,
    [ReasonFree] SMALLINT NULL,
    [ReasonStop] INT NULL,
    [Release] NVARCHAR(MAX) NULL,
    [RentingInvoicingFrequency] SMALLINT NULL,
    [SoftwareComingFrom] NVARCHAR(MAX) NULL,
    [SoftwareGoingTo] NVARCHAR(MAX) NULL,
    [SynchronisationChecksum] NVARCHAR(MAX) NULL,
    [SynchronisationDelayMax] INT NULL,
    [SynchronisationDelayMin] INT NULL,
    [SynchronisationDelayWarning] INT NULL,
    [SynchronisationLastDone] DATETIME2 NULL,
    [SynchronisationRequired] BIT NULL,
    [ToCheck] BIT NULL,
    [ValidFrom] DATETIME2 NULL,
    [ValidTo] DATETIME2 NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[LicenceAttachment] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [FileEntry_Id] UNIQUEIDENTIFIER NULL,
    [Licence_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Type] SMALLINT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[LicenceModule] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Checksum] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DiscountRate] DECIMAL(28, 8) NULL,
    [IsPriceFixed] BIT NULL,
    [Licence_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [ModuleCode] NVARCHAR(MAX) NULL,
    [ModuleCount] INT NULL,
    [ModuleDateFreeFrom] DATETIME2 NULL,
    [ModuleDateFreeTo] DATETIME2 NULL,
    [ModuleDateFrom] DATETIME2 NULL,
    [ModuleDateTo] DATETIME2 NULL,
    [ModuleItemCode] NVARCHAR(MAX) NULL,
    [ModulePurchasePrice] DECIMAL(28, 8) NULL,
    [ModuleRentingPrice] DECIMAL(28, 8) NULL,
    [ModuleUpdatePrice] DECIMAL(28, 8) NULL,
    [Order] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[LicenceModuleHistory] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Checksum] NVARCHAR(MAX) NULL,
    [Comment] NVARCHAR(MAX) NULL,
    [Count] INT NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DateApplyFrom] DATETIME2 NULL,
    [DateOfChange] DATETIME2 NULL,
    [DiscountRate] DECIMAL(28, 8) NULL,
    [Edition] SMALLINT NULL,
    [IsPriceFixed] BIT NULL,
    [Licence_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [ModuleCode] NVARCHAR(MAX) NULL,
    [ModuleCount] INT NULL,
    [ModuleDateFreeFrom] DATETIME2 NULL,
    [ModuleDateFreeTo] DATETIME2 NULL,
    [ModuleDateFrom] DATETIME2 NULL,
    [ModuleDateTo] DATETIME2 NULL,
    [ModuleIndex] DECIMAL(28, 8) NULL,
    [ModuleItemCode] NVARCHAR(MAX) NULL,
    [ModulePurchasePrice] DECIMAL(28, 8) NULL,
    [ModuleRentingPrice] DECIMAL(28, 8) NULL,
    [ModuleUpdatePrice] DECIMAL(28, 8) NULL,
    [Release] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[LicenceToken] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Checksum] NVARCHAR(MAX) NULL,
    [ComputerCode] NVARCHAR(MAX) NULL,
    [ComputerDescription] NVARCHAR(MAX) NULL,
    [ComputerName] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [IsPrivateHosting] BIT NULL,
    [LastCheck] DATETIME2 NULL,
    [Licence_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Registered] DATETIME2 NULL,
    [SynchronisationRequired] BIT NULL,
    [User_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[LinkedAccountEntry] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AuthenticationObject] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [EmailAddress] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Licence_Id] UNIQUEIDENTIFIER NULL,
    [LinkedAccountProvidersInLicence_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [User_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[LinkedAccountLog] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Folder] NVARCHAR(MAX) NULL,
    [FolderSignature] UNIQUEIDENTIFIER NULL,
    [Licence] NVARCHAR(MAX) NULL,
    [Operation] NVARCHAR(MAX) NULL,
    [Provider] NVARCHAR(MAX) NULL,
    [User] NVARCHAR(MAX) NULL,
    [Value] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[LinkedAccountProvider] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ClientId] NVARCHAR(MAX) NULL,
    [ClientSecret] NVARCHAR(MAX) NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Host] NVARCHAR(MAX) NULL,
    [IsEnabled] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[LinkedAccountProvidersInLicence] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [IsEnabledForFolders] BIT NULL,
    [IsEnabledForLicence] BIT NULL,
    [IsEnabledForUsers] BIT NULL,
    [Licence_Id] UNIQUEIDENTIFIER NULL,
    [LinkedAccountProvider_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Login] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Action] SMALLINT NULL,
    [CheckSum] NVARCHAR(MAX) NULL,
    [ClientInfo] NVARCHAR(MAX) NULL,
    [ClientSessionGuid] UNIQUEIDENTIFIER NULL,
    [Comment] NVARCHAR(MAX) NULL,
    [EncryptedPassword] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [LoginDateTime] DATETIME2 NULL,
    [LogoutDateTime] DATETIME2 NULL,
    [UserLogin] NVARCHAR(MAX) NULL,
    [User_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[Module] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AddIn] NVARCHAR(MAX) NULL,
    [AssemblyName] NVARCHAR(MAX) NULL,
    [Author] NVARCHAR(MAX) NULL,
    [Category] INT NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Description] NVARCHAR(MAX) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Type] SMALLINT NULL,
    [Version] INT NULL,
    [deleted] BIT NULL
)
GO
CREATE TABLE [dbo].[Nonce] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Context] NVARCHAR(MAX) NULL,
    [Timestamp] DATETIME2 NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[PluginLicence] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ActivationKey] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Dealer_Id] UNIQUEIDENTIFIER NULL,
    [InstalledAssembly_Id] UNIQUEIDENTIFIER NULL,
    [Licence_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Modules] NVARCHAR(MAX) NULL,
    [PluginName] NVARCHAR(MAX) NULL,
    [PluginVersion] NVARCHAR(MAX) NULL,
    [ValidFrom] DATETIME2 NULL,
    [ValueTo] DATETIME2 NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Preference] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Index] INT NULL,
    [Key] NVARCHAR(MAX) NULL,
    [Type] SMALLINT NULL,
    [User_Id] UNIQUEIDENTIFIER NULL,
    [ValueBinary] VARBINARY(MAX) NULL,
    [ValueDateTime] DATETIME2 NULL,
    [ValueDecimal] DECIMAL(28, 8) NULL,
    [ValueGuid] UNIQUEIDENTIFIER NULL,
    [ValueInt] BIGINT NULL,
    [ValueString] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[Process] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Active] BIT NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DALConfig] VARBINARY(MAX) NULL,
    [DALConfigTemp] VARBINARY(MAX) NULL,
    [DALContext] VARBINARY(MAX) NULL,
    [DALContextTemp] VARBINARY(MAX) NULL,
    [Deleted] BIT NULL,
    [EndPoint] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Module_Id] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [PercentageDone] INT NULL,
    [Status] INT NULL,
    [Type] SMALLINT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ProcessParamValue] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Key] NVARCHAR(MAX) NULL,
    [Process_Id] UNIQUEIDENTIFIER NULL,
    [Value] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[ProcessQueue] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Active] BIT NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Ended] DATETIME2 NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Process_Id] UNIQUEIDENTIFIER NULL,
    [Schedule_Id] UNIQUEIDENTIFIER NULL,
    [Start] DATETIME2 NULL,
    [Started] DATETIME2 NULL,
    [Status] INT NULL,
    [StatusError] NVARCHAR(MAX) NULL,
    [StatusNoteLocId] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ProcessSchedule] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Active] BIT NULL,
    [ActiveDate] DATETIME2 NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [EndPoint] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Process_Id] UNIQUEIDENTIFIER NULL,
    [SpecificTime] DATETIME2 NULL,
    [Type] SMALLINT NULL,
    [ValidFrom] DATETIME2 NULL,
    [ValidTo] DATETIME2 NULL,
    [Version] INT NULL,
    [deleted] BIT NULL
)
GO
CREATE TABLE [dbo].[RefreshToken] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [RefreshTokenOneTime] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Root] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Configuration] VARBINARY(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DBCurrVersion] NVARCHAR(MAX) NULL,
    [DBName] NVARCHAR(MAX) NULL,
    [DBOrigVersion] NVARCHAR(MAX) NULL,
    [Deleted] BIT NULL,
    [IsUpgradeLocked] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Server_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Root_Domain] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Domain_Id] UNIQUEIDENTIFIER NULL,
    [Root_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[Server] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Description] NVARCHAR(MAX) NULL,
    [Dialect] NVARCHAR(MAX) NULL,
    [IntegratedSec] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Pwd] NVARCHAR(MAX) NULL,
    [UserId] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ServerBalancing] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CurrentRequestHit] INT NULL,
    [IsActive] BIT NULL,
    [ServerHostName] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[Session] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Active] BIT NULL,
    [Created] DATETIME2 NULL,
    [LastContext] VARBINARY(MAX) NULL,
    [Terminated] DATETIME2 NULL,
    [TerminatedReason] NVARCHAR(MAX) NULL,
    [User_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[Statement] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AnnualVATTax] DECIMAL(28, 8) NULL,
    [AnnualVATTurnover] DECIMAL(28, 8) NULL,
    [BatchOfStatements_Id] UNIQUEIDENTIFIER NULL,
    [Card28150Checksum] DECIMAL(28, 8) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IntracomAmount] DECIMAL(28, 8) NULL,
    [Licence_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Month] INT NULL,
    [Periodicity] INT NULL,
    [Type] INT NULL,
    [VATField71] DECIMAL(28, 8) NULL,
    [VATField72] DECIMAL(28, 8) NULL,
    [VATRedemption] BIT NULL,
    [Version] INT NULL,
    [XML] NVARCHAR(MAX) NULL,
    [Year] INT NULL
)
GO
CREATE TABLE [dbo].[Support] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Dealer_Id] UNIQUEIDENTIFIER NULL,
    [DurationMinutes] INT NULL,
    [EndDatetime] DATETIME2 NULL,
    [Licence_Id] UNIQUEIDENTIFIER NULL,
    [Media] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Module] NVARCHAR(MAX) NULL,
    [Note] NVARCHAR(MAX) NULL,
    [Product] SMALLINT NULL,
    [ProductVersion] NVARCHAR(MAX) NULL,
    [StartDatetime] DATETIME2 NULL,
    [Status] SMALLINT NULL,
    [Summary] NVARCHAR(MAX) NULL,
    [Type] SMALLINT NULL,
    [User_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[SymmetricCryptoKey] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Bucket] NVARCHAR(MAX) NULL,
    [ExpiredUtc] DATETIME2 NULL,
    [Handle] NVARCHAR(MAX) NULL,
    [Secret] VARBINARY(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[User] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AccountingLevel] SMALLINT NULL,
    [AdminRights] NVARCHAR(MAX) NULL,
    [AuthenticationMethod] INT NULL,
    [Checksum] NVARCHAR(MAX) NULL,
    [CountFor] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CultureInfo] NVARCHAR(MAX) NULL,
    [CultureInfoUI] NVARCHAR(MAX) NULL,
    [DateFormat] NVARCHAR(MAX) NULL,
    [DateSeparator] NVARCHAR(MAX) NULL,
    [DecimalSeparator] NVARCHAR(MAX) NULL,
    [Deleted] BIT NULL,
    [EmailAddress] NVARCHAR(MAX) NULL,
    [FirstName] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [FullName] NVARCHAR(MAX) NULL,
    [IsActivated] BIT NULL,
    [IsGlobalAdmin] BIT NULL,
    [IsGlobalAdminReadOnly] BIT NULL,
    [IsGlobalSupport] BIT NULL,
    [IsLicenceAdmin] BIT NULL,
    [IsMonitoring] BIT NULL,
    [IsSupport] BIT NULL,
    [IsTranslator] BIT NULL,
    [LanguageReporting] NVARCHAR(MAX) NULL,
    [LanguageThird] NVARCHAR(MAX) NULL,
    [LanguageVat] NVARCHAR(MAX) NULL,
    [LastActivationRequest] DATETIME2 NULL,
    [LastActivationResponse] DATETIME2 NULL,
    [LastName] NVARCHAR(MAX) NULL,
    [LastSessionReference] NVARCHAR(MAX) NULL,
    [Licence_Id] UNIQUEIDENTIFIER NULL,
    [Login] NVARCHAR(MAX) NULL,
    [LoginHashed] UNIQUEIDENTIFIER NULL,
    [LogisticsLevel] SMALLINT NULL,
    [MiddleName] NVARCHAR(MAX) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Password] NVARCHAR(MAX) NULL,
    [PasswordValidUntil] DATETIME2 NULL,
    [PhoneNumber] NVARCHAR(MAX) NULL,
    [Prefix] NVARCHAR(MAX) NULL,
    [SessionTimeOut] INT NULL,
    [StabilityLevel] SMALLINT NULL,
    [ThousandSeparator] NVARCHAR(MAX) NULL,
    [ValidFrom] DATETIME2 NULL,
    [ValidTo] DATETIME2 NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[User_Component] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Component_Id] UNIQUEIDENTIFIER NULL,
    [User_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[User_Folder] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [User_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[Zip] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Code2] NVARCHAR(MAX) NULL,
    [Country_Id] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL
)
GO
ALTER TABLE [dbo].[FileEntry] ADD CONSTRAINT [FK_FileEntry_FileEntry] FOREIGN KEY ([Parent_Id]) REFERENCES [dbo].[FileEntry] ([Id])
GO
-- Hands out the next number of an auto-incremented field (see SqlCommandGenerator.AppendIncrementCommand):
-- the highest of the number last handed out (kept in the lock table row of the key), the highest numeric
-- value already in the table and the value the entity carries, plus the step. The row is locked until the
-- caller's transaction ends. Table names come bracketed from the DAL.
CREATE PROCEDURE [dbo].[NumberIncrement]
    @TableName NVARCHAR(512),
    @IncrementField NVARCHAR(128),
    @IncrementStep INT,
    @LockTableName NVARCHAR(512),
    @LockKeyField NVARCHAR(128),
    @LockKeyData NVARCHAR(512),
    @LockDataField NVARCHAR(128),
    @CurrentValue BIGINT = NULL,
    @Increment BIGINT OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @sql NVARCHAR(MAX), @last BIGINT, @highest BIGINT, @found INT = 0;
    SET @sql = N'SELECT @last = ' + QUOTENAME(@LockDataField) + N', @found = 1 FROM ' + @LockTableName
             + N' WITH (UPDLOCK, HOLDLOCK) WHERE ' + QUOTENAME(@LockKeyField) + N' = @key';
    EXEC sp_executesql @sql, N'@key NVARCHAR(512), @last BIGINT OUTPUT, @found INT OUTPUT', @LockKeyData, @last OUTPUT, @found OUTPUT;
    SET @sql = N'SELECT @highest = MAX(TRY_CONVERT(BIGINT, ' + QUOTENAME(@IncrementField) + N')) FROM ' + @TableName;
    EXEC sp_executesql @sql, N'@highest BIGINT OUTPUT', @highest OUTPUT;
    SELECT @Increment = MAX(v) + @IncrementStep
      FROM (VALUES (ISNULL(@last, 0)), (ISNULL(@highest, 0)), (ISNULL(@CurrentValue, 0) - @IncrementStep)) AS t(v);
    IF @found = 0
        SET @sql = N'INSERT INTO ' + @LockTableName + N' ([Id], ' + QUOTENAME(@LockKeyField) + N', ' + QUOTENAME(@LockDataField) + N') VALUES (NEWID(), @key, @value)';
    ELSE
        SET @sql = N'UPDATE ' + @LockTableName + N' SET ' + QUOTENAME(@LockDataField) + N' = @value WHERE ' + QUOTENAME(@LockKeyField) + N' = @key';
    EXEC sp_executesql @sql, N'@key NVARCHAR(512), @value BIGINT', @LockKeyData, @Increment;
END
GO
