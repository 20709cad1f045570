-- Folder backup (BackupFolder.CloneDBSource): copies the folder's rows of every folder table from the folder
-- database into the new temporary database that is then backed up. File entries, labels, images and
-- preferences are written to their own files. The Folder row goes along for the restore to read (its default
-- language); the restore leaves the target's Root and Folder rows as they are.
SELECT * INTO [$(TempDatabaseName)].[dbo].[Folder] FROM [$(RootDB)].[dbo].[Folder] WHERE [Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[AccountGroup] FROM [$(RootDB)].[dbo].[AccountGroup] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Address] FROM [$(RootDB)].[dbo].[Address] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[AddressReference] FROM [$(RootDB)].[dbo].[AddressReference]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[AdministrationHistory] FROM [$(RootDB)].[dbo].[AdministrationHistory] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Agent] FROM [$(RootDB)].[dbo].[Agent] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ALAccount] FROM [$(RootDB)].[dbo].[ALAccount] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ALDimension] FROM [$(RootDB)].[dbo].[ALDimension] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ALDimensionTemplateBooking] FROM [$(RootDB)].[dbo].[ALDimensionTemplateBooking] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[AllowanceAndExpense] FROM [$(RootDB)].[dbo].[AllowanceAndExpense]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ALSubAccount] FROM [$(RootDB)].[dbo].[ALSubAccount] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ALTemplateBooking] FROM [$(RootDB)].[dbo].[ALTemplateBooking] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ALTrans] FROM [$(RootDB)].[dbo].[ALTrans] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ALTransactionDimension] FROM [$(RootDB)].[dbo].[ALTransactionDimension] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Asset] FROM [$(RootDB)].[dbo].[Asset] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[AssetAccount] FROM [$(RootDB)].[dbo].[AssetAccount] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[AssetSetting] FROM [$(RootDB)].[dbo].[AssetSetting] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[AssetTransaction] FROM [$(RootDB)].[dbo].[AssetTransaction] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[AssetTransaction_GLTrans] FROM [$(RootDB)].[dbo].[AssetTransaction_GLTrans] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Asset_AssetTransaction] FROM [$(RootDB)].[dbo].[Asset_AssetTransaction] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Assignee] FROM [$(RootDB)].[dbo].[Assignee]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[AuditLog] FROM [$(RootDB)].[dbo].[AuditLog] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[AvailabilityDetail] FROM [$(RootDB)].[dbo].[AvailabilityDetail]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[AvailabilityHeader] FROM [$(RootDB)].[dbo].[AvailabilityHeader]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[BalanceRe] FROM [$(RootDB)].[dbo].[BalanceRe] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[BankAccount] FROM [$(RootDB)].[dbo].[BankAccount] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[BankTransferDetail] FROM [$(RootDB)].[dbo].[BankTransferDetail] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[BankTransferHeader] FROM [$(RootDB)].[dbo].[BankTransferHeader] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Barcode] FROM [$(RootDB)].[dbo].[Barcode] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Brand] FROM [$(RootDB)].[dbo].[Brand] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[CashDetail] FROM [$(RootDB)].[dbo].[CashDetail]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[CashHeader] FROM [$(RootDB)].[dbo].[CashHeader]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[CentralAccountType] FROM [$(RootDB)].[dbo].[CentralAccountType] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Civility] FROM [$(RootDB)].[dbo].[Civility] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[CodaCard] FROM [$(RootDB)].[dbo].[CodaCard] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[CodaKey] FROM [$(RootDB)].[dbo].[CodaKey] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[CodaOperation] FROM [$(RootDB)].[dbo].[CodaOperation] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[CodaTransaction] FROM [$(RootDB)].[dbo].[CodaTransaction] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[CodeNAE] FROM [$(RootDB)].[dbo].[CodeNAE] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Contact] FROM [$(RootDB)].[dbo].[Contact] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ContactElectronic] FROM [$(RootDB)].[dbo].[ContactElectronic] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ContactReference] FROM [$(RootDB)].[dbo].[ContactReference]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Contract] FROM [$(RootDB)].[dbo].[Contract]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Country] FROM [$(RootDB)].[dbo].[Country] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Currency] FROM [$(RootDB)].[dbo].[Currency] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[CurrencyRate] FROM [$(RootDB)].[dbo].[CurrencyRate] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[CustomAssembly] FROM [$(RootDB)].[dbo].[CustomAssembly]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[CustomClassEntry] FROM [$(RootDB)].[dbo].[CustomClassEntry]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Customer] FROM [$(RootDB)].[dbo].[Customer] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[CustomerBalance] FROM [$(RootDB)].[dbo].[CustomerBalance] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[CustomerBalanceCurrency] FROM [$(RootDB)].[dbo].[CustomerBalanceCurrency] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[CustomerBalance_Tot] FROM [$(RootDB)].[dbo].[CustomerBalance_Tot] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[CustomerBalance_TotCurrency] FROM [$(RootDB)].[dbo].[CustomerBalance_TotCurrency] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[CustomerPriceDiscount] FROM [$(RootDB)].[dbo].[CustomerPriceDiscount] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[CustomerReference] FROM [$(RootDB)].[dbo].[CustomerReference]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[CustomPropertyEntry] FROM [$(RootDB)].[dbo].[CustomPropertyEntry]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[DaysOff] FROM [$(RootDB)].[dbo].[DaysOff]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[DaysOffAllowance] FROM [$(RootDB)].[dbo].[DaysOffAllowance]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[DeductibilityRate] FROM [$(RootDB)].[dbo].[DeductibilityRate] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[DefaultAddress] FROM [$(RootDB)].[dbo].[DefaultAddress] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[DeliveryTerm] FROM [$(RootDB)].[dbo].[DeliveryTerm] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[DeliveryThird] FROM [$(RootDB)].[dbo].[DeliveryThird] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[DisallowedExpense] FROM [$(RootDB)].[dbo].[DisallowedExpense] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[DisallowedExpenseRate] FROM [$(RootDB)].[dbo].[DisallowedExpenseRate] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Discount] FROM [$(RootDB)].[dbo].[Discount] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[DocumentAddressing] FROM [$(RootDB)].[dbo].[DocumentAddressing] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[DocumentBuyer] FROM [$(RootDB)].[dbo].[DocumentBuyer] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[DocumentDetail] FROM [$(RootDB)].[dbo].[DocumentDetail] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[DocumentDetailLink] FROM [$(RootDB)].[dbo].[DocumentDetailLink] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[DocumentHeader] FROM [$(RootDB)].[dbo].[DocumentHeader] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[DocumentHeaderLink] FROM [$(RootDB)].[dbo].[DocumentHeaderLink] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[DocumentPayment] FROM [$(RootDB)].[dbo].[DocumentPayment]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[DocumentRow] FROM [$(RootDB)].[dbo].[DocumentRow] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[DocumentStatus] FROM [$(RootDB)].[dbo].[DocumentStatus] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[DocumentTerm] FROM [$(RootDB)].[dbo].[DocumentTerm] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[EfffSocMapping] FROM [$(RootDB)].[dbo].[EfffSocMapping]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[EfffSocName] FROM [$(RootDB)].[dbo].[EfffSocName]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Family] FROM [$(RootDB)].[dbo].[Family] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Family_Family] FROM [$(RootDB)].[dbo].[Family_Family]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[FolderCategory] FROM [$(RootDB)].[dbo].[FolderCategory] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Folder_Defaults] FROM [$(RootDB)].[dbo].[Folder_Defaults] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Folder_LanguageReporting] FROM [$(RootDB)].[dbo].[Folder_LanguageReporting] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Folder_LanguageThird] FROM [$(RootDB)].[dbo].[Folder_LanguageThird] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Folder_LanguageVat] FROM [$(RootDB)].[dbo].[Folder_LanguageVat] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[GLAccount] FROM [$(RootDB)].[dbo].[GLAccount] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[GLAccountALDimension] FROM [$(RootDB)].[dbo].[GLAccountALDimension] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[GLAccountBalance] FROM [$(RootDB)].[dbo].[GLAccountBalance] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[GLAccountBalanceCurrency] FROM [$(RootDB)].[dbo].[GLAccountBalanceCurrency] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[GLAccountBalance_Tot] FROM [$(RootDB)].[dbo].[GLAccountBalance_Tot] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[GLAccountBalance_TotCurrency] FROM [$(RootDB)].[dbo].[GLAccountBalance_TotCurrency] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[GLAccount_BookYear] FROM [$(RootDB)].[dbo].[GLAccount_BookYear]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[GLAccount_CentralAccountType] FROM [$(RootDB)].[dbo].[GLAccount_CentralAccountType]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[GLAccount_DisallowedExpense] FROM [$(RootDB)].[dbo].[GLAccount_DisallowedExpense] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[GLAccount_Name] FROM [$(RootDB)].[dbo].[GLAccount_Name] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[GLMatch] FROM [$(RootDB)].[dbo].[GLMatch] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[GLTemplateBooking] FROM [$(RootDB)].[dbo].[GLTemplateBooking] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[GLTrans] FROM [$(RootDB)].[dbo].[GLTrans] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[GLTransHeader] FROM [$(RootDB)].[dbo].[GLTransHeader] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[IntrastatCommodity] FROM [$(RootDB)].[dbo].[IntrastatCommodity]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[IntrastatDetail] FROM [$(RootDB)].[dbo].[IntrastatDetail]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[IntrastatFamily] FROM [$(RootDB)].[dbo].[IntrastatFamily] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[IntrastatHeader] FROM [$(RootDB)].[dbo].[IntrastatHeader]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Item] FROM [$(RootDB)].[dbo].[Item] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ItemAccountGroup] FROM [$(RootDB)].[dbo].[ItemAccountGroup] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ItemBatchSerial] FROM [$(RootDB)].[dbo].[ItemBatchSerial] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ItemComponent] FROM [$(RootDB)].[dbo].[ItemComponent]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ItemComponentCategory] FROM [$(RootDB)].[dbo].[ItemComponentCategory]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ItemComponentRevision] FROM [$(RootDB)].[dbo].[ItemComponentRevision]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ItemPurchasePrice] FROM [$(RootDB)].[dbo].[ItemPurchasePrice] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ItemStockLimit] FROM [$(RootDB)].[dbo].[ItemStockLimit] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ItemTariff] FROM [$(RootDB)].[dbo].[ItemTariff] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ItemUnit] FROM [$(RootDB)].[dbo].[ItemUnit] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ItemUnitConvertion] FROM [$(RootDB)].[dbo].[ItemUnitConvertion]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Item_Family] FROM [$(RootDB)].[dbo].[Item_Family]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Job] FROM [$(RootDB)].[dbo].[Job] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Journal] FROM [$(RootDB)].[dbo].[Journal] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[JournalLog] FROM [$(RootDB)].[dbo].[JournalLog] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[JournalLogLayout] FROM [$(RootDB)].[dbo].[JournalLogLayout] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[JournalLogType] FROM [$(RootDB)].[dbo].[JournalLogType] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[JournalLogTypeNext] FROM [$(RootDB)].[dbo].[JournalLogTypeNext] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[JournalLogTypeStatus] FROM [$(RootDB)].[dbo].[JournalLogTypeStatus] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Label] FROM [$(RootDB)].[dbo].[Label]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Language] FROM [$(RootDB)].[dbo].[Language] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[LocData] FROM [$(RootDB)].[dbo].[LocData] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Monitoring] FROM [$(RootDB)].[dbo].[Monitoring] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Opportunity] FROM [$(RootDB)].[dbo].[Opportunity]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[OtherBeneficiary] FROM [$(RootDB)].[dbo].[OtherBeneficiary] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Param] FROM [$(RootDB)].[dbo].[Param] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ParamGroup] FROM [$(RootDB)].[dbo].[ParamGroup] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[PayCode] FROM [$(RootDB)].[dbo].[PayCode] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[PayCodeRate] FROM [$(RootDB)].[dbo].[PayCodeRate] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[PayMode] FROM [$(RootDB)].[dbo].[PayMode] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[PayrollMOTransaction] FROM [$(RootDB)].[dbo].[PayrollMOTransaction]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[PayTerm] FROM [$(RootDB)].[dbo].[PayTerm] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Period] FROM [$(RootDB)].[dbo].[Period] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Person] FROM [$(RootDB)].[dbo].[Person]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[PersonAllowanceAndExpense] FROM [$(RootDB)].[dbo].[PersonAllowanceAndExpense]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[PersonDaysOffAllowance] FROM [$(RootDB)].[dbo].[PersonDaysOffAllowance]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[PersonEducationHistory] FROM [$(RootDB)].[dbo].[PersonEducationHistory]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[PersonSchedule] FROM [$(RootDB)].[dbo].[PersonSchedule]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[PersonTrackingDetail] FROM [$(RootDB)].[dbo].[PersonTrackingDetail]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[PersonTrackingHeader] FROM [$(RootDB)].[dbo].[PersonTrackingHeader]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[PersonWorkingHistory] FROM [$(RootDB)].[dbo].[PersonWorkingHistory]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Prospect] FROM [$(RootDB)].[dbo].[Prospect] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Reminder] FROM [$(RootDB)].[dbo].[Reminder]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ReminderHistory] FROM [$(RootDB)].[dbo].[ReminderHistory] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[RemindersCustomer] FROM [$(RootDB)].[dbo].[RemindersCustomer]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[RemindersTransaction] FROM [$(RootDB)].[dbo].[RemindersTransaction]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ReservationDetail] FROM [$(RootDB)].[dbo].[ReservationDetail]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ReservationHeader] FROM [$(RootDB)].[dbo].[ReservationHeader]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Resultset] FROM [$(RootDB)].[dbo].[Resultset] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ResultsetItem] FROM [$(RootDB)].[dbo].[ResultsetItem] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Schedule] FROM [$(RootDB)].[dbo].[Schedule]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[SodaMapping] FROM [$(RootDB)].[dbo].[SodaMapping]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[StockTransaction] FROM [$(RootDB)].[dbo].[StockTransaction] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Supplier] FROM [$(RootDB)].[dbo].[Supplier] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[SupplierBalance] FROM [$(RootDB)].[dbo].[SupplierBalance] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[SupplierBalanceCurrency] FROM [$(RootDB)].[dbo].[SupplierBalanceCurrency] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[SupplierBalance_Tot] FROM [$(RootDB)].[dbo].[SupplierBalance_Tot] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[SupplierBalance_TotCurrency] FROM [$(RootDB)].[dbo].[SupplierBalance_TotCurrency] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[SupplierReference] FROM [$(RootDB)].[dbo].[SupplierReference]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Tariff] FROM [$(RootDB)].[dbo].[Tariff] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Task] FROM [$(RootDB)].[dbo].[Task]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[TaskRecurrence] FROM [$(RootDB)].[dbo].[TaskRecurrence]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Template] FROM [$(RootDB)].[dbo].[Template] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Third] FROM [$(RootDB)].[dbo].[Third] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[ThirdAccountGroup] FROM [$(RootDB)].[dbo].[ThirdAccountGroup] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Third_Address] FROM [$(RootDB)].[dbo].[Third_Address] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Third_Contact] FROM [$(RootDB)].[dbo].[Third_Contact] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Ticket] FROM [$(RootDB)].[dbo].[Ticket]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Tracking] FROM [$(RootDB)].[dbo].[Tracking]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[TrackingType] FROM [$(RootDB)].[dbo].[TrackingType] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Type_Language] FROM [$(RootDB)].[dbo].[Type_Language]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Vat] FROM [$(RootDB)].[dbo].[Vat] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[VatAnnualList] FROM [$(RootDB)].[dbo].[VatAnnualList] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[VatErrorHistory] FROM [$(RootDB)].[dbo].[VatErrorHistory] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[VatIntracomList] FROM [$(RootDB)].[dbo].[VatIntracomList] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[VatStatementList] FROM [$(RootDB)].[dbo].[VatStatementList] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[vCustomerAcc] FROM [$(RootDB)].[dbo].[vCustomerAcc] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[vGLAccount] FROM [$(RootDB)].[dbo].[vGLAccount] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[vGLAccountStatistic] FROM [$(RootDB)].[dbo].[vGLAccountStatistic] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[vGLAccountStatisticByThird] FROM [$(RootDB)].[dbo].[vGLAccountStatisticByThird] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[vSupplierAcc] FROM [$(RootDB)].[dbo].[vSupplierAcc] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Warehouse] FROM [$(RootDB)].[dbo].[Warehouse] WHERE [Folder_Id] = '$(TargetFolder)'
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[WorkingSchedule] FROM [$(RootDB)].[dbo].[WorkingSchedule]
GO
SELECT * INTO [$(TempDatabaseName)].[dbo].[Zip] FROM [$(RootDB)].[dbo].[Zip] WHERE [Folder_Id] = '$(TargetFolder)'
GO
