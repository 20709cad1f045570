-- Before a restore (DatabaseUtility.FixRestoreTempDatabase): a backup made before a table existed gets
-- that table, empty, so that Cfg.RestoreFolder.sql finds every table.
IF OBJECT_ID(N'[$(TempDB)].[dbo].[AccountGroup]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[AccountGroup] FROM [$(RootDB)].[dbo].[AccountGroup]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Address]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Address] FROM [$(RootDB)].[dbo].[Address]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[AddressReference]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[AddressReference] FROM [$(RootDB)].[dbo].[AddressReference]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[AdministrationHistory]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[AdministrationHistory] FROM [$(RootDB)].[dbo].[AdministrationHistory]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Agent]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Agent] FROM [$(RootDB)].[dbo].[Agent]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ALAccount]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ALAccount] FROM [$(RootDB)].[dbo].[ALAccount]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ALDimension]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ALDimension] FROM [$(RootDB)].[dbo].[ALDimension]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ALDimensionTemplateBooking]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ALDimensionTemplateBooking] FROM [$(RootDB)].[dbo].[ALDimensionTemplateBooking]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[AllowanceAndExpense]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[AllowanceAndExpense] FROM [$(RootDB)].[dbo].[AllowanceAndExpense]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ALSubAccount]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ALSubAccount] FROM [$(RootDB)].[dbo].[ALSubAccount]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ALTemplateBooking]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ALTemplateBooking] FROM [$(RootDB)].[dbo].[ALTemplateBooking]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ALTrans]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ALTrans] FROM [$(RootDB)].[dbo].[ALTrans]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ALTransactionDimension]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ALTransactionDimension] FROM [$(RootDB)].[dbo].[ALTransactionDimension]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Asset]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Asset] FROM [$(RootDB)].[dbo].[Asset]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[AssetAccount]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[AssetAccount] FROM [$(RootDB)].[dbo].[AssetAccount]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[AssetSetting]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[AssetSetting] FROM [$(RootDB)].[dbo].[AssetSetting]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[AssetTransaction]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[AssetTransaction] FROM [$(RootDB)].[dbo].[AssetTransaction]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[AssetTransaction_GLTrans]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[AssetTransaction_GLTrans] FROM [$(RootDB)].[dbo].[AssetTransaction_GLTrans]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Asset_AssetTransaction]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Asset_AssetTransaction] FROM [$(RootDB)].[dbo].[Asset_AssetTransaction]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Assignee]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Assignee] FROM [$(RootDB)].[dbo].[Assignee]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[AuditLog]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[AuditLog] FROM [$(RootDB)].[dbo].[AuditLog]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[AvailabilityDetail]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[AvailabilityDetail] FROM [$(RootDB)].[dbo].[AvailabilityDetail]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[AvailabilityHeader]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[AvailabilityHeader] FROM [$(RootDB)].[dbo].[AvailabilityHeader]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[BalanceRe]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[BalanceRe] FROM [$(RootDB)].[dbo].[BalanceRe]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[BankAccount]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[BankAccount] FROM [$(RootDB)].[dbo].[BankAccount]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[BankTransferDetail]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[BankTransferDetail] FROM [$(RootDB)].[dbo].[BankTransferDetail]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[BankTransferHeader]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[BankTransferHeader] FROM [$(RootDB)].[dbo].[BankTransferHeader]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Barcode]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Barcode] FROM [$(RootDB)].[dbo].[Barcode]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Brand]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Brand] FROM [$(RootDB)].[dbo].[Brand]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[CashDetail]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[CashDetail] FROM [$(RootDB)].[dbo].[CashDetail]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[CashHeader]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[CashHeader] FROM [$(RootDB)].[dbo].[CashHeader]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[CentralAccountType]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[CentralAccountType] FROM [$(RootDB)].[dbo].[CentralAccountType]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Civility]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Civility] FROM [$(RootDB)].[dbo].[Civility]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[CodaCard]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[CodaCard] FROM [$(RootDB)].[dbo].[CodaCard]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[CodaKey]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[CodaKey] FROM [$(RootDB)].[dbo].[CodaKey]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[CodaOperation]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[CodaOperation] FROM [$(RootDB)].[dbo].[CodaOperation]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[CodaTransaction]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[CodaTransaction] FROM [$(RootDB)].[dbo].[CodaTransaction]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[CodeNAE]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[CodeNAE] FROM [$(RootDB)].[dbo].[CodeNAE]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Contact]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Contact] FROM [$(RootDB)].[dbo].[Contact]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ContactElectronic]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ContactElectronic] FROM [$(RootDB)].[dbo].[ContactElectronic]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ContactReference]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ContactReference] FROM [$(RootDB)].[dbo].[ContactReference]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Contract]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Contract] FROM [$(RootDB)].[dbo].[Contract]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Country]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Country] FROM [$(RootDB)].[dbo].[Country]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Currency]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Currency] FROM [$(RootDB)].[dbo].[Currency]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[CurrencyRate]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[CurrencyRate] FROM [$(RootDB)].[dbo].[CurrencyRate]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[CustomAssembly]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[CustomAssembly] FROM [$(RootDB)].[dbo].[CustomAssembly]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[CustomClassEntry]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[CustomClassEntry] FROM [$(RootDB)].[dbo].[CustomClassEntry]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Customer]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Customer] FROM [$(RootDB)].[dbo].[Customer]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[CustomerBalance]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[CustomerBalance] FROM [$(RootDB)].[dbo].[CustomerBalance]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[CustomerBalanceCurrency]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[CustomerBalanceCurrency] FROM [$(RootDB)].[dbo].[CustomerBalanceCurrency]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[CustomerBalance_Tot]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[CustomerBalance_Tot] FROM [$(RootDB)].[dbo].[CustomerBalance_Tot]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[CustomerBalance_TotCurrency]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[CustomerBalance_TotCurrency] FROM [$(RootDB)].[dbo].[CustomerBalance_TotCurrency]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[CustomerPriceDiscount]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[CustomerPriceDiscount] FROM [$(RootDB)].[dbo].[CustomerPriceDiscount]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[CustomerReference]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[CustomerReference] FROM [$(RootDB)].[dbo].[CustomerReference]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[CustomPropertyEntry]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[CustomPropertyEntry] FROM [$(RootDB)].[dbo].[CustomPropertyEntry]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[DaysOff]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[DaysOff] FROM [$(RootDB)].[dbo].[DaysOff]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[DaysOffAllowance]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[DaysOffAllowance] FROM [$(RootDB)].[dbo].[DaysOffAllowance]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[DeductibilityRate]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[DeductibilityRate] FROM [$(RootDB)].[dbo].[DeductibilityRate]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[DefaultAddress]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[DefaultAddress] FROM [$(RootDB)].[dbo].[DefaultAddress]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[DeliveryTerm]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[DeliveryTerm] FROM [$(RootDB)].[dbo].[DeliveryTerm]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[DeliveryThird]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[DeliveryThird] FROM [$(RootDB)].[dbo].[DeliveryThird]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[DisallowedExpense]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[DisallowedExpense] FROM [$(RootDB)].[dbo].[DisallowedExpense]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[DisallowedExpenseRate]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[DisallowedExpenseRate] FROM [$(RootDB)].[dbo].[DisallowedExpenseRate]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Discount]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Discount] FROM [$(RootDB)].[dbo].[Discount]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[DocumentAddressing]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[DocumentAddressing] FROM [$(RootDB)].[dbo].[DocumentAddressing]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[DocumentBuyer]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[DocumentBuyer] FROM [$(RootDB)].[dbo].[DocumentBuyer]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[DocumentDetail]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[DocumentDetail] FROM [$(RootDB)].[dbo].[DocumentDetail]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[DocumentDetailLink]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[DocumentDetailLink] FROM [$(RootDB)].[dbo].[DocumentDetailLink]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[DocumentHeader]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[DocumentHeader] FROM [$(RootDB)].[dbo].[DocumentHeader]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[DocumentHeaderLink]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[DocumentHeaderLink] FROM [$(RootDB)].[dbo].[DocumentHeaderLink]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[DocumentPayment]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[DocumentPayment] FROM [$(RootDB)].[dbo].[DocumentPayment]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[DocumentRow]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[DocumentRow] FROM [$(RootDB)].[dbo].[DocumentRow]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[DocumentStatus]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[DocumentStatus] FROM [$(RootDB)].[dbo].[DocumentStatus]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[DocumentTerm]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[DocumentTerm] FROM [$(RootDB)].[dbo].[DocumentTerm]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[EfffSocMapping]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[EfffSocMapping] FROM [$(RootDB)].[dbo].[EfffSocMapping]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[EfffSocName]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[EfffSocName] FROM [$(RootDB)].[dbo].[EfffSocName]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Family]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Family] FROM [$(RootDB)].[dbo].[Family]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Family_Family]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Family_Family] FROM [$(RootDB)].[dbo].[Family_Family]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[FolderCategory]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[FolderCategory] FROM [$(RootDB)].[dbo].[FolderCategory]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Folder_Defaults]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Folder_Defaults] FROM [$(RootDB)].[dbo].[Folder_Defaults]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Folder_LanguageReporting]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Folder_LanguageReporting] FROM [$(RootDB)].[dbo].[Folder_LanguageReporting]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Folder_LanguageThird]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Folder_LanguageThird] FROM [$(RootDB)].[dbo].[Folder_LanguageThird]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Folder_LanguageVat]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Folder_LanguageVat] FROM [$(RootDB)].[dbo].[Folder_LanguageVat]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[GLAccount]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[GLAccount] FROM [$(RootDB)].[dbo].[GLAccount]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[GLAccountALDimension]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[GLAccountALDimension] FROM [$(RootDB)].[dbo].[GLAccountALDimension]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[GLAccountBalance]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[GLAccountBalance] FROM [$(RootDB)].[dbo].[GLAccountBalance]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[GLAccountBalanceCurrency]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[GLAccountBalanceCurrency] FROM [$(RootDB)].[dbo].[GLAccountBalanceCurrency]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[GLAccountBalance_Tot]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[GLAccountBalance_Tot] FROM [$(RootDB)].[dbo].[GLAccountBalance_Tot]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[GLAccountBalance_TotCurrency]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[GLAccountBalance_TotCurrency] FROM [$(RootDB)].[dbo].[GLAccountBalance_TotCurrency]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[GLAccount_BookYear]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[GLAccount_BookYear] FROM [$(RootDB)].[dbo].[GLAccount_BookYear]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[GLAccount_CentralAccountType]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[GLAccount_CentralAccountType] FROM [$(RootDB)].[dbo].[GLAccount_CentralAccountType]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[GLAccount_DisallowedExpense]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[GLAccount_DisallowedExpense] FROM [$(RootDB)].[dbo].[GLAccount_DisallowedExpense]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[GLAccount_Name]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[GLAccount_Name] FROM [$(RootDB)].[dbo].[GLAccount_Name]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[GLMatch]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[GLMatch] FROM [$(RootDB)].[dbo].[GLMatch]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[GLTemplateBooking]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[GLTemplateBooking] FROM [$(RootDB)].[dbo].[GLTemplateBooking]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[GLTrans]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[GLTrans] FROM [$(RootDB)].[dbo].[GLTrans]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[GLTransHeader]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[GLTransHeader] FROM [$(RootDB)].[dbo].[GLTransHeader]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[IntrastatCommodity]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[IntrastatCommodity] FROM [$(RootDB)].[dbo].[IntrastatCommodity]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[IntrastatDetail]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[IntrastatDetail] FROM [$(RootDB)].[dbo].[IntrastatDetail]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[IntrastatFamily]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[IntrastatFamily] FROM [$(RootDB)].[dbo].[IntrastatFamily]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[IntrastatHeader]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[IntrastatHeader] FROM [$(RootDB)].[dbo].[IntrastatHeader]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Item]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Item] FROM [$(RootDB)].[dbo].[Item]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ItemAccountGroup]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ItemAccountGroup] FROM [$(RootDB)].[dbo].[ItemAccountGroup]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ItemBatchSerial]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ItemBatchSerial] FROM [$(RootDB)].[dbo].[ItemBatchSerial]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ItemComponent]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ItemComponent] FROM [$(RootDB)].[dbo].[ItemComponent]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ItemComponentCategory]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ItemComponentCategory] FROM [$(RootDB)].[dbo].[ItemComponentCategory]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ItemComponentRevision]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ItemComponentRevision] FROM [$(RootDB)].[dbo].[ItemComponentRevision]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ItemPurchasePrice]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ItemPurchasePrice] FROM [$(RootDB)].[dbo].[ItemPurchasePrice]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ItemStockLimit]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ItemStockLimit] FROM [$(RootDB)].[dbo].[ItemStockLimit]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ItemTariff]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ItemTariff] FROM [$(RootDB)].[dbo].[ItemTariff]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ItemUnit]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ItemUnit] FROM [$(RootDB)].[dbo].[ItemUnit]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ItemUnitConvertion]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ItemUnitConvertion] FROM [$(RootDB)].[dbo].[ItemUnitConvertion]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Item_Family]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Item_Family] FROM [$(RootDB)].[dbo].[Item_Family]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Job]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Job] FROM [$(RootDB)].[dbo].[Job]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Journal]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Journal] FROM [$(RootDB)].[dbo].[Journal]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[JournalLog]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[JournalLog] FROM [$(RootDB)].[dbo].[JournalLog]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[JournalLogLayout]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[JournalLogLayout] FROM [$(RootDB)].[dbo].[JournalLogLayout]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[JournalLogType]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[JournalLogType] FROM [$(RootDB)].[dbo].[JournalLogType]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[JournalLogTypeNext]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[JournalLogTypeNext] FROM [$(RootDB)].[dbo].[JournalLogTypeNext]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[JournalLogTypeStatus]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[JournalLogTypeStatus] FROM [$(RootDB)].[dbo].[JournalLogTypeStatus]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Label]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Label] FROM [$(RootDB)].[dbo].[Label]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Language]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Language] FROM [$(RootDB)].[dbo].[Language]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[LocData]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[LocData] FROM [$(RootDB)].[dbo].[LocData]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Monitoring]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Monitoring] FROM [$(RootDB)].[dbo].[Monitoring]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Opportunity]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Opportunity] FROM [$(RootDB)].[dbo].[Opportunity]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[OtherBeneficiary]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[OtherBeneficiary] FROM [$(RootDB)].[dbo].[OtherBeneficiary]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Param]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Param] FROM [$(RootDB)].[dbo].[Param]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ParamGroup]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ParamGroup] FROM [$(RootDB)].[dbo].[ParamGroup]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[PayCode]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[PayCode] FROM [$(RootDB)].[dbo].[PayCode]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[PayCodeRate]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[PayCodeRate] FROM [$(RootDB)].[dbo].[PayCodeRate]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[PayMode]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[PayMode] FROM [$(RootDB)].[dbo].[PayMode]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[PayrollMOTransaction]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[PayrollMOTransaction] FROM [$(RootDB)].[dbo].[PayrollMOTransaction]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[PayTerm]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[PayTerm] FROM [$(RootDB)].[dbo].[PayTerm]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Period]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Period] FROM [$(RootDB)].[dbo].[Period]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Person]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Person] FROM [$(RootDB)].[dbo].[Person]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[PersonAllowanceAndExpense]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[PersonAllowanceAndExpense] FROM [$(RootDB)].[dbo].[PersonAllowanceAndExpense]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[PersonDaysOffAllowance]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[PersonDaysOffAllowance] FROM [$(RootDB)].[dbo].[PersonDaysOffAllowance]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[PersonEducationHistory]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[PersonEducationHistory] FROM [$(RootDB)].[dbo].[PersonEducationHistory]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[PersonSchedule]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[PersonSchedule] FROM [$(RootDB)].[dbo].[PersonSchedule]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[PersonTrackingDetail]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[PersonTrackingDetail] FROM [$(RootDB)].[dbo].[PersonTrackingDetail]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[PersonTrackingHeader]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[PersonTrackingHeader] FROM [$(RootDB)].[dbo].[PersonTrackingHeader]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[PersonWorkingHistory]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[PersonWorkingHistory] FROM [$(RootDB)].[dbo].[PersonWorkingHistory]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Prospect]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Prospect] FROM [$(RootDB)].[dbo].[Prospect]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Reminder]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Reminder] FROM [$(RootDB)].[dbo].[Reminder]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ReminderHistory]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ReminderHistory] FROM [$(RootDB)].[dbo].[ReminderHistory]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[RemindersCustomer]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[RemindersCustomer] FROM [$(RootDB)].[dbo].[RemindersCustomer]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[RemindersTransaction]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[RemindersTransaction] FROM [$(RootDB)].[dbo].[RemindersTransaction]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ReservationDetail]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ReservationDetail] FROM [$(RootDB)].[dbo].[ReservationDetail]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ReservationHeader]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ReservationHeader] FROM [$(RootDB)].[dbo].[ReservationHeader]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Resultset]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Resultset] FROM [$(RootDB)].[dbo].[Resultset]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ResultsetItem]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ResultsetItem] FROM [$(RootDB)].[dbo].[ResultsetItem]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Schedule]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Schedule] FROM [$(RootDB)].[dbo].[Schedule]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[SodaMapping]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[SodaMapping] FROM [$(RootDB)].[dbo].[SodaMapping]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[StockTransaction]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[StockTransaction] FROM [$(RootDB)].[dbo].[StockTransaction]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Supplier]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Supplier] FROM [$(RootDB)].[dbo].[Supplier]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[SupplierBalance]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[SupplierBalance] FROM [$(RootDB)].[dbo].[SupplierBalance]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[SupplierBalanceCurrency]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[SupplierBalanceCurrency] FROM [$(RootDB)].[dbo].[SupplierBalanceCurrency]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[SupplierBalance_Tot]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[SupplierBalance_Tot] FROM [$(RootDB)].[dbo].[SupplierBalance_Tot]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[SupplierBalance_TotCurrency]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[SupplierBalance_TotCurrency] FROM [$(RootDB)].[dbo].[SupplierBalance_TotCurrency]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[SupplierReference]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[SupplierReference] FROM [$(RootDB)].[dbo].[SupplierReference]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Tariff]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Tariff] FROM [$(RootDB)].[dbo].[Tariff]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Task]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Task] FROM [$(RootDB)].[dbo].[Task]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[TaskRecurrence]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[TaskRecurrence] FROM [$(RootDB)].[dbo].[TaskRecurrence]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Template]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Template] FROM [$(RootDB)].[dbo].[Template]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Third]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Third] FROM [$(RootDB)].[dbo].[Third]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[ThirdAccountGroup]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[ThirdAccountGroup] FROM [$(RootDB)].[dbo].[ThirdAccountGroup]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Third_Address]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Third_Address] FROM [$(RootDB)].[dbo].[Third_Address]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Third_Contact]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Third_Contact] FROM [$(RootDB)].[dbo].[Third_Contact]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Ticket]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Ticket] FROM [$(RootDB)].[dbo].[Ticket]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Tracking]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Tracking] FROM [$(RootDB)].[dbo].[Tracking]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[TrackingType]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[TrackingType] FROM [$(RootDB)].[dbo].[TrackingType]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Type_Language]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Type_Language] FROM [$(RootDB)].[dbo].[Type_Language]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Vat]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Vat] FROM [$(RootDB)].[dbo].[Vat]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[VatAnnualList]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[VatAnnualList] FROM [$(RootDB)].[dbo].[VatAnnualList]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[VatErrorHistory]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[VatErrorHistory] FROM [$(RootDB)].[dbo].[VatErrorHistory]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[VatIntracomList]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[VatIntracomList] FROM [$(RootDB)].[dbo].[VatIntracomList]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[VatStatementList]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[VatStatementList] FROM [$(RootDB)].[dbo].[VatStatementList]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[vCustomerAcc]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[vCustomerAcc] FROM [$(RootDB)].[dbo].[vCustomerAcc]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[vGLAccount]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[vGLAccount] FROM [$(RootDB)].[dbo].[vGLAccount]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[vGLAccountStatistic]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[vGLAccountStatistic] FROM [$(RootDB)].[dbo].[vGLAccountStatistic]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[vGLAccountStatisticByThird]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[vGLAccountStatisticByThird] FROM [$(RootDB)].[dbo].[vGLAccountStatisticByThird]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[vSupplierAcc]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[vSupplierAcc] FROM [$(RootDB)].[dbo].[vSupplierAcc]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Warehouse]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Warehouse] FROM [$(RootDB)].[dbo].[Warehouse]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[WorkingSchedule]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[WorkingSchedule] FROM [$(RootDB)].[dbo].[WorkingSchedule]
GO
IF OBJECT_ID(N'[$(TempDB)].[dbo].[Zip]', N'U') IS NULL SELECT TOP 0 * INTO [$(TempDB)].[dbo].[Zip] FROM [$(RootDB)].[dbo].[Zip]
GO
