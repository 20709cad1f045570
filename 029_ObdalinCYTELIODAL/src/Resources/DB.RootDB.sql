-- Folder database: one table per folder entity the DAL persists, with the columns the DAL maps
-- (MetaModel.GetEditableProperties). DatabaseUtility.MakeCreateFolderScript joins it with DB.RootDBAppend.sql.
CREATE TABLE [dbo].[AccountGroup] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [ItemAccountGroup_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [TaxRate] DECIMAL(28, 8) NULL,
    [ThirdAccountGroup_Id] UNIQUEIDENTIFIER NULL,
    [Vat_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Address] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Address1] NVARCHAR(MAX) NULL,
    [Address2] NVARCHAR(MAX) NULL,
    [Box] NVARCHAR(MAX) NULL,
    [Country_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [FaxNo] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Number] NVARCHAR(MAX) NULL,
    [Owner_Id] UNIQUEIDENTIFIER NULL,
    [PhoneNo] NVARCHAR(MAX) NULL,
    [Town] NVARCHAR(MAX) NULL,
    [Version] INT NULL,
    [Zip] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[AddressReference] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Account_Id] UNIQUEIDENTIFIER NULL,
    [Address_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CrmAddress_Id] UNIQUEIDENTIFIER NULL,
    [IsFromWb] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[AdministrationHistory] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AcknowledgmentFileName] NVARCHAR(MAX) NULL,
    [Amount] DECIMAL(28, 8) NULL,
    [AmountVAT] DECIMAL(28, 8) NULL,
    [BookPeriodFrom_Id] UNIQUEIDENTIFIER NULL,
    [BookPeriodTo_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DocumentType] SMALLINT NULL,
    [FileName] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsAddedByUser] BIT NULL,
    [IsDefault] BIT NULL,
    [IsOfficial] BIT NULL,
    [IsTemporary] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [RelatedYear] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Agent] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [ComissionRate] DECIMAL(28, 8) NULL,
    [Contact_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsHidden] BIT NULL,
    [IsLocked] BIT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [User_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ALAccount] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ALAccount_Id] UNIQUEIDENTIFIER NULL,
    [ALCategory_Id] UNIQUEIDENTIFIER NULL,
    [ALDimension_Id] UNIQUEIDENTIFIER NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsHidden] BIT NULL,
    [IsLocked] BIT NULL,
    [IsMultipleAccount] BIT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ALDimension] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Decimal] INT NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsHidden] BIT NULL,
    [IsLocked] BIT NULL,
    [Length] INT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [MinimumLength] INT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Order] INT NULL,
    [SubType] INT NULL,
    [Type] SMALLINT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ALDimensionTemplateBooking] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ALAccount_Id] UNIQUEIDENTIFIER NULL,
    [ALDate] DATETIME2 NULL,
    [ALDimension_Id] UNIQUEIDENTIFIER NULL,
    [ALQuantity] DECIMAL(28, 8) NULL,
    [ALString] NVARCHAR(MAX) NULL,
    [ALTemplateBooking_Id] UNIQUEIDENTIFIER NULL,
    [Amount] DECIMAL(28, 8) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CurrencyAmount] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [ParentALAccount_Id] UNIQUEIDENTIFIER NULL,
    [Percentage] DECIMAL(28, 8) NULL,
    [Unit] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[AllowanceAndExpense] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Amount] DECIMAL(28, 8) NULL,
    [Amount2] DECIMAL(28, 8) NULL,
    [AmountCurrency] DECIMAL(28, 8) NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [IsExpense] BIT NULL,
    [IsOpen] BIT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Percent] DECIMAL(28, 8) NULL,
    [Type] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ALSubAccount] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ALAccount_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [ParentALAccount_Id] UNIQUEIDENTIFIER NULL,
    [Percentage] DECIMAL(28, 8) NULL,
    [Unit] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ALTemplateBooking] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ALTemplate_Id] UNIQUEIDENTIFIER NULL,
    [Amount] DECIMAL(28, 8) NULL,
    [CommentBooking] NVARCHAR(MAX) NULL,
    [CommentBooking2] NVARCHAR(MAX) NULL,
    [CommentExternal] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CurrencyAmount] DECIMAL(28, 8) NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLTemplateBooking_Id] UNIQUEIDENTIFIER NULL,
    [IsNegativeBooking] BIT NULL,
    [LineOrder] INT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ALTrans] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Amount] DECIMAL(28, 8) NULL,
    [Amount2] DECIMAL(28, 8) NULL,
    [CommentBooking] NVARCHAR(MAX) NULL,
    [CommentBooking2] NVARCHAR(MAX) NULL,
    [CommentExternal] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CurrencyAmount] DECIMAL(28, 8) NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLTrans_Id] UNIQUEIDENTIFIER NULL,
    [IsImported] BIT NULL,
    [IsLocked] BIT NULL,
    [IsNegativeBooking] BIT NULL,
    [IsTemp] BIT NULL,
    [LineOrder] INT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ALTransactionDimension] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ALAccount_Id] UNIQUEIDENTIFIER NULL,
    [ALDimension_Id] UNIQUEIDENTIFIER NULL,
    [ALTrans_Id] UNIQUEIDENTIFIER NULL,
    [Amount] DECIMAL(28, 8) NULL,
    [Amount2] DECIMAL(28, 8) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CurrencyAmount] DECIMAL(28, 8) NULL,
    [Date] DATETIME2 NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [ParentALAccount_Id] UNIQUEIDENTIFIER NULL,
    [Percentage] DECIMAL(28, 8) NULL,
    [Quantity] DECIMAL(28, 8) NULL,
    [String] NVARCHAR(MAX) NULL,
    [Unit] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Asset] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AssetCategory_Id] UNIQUEIDENTIFIER NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CurrencyNetValue] DECIMAL(28, 8) NULL,
    [CurrentQuantity] DECIMAL(28, 8) NULL,
    [DepreciationFrequency] SMALLINT NULL,
    [DepreciationStartDate] DATETIME2 NULL,
    [Description] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsDepreciable] BIT NULL,
    [IsEqualForEachMonth] BIT NULL,
    [IsFullAnnualCharge] BIT NULL,
    [IsHidden] BIT NULL,
    [IsLocked] BIT NULL,
    [IsSold] BIT NULL,
    [IsTitle] BIT NULL,
    [LastDepreciationDate] DATETIME2 NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [NetValue] DECIMAL(28, 8) NULL,
    [NetValue2] DECIMAL(28, 8) NULL,
    [Parent_Id] UNIQUEIDENTIFIER NULL,
    [ProrataDays] INT NULL,
    [ProrataType] SMALLINT NULL,
    [Quantity] DECIMAL(28, 8) NULL,
    [Type] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[AssetAccount] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount2_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount3_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount4_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[AssetSetting] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Asset_Id] UNIQUEIDENTIFIER NULL,
    [BookPeriod2_Id] UNIQUEIDENTIFIER NULL,
    [BookPeriod_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DepreciationMethod] SMALLINT NULL,
    [DepreciationRate] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount2_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount3_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount4_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [IsHidden] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[AssetTransaction] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AssetSetting_Id] UNIQUEIDENTIFIER NULL,
    [Asset_Id] UNIQUEIDENTIFIER NULL,
    [CommentBooking] NVARCHAR(MAX) NULL,
    [CommentBooking2] NVARCHAR(MAX) NULL,
    [CommentExternal] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DepreciationNoOfPeriod] INT NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [OperationType] SMALLINT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[AssetTransaction_GLTrans] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Amount] DECIMAL(28, 8) NULL,
    [Amount2] DECIMAL(28, 8) NULL,
    [AssetTransaction_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CurrencyAmount] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLTrans_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Asset_AssetTransaction] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AssetTransaction2_Id] UNIQUEIDENTIFIER NULL,
    [AssetTransaction3_Id] UNIQUEIDENTIFIER NULL,
    [AssetTransaction4_Id] UNIQUEIDENTIFIER NULL,
    [AssetTransaction_Id] UNIQUEIDENTIFIER NULL,
    [Asset_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Assignee] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Index] INT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Task_Id] UNIQUEIDENTIFIER NULL,
    [ToAgent_Id] UNIQUEIDENTIFIER NULL,
    [ToContact_Id] UNIQUEIDENTIFIER NULL,
    [ToCustomer_Id] UNIQUEIDENTIFIER NULL,
    [ToEntity] INT NULL,
    [ToPerson_Id] UNIQUEIDENTIFIER NULL,
    [ToProspect_Id] UNIQUEIDENTIFIER NULL,
    [ToSupplier_Id] UNIQUEIDENTIFIER NULL,
    [ToUser_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[AuditLog] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Data] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [LogType] SMALLINT NULL,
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
CREATE TABLE [dbo].[AvailabilityDetail] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AvailabilityHeader_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Person_Id] UNIQUEIDENTIFIER NULL,
    [User_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[AvailabilityHeader] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Item_Id] UNIQUEIDENTIFIER NULL,
    [MaxCount] INT NULL,
    [MinCount] INT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [ValidFromDate] DATETIME2 NULL,
    [ValidFromTime] TIME NULL,
    [ValidToDate] DATETIME2 NULL,
    [ValidToTime] TIME NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[BalanceRe] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Ended] DATETIME2 NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Started] DATETIME2 NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[BankAccount] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BankAddress_Id] UNIQUEIDENTIFIER NULL,
    [BankCode] NVARCHAR(MAX) NULL,
    [BankName] NVARCHAR(MAX) NULL,
    [CodeBic] NVARCHAR(MAX) NULL,
    [Cost] SMALLINT NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CreditLimit] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [IBAN] NVARCHAR(MAX) NULL,
    [IsDefault] BIT NULL,
    [IsHidden] BIT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Number] NVARCHAR(MAX) NULL,
    [Owner_Id] UNIQUEIDENTIFIER NULL,
    [Payments] SMALLINT NULL,
    [Third_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[BankTransferDetail] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Amount] DECIMAL(28, 8) NULL,
    [Amount2] DECIMAL(28, 8) NULL,
    [AmountDue] DECIMAL(28, 8) NULL,
    [BankAccount_Id] UNIQUEIDENTIFIER NULL,
    [BankTransferHeader_Id] UNIQUEIDENTIFIER NULL,
    [Comment] NVARCHAR(MAX) NULL,
    [CommentExternal] NVARCHAR(MAX) NULL,
    [Cost] SMALLINT NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CurrencyAmount] DECIMAL(28, 8) NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [Customer_Id] UNIQUEIDENTIFIER NULL,
    [Date] DATETIME2 NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [GLMatch_Id] UNIQUEIDENTIFIER NULL,
    [GLTransRecognition] NVARCHAR(MAX) NULL,
    [GLTrans_Id] UNIQUEIDENTIFIER NULL,
    [IsAddedByUser] BIT NULL,
    [IsNational] BIT NULL,
    [IsSelected] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [OriginalAmount] DECIMAL(28, 8) NULL,
    [OriginalCurrencyAmount] DECIMAL(28, 8) NULL,
    [OtherBeneficiary_Id] UNIQUEIDENTIFIER NULL,
    [Payments] SMALLINT NULL,
    [Supplier_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[BankTransferHeader] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BookPeriod_Id] UNIQUEIDENTIFIER NULL,
    [BookYear_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Description] NVARCHAR(MAX) NULL,
    [ExecutionDate] DATETIME2 NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Status] SMALLINT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Barcode] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsDefault] BIT NULL,
    [Item_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Quantity] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Brand] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsHidden] BIT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[CashDetail] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Amount] DECIMAL(28, 8) NULL,
    [CashHeader_Id] UNIQUEIDENTIFIER NULL,
    [CashType] INT NULL,
    [Coef] DECIMAL(28, 8) NULL,
    [Comment] NVARCHAR(MAX) NULL,
    [CommentExternal] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DocumentHeader_Id] UNIQUEIDENTIFIER NULL,
    [GLTrans_Id] UNIQUEIDENTIFIER NULL,
    [Interest] INT NULL,
    [InvoiceStatus] INT NULL,
    [IsApproved] BIT NULL,
    [IsBooked] BIT NULL,
    [IsLocked] BIT NULL,
    [IsTransfered] BIT NULL,
    [LineOrder] INT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Payee_Id] UNIQUEIDENTIFIER NULL,
    [Payer_Id] UNIQUEIDENTIFIER NULL,
    [Reference] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[CashHeader] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Balance] DECIMAL(28, 8) NULL,
    [CashHeaderCategory_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [DocDate] DATETIME2 NULL,
    [DocNumber] BIGINT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[CentralAccountType] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DifPaymentOrder] INT NULL,
    [DirectBooking] SMALLINT NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsDifPaymentPositive] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [SplitDifPaymentOnThird] BIT NULL,
    [SubType] INT NULL,
    [Type] SMALLINT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Civility] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IType] NVARCHAR(MAX) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[CodaCard] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [CodeTerminal] NVARCHAR(MAX) NULL,
    [CostEndPosition] INT NULL,
    [CostStartPosition] INT NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount2_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [GrossEndPosition] INT NULL,
    [GrossStartPosition] INT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Type] SMALLINT NULL,
    [TypeEndPosition] INT NULL,
    [TypeInformation] NVARCHAR(MAX) NULL,
    [TypeStartPosition] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[CodaKey] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Customer_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [IsUsed] BIT NULL,
    [Key] NVARCHAR(MAX) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Supplier_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[CodaOperation] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Family] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Operation] NVARCHAR(MAX) NULL,
    [ShowDetail] BIT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[CodaTransaction] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Detail] NVARCHAR(MAX) NULL,
    [Filename] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLTrans_Id] UNIQUEIDENTIFIER NULL,
    [LongDetail] NVARCHAR(MAX) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [SeekType] SMALLINT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[CodeNAE] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsHidden] BIT NULL,
    [LayoutOrder] NVARCHAR(MAX) NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [ValidFrom] DATETIME2 NULL,
    [ValidTo] DATETIME2 NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Contact] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ContactCivility_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [FirstName] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Index] INT NULL,
    [Language_Id] UNIQUEIDENTIFIER NULL,
    [LastName] NVARCHAR(MAX) NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [MiddleName] NVARCHAR(MAX) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Owner_Id] UNIQUEIDENTIFIER NULL,
    [Salutation] NVARCHAR(MAX) NULL,
    [Title] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ContactElectronic] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Contact_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IType] NVARCHAR(MAX) NULL,
    [IsDefault] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Type] INT NULL,
    [Value] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ContactReference] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Account_Id] UNIQUEIDENTIFIER NULL,
    [Contact_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CrmContact_Id] UNIQUEIDENTIFIER NULL,
    [CrmParentContact_Id] UNIQUEIDENTIFIER NULL,
    [IsFromWb] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Contract] (
    [Amount] DECIMAL(28, 8) NULL,
    [Amount2] DECIMAL(28, 8) NULL,
    [AniversaryDate] DATETIME2 NULL,
    [BankAccount_Id] UNIQUEIDENTIFIER NULL,
    [BeginDate] DATETIME2 NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CurrencyAmount] DECIMAL(28, 8) NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [Description] NVARCHAR(MAX) NULL,
    [EndDate] DATETIME2 NULL,
    [ForContact_Id] UNIQUEIDENTIFIER NULL,
    [ForCustomer_Id] UNIQUEIDENTIFIER NULL,
    [ForPerson_Id] UNIQUEIDENTIFIER NULL,
    [ForProspect_Id] UNIQUEIDENTIFIER NULL,
    [ForSupplier_Id] UNIQUEIDENTIFIER NULL,
    [ForUser_Id] UNIQUEIDENTIFIER NULL,
    [LineOrder] INT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [SalaryCategory] SMALLINT NULL,
    [Status_Id] UNIQUEIDENTIFIER NULL,
    [Type_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Country] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Country281] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [EUEntryDate] DATETIME2 NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsCountry] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [PhoneCode] NVARCHAR(MAX) NULL,
    [VatNumberMask] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Currency] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [CodeISO] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsLinkedToTransaction] BIT NULL,
    [IsRateInverse] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [NumberOfDecimals] SMALLINT NULL,
    [Rate] DECIMAL(28, 8) NULL,
    [RateDate] DATETIME2 NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[CurrencyRate] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Rate] DECIMAL(28, 8) NULL,
    [RefCurrency_Id] UNIQUEIDENTIFIER NULL,
    [ValidFrom] DATETIME2 NULL,
    [ValidTo] DATETIME2 NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[CustomAssembly] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [PartialName] NVARCHAR(MAX) NULL,
    [Type] SMALLINT NULL,
    [Version] INT NULL,
    [XmlMappings] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[CustomClassEntry] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ClassName] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [SqlTableName] NVARCHAR(MAX) NULL,
    [Type] SMALLINT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Customer] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Agent_Id] UNIQUEIDENTIFIER NULL,
    [Code] NVARCHAR(MAX) NULL,
    [CommodityCode] NVARCHAR(MAX) NULL,
    [ConditionalDiscountDays] DECIMAL(28, 8) NULL,
    [ConditionalDiscountRate] DECIMAL(28, 8) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CreditLimit] DECIMAL(28, 8) NULL,
    [CustomerCategory_Id] UNIQUEIDENTIFIER NULL,
    [DeliveryTerm_Id] UNIQUEIDENTIFIER NULL,
    [DiscountCategory_Id] UNIQUEIDENTIFIER NULL,
    [DiscountRate] DECIMAL(28, 8) NULL,
    [ElectronicInvoiceFormat] SMALLINT NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount2_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [GLTemplate_Id] UNIQUEIDENTIFIER NULL,
    [GlobalDiscountRate] DECIMAL(28, 8) NULL,
    [IncludePDF] BIT NULL,
    [IsGroupDeliveryAllowed] BIT NULL,
    [IsGroupDeliveryDifferentAddress] BIT NULL,
    [IsGroupDeliveryDifferentAgent] BIT NULL,
    [IsGroupDeliveryDifferentReference] BIT NULL,
    [IsGroupOrderAllowed] BIT NULL,
    [IsGroupOrderDifferentAgent] BIT NULL,
    [IsGroupOrderDifferentReference] BIT NULL,
    [IsHidden] BIT NULL,
    [IsLocked] BIT NULL,
    [IsPartialDelivery] BIT NULL,
    [IsPartialDeliveryClosed] BIT NULL,
    [IsReminderBlocked] BIT NULL,
    [LastReminderDate] DATETIME2 NULL,
    [LastReminderLevel] SMALLINT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [PayCode_Id] UNIQUEIDENTIFIER NULL,
    [PayMode_Id] UNIQUEIDENTIFIER NULL,
    [PayTerm_Id] UNIQUEIDENTIFIER NULL,
    [Tariff_Id] UNIQUEIDENTIFIER NULL,
    [ThirdAccountGroup_Id] UNIQUEIDENTIFIER NULL,
    [Third_Id] UNIQUEIDENTIFIER NULL,
    [VatApplicable] TINYINT NULL,
    [Vat_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[CustomerBalance] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BookPeriod_Id] UNIQUEIDENTIFIER NULL,
    [BookYear_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Credit] DECIMAL(28, 8) NULL,
    [Debit] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Parent_Id] UNIQUEIDENTIFIER NULL,
    [Total] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[CustomerBalanceCurrency] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BookPeriod_Id] UNIQUEIDENTIFIER NULL,
    [BookYear_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Credit] DECIMAL(28, 8) NULL,
    [Debit] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsAmount2] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Parent_Id] UNIQUEIDENTIFIER NULL,
    [Total] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[CustomerBalance_Tot] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BookYear_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Final] DECIMAL(28, 8) NULL,
    [FinalCredit] DECIMAL(28, 8) NULL,
    [FinalDebit] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Initial] DECIMAL(28, 8) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Parent_Id] UNIQUEIDENTIFIER NULL,
    [Total] DECIMAL(28, 8) NULL,
    [TotalCredit] DECIMAL(28, 8) NULL,
    [TotalDebit] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[CustomerBalance_TotCurrency] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BookYear_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Final] DECIMAL(28, 8) NULL,
    [FinalCredit] DECIMAL(28, 8) NULL,
    [FinalDebit] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Initial] DECIMAL(28, 8) NULL,
    [IsAmount2] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Parent_Id] UNIQUEIDENTIFIER NULL,
    [Total] DECIMAL(28, 8) NULL,
    [TotalCredit] DECIMAL(28, 8) NULL,
    [TotalDebit] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[CustomerPriceDiscount] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Customer_Id] UNIQUEIDENTIFIER NULL,
    [DiscountRate] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsStandardDiscount] BIT NULL,
    [Item_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [PromoDiscountRate] DECIMAL(28, 8) NULL,
    [PromoRetailPrice] DECIMAL(28, 8) NULL,
    [PromoUnitPrice] DECIMAL(28, 8) NULL,
    [PromoValidFrom] DATETIME2 NULL,
    [PromoValidTo] DATETIME2 NULL,
    [QuantityFrom] DECIMAL(28, 8) NULL,
    [QuantityTo] DECIMAL(28, 8) NULL,
    [RetailPrice] DECIMAL(28, 8) NULL,
    [UnitPrice] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[CustomerReference] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AccountReference] NVARCHAR(MAX) NULL,
    [Account_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Customer_Id] UNIQUEIDENTIFIER NULL,
    [IsFromWb] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [ParentAccount_Id] UNIQUEIDENTIFIER NULL,
    [Provider_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[CustomPropertyEntry] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ColumnIndex] INT NULL,
    [ColumnName] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CustomClassEntry_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [PropertyName] NVARCHAR(MAX) NULL,
    [ReferencedTypeName] NVARCHAR(MAX) NULL,
    [Type] SMALLINT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[DaysOff] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Friday] BIT NULL,
    [IsOpen] BIT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Monday] BIT NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Saturday] BIT NULL,
    [Sunday] BIT NULL,
    [Thursday] BIT NULL,
    [Tuesday] BIT NULL,
    [Version] INT NULL,
    [Wednesday] BIT NULL
)
GO
CREATE TABLE [dbo].[DaysOffAllowance] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DaysExtra] DECIMAL(28, 8) NULL,
    [DaysOffInYear] DECIMAL(28, 8) NULL,
    [DaysOff_Id] UNIQUEIDENTIFIER NULL,
    [IsOpen] BIT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[DeductibilityRate] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Rate] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[DefaultAddress] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Address1] NVARCHAR(MAX) NULL,
    [Address2] NVARCHAR(MAX) NULL,
    [Box] NVARCHAR(MAX) NULL,
    [Country_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [FaxNo] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Number] NVARCHAR(MAX) NULL,
    [Owner_Id] UNIQUEIDENTIFIER NULL,
    [PhoneNo] NVARCHAR(MAX) NULL,
    [Town] NVARCHAR(MAX) NULL,
    [Version] INT NULL,
    [Zip] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[DeliveryTerm] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Incoterm] NVARCHAR(MAX) NULL,
    [InvoicedItem] NVARCHAR(MAX) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[DeliveryThird] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Third_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[DisallowedExpense] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsHidden] BIT NULL,
    [IsLocked] BIT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [OfficialCode] NVARCHAR(MAX) NULL,
    [ValidFrom] DATETIME2 NULL,
    [ValidTo] DATETIME2 NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[DisallowedExpenseRate] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DisallowedExpense_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Rate] DECIMAL(28, 8) NULL,
    [ValidFrom] DATETIME2 NULL,
    [ValidTo] DATETIME2 NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Discount] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CustomerDiscountCategory_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [ItemDiscountCategory_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [PromoRate] DECIMAL(28, 8) NULL,
    [PromoValidFrom] DATETIME2 NULL,
    [PromoValidTo] DATETIME2 NULL,
    [Rate] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[DocumentAddressing] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DeliveringAddress_Id] UNIQUEIDENTIFIER NULL,
    [DeliveringContact_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [InvoicingAddress_Id] UNIQUEIDENTIFIER NULL,
    [InvoicingContact_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [PostingAddress_Id] UNIQUEIDENTIFIER NULL,
    [PostingContact_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[DocumentBuyer] (
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[DocumentDetail] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Amount] DECIMAL(28, 8) NULL,
    [CompositionLevel] INT NULL,
    [CostAmount] DECIMAL(28, 8) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DocumentHeader_Id] UNIQUEIDENTIFIER NULL,
    [DocumentRow_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Format] INT NULL,
    [GLTrans2_Id] UNIQUEIDENTIFIER NULL,
    [GLTrans_Id] UNIQUEIDENTIFIER NULL,
    [IsClosed] BIT NULL,
    [IsFreeItem] BIT NULL,
    [IsGlobalDiscountItem] BIT NULL,
    [ItemUnit_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [NextTotalQuantity] DECIMAL(28, 8) NULL,
    [Quantity] DECIMAL(28, 8) NULL,
    [RowNumber] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[DocumentDetailLink] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DocumentDetail_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [ParentDocumentDetail_Id] UNIQUEIDENTIFIER NULL,
    [Quantity] DECIMAL(28, 8) NULL,
    [Quantity2] DECIMAL(28, 8) NULL,
    [Type] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[DocumentHeader] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Agent_Id] UNIQUEIDENTIFIER NULL,
    [BookPeriod_Id] UNIQUEIDENTIFIER NULL,
    [CommentExternal] NVARCHAR(MAX) NULL,
    [ComputingMethod] SMALLINT NULL,
    [ConditionalDiscountAmount] DECIMAL(28, 8) NULL,
    [ConditionalDiscountAmount2] DECIMAL(28, 8) NULL,
    [ConditionalDiscountCurrencyAmount] DECIMAL(28, 8) NULL,
    [ConditionalDiscountDueDate] DATETIME2 NULL,
    [ConditionalDiscountRate] DECIMAL(28, 8) NULL,
    [Contact_Id] UNIQUEIDENTIFIER NULL,
    [Cost] DECIMAL(28, 8) NULL,
    [CostSplittingMethod] SMALLINT NULL,
    [CostSupplier_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CurrencyRate] DECIMAL(28, 8) NULL,
    [CurrencyRate2] DECIMAL(28, 8) NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [Customer_Id] UNIQUEIDENTIFIER NULL,
    [Date] DATETIME2 NULL,
    [DeliveryDateFrom] DATETIME2 NULL,
    [DeliveryDateTo] DATETIME2 NULL,
    [DeliveryTerm_Id] UNIQUEIDENTIFIER NULL,
    [DeliveryThird_Id] UNIQUEIDENTIFIER NULL,
    [DocumentAddressing_Id] UNIQUEIDENTIFIER NULL,
    [DocumentStatus_Id] UNIQUEIDENTIFIER NULL,
    [DueDate] DATETIME2 NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLTransHeader3_Id] UNIQUEIDENTIFIER NULL,
    [GLTransactionHeader2_Id] UNIQUEIDENTIFIER NULL,
    [GLTransactionHeader_Id] UNIQUEIDENTIFIER NULL,
    [GlobalDiscountRate] DECIMAL(28, 8) NULL,
    [InternalComment] NVARCHAR(MAX) NULL,
    [IntrastatRegion] SMALLINT NULL,
    [IntrastatTransaction] SMALLINT NULL,
    [IntrastatTransport] SMALLINT NULL,
    [IsClosed] BIT NULL,
    [IsGenerated] BIT NULL,
    [IsIgnoredEDI] BIT NULL,
    [IsInitial] BIT NULL,
    [IsMatched] SMALLINT NULL,
    [IsNextPartial] BIT NULL,
    [IsNextTotal] BIT NULL,
    [IsOutput] BIT NULL,
    [IsPdfArchived] BIT NULL,
    [IsSentByEDI] BIT NULL,
    [IsSentByEmail] BIT NULL,
    [IsSigned] BIT NULL,
    [IsVatIncluded] BIT NULL,
    [JournalLog_Id] UNIQUEIDENTIFIER NULL,
    [Journal_Id] UNIQUEIDENTIFIER NULL,
    [LastReminderDate] DATETIME2 NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Number] BIGINT NULL,
    [OperationDate] DATETIME2 NULL,
    [OperationType] INT NULL,
    [PayCode_Id] UNIQUEIDENTIFIER NULL,
    [PayMode_Id] UNIQUEIDENTIFIER NULL,
    [PayTerm_Id] UNIQUEIDENTIFIER NULL,
    [PaymentDiscountDays] DECIMAL(28, 8) NULL,
    [Prospect_Id] UNIQUEIDENTIFIER NULL,
    [Reference] NVARCHAR(MAX) NULL,
    [RelatedThird_Id] UNIQUEIDENTIFIER NULL,
    [ReminderLevel] SMALLINT NULL,
    [Revision] INT NULL,
    [SubscriptionDateEnd] DATETIME2 NULL,
    [SubscriptionDateNext] DATETIME2 NULL,
    [SubscriptionIndexInitial] DECIMAL(28, 8) NULL,
    [Supplier_Id] UNIQUEIDENTIFIER NULL,
    [ThirdPartyComment] NVARCHAR(MAX) NULL,
    [ThirdReference] NVARCHAR(MAX) NULL,
    [ThirdReference2] NVARCHAR(MAX) NULL,
    [TotalBase] DECIMAL(28, 8) NULL,
    [TotalGrossWeightKg] DECIMAL(28, 8) NULL,
    [TotalPaid] DECIMAL(28, 8) NULL,
    [TotalQuantity] DECIMAL(28, 8) NULL,
    [TotalToPay] DECIMAL(28, 8) NULL,
    [TotalVat] DECIMAL(28, 8) NULL,
    [Version] INT NULL,
    [Warehouse2_Id] UNIQUEIDENTIFIER NULL,
    [Warehouse_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[DocumentHeaderLink] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DocumentHeader_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [ParentDocumentHeader_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[DocumentPayment] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Amount] DECIMAL(28, 8) NULL,
    [Comment] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CurrencyAmount] DECIMAL(28, 8) NULL,
    [CurrencyRate] DECIMAL(28, 8) NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [DocumentHeader_Id] UNIQUEIDENTIFIER NULL,
    [GLMatch_Id] UNIQUEIDENTIFIER NULL,
    [IsDeposit] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [PayMode_Id] UNIQUEIDENTIFIER NULL,
    [PaymentDate] DATETIME2 NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[DocumentRow] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Comment] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DiscountRate] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Item_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Name2] NVARCHAR(MAX) NULL,
    [TaxRate] DECIMAL(28, 8) NULL,
    [UnitPrice] DECIMAL(28, 8) NULL,
    [UnitPriceVatIncluded] DECIMAL(28, 8) NULL,
    [Vat_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[DocumentStatus] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Comment] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Date] DATETIME2 NULL,
    [DocumentHeader_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [JournalLogTypeStatus_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [User] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[DocumentTerm] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DocumentHeader_Id] UNIQUEIDENTIFIER NULL,
    [DueDate] DATETIME2 NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [PayCode_Id] UNIQUEIDENTIFIER NULL,
    [Rate] DECIMAL(28, 8) NULL,
    [ToPay] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[EfffSocMapping] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ALAccount_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Destination] NVARCHAR(MAX) NULL,
    [EfffMapping_Id] UNIQUEIDENTIFIER NULL,
    [INSS] NVARCHAR(MAX) NULL,
    [IsDetail] BIT NULL,
    [LineType] INT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Type] NVARCHAR(MAX) NULL,
    [Version] INT NULL,
    [WorkerFirstName] NVARCHAR(MAX) NULL,
    [WorkerName] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[EfffSocName] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [EfffMapping_Id] UNIQUEIDENTIFIER NULL,
    [Language_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[EntityImage] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Entity_Id] UNIQUEIDENTIFIER NULL,
    [FileEntry_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Order] INT NULL,
    [Type] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Family] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Parent_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Family_Family] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Child_Id] UNIQUEIDENTIFIER NULL,
    [Parent_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[FileEntry] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Comment] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Deleted] BIT NULL,
    [Extension] NVARCHAR(MAX) NULL,
    [IType] NVARCHAR(MAX) NULL,
    [IsMain] BIT NULL,
    [IsMetaData] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [OrderNumber] INT NULL,
    [Parent_Id] UNIQUEIDENTIFIER NULL,
    [Share] INT NULL,
    [Size] BIGINT NULL,
    [Storage] SMALLINT NULL,
    [Thumbnail] VARBINARY(MAX) NULL,
    [User_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL,
    [Visibility] INT NULL
)
GO
CREATE TABLE [dbo].[FileEntry_Label] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [FileEntry_Id] UNIQUEIDENTIFIER NULL,
    [Label_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[Folder] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ActivationKey] NVARCHAR(MAX) NULL,
    [BookYear_Id] UNIQUEIDENTIFIER NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Country_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Currency2_Id] UNIQUEIDENTIFIER NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [ExternalModules] NVARCHAR(MAX) NULL,
    [IsNPO] BIT NULL,
    [Language_Id] UNIQUEIDENTIFIER NULL,
    [LastModified] DATETIME2 NULL,
    [LocalizedSettings] NVARCHAR(MAX) NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [MigrationStatus] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Settings] NVARCHAR(MAX) NULL,
    [SettingsVersion] INT NULL,
    [Third_Id] UNIQUEIDENTIFIER NULL,
    [ValidFrom] DATETIME2 NULL,
    [ValidTo] DATETIME2 NULL,
    [VatNumber] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[FolderCategory] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BackColor] INT NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [ForeColor] INT NULL,
    [IType] NVARCHAR(MAX) NULL,
    [IsHidden] BIT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Order] INT NULL,
    [SubType] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Folder_Defaults] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ALCategory_Id] UNIQUEIDENTIFIER NULL,
    [CentralAccountType_Id] UNIQUEIDENTIFIER NULL,
    [CustomerCategory_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLCategory_Id] UNIQUEIDENTIFIER NULL,
    [SupplierCategory_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[Folder_LanguageReporting] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Language_Id] UNIQUEIDENTIFIER NULL,
    [Order] INT NULL
)
GO
CREATE TABLE [dbo].[Folder_LanguageThird] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Language_Id] UNIQUEIDENTIFIER NULL,
    [Order] INT NULL
)
GO
CREATE TABLE [dbo].[Folder_LanguageVat] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Language_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[GLAccount] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AccountSide] SMALLINT NULL,
    [AccountType] SMALLINT NULL,
    [CentralAccountType_Id] UNIQUEIDENTIFIER NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [DeductibilityRate_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount2_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount3_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount4_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [GLCategory_Id] UNIQUEIDENTIFIER NULL,
    [IsDisallowedExpense] BIT NULL,
    [IsHidden] BIT NULL,
    [IsLocked] BIT NULL,
    [IsPrintSum] BIT NULL,
    [IsResultAccount] BIT NULL,
    [IsTitle] BIT NULL,
    [IsToMatch] BIT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Title_Id] UNIQUEIDENTIFIER NULL,
    [Vat_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[GLAccountALDimension] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ALAccount_Id] UNIQUEIDENTIFIER NULL,
    [ALDimension_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Date] DATETIME2 NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [IsHidden] BIT NULL,
    [IsMandatory] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Quantity] DECIMAL(28, 8) NULL,
    [String] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[GLAccountBalance] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BookPeriod_Id] UNIQUEIDENTIFIER NULL,
    [BookYear_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Credit] DECIMAL(28, 8) NULL,
    [Debit] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Parent_Id] UNIQUEIDENTIFIER NULL,
    [Total] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[GLAccountBalanceCurrency] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BookPeriod_Id] UNIQUEIDENTIFIER NULL,
    [BookYear_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Credit] DECIMAL(28, 8) NULL,
    [Debit] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsAmount2] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Parent_Id] UNIQUEIDENTIFIER NULL,
    [Total] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[GLAccountBalance_Tot] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BookYear_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Final] DECIMAL(28, 8) NULL,
    [FinalCredit] DECIMAL(28, 8) NULL,
    [FinalDebit] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Initial] DECIMAL(28, 8) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Parent_Id] UNIQUEIDENTIFIER NULL,
    [Total] DECIMAL(28, 8) NULL,
    [TotalCredit] DECIMAL(28, 8) NULL,
    [TotalDebit] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[GLAccountBalance_TotCurrency] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BookYear_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Final] DECIMAL(28, 8) NULL,
    [FinalCredit] DECIMAL(28, 8) NULL,
    [FinalDebit] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Initial] DECIMAL(28, 8) NULL,
    [IsAmount2] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Parent_Id] UNIQUEIDENTIFIER NULL,
    [Total] DECIMAL(28, 8) NULL,
    [TotalCredit] DECIMAL(28, 8) NULL,
    [TotalDebit] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[GLAccount_BookYear] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BookYear_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[GLAccount_CentralAccountType] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CentralAccountType_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [IsCustomized] BIT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[GLAccount_DisallowedExpense] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DisallowedExpense_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Rate] DECIMAL(28, 8) NULL,
    [ValidFrom] DATETIME2 NULL,
    [ValidTo] DATETIME2 NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[GLAccount_Name] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BookYear_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [Language_Code] NVARCHAR(MAX) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[GLMatch] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsMatched] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [OldestMatchedDate] DATETIME2 NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[GLTemplateBooking] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Amount] DECIMAL(28, 8) NULL,
    [CommentBooking] NVARCHAR(MAX) NULL,
    [CommentBooking2] NVARCHAR(MAX) NULL,
    [CommentExternal] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CurrencyAmount] DECIMAL(28, 8) NULL,
    [CurrencyVatBaseAmount] DECIMAL(28, 8) NULL,
    [CurrencyVatTaxAmount] DECIMAL(28, 8) NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [Customer_Id] UNIQUEIDENTIFIER NULL,
    [DeductibilityRate_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount2_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [GLTemplateBooking_Id] UNIQUEIDENTIFIER NULL,
    [GLTemplate_Id] UNIQUEIDENTIFIER NULL,
    [IsNegativeBooking] BIT NULL,
    [IsVatAllocation] BIT NULL,
    [IsVatInputByUser] BIT NULL,
    [LineOrder] INT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Reference] NVARCHAR(MAX) NULL,
    [Supplier_Id] UNIQUEIDENTIFIER NULL,
    [VatBaseAmount] DECIMAL(28, 8) NULL,
    [VatTaxAmount] DECIMAL(28, 8) NULL,
    [Vat_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[GLTrans] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Amount] DECIMAL(28, 8) NULL,
    [Amount2] DECIMAL(28, 8) NULL,
    [BankStatementReference] NVARCHAR(MAX) NULL,
    [BookPeriod_Id] UNIQUEIDENTIFIER NULL,
    [CentralAccountType_Id] UNIQUEIDENTIFIER NULL,
    [CodaTransaction_Id] UNIQUEIDENTIFIER NULL,
    [CommentBooking] NVARCHAR(MAX) NULL,
    [CommentBooking2] NVARCHAR(MAX) NULL,
    [CommentExternal] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CurrencyAmount] DECIMAL(28, 8) NULL,
    [CurrencyRate] DECIMAL(28, 8) NULL,
    [CurrencyVatBaseAmount] DECIMAL(28, 8) NULL,
    [CurrencyVatTaxAmount] DECIMAL(28, 8) NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [Customer_Id] UNIQUEIDENTIFIER NULL,
    [DeductibilityRate_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount2_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [GLMatch_Id] UNIQUEIDENTIFIER NULL,
    [GLTransHeader_Id] UNIQUEIDENTIFIER NULL,
    [GLTrans_Id] UNIQUEIDENTIFIER NULL,
    [IsCoda] BIT NULL,
    [IsNegativeBooking] BIT NULL,
    [IsPayroll] BIT NULL,
    [IsVatAllocation] BIT NULL,
    [IsVatInputByUser] BIT NULL,
    [LineOrder] INT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [OldestMatchedDate] DATETIME2 NULL,
    [Reference] NVARCHAR(MAX) NULL,
    [Supplier_Id] UNIQUEIDENTIFIER NULL,
    [TurnOverAmount] DECIMAL(28, 8) NULL,
    [ValueDate] DATETIME2 NULL,
    [VatBaseAmount] DECIMAL(28, 8) NULL,
    [VatDate] DATETIME2 NULL,
    [VatEvent] SMALLINT NULL,
    [VatPeriod_Id] UNIQUEIDENTIFIER NULL,
    [VatTaxAmount] DECIMAL(28, 8) NULL,
    [Vat_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[GLTransHeader] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BookDate] DATETIME2 NULL,
    [BookPeriod_Id] UNIQUEIDENTIFIER NULL,
    [CommentPayment] NVARCHAR(MAX) NULL,
    [ConditionalDiscountAmount] DECIMAL(28, 8) NULL,
    [ConditionalDiscountAmount2] DECIMAL(28, 8) NULL,
    [ConditionalDiscountCurrencyAmount] DECIMAL(28, 8) NULL,
    [ConditionalDiscountDueDate] DATETIME2 NULL,
    [ConditionalDiscountRate] DECIMAL(28, 8) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DocNumber] BIGINT NULL,
    [DueDate] DATETIME2 NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsChecked] BIT NULL,
    [IsDoc] BIT NULL,
    [IsImported] BIT NULL,
    [IsLocked] BIT NULL,
    [IsTemp] BIT NULL,
    [IsVatCompletelyDeclared] BIT NULL,
    [JournalCurrencyRate] DECIMAL(28, 8) NULL,
    [Journal_Id] UNIQUEIDENTIFIER NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [PayCode_Id] UNIQUEIDENTIFIER NULL,
    [PaymentStatus] SMALLINT NULL,
    [Reference] NVARCHAR(MAX) NULL,
    [ReminderDate] DATETIME2 NULL,
    [ReminderLevel] SMALLINT NULL,
    [VatStatus] SMALLINT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[IntrastatCommodity] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BeginYear] INT NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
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
CREATE TABLE [dbo].[IntrastatDetail] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CommodityCode] NVARCHAR(MAX) NULL,
    [CountryOrigin_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [IntrastatHeader_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Quantity] DECIMAL(28, 8) NULL,
    [RowNumber] INT NULL,
    [Value] DECIMAL(28, 8) NULL,
    [Version] INT NULL,
    [Weight] DECIMAL(28, 8) NULL
)
GO
CREATE TABLE [dbo].[IntrastatFamily] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [CommodityCode] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[IntrastatHeader] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CountryCode] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Flow] NVARCHAR(MAX) NULL,
    [GLTransHeader_Id] UNIQUEIDENTIFIER NULL,
    [Incoterm] NVARCHAR(MAX) NULL,
    [Journal] NVARCHAR(MAX) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Month] INT NULL,
    [Number] BIGINT NULL,
    [Region] SMALLINT NULL,
    [ThirdPartyCode] NVARCHAR(MAX) NULL,
    [Transaction] SMALLINT NULL,
    [Transport] SMALLINT NULL,
    [Version] INT NULL,
    [Year] INT NULL
)
GO
CREATE TABLE [dbo].[Item] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Brand_Id] UNIQUEIDENTIFIER NULL,
    [Code] NVARCHAR(MAX) NULL,
    [CoefSale2StockQuantity] DECIMAL(28, 8) NULL,
    [CompositionType] SMALLINT NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DefaultWarehouse_Id] UNIQUEIDENTIFIER NULL,
    [Description] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccountCost_Id] UNIQUEIDENTIFIER NULL,
    [GLAccountPurchase_Id] UNIQUEIDENTIFIER NULL,
    [GLAccountSale_Id] UNIQUEIDENTIFIER NULL,
    [GlobalStockQuantity] DECIMAL(28, 8) NULL,
    [GrossWeightKg] DECIMAL(28, 8) NULL,
    [IntrastatFamily_Id] UNIQUEIDENTIFIER NULL,
    [IsHidden] BIT NULL,
    [IsHiddenForComponents] BIT NULL,
    [IsHiddenForSales] BIT NULL,
    [IsLocked] BIT NULL,
    [IsOutDiscount] BIT NULL,
    [IsOutGlobalDiscount] BIT NULL,
    [IsOutPayDiscount] BIT NULL,
    [IsTemplate] BIT NULL,
    [ItemAccountGroup_Id] UNIQUEIDENTIFIER NULL,
    [ItemComponentCategory_Id] UNIQUEIDENTIFIER NULL,
    [ItemDiscountCategory_Id] UNIQUEIDENTIFIER NULL,
    [Item_Id] UNIQUEIDENTIFIER NULL,
    [LastPurchasePrice] DECIMAL(28, 8) NULL,
    [LevelMax] SMALLINT NULL,
    [LineOrder] INT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [NetWeightKg] DECIMAL(28, 8) NULL,
    [QuantityProduction] DECIMAL(28, 8) NULL,
    [QuantityPurchaseOrderBy] DECIMAL(28, 8) NULL,
    [QuantityPurchaseOrderMin] DECIMAL(28, 8) NULL,
    [SaleUnit_Id] UNIQUEIDENTIFIER NULL,
    [StockManagementType] SMALLINT NULL,
    [StockMax] DECIMAL(28, 8) NULL,
    [StockMin] DECIMAL(28, 8) NULL,
    [StockMinMaxPerWarehouse] BIT NULL,
    [StockUnit_Id] UNIQUEIDENTIFIER NULL,
    [StockValuationMethod] SMALLINT NULL,
    [TaxExportRate] DECIMAL(28, 8) NULL,
    [TaxImportRate] DECIMAL(28, 8) NULL,
    [VatPurchase_Id] UNIQUEIDENTIFIER NULL,
    [VatSale_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ItemAccountGroup] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ItemBatchSerial] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BatchSerialNumber] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [EndDate] DATETIME2 NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Item_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [StartDate] DATETIME2 NULL,
    [Supplier_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ItemComponent] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Comment] NVARCHAR(MAX) NULL,
    [ComponentItem_Id] UNIQUEIDENTIFIER NULL,
    [CompoundItem_Id] UNIQUEIDENTIFIER NULL,
    [CostPrice] DECIMAL(28, 8) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [IsLocked] BIT NULL,
    [ItemComponentRevision_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Order] INT NULL,
    [Quantity] DECIMAL(28, 8) NULL,
    [QuantityNet] DECIMAL(28, 8) NULL,
    [ScrapPercentage] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ItemComponentCategory] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Order] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ItemComponentRevision] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Comment] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Date] DATETIME2 NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Number] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ItemPurchasePrice] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CoefPurchase2StockQuantity] DECIMAL(28, 8) NULL,
    [Cost] DECIMAL(28, 8) NULL,
    [CostCompute] SMALLINT NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DeliveryDelay] INT NULL,
    [DiscountRate] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Index] INT NULL,
    [IsDefault] BIT NULL,
    [ItemUnit_Id] UNIQUEIDENTIFIER NULL,
    [Item_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [OrderMinimumQuantity] DECIMAL(28, 8) NULL,
    [OrderQuantityMultipleOf] DECIMAL(28, 8) NULL,
    [Price] DECIMAL(28, 8) NULL,
    [QuantityFrom] DECIMAL(28, 8) NULL,
    [QuantityTo] DECIMAL(28, 8) NULL,
    [ShippingCost] DECIMAL(28, 8) NULL,
    [SupplierDescription] NVARCHAR(MAX) NULL,
    [SupplierName] NVARCHAR(MAX) NULL,
    [SupplierReference] NVARCHAR(MAX) NULL,
    [Supplier_Id] UNIQUEIDENTIFIER NULL,
    [TaxRate] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ItemStockLimit] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Item_Id] UNIQUEIDENTIFIER NULL,
    [MaxQuantity] DECIMAL(28, 8) NULL,
    [MinQuantity] DECIMAL(28, 8) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL,
    [Warehouse_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[ItemTariff] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ComputedPriceMethod] SMALLINT NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Item2_Id] UNIQUEIDENTIFIER NULL,
    [Item_Id] UNIQUEIDENTIFIER NULL,
    [MarginRate] DECIMAL(28, 8) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [NextDate] DATETIME2 NULL,
    [NextPrice] DECIMAL(28, 8) NULL,
    [NextRetailPrice] DECIMAL(28, 8) NULL,
    [NumberOfSaleQtyFromTo] SMALLINT NULL,
    [Price] DECIMAL(28, 8) NULL,
    [PriceCoef] DECIMAL(28, 8) NULL,
    [PromoFreeItemQuantity] DECIMAL(28, 8) NULL,
    [PromoPrice] DECIMAL(28, 8) NULL,
    [PromoRetailPrice] DECIMAL(28, 8) NULL,
    [PromoType] SMALLINT NULL,
    [PromoValidFrom] DATETIME2 NULL,
    [PromoValidTo] DATETIME2 NULL,
    [QuantityFrom] DECIMAL(28, 8) NULL,
    [QuantityTo] DECIMAL(28, 8) NULL,
    [RetailPrice] DECIMAL(28, 8) NULL,
    [RetailPriceCoef] DECIMAL(28, 8) NULL,
    [Tariff_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ItemUnit] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [RoundDecimal] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ItemUnitConvertion] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [ItemUnitFrom_Id] UNIQUEIDENTIFIER NULL,
    [ItemUnitTo_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Rate] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Item_Family] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Family_Id] UNIQUEIDENTIFIER NULL,
    [Item_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[Job] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Comment] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Owner_Id] UNIQUEIDENTIFIER NULL,
    [Type] SMALLINT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Journal] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AllowedSigns] INT NULL,
    [BankAccount_Id] UNIQUEIDENTIFIER NULL,
    [BatchBooking] SMALLINT NULL,
    [BookYear_Id] UNIQUEIDENTIFIER NULL,
    [BusinessAccount] NVARCHAR(MAX) NULL,
    [CodaNumberPosition] INT NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [ExportFromPeriod] SMALLINT NULL,
    [ExportToPeriod] SMALLINT NULL,
    [ExtractEncoding] BIT NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [IsIntrastat] BIT NULL,
    [IsLocked] BIT NULL,
    [IsZalrinexReserved] BIT NULL,
    [JournalLog_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [SubType] TINYINT NULL,
    [Type] INT NULL,
    [VatJournal] BIT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[JournalLog] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [ExcludeXML] BIT NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsAlternativeLanguage] BIT NULL,
    [IsChoiceLayouts] BIT NULL,
    [IsDayOfDay] BIT NULL,
    [IsFillQuantity] BIT NULL,
    [IsInSleep] BIT NULL,
    [IsIntrastat] BIT NULL,
    [IsLocked] BIT NULL,
    [IsNotBooked] BIT NULL,
    [IsNumberAlterable] BIT NULL,
    [IsPOS] BIT NULL,
    [IsPayment] BIT NULL,
    [IsPrintComponentItem] BIT NULL,
    [IsSaleCondition] BIT NULL,
    [IsShowComponentItem] BIT NULL,
    [IsSplittingCost] BIT NULL,
    [IsTaxes] BIT NULL,
    [IsVatIncluded] BIT NULL,
    [JournalLogType_Id] UNIQUEIDENTIFIER NULL,
    [LinkedPaymentJournalLog_Id] UNIQUEIDENTIFIER NULL,
    [MinDeposit] DECIMAL(28, 8) NULL,
    [MinDepositType] INT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Subscription] BIT NULL,
    [SubscriptionAutomaticGeneration] BIT NULL,
    [SubscriptionAutomaticSending] BIT NULL,
    [SubscriptionFrequency] INT NULL,
    [SubscriptionFrequencyCount] INT NULL,
    [SubscriptionInvoicedPeriod] INT NULL,
    [SubscriptionReevaluationUnitPrice] INT NULL,
    [TransformToJournalLocked] BIT NULL,
    [TransformToJournalLog_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL,
    [WalkingCustomer_Id] UNIQUEIDENTIFIER NULL,
    [Warehouse2_Id] UNIQUEIDENTIFIER NULL,
    [Warehouse_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[JournalLogLayout] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ArchiveType] INT NULL,
    [BackgroundFilename] NVARCHAR(MAX) NULL,
    [Compression] INT NULL,
    [Count] INT NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Description] NVARCHAR(MAX) NULL,
    [File] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsBackgroundAllowed] BIT NULL,
    [IsCommodity] BIT NULL,
    [IsCustomizable] BIT NULL,
    [IsLogoAllowed] BIT NULL,
    [JournalLog_Id] UNIQUEIDENTIFIER NULL,
    [LayoutType] INT NULL,
    [Level] SMALLINT NULL,
    [LogoFilename] NVARCHAR(MAX) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Order] INT NULL,
    [PreviewFilename] NVARCHAR(MAX) NULL,
    [RowNumberCount] INT NULL,
    [VATNumberOfDecimals] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[JournalLogType] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Category] SMALLINT NULL,
    [Code] NVARCHAR(MAX) NULL,
    [CoefStock] DECIMAL(28, 8) NULL,
    [CoefStockFuture] DECIMAL(28, 8) NULL,
    [CoefTurnOver] DECIMAL(28, 8) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsProspect] BIT NULL,
    [IsWarehouseFrom] BIT NULL,
    [IsWarehouseTo] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Order] INT NULL,
    [StockTransactionType] SMALLINT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[JournalLogTypeNext] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [NextType_Id] UNIQUEIDENTIFIER NULL,
    [Order] INT NULL,
    [ParentType_Id] UNIQUEIDENTIFIER NULL,
    [Transformation] SMALLINT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[JournalLogTypeStatus] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsGenerated] BIT NULL,
    [IsIgnoredEDI] BIT NULL,
    [IsInitial] BIT NULL,
    [IsNextPartial] BIT NULL,
    [IsNextTotal] BIT NULL,
    [IsOutput] BIT NULL,
    [IsSentByEDI] BIT NULL,
    [IsSentByEmail] BIT NULL,
    [IsSigned] BIT NULL,
    [JournalLogType_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Order] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Label] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Active] BIT NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [IsLocked] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Language] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [NameNative] NVARCHAR(MAX) NULL,
    [Version] INT NULL,
    [ZALRINEXCode] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[LocData] (
    [Code] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Language_Code] NVARCHAR(MAX) NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Parent_Guid] UNIQUEIDENTIFIER NULL,
    [bigstring0] NVARCHAR(MAX) NULL,
    [bigstring1] NVARCHAR(MAX) NULL,
    [largestring0] NVARCHAR(MAX) NULL,
    [largestring1] NVARCHAR(MAX) NULL,
    [largestring2] NVARCHAR(MAX) NULL,
    [largestring3] NVARCHAR(MAX) NULL,
    [string0] NVARCHAR(MAX) NULL,
    [string1] NVARCHAR(MAX) NULL,
    [string2] NVARCHAR(MAX) NULL,
    [string3] NVARCHAR(MAX) NULL,
    [string4] NVARCHAR(MAX) NULL,
    [string5] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[Monitoring] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [ButtonClassClicked] NVARCHAR(MAX) NULL,
    [ButtonTextClicked] NVARCHAR(MAX) NULL,
    [Comment] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [FormClass] NVARCHAR(MAX) NULL,
    [FormTitle] NVARCHAR(MAX) NULL,
    [TimeStamp] DATETIME2 NULL,
    [User] UNIQUEIDENTIFIER NULL,
    [UserLogin] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Opportunity] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BudgetCost] DECIMAL(28, 8) NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [Date] DATETIME2 NULL,
    [Description] NVARCHAR(MAX) NULL,
    [ExpectedClosingDate] DATETIME2 NULL,
    [ExpectedIncome] DECIMAL(28, 8) NULL,
    [IsOpen] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [PercentageDone] INT NULL,
    [Probability_Id] UNIQUEIDENTIFIER NULL,
    [Project_Id] UNIQUEIDENTIFIER NULL,
    [Rating_Id] UNIQUEIDENTIFIER NULL,
    [Source_Id] UNIQUEIDENTIFIER NULL,
    [Status_Id] UNIQUEIDENTIFIER NULL,
    [TimeTrackingType] SMALLINT NULL,
    [Type_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[OtherBeneficiary] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Amount] DECIMAL(28, 8) NULL,
    [Amount2] DECIMAL(28, 8) NULL,
    [AmountDue] DECIMAL(28, 8) NULL,
    [Comment] NVARCHAR(MAX) NULL,
    [CommentExternal] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CurrencyAmount] DECIMAL(28, 8) NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Third_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Param] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Key] NVARCHAR(MAX) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [OrderNumber] INT NULL,
    [ParamGroup_Id] UNIQUEIDENTIFIER NULL,
    [ValueDateTime] DATETIME2 NULL,
    [ValueDecimal] DECIMAL(28, 8) NULL,
    [ValueInt64] BIGINT NULL,
    [ValueLongString] NVARCHAR(MAX) NULL,
    [ValueString] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ParamGroup] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[PayCode] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Days1] INT NULL,
    [Days2] INT NULL,
    [EndOfMonth] BIT NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[PayCodeRate] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [PayCode_Id] UNIQUEIDENTIFIER NULL,
    [PayTerm_Id] UNIQUEIDENTIFIER NULL,
    [Rate] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[PayMode] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsCash] BIT NULL,
    [IsCashInCurrency] BIT NULL,
    [IsComment] BIT NULL,
    [IsDeposit] BIT NULL,
    [IsReturnAllowed] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Order] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[PayrollMOTransaction] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Detail] NVARCHAR(MAX) NULL,
    [Filename] NVARCHAR(MAX) NULL,
    [GLTrans_Id] UNIQUEIDENTIFIER NULL,
    [LongDetail] NVARCHAR(MAX) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Type] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[PayTerm] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [PayMode_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Period] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Archived] BIT NULL,
    [Begin] DATETIME2 NULL,
    [BookYear_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [End] DATETIME2 NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IType] NVARCHAR(MAX) NULL,
    [IsCashbookClosed] BIT NULL,
    [IsCashbookCostAccountingClosed] BIT NULL,
    [IsClosed] BIT NULL,
    [IsCostAccountingClosed] BIT NULL,
    [IsMiscellaneousOperationClosed] BIT NULL,
    [IsMiscellaneousOperationCostAccountingClosed] BIT NULL,
    [IsPurchaseClosed] BIT NULL,
    [IsPurchaseCostAccountingClosed] BIT NULL,
    [IsSalesClosed] BIT NULL,
    [IsSalesCostAccountingClosed] BIT NULL,
    [IsVatDone] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Number] INT NULL,
    [RelatedMonth] INT NULL,
    [RelatedYear] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Person] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Category_Id] UNIQUEIDENTIFIER NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DOB] DATETIME2 NULL,
    [Ethenicity_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [Gender_Id] UNIQUEIDENTIFIER NULL,
    [IdIssuedDate] DATETIME2 NULL,
    [IdentificationExpiredDate] DATETIME2 NULL,
    [IdentificationNumber] NVARCHAR(MAX) NULL,
    [IdentificationPlaceCountry_Id] UNIQUEIDENTIFIER NULL,
    [IdentificationPlaceTown] NVARCHAR(MAX) NULL,
    [IdentificationPlaceZip] NVARCHAR(MAX) NULL,
    [IsHidden] BIT NULL,
    [IsLock] BIT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Nationality_Id] UNIQUEIDENTIFIER NULL,
    [Nickname] NVARCHAR(MAX) NULL,
    [POBCountry_Id] UNIQUEIDENTIFIER NULL,
    [POBTown] NVARCHAR(MAX) NULL,
    [POBZip] NVARCHAR(MAX) NULL,
    [PassportExpiredDate] DATETIME2 NULL,
    [PassportIssuedDate] DATETIME2 NULL,
    [PassportIssuedPlaceCountry_Id] UNIQUEIDENTIFIER NULL,
    [PassportIssuedPlaceTown] NVARCHAR(MAX) NULL,
    [PassportIssuedPlaceZip] NVARCHAR(MAX) NULL,
    [PassportNumber] NVARCHAR(MAX) NULL,
    [Religion_Id] UNIQUEIDENTIFIER NULL,
    [TaxCode] NVARCHAR(MAX) NULL,
    [Third_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[PersonAllowanceAndExpense] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AllowanceAndExpense_Id] UNIQUEIDENTIFIER NULL,
    [BaseAmount] DECIMAL(28, 8) NULL,
    [BaseAmount2] DECIMAL(28, 8) NULL,
    [BaseAmountCurrency] DECIMAL(28, 8) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [GrossAmount] DECIMAL(28, 8) NULL,
    [GrossAmount2] DECIMAL(28, 8) NULL,
    [GrossAmountCurrency] DECIMAL(28, 8) NULL,
    [Index] INT NULL,
    [IsClose] BIT NULL,
    [IsValid] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Person_Id] UNIQUEIDENTIFIER NULL,
    [ValidFrom] DATETIME2 NULL,
    [ValidTo] DATETIME2 NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[PersonDaysOffAllowance] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Allowance_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Index] INT NULL,
    [IsClose] BIT NULL,
    [IsValid] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Person_Id] UNIQUEIDENTIFIER NULL,
    [ValidFrom] DATETIME2 NULL,
    [ValidTo] DATETIME2 NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[PersonEducationHistory] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Certification_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Description] NVARCHAR(MAX) NULL,
    [From] DATETIME2 NULL,
    [LineOrder] INT NULL,
    [Major_Id] UNIQUEIDENTIFIER NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Person_Id] UNIQUEIDENTIFIER NULL,
    [PlacesCertification_Id] UNIQUEIDENTIFIER NULL,
    [To] DATETIME2 NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[PersonSchedule] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Index] INT NULL,
    [IsClose] BIT NULL,
    [IsValid] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Person_Id] UNIQUEIDENTIFIER NULL,
    [Schedule_Id] UNIQUEIDENTIFIER NULL,
    [ValidFrom] DATETIME2 NULL,
    [ValidTo] DATETIME2 NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[PersonTrackingDetail] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [FromTime] DATETIME2 NULL,
    [Index] INT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [PersonTrackingHeader_Id] UNIQUEIDENTIFIER NULL,
    [ToTime] DATETIME2 NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[PersonTrackingHeader] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [CalTotalDetail] DECIMAL(28, 8) NULL,
    [CalTotalPeriod] DECIMAL(28, 8) NULL,
    [CalTotalStartEnd] DECIMAL(28, 8) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Date] DATETIME2 NULL,
    [IsApproved] BIGINT NULL,
    [IsClose] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Person_Id] UNIQUEIDENTIFIER NULL,
    [SubType] INT NULL,
    [ToralHour] INT NULL,
    [TotalDay] INT NULL,
    [TotalMinute] BIGINT NULL,
    [Type] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[PersonWorkingHistory] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Department_Id] UNIQUEIDENTIFIER NULL,
    [Description] NVARCHAR(MAX) NULL,
    [From] DATETIME2 NULL,
    [LineOrder] INT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Person_Id] UNIQUEIDENTIFIER NULL,
    [Position_Id] UNIQUEIDENTIFIER NULL,
    [Profession_Id] UNIQUEIDENTIFIER NULL,
    [Title] NVARCHAR(MAX) NULL,
    [To] DATETIME2 NULL,
    [Version] INT NULL,
    [WorkedAddress_Id] UNIQUEIDENTIFIER NULL,
    [WorkedContact_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[Preference] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Index] INT NULL,
    [Key] NVARCHAR(MAX) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Type] SMALLINT NULL,
    [User_Id] UNIQUEIDENTIFIER NULL,
    [ValueBinary] VARBINARY(MAX) NULL,
    [ValueDateTime] DATETIME2 NULL,
    [ValueDecimal] DECIMAL(28, 8) NULL,
    [ValueGuid] UNIQUEIDENTIFIER NULL,
    [ValueInt] BIGINT NULL,
    [ValueString] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Prospect] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Agent_Id] UNIQUEIDENTIFIER NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsHidden] BIT NULL,
    [IsLocked] BIT NULL,
    [IsTemplate] BIT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Third_Id] UNIQUEIDENTIFIER NULL,
    [VatApplicable] SMALLINT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Reminder] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Address_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Delay] DECIMAL(28, 8) NULL,
    [Description] NVARCHAR(MAX) NULL,
    [End] INT NULL,
    [Frequency] INT NULL,
    [IsClosed] BIT NULL,
    [IsIgnored] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Note] NVARCHAR(MAX) NULL,
    [Priority_Id] UNIQUEIDENTIFIER NULL,
    [ReminderDate] DATETIME2 NULL,
    [ReminderTime] TIME NULL,
    [RepeatDate] NVARCHAR(MAX) NULL,
    [RepeatDay] NVARCHAR(MAX) NULL,
    [RepeatEndDate] DATETIME2 NULL,
    [RepeatEvery] INT NULL,
    [RepeatMonth] NVARCHAR(MAX) NULL,
    [RepeatOrder] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ReminderHistory] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Amount] DECIMAL(28, 8) NULL,
    [Contact_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Customer_Id] UNIQUEIDENTIFIER NULL,
    [Date] DATETIME2 NULL,
    [EmailAddress] NVARCHAR(MAX) NULL,
    [FileName] NVARCHAR(MAX) NULL,
    [FileType] SMALLINT NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [ReminderLevel] SMALLINT NULL,
    [SentSuccesfully] BIT NULL,
    [Title] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[RemindersCustomer] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AccountingContact_Id] UNIQUEIDENTIFIER NULL,
    [Balance] DECIMAL(28, 8) NULL,
    [Contact_Id] UNIQUEIDENTIFIER NULL,
    [Cost] DECIMAL(28, 8) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Customer_Id] UNIQUEIDENTIFIER NULL,
    [Due] DECIMAL(28, 8) NULL,
    [Email] NVARCHAR(MAX) NULL,
    [Falling] DECIMAL(28, 8) NULL,
    [Interest] DECIMAL(28, 8) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Other] DECIMAL(28, 8) NULL,
    [Process_Id] UNIQUEIDENTIFIER NULL,
    [RealCost] DECIMAL(28, 8) NULL,
    [ReceivedLevel] INT NULL,
    [Select] BIT NULL,
    [SentLevel] INT NULL,
    [Status] INT NULL,
    [TransAmount] DECIMAL(28, 8) NULL,
    [TransDueLess30] DECIMAL(28, 8) NULL,
    [TransDueMore30] DECIMAL(28, 8) NULL,
    [TransDueMore60] DECIMAL(28, 8) NULL,
    [TransDueMore90] DECIMAL(28, 8) NULL,
    [TransFallingLess30] DECIMAL(28, 8) NULL,
    [TransFallingMore30] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[RemindersTransaction] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Cost] DECIMAL(28, 8) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Due] DECIMAL(28, 8) NULL,
    [DueLess30] DECIMAL(28, 8) NULL,
    [DueMore30] DECIMAL(28, 8) NULL,
    [DueMore60] DECIMAL(28, 8) NULL,
    [DueMore90] DECIMAL(28, 8) NULL,
    [Falling] DECIMAL(28, 8) NULL,
    [FallingLess30] DECIMAL(28, 8) NULL,
    [FallingMore30] DECIMAL(28, 8) NULL,
    [GLTrans_Id] UNIQUEIDENTIFIER NULL,
    [Interest] DECIMAL(28, 8) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Other] DECIMAL(28, 8) NULL,
    [Select] BIT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ReservationDetail] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Person_Id] UNIQUEIDENTIFIER NULL,
    [ReservationHeader_Id] UNIQUEIDENTIFIER NULL,
    [User_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ReservationHeader] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Item_Id] UNIQUEIDENTIFIER NULL,
    [MaxCount] INT NULL,
    [MinCount] INT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [ValidFromDate] DATETIME2 NULL,
    [ValidFromTime] TIME NULL,
    [ValidToDate] DATETIME2 NULL,
    [ValidToTime] TIME NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Resultset] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Expires] DATETIME2 NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Job_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[ResultsetItem] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [ItemType] NVARCHAR(MAX) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Resultset_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL,
    [bool0] BIT NULL,
    [bool1] BIT NULL,
    [bool2] BIT NULL,
    [bool3] BIT NULL,
    [bool4] BIT NULL,
    [bool5] BIT NULL,
    [bool6] BIT NULL,
    [bool7] BIT NULL,
    [bool8] BIT NULL,
    [bool9] BIT NULL,
    [datetime0] DATETIME2 NULL,
    [datetime1] DATETIME2 NULL,
    [datetime2] DATETIME2 NULL,
    [datetime3] DATETIME2 NULL,
    [datetime4] DATETIME2 NULL,
    [datetime5] DATETIME2 NULL,
    [datetime6] DATETIME2 NULL,
    [datetime7] DATETIME2 NULL,
    [datetime8] DATETIME2 NULL,
    [datetime9] DATETIME2 NULL,
    [decimal0] DECIMAL(28, 8) NULL,
    [decimal1] DECIMAL(28, 8) NULL,
    [decimal10] DECIMAL(28, 8) NULL,
    [decimal11] DECIMAL(28, 8) NULL,
    [decimal12] DECIMAL(28, 8) NULL,
    [decimal13] DECIMAL(28, 8) NULL,
    [decimal14] DECIMAL(28, 8) NULL,
    [decimal15] DECIMAL(28, 8) NULL,
    [decimal16] DECIMAL(28, 8) NULL,
    [decimal17] DECIMAL(28, 8) NULL,
    [decimal18] DECIMAL(28, 8) NULL,
    [decimal19] DECIMAL(28, 8) NULL,
    [decimal2] DECIMAL(28, 8) NULL,
    [decimal20] DECIMAL(28, 8) NULL,
    [decimal21] DECIMAL(28, 8) NULL,
    [decimal22] DECIMAL(28, 8) NULL,
    [decimal23] DECIMAL(28, 8) NULL,
    [decimal24] DECIMAL(28, 8) NULL,
    [decimal25] DECIMAL(28, 8) NULL,
    [decimal3] DECIMAL(28, 8) NULL,
    [decimal4] DECIMAL(28, 8) NULL,
    [decimal5] DECIMAL(28, 8) NULL,
    [decimal6] DECIMAL(28, 8) NULL,
    [decimal7] DECIMAL(28, 8) NULL,
    [decimal8] DECIMAL(28, 8) NULL,
    [decimal9] DECIMAL(28, 8) NULL,
    [int0] INT NULL,
    [int1] INT NULL,
    [int2] INT NULL,
    [int3] INT NULL,
    [int4] INT NULL,
    [int5] INT NULL,
    [int6] INT NULL,
    [int7] INT NULL,
    [int8] INT NULL,
    [int9] INT NULL,
    [longstring0] NVARCHAR(MAX) NULL,
    [longstring1] NVARCHAR(MAX) NULL,
    [longstring2] NVARCHAR(MAX) NULL,
    [longstring3] NVARCHAR(MAX) NULL,
    [longstring4] NVARCHAR(MAX) NULL,
    [longstring5] NVARCHAR(MAX) NULL,
    [longstring6] NVARCHAR(MAX) NULL,
    [longstring7] NVARCHAR(MAX) NULL,
    [longstring8] NVARCHAR(MAX) NULL,
    [longstring9] NVARCHAR(MAX) NULL,
    [note0] NVARCHAR(MAX) NULL,
    [note1] NVARCHAR(MAX) NULL,
    [note2] NVARCHAR(MAX) NULL,
    [note3] NVARCHAR(MAX) NULL,
    [note4] NVARCHAR(MAX) NULL,
    [ref0] UNIQUEIDENTIFIER NULL,
    [ref1] UNIQUEIDENTIFIER NULL,
    [ref2] UNIQUEIDENTIFIER NULL,
    [ref3] UNIQUEIDENTIFIER NULL,
    [ref4] UNIQUEIDENTIFIER NULL,
    [ref5] UNIQUEIDENTIFIER NULL,
    [ref6] UNIQUEIDENTIFIER NULL,
    [ref7] UNIQUEIDENTIFIER NULL,
    [ref8] UNIQUEIDENTIFIER NULL,
    [ref9] UNIQUEIDENTIFIER NULL,
    [string0] NVARCHAR(MAX) NULL,
    [string1] NVARCHAR(MAX) NULL,
    [string10] NVARCHAR(MAX) NULL,
    [string11] NVARCHAR(MAX) NULL,
    [string12] NVARCHAR(MAX) NULL,
    [string13] NVARCHAR(MAX) NULL,
    [string14] NVARCHAR(MAX) NULL,
    [string15] NVARCHAR(MAX) NULL,
    [string16] NVARCHAR(MAX) NULL,
    [string17] NVARCHAR(MAX) NULL,
    [string18] NVARCHAR(MAX) NULL,
    [string19] NVARCHAR(MAX) NULL,
    [string2] NVARCHAR(MAX) NULL,
    [string3] NVARCHAR(MAX) NULL,
    [string4] NVARCHAR(MAX) NULL,
    [string5] NVARCHAR(MAX) NULL,
    [string6] NVARCHAR(MAX) NULL,
    [string7] NVARCHAR(MAX) NULL,
    [string8] NVARCHAR(MAX) NULL,
    [string9] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[Root] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [DBCurrVersion] NVARCHAR(MAX) NULL,
    [DBOrigVersion] NVARCHAR(MAX) NULL,
    [IsUpgradeLocked] BIT NULL,
    [Name] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[Schedule] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Coefficient] DECIMAL(28, 8) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [EndBreakTime] TIME NULL,
    [EndTime] TIME NULL,
    [IsOpen] BIT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [StartBreakTime] TIME NULL,
    [StartTime] TIME NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[SodaMapping] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Destination] NVARCHAR(MAX) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Source] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[StockTransaction] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Cost] DECIMAL(28, 8) NULL,
    [CostOfGoods] DECIMAL(28, 8) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Date] DATETIME2 NULL,
    [DocumentDetail_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [ItemBatchSerial_Id] UNIQUEIDENTIFIER NULL,
    [Item_Id] UNIQUEIDENTIFIER NULL,
    [JournalLog_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Order] INT NULL,
    [Quantity] DECIMAL(28, 8) NULL,
    [QuantityInStock] DECIMAL(28, 8) NULL,
    [QuantityReserved] DECIMAL(28, 8) NULL,
    [RecomputeNextTransactions] BIT NULL,
    [StockTransaction_Id] UNIQUEIDENTIFIER NULL,
    [Taxes] DECIMAL(28, 8) NULL,
    [Type] SMALLINT NULL,
    [ValueAveragePurchasePrice] DECIMAL(28, 8) NULL,
    [ValueFIFO] DECIMAL(28, 8) NULL,
    [ValueOther] DECIMAL(28, 8) NULL,
    [ValueWAP] DECIMAL(28, 8) NULL,
    [Version] INT NULL,
    [Warehouse_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[Supplier] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Agent_Id] UNIQUEIDENTIFIER NULL,
    [Code] NVARCHAR(MAX) NULL,
    [CommodityCode] NVARCHAR(MAX) NULL,
    [ConditionalDiscountDays] DECIMAL(28, 8) NULL,
    [ConditionalDiscountRate] DECIMAL(28, 8) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CreditLimit] DECIMAL(28, 8) NULL,
    [DeliveryTerm_Id] UNIQUEIDENTIFIER NULL,
    [DiscountRate] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount2_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [GLTemplate_Id] UNIQUEIDENTIFIER NULL,
    [GlobalDiscountRate] DECIMAL(28, 8) NULL,
    [IsHidden] BIT NULL,
    [IsInvoiceApproval] BIT NULL,
    [IsLocked] BIT NULL,
    [IsPaymentBlocked] BIT NULL,
    [IsTemplate] BIT NULL,
    [IsWorkplace] BIT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [PayCode_Id] UNIQUEIDENTIFIER NULL,
    [PayMode_Id] UNIQUEIDENTIFIER NULL,
    [PayTerm_Id] UNIQUEIDENTIFIER NULL,
    [SupplierCategory_Id] UNIQUEIDENTIFIER NULL,
    [ThirdAccountGroup_Id] UNIQUEIDENTIFIER NULL,
    [Third_Id] UNIQUEIDENTIFIER NULL,
    [VatApplicable] TINYINT NULL,
    [Vat_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL,
    [WorkplaceWarehouse_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[SupplierBalance] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BookPeriod_Id] UNIQUEIDENTIFIER NULL,
    [BookYear_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Credit] DECIMAL(28, 8) NULL,
    [Debit] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Parent_Id] UNIQUEIDENTIFIER NULL,
    [Total] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[SupplierBalanceCurrency] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BookPeriod_Id] UNIQUEIDENTIFIER NULL,
    [BookYear_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Credit] DECIMAL(28, 8) NULL,
    [Debit] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsAmount2] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Parent_Id] UNIQUEIDENTIFIER NULL,
    [Total] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[SupplierBalance_Tot] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BookYear_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Final] DECIMAL(28, 8) NULL,
    [FinalCredit] DECIMAL(28, 8) NULL,
    [FinalDebit] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Initial] DECIMAL(28, 8) NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Parent_Id] UNIQUEIDENTIFIER NULL,
    [Total] DECIMAL(28, 8) NULL,
    [TotalCredit] DECIMAL(28, 8) NULL,
    [TotalDebit] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[SupplierBalance_TotCurrency] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BookYear_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Final] DECIMAL(28, 8) NULL,
    [FinalCredit] DECIMAL(28, 8) NULL,
    [FinalDebit] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Initial] DECIMAL(28, 8) NULL,
    [IsAmount2] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Parent_Id] UNIQUEIDENTIFIER NULL,
    [Total] DECIMAL(28, 8) NULL,
    [TotalCredit] DECIMAL(28, 8) NULL,
    [TotalDebit] DECIMAL(28, 8) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[SupplierReference] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AccountReference] NVARCHAR(MAX) NULL,
    [Account_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [IsFromWb] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [ParentAccount_Id] UNIQUEIDENTIFIER NULL,
    [Provider_Id] UNIQUEIDENTIFIER NULL,
    [Supplier_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Tariff] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Index] INT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Task] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AddressType] INT NULL,
    [Address_Id] UNIQUEIDENTIFIER NULL,
    [Category_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Description] NVARCHAR(MAX) NULL,
    [DocumentDetail_Id] UNIQUEIDENTIFIER NULL,
    [DueDate] DATETIME2 NULL,
    [Duration] DECIMAL(28, 8) NULL,
    [EndDate] DATETIME2 NULL,
    [EndTime] TIME NULL,
    [ExternalCode] NVARCHAR(MAX) NULL,
    [ForAgent_Id] UNIQUEIDENTIFIER NULL,
    [ForContact_Id] UNIQUEIDENTIFIER NULL,
    [ForCustomer_Id] UNIQUEIDENTIFIER NULL,
    [ForPerson_Id] UNIQUEIDENTIFIER NULL,
    [ForProspect_Id] UNIQUEIDENTIFIER NULL,
    [ForSupplier_Id] UNIQUEIDENTIFIER NULL,
    [ForUser_Id] UNIQUEIDENTIFIER NULL,
    [IsFirstTask] BIT NULL,
    [IsOpen] BIT NULL,
    [IsTimeTracking] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Opportunity_Id] UNIQUEIDENTIFIER NULL,
    [Priority_Id] UNIQUEIDENTIFIER NULL,
    [QtyToBill] DECIMAL(28, 8) NULL,
    [Repeat] BIT NULL,
    [StartDate] DATETIME2 NULL,
    [StartTime] TIME NULL,
    [Status_Id] UNIQUEIDENTIFIER NULL,
    [Ticket_Id] UNIQUEIDENTIFIER NULL,
    [ToBill] BIT NULL,
    [Type_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[TaskRecurrence] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [EndDate] DATETIME2 NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [PlanAt] DATETIME2 NULL,
    [Repeat] INT NULL,
    [RepeatEvery] INT NULL,
    [Task_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Template] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Counter] INT NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [Customer_Id] UNIQUEIDENTIFIER NULL,
    [Flag] INT NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLTemplate_Id] UNIQUEIDENTIFIER NULL,
    [IType] NVARCHAR(MAX) NULL,
    [IsHidden] BIT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Order] INT NULL,
    [Supplier_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Third] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Language_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [ThirdCivility_Id] UNIQUEIDENTIFIER NULL,
    [VatCountry_Id] UNIQUEIDENTIFIER NULL,
    [VatNumber] NVARCHAR(MAX) NULL,
    [Version] INT NULL,
    [WebSite] NVARCHAR(MAX) NULL
)
GO
CREATE TABLE [dbo].[ThirdAccountGroup] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [InputType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Third_Address] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Address_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Index] INT NULL,
    [IsDelivering] BIT NULL,
    [IsDeliveringDefault] BIT NULL,
    [IsInvoicing] BIT NULL,
    [IsInvoicingDefault] BIT NULL,
    [IsPosting] BIT NULL,
    [IsPostingDefault] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Third_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Third_Contact] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Contact_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Index] INT NULL,
    [IsDefaultAccounting] BIT NULL,
    [IsDefaultCommercial] BIT NULL,
    [IsDefaultDelivery] BIT NULL,
    [IsDefaultInvoicing] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Third_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Ticket] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Date] DATETIME2 NULL,
    [Description] NVARCHAR(MAX) NULL,
    [IsOpen] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Number] BIGINT NULL,
    [Opportunity_Id] UNIQUEIDENTIFIER NULL,
    [Priority_Id] UNIQUEIDENTIFIER NULL,
    [Status_Id] UNIQUEIDENTIFIER NULL,
    [Type_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Tracking] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Assignee_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Description] NVARCHAR(MAX) NULL,
    [EndDate] DATETIME2 NULL,
    [EndTime] TIME NULL,
    [EstimateType] INT NULL,
    [EstimateValue] BIGINT NULL,
    [Index] INT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [QuantityToBill] DECIMAL(28, 8) NULL,
    [Reason_Id] UNIQUEIDENTIFIER NULL,
    [StartDate] DATETIME2 NULL,
    [StartTime] TIME NULL,
    [TaskStatus_Id] UNIQUEIDENTIFIER NULL,
    [Task_Id] UNIQUEIDENTIFIER NULL,
    [ToBill] BIT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[TrackingType] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BackColor] INT NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [ForeColor] INT NULL,
    [IType] NVARCHAR(MAX) NULL,
    [IsHidden] BIT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Order] INT NULL,
    [SubType] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Type_Language] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Language_Id] UNIQUEIDENTIFIER NULL,
    [Type_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[Vat] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [BaseCompute] SMALLINT NULL,
    [BaseCreditNoteField] NVARCHAR(MAX) NULL,
    [BaseInvoiceField] NVARCHAR(MAX) NULL,
    [CentralAccountType2_Id] UNIQUEIDENTIFIER NULL,
    [CentralAccountType3_Id] UNIQUEIDENTIFIER NULL,
    [CentralAccountType4_Id] UNIQUEIDENTIFIER NULL,
    [CentralAccountType_Id] UNIQUEIDENTIFIER NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Community] SMALLINT NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DeductibilityRate] DECIMAL(28, 8) NULL,
    [DeductionType] SMALLINT NULL,
    [Description] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccountValidPrefix] NVARCHAR(MAX) NULL,
    [IType] NVARCHAR(MAX) NULL,
    [IdentificationCode] NVARCHAR(MAX) NULL,
    [InputType] SMALLINT NULL,
    [IntracomStatus] SMALLINT NULL,
    [InvoiceNote] NVARCHAR(MAX) NULL,
    [IsCustomized] BIT NULL,
    [IsHidden] BIT NULL,
    [IsInAnnualVatList] BIT NULL,
    [IsInTurnOver] BIT NULL,
    [IsIntrastat] BIT NULL,
    [IsInvertedBehavior] BIT NULL,
    [IsLocked] BIT NULL,
    [IsMoss] BIT NULL,
    [IsVatConsistency] BIT NULL,
    [IsVatInCashBookOrPrincipalJournal] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Note] NVARCHAR(MAX) NULL,
    [ParentIndex] INT NULL,
    [Parent_Id] UNIQUEIDENTIFIER NULL,
    [Rate] DECIMAL(28, 8) NULL,
    [TaxCompute] SMALLINT NULL,
    [TaxCreditNoteField] NVARCHAR(MAX) NULL,
    [TaxInvoiceField] NVARCHAR(MAX) NULL,
    [TaxType] SMALLINT NULL,
    [TreeLevel] NVARCHAR(MAX) NULL,
    [TreeLibDesc] NVARCHAR(MAX) NULL,
    [ValidFrom] DATETIME2 NULL,
    [ValidTo] DATETIME2 NULL,
    [Vat_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[VatAnnualList] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AdministrationHistory_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CustomerCode] NVARCHAR(MAX) NULL,
    [CustomerName] NVARCHAR(MAX) NULL,
    [CustomerTurnover] DECIMAL(28, 8) NULL,
    [CustomerTurnover2] DECIMAL(28, 8) NULL,
    [CustomerVatAmount] DECIMAL(28, 8) NULL,
    [CustomerVatAmount2] DECIMAL(28, 8) NULL,
    [CustomerVatCountryCode] NVARCHAR(MAX) NULL,
    [CustomerVatNumber] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsAddedByUser] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[VatErrorHistory] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AdministrationHistory_Id] UNIQUEIDENTIFIER NULL,
    [Amount] DECIMAL(28, 8) NULL,
    [CheckCode] SMALLINT NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CustomerCode] NVARCHAR(MAX) NULL,
    [CustomerName] NVARCHAR(MAX) NULL,
    [CustomerVatCountryCode] NVARCHAR(MAX) NULL,
    [CustomerVatNumber] NVARCHAR(MAX) NULL,
    [ErrorType] SMALLINT NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[VatIntracomList] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AdministrationHistory_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CustomerAmount] DECIMAL(28, 8) NULL,
    [CustomerAmount2] DECIMAL(28, 8) NULL,
    [CustomerCode] NVARCHAR(MAX) NULL,
    [CustomerName] NVARCHAR(MAX) NULL,
    [CustomerVatCountryCode] NVARCHAR(MAX) NULL,
    [CustomerVatNumber] NVARCHAR(MAX) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsAddedByUser] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [OperationType] NVARCHAR(MAX) NULL,
    [RelatedPeriod] SMALLINT NULL,
    [RelatedYear] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[VatStatementList] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AdministrationHistory_Id] UNIQUEIDENTIFIER NULL,
    [Amount] DECIMAL(28, 8) NULL,
    [AmountCalc] DECIMAL(28, 8) NULL,
    [AmountDiff] DECIMAL(28, 8) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GridNumber] NVARCHAR(MAX) NULL,
    [IsAddedByUser] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[vCustomerAcc] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Agent_Id] UNIQUEIDENTIFIER NULL,
    [Code] NVARCHAR(MAX) NULL,
    [CommodityCode] NVARCHAR(MAX) NULL,
    [ConditionalDiscountDays] DECIMAL(28, 8) NULL,
    [ConditionalDiscountRate] DECIMAL(28, 8) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CreditLimit] DECIMAL(28, 8) NULL,
    [CustomerCategory_Id] UNIQUEIDENTIFIER NULL,
    [DeliveryTerm_Id] UNIQUEIDENTIFIER NULL,
    [DiscountCategory_Id] UNIQUEIDENTIFIER NULL,
    [DiscountRate] DECIMAL(28, 8) NULL,
    [ElectronicInvoiceFormat] SMALLINT NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount2_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [GLTemplate_Id] UNIQUEIDENTIFIER NULL,
    [GlobalDiscountRate] DECIMAL(28, 8) NULL,
    [IncludePDF] BIT NULL,
    [IsGroupDeliveryAllowed] BIT NULL,
    [IsGroupDeliveryDifferentAddress] BIT NULL,
    [IsGroupDeliveryDifferentAgent] BIT NULL,
    [IsGroupDeliveryDifferentReference] BIT NULL,
    [IsGroupOrderAllowed] BIT NULL,
    [IsGroupOrderDifferentAgent] BIT NULL,
    [IsGroupOrderDifferentReference] BIT NULL,
    [IsHidden] BIT NULL,
    [IsLocked] BIT NULL,
    [IsPartialDelivery] BIT NULL,
    [IsPartialDeliveryClosed] BIT NULL,
    [IsReminderBlocked] BIT NULL,
    [LastReminderDate] DATETIME2 NULL,
    [LastReminderLevel] SMALLINT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [PayCode_Id] UNIQUEIDENTIFIER NULL,
    [PayMode_Id] UNIQUEIDENTIFIER NULL,
    [PayTerm_Id] UNIQUEIDENTIFIER NULL,
    [Tariff_Id] UNIQUEIDENTIFIER NULL,
    [ThirdAccountGroup_Id] UNIQUEIDENTIFIER NULL,
    [Third_Id] UNIQUEIDENTIFIER NULL,
    [VatApplicable] TINYINT NULL,
    [Vat_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[vGLAccount] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [AccountSide] SMALLINT NULL,
    [AccountType] SMALLINT NULL,
    [CentralAccountType_Id] UNIQUEIDENTIFIER NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Currency_Id] UNIQUEIDENTIFIER NULL,
    [DeductibilityRate_Id] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount2_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount3_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount4_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [GLCategory_Id] UNIQUEIDENTIFIER NULL,
    [IsDisallowedExpense] BIT NULL,
    [IsHidden] BIT NULL,
    [IsLocked] BIT NULL,
    [IsPrintSum] BIT NULL,
    [IsResultAccount] BIT NULL,
    [IsTitle] BIT NULL,
    [IsToMatch] BIT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Title_Id] UNIQUEIDENTIFIER NULL,
    [Vat_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[vGLAccountStatistic] (
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [GLTransHeader_Id] UNIQUEIDENTIFIER NULL,
    [JournalType] INT NULL,
    [NumberOfAllocations] INT NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[vGLAccountStatisticByThird] (
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [GLTransHeader_Id] UNIQUEIDENTIFIER NULL,
    [JournalType] INT NULL,
    [LastHeaderAmount] DECIMAL(28, 8) NULL,
    [LastHeaderBookDate] DATETIME2 NULL,
    [NumberOfAllocations] INT NULL,
    [Third_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[vSupplierAcc] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Agent_Id] UNIQUEIDENTIFIER NULL,
    [Code] NVARCHAR(MAX) NULL,
    [CommodityCode] NVARCHAR(MAX) NULL,
    [ConditionalDiscountDays] DECIMAL(28, 8) NULL,
    [ConditionalDiscountRate] DECIMAL(28, 8) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [CreditLimit] DECIMAL(28, 8) NULL,
    [DeliveryTerm_Id] UNIQUEIDENTIFIER NULL,
    [DiscountRate] DECIMAL(28, 8) NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount2_Id] UNIQUEIDENTIFIER NULL,
    [GLAccount_Id] UNIQUEIDENTIFIER NULL,
    [GLTemplate_Id] UNIQUEIDENTIFIER NULL,
    [GlobalDiscountRate] DECIMAL(28, 8) NULL,
    [IsHidden] BIT NULL,
    [IsInvoiceApproval] BIT NULL,
    [IsLocked] BIT NULL,
    [IsPaymentBlocked] BIT NULL,
    [IsTemplate] BIT NULL,
    [IsWorkplace] BIT NULL,
    [Memo] NVARCHAR(MAX) NULL,
    [MemoType] SMALLINT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [PayCode_Id] UNIQUEIDENTIFIER NULL,
    [PayMode_Id] UNIQUEIDENTIFIER NULL,
    [PayTerm_Id] UNIQUEIDENTIFIER NULL,
    [SupplierCategory_Id] UNIQUEIDENTIFIER NULL,
    [ThirdAccountGroup_Id] UNIQUEIDENTIFIER NULL,
    [Third_Id] UNIQUEIDENTIFIER NULL,
    [VatApplicable] TINYINT NULL,
    [Vat_Id] UNIQUEIDENTIFIER NULL,
    [Version] INT NULL,
    [WorkplaceWarehouse_Id] UNIQUEIDENTIFIER NULL
)
GO
CREATE TABLE [dbo].[Warehouse] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Address_Id] UNIQUEIDENTIFIER NULL,
    [Code] NVARCHAR(MAX) NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [IsAvailableForAccountingInventory] BIT NULL,
    [IsAvailableForFutureStock] BIT NULL,
    [IsAvailableForSale] BIT NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[WorkingSchedule] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [DateEnd] DATETIME2 NULL,
    [DateStart] DATETIME2 NULL,
    [Department_Id] UNIQUEIDENTIFIER NULL,
    [ForContact_Id] UNIQUEIDENTIFIER NULL,
    [ForCustomer_Id] UNIQUEIDENTIFIER NULL,
    [ForPerson_Id] UNIQUEIDENTIFIER NULL,
    [ForProspect_Id] UNIQUEIDENTIFIER NULL,
    [ForSupplier_Id] UNIQUEIDENTIFIER NULL,
    [ForUser_Id] UNIQUEIDENTIFIER NULL,
    [HealhthStatus_Id] UNIQUEIDENTIFIER NULL,
    [HealthInsuranceNumber] NVARCHAR(MAX) NULL,
    [HealthIssuedDate] DATETIME2 NULL,
    [HealthIssuedPlace_Id] UNIQUEIDENTIFIER NULL,
    [MaritalStatus_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Order] INT NULL,
    [Position_Id] UNIQUEIDENTIFIER NULL,
    [SocialIssuedDate] DATETIME2 NULL,
    [SocialNumber] NVARCHAR(MAX) NULL,
    [TimeEnd] TIME NULL,
    [TimeStart] TIME NULL,
    [Version] INT NULL
)
GO
CREATE TABLE [dbo].[Zip] (
    [Id] UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    [Code] NVARCHAR(MAX) NULL,
    [Country_Id] UNIQUEIDENTIFIER NULL,
    [Created] DATETIME2 NULL,
    [CreatedBy] UNIQUEIDENTIFIER NULL,
    [Folder_Id] UNIQUEIDENTIFIER NULL,
    [Modified] DATETIME2 NULL,
    [ModifiedBy] UNIQUEIDENTIFIER NULL,
    [Name] NVARCHAR(MAX) NULL,
    [Version] INT NULL
)
GO
