-- Restore (RestoreFolder, run in the folder database): the target folder's rows are replaced by the rows of
-- the restored temporary database, moved to the target folder. Rows whose Id already exists are kept (a table
-- without an Id column takes all its rows).
DELETE FROM [dbo].[AccountGroup] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[AccountGroup] ([Id], [Created], [CreatedBy], [Folder_Id], [GLAccount_Id], [ItemAccountGroup_Id], [Modified], [ModifiedBy], [TaxRate], [ThirdAccountGroup_Id], [Vat_Id], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[GLAccount_Id], s.[ItemAccountGroup_Id], s.[Modified], s.[ModifiedBy], s.[TaxRate], s.[ThirdAccountGroup_Id], s.[Vat_Id], s.[Version] FROM [$(TempDB)].[dbo].[AccountGroup] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[AccountGroup] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Address] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Address] ([Id], [Address1], [Address2], [Box], [Country_Id], [Created], [CreatedBy], [FaxNo], [Folder_Id], [Memo], [MemoType], [Modified], [ModifiedBy], [Name], [Number], [Owner_Id], [PhoneNo], [Town], [Version], [Zip])
SELECT s.[Id], s.[Address1], s.[Address2], s.[Box], s.[Country_Id], s.[Created], s.[CreatedBy], s.[FaxNo], '$(TargetFolder)', s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Name], s.[Number], s.[Owner_Id], s.[PhoneNo], s.[Town], s.[Version], s.[Zip] FROM [$(TempDB)].[dbo].[Address] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Address] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[AddressReference] ([Id], [Account_Id], [Address_Id], [Created], [CreatedBy], [CrmAddress_Id], [IsFromWb], [Modified], [ModifiedBy], [Version])
SELECT s.[Id], s.[Account_Id], s.[Address_Id], s.[Created], s.[CreatedBy], s.[CrmAddress_Id], s.[IsFromWb], s.[Modified], s.[ModifiedBy], s.[Version] FROM [$(TempDB)].[dbo].[AddressReference] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[AddressReference] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[AdministrationHistory] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[AdministrationHistory] ([Id], [AcknowledgmentFileName], [Amount], [AmountVAT], [BookPeriodFrom_Id], [BookPeriodTo_Id], [Created], [CreatedBy], [DocumentType], [FileName], [Folder_Id], [IsAddedByUser], [IsDefault], [IsOfficial], [IsTemporary], [Modified], [ModifiedBy], [RelatedYear], [Version])
SELECT s.[Id], s.[AcknowledgmentFileName], s.[Amount], s.[AmountVAT], s.[BookPeriodFrom_Id], s.[BookPeriodTo_Id], s.[Created], s.[CreatedBy], s.[DocumentType], s.[FileName], '$(TargetFolder)', s.[IsAddedByUser], s.[IsDefault], s.[IsOfficial], s.[IsTemporary], s.[Modified], s.[ModifiedBy], s.[RelatedYear], s.[Version] FROM [$(TempDB)].[dbo].[AdministrationHistory] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[AdministrationHistory] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Agent] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Agent] ([Id], [Code], [ComissionRate], [Contact_Id], [Created], [CreatedBy], [Folder_Id], [IsHidden], [IsLocked], [Memo], [MemoType], [Modified], [ModifiedBy], [User_Id], [Version])
SELECT s.[Id], s.[Code], s.[ComissionRate], s.[Contact_Id], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[IsHidden], s.[IsLocked], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[User_Id], s.[Version] FROM [$(TempDB)].[dbo].[Agent] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Agent] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[ALAccount] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[ALAccount] ([Id], [ALAccount_Id], [ALCategory_Id], [ALDimension_Id], [Code], [Created], [CreatedBy], [Folder_Id], [IsHidden], [IsLocked], [IsMultipleAccount], [Memo], [MemoType], [Modified], [ModifiedBy], [Name], [Version])
SELECT s.[Id], s.[ALAccount_Id], s.[ALCategory_Id], s.[ALDimension_Id], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[IsHidden], s.[IsLocked], s.[IsMultipleAccount], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Name], s.[Version] FROM [$(TempDB)].[dbo].[ALAccount] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ALAccount] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[ALDimension] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[ALDimension] ([Id], [Code], [Created], [CreatedBy], [Decimal], [Folder_Id], [IsHidden], [IsLocked], [Length], [Memo], [MemoType], [MinimumLength], [Modified], [ModifiedBy], [Name], [Order], [SubType], [Type], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], s.[Decimal], '$(TargetFolder)', s.[IsHidden], s.[IsLocked], s.[Length], s.[Memo], s.[MemoType], s.[MinimumLength], s.[Modified], s.[ModifiedBy], s.[Name], s.[Order], s.[SubType], s.[Type], s.[Version] FROM [$(TempDB)].[dbo].[ALDimension] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ALDimension] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[ALDimensionTemplateBooking] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[ALDimensionTemplateBooking] ([Id], [ALAccount_Id], [ALDate], [ALDimension_Id], [ALQuantity], [ALString], [ALTemplateBooking_Id], [Amount], [Created], [CreatedBy], [CurrencyAmount], [Folder_Id], [Modified], [ModifiedBy], [ParentALAccount_Id], [Percentage], [Unit], [Version])
SELECT s.[Id], s.[ALAccount_Id], s.[ALDate], s.[ALDimension_Id], s.[ALQuantity], s.[ALString], s.[ALTemplateBooking_Id], s.[Amount], s.[Created], s.[CreatedBy], s.[CurrencyAmount], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[ParentALAccount_Id], s.[Percentage], s.[Unit], s.[Version] FROM [$(TempDB)].[dbo].[ALDimensionTemplateBooking] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ALDimensionTemplateBooking] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[AllowanceAndExpense] ([Id], [Amount], [Amount2], [AmountCurrency], [Code], [Created], [CreatedBy], [Currency_Id], [IsExpense], [IsOpen], [Memo], [MemoType], [Modified], [ModifiedBy], [Name], [Percent], [Type], [Version])
SELECT s.[Id], s.[Amount], s.[Amount2], s.[AmountCurrency], s.[Code], s.[Created], s.[CreatedBy], s.[Currency_Id], s.[IsExpense], s.[IsOpen], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Name], s.[Percent], s.[Type], s.[Version] FROM [$(TempDB)].[dbo].[AllowanceAndExpense] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[AllowanceAndExpense] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[ALSubAccount] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[ALSubAccount] ([Id], [ALAccount_Id], [Created], [CreatedBy], [Folder_Id], [Modified], [ModifiedBy], [ParentALAccount_Id], [Percentage], [Unit], [Version])
SELECT s.[Id], s.[ALAccount_Id], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[ParentALAccount_Id], s.[Percentage], s.[Unit], s.[Version] FROM [$(TempDB)].[dbo].[ALSubAccount] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ALSubAccount] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[ALTemplateBooking] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[ALTemplateBooking] ([Id], [ALTemplate_Id], [Amount], [CommentBooking], [CommentBooking2], [CommentExternal], [Created], [CreatedBy], [CurrencyAmount], [Currency_Id], [Folder_Id], [GLTemplateBooking_Id], [IsNegativeBooking], [LineOrder], [Modified], [ModifiedBy], [Version])
SELECT s.[Id], s.[ALTemplate_Id], s.[Amount], s.[CommentBooking], s.[CommentBooking2], s.[CommentExternal], s.[Created], s.[CreatedBy], s.[CurrencyAmount], s.[Currency_Id], '$(TargetFolder)', s.[GLTemplateBooking_Id], s.[IsNegativeBooking], s.[LineOrder], s.[Modified], s.[ModifiedBy], s.[Version] FROM [$(TempDB)].[dbo].[ALTemplateBooking] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ALTemplateBooking] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[ALTrans] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[ALTrans] ([Id], [Amount], [Amount2], [CommentBooking], [CommentBooking2], [CommentExternal], [Created], [CreatedBy], [CurrencyAmount], [Currency_Id], [Folder_Id], [GLTrans_Id], [IsImported], [IsLocked], [IsNegativeBooking], [IsTemp], [LineOrder], [Memo], [MemoType], [Modified], [ModifiedBy], [Version])
SELECT s.[Id], s.[Amount], s.[Amount2], s.[CommentBooking], s.[CommentBooking2], s.[CommentExternal], s.[Created], s.[CreatedBy], s.[CurrencyAmount], s.[Currency_Id], '$(TargetFolder)', s.[GLTrans_Id], s.[IsImported], s.[IsLocked], s.[IsNegativeBooking], s.[IsTemp], s.[LineOrder], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Version] FROM [$(TempDB)].[dbo].[ALTrans] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ALTrans] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[ALTransactionDimension] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[ALTransactionDimension] ([Id], [ALAccount_Id], [ALDimension_Id], [ALTrans_Id], [Amount], [Amount2], [Created], [CreatedBy], [CurrencyAmount], [Date], [Folder_Id], [Modified], [ModifiedBy], [ParentALAccount_Id], [Percentage], [Quantity], [String], [Unit], [Version])
SELECT s.[Id], s.[ALAccount_Id], s.[ALDimension_Id], s.[ALTrans_Id], s.[Amount], s.[Amount2], s.[Created], s.[CreatedBy], s.[CurrencyAmount], s.[Date], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[ParentALAccount_Id], s.[Percentage], s.[Quantity], s.[String], s.[Unit], s.[Version] FROM [$(TempDB)].[dbo].[ALTransactionDimension] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ALTransactionDimension] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Asset] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Asset] ([Id], [AssetCategory_Id], [Code], [Created], [CreatedBy], [CurrencyNetValue], [CurrentQuantity], [DepreciationFrequency], [DepreciationStartDate], [Description], [Folder_Id], [IsDepreciable], [IsEqualForEachMonth], [IsFullAnnualCharge], [IsHidden], [IsLocked], [IsSold], [IsTitle], [LastDepreciationDate], [Memo], [MemoType], [Modified], [ModifiedBy], [Name], [NetValue], [NetValue2], [Parent_Id], [ProrataDays], [ProrataType], [Quantity], [Type], [Version])
SELECT s.[Id], s.[AssetCategory_Id], s.[Code], s.[Created], s.[CreatedBy], s.[CurrencyNetValue], s.[CurrentQuantity], s.[DepreciationFrequency], s.[DepreciationStartDate], s.[Description], '$(TargetFolder)', s.[IsDepreciable], s.[IsEqualForEachMonth], s.[IsFullAnnualCharge], s.[IsHidden], s.[IsLocked], s.[IsSold], s.[IsTitle], s.[LastDepreciationDate], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Name], s.[NetValue], s.[NetValue2], s.[Parent_Id], s.[ProrataDays], s.[ProrataType], s.[Quantity], s.[Type], s.[Version] FROM [$(TempDB)].[dbo].[Asset] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Asset] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[AssetAccount] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[AssetAccount] ([Id], [Created], [CreatedBy], [Folder_Id], [GLAccount2_Id], [GLAccount3_Id], [GLAccount4_Id], [GLAccount_Id], [Modified], [ModifiedBy], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[GLAccount2_Id], s.[GLAccount3_Id], s.[GLAccount4_Id], s.[GLAccount_Id], s.[Modified], s.[ModifiedBy], s.[Version] FROM [$(TempDB)].[dbo].[AssetAccount] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[AssetAccount] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[AssetSetting] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[AssetSetting] ([Id], [Asset_Id], [BookPeriod2_Id], [BookPeriod_Id], [Created], [CreatedBy], [DepreciationMethod], [DepreciationRate], [Folder_Id], [GLAccount2_Id], [GLAccount3_Id], [GLAccount4_Id], [GLAccount_Id], [IsHidden], [Modified], [ModifiedBy], [Version])
SELECT s.[Id], s.[Asset_Id], s.[BookPeriod2_Id], s.[BookPeriod_Id], s.[Created], s.[CreatedBy], s.[DepreciationMethod], s.[DepreciationRate], '$(TargetFolder)', s.[GLAccount2_Id], s.[GLAccount3_Id], s.[GLAccount4_Id], s.[GLAccount_Id], s.[IsHidden], s.[Modified], s.[ModifiedBy], s.[Version] FROM [$(TempDB)].[dbo].[AssetSetting] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[AssetSetting] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[AssetTransaction] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[AssetTransaction] ([Id], [AssetSetting_Id], [Asset_Id], [CommentBooking], [CommentBooking2], [CommentExternal], [Created], [CreatedBy], [DepreciationNoOfPeriod], [Folder_Id], [Modified], [ModifiedBy], [OperationType], [Version])
SELECT s.[Id], s.[AssetSetting_Id], s.[Asset_Id], s.[CommentBooking], s.[CommentBooking2], s.[CommentExternal], s.[Created], s.[CreatedBy], s.[DepreciationNoOfPeriod], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[OperationType], s.[Version] FROM [$(TempDB)].[dbo].[AssetTransaction] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[AssetTransaction] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[AssetTransaction_GLTrans] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[AssetTransaction_GLTrans] ([Id], [Amount], [Amount2], [AssetTransaction_Id], [Created], [CreatedBy], [CurrencyAmount], [Folder_Id], [GLTrans_Id], [Modified], [ModifiedBy], [Version])
SELECT s.[Id], s.[Amount], s.[Amount2], s.[AssetTransaction_Id], s.[Created], s.[CreatedBy], s.[CurrencyAmount], '$(TargetFolder)', s.[GLTrans_Id], s.[Modified], s.[ModifiedBy], s.[Version] FROM [$(TempDB)].[dbo].[AssetTransaction_GLTrans] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[AssetTransaction_GLTrans] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Asset_AssetTransaction] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Asset_AssetTransaction] ([Id], [AssetTransaction2_Id], [AssetTransaction3_Id], [AssetTransaction4_Id], [AssetTransaction_Id], [Asset_Id], [Created], [CreatedBy], [Folder_Id], [Modified], [ModifiedBy], [Version])
SELECT s.[Id], s.[AssetTransaction2_Id], s.[AssetTransaction3_Id], s.[AssetTransaction4_Id], s.[AssetTransaction_Id], s.[Asset_Id], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Version] FROM [$(TempDB)].[dbo].[Asset_AssetTransaction] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Asset_AssetTransaction] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[Assignee] ([Id], [Created], [CreatedBy], [Index], [Modified], [ModifiedBy], [Name], [Task_Id], [ToAgent_Id], [ToContact_Id], [ToCustomer_Id], [ToEntity], [ToPerson_Id], [ToProspect_Id], [ToSupplier_Id], [ToUser_Id], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[Index], s.[Modified], s.[ModifiedBy], s.[Name], s.[Task_Id], s.[ToAgent_Id], s.[ToContact_Id], s.[ToCustomer_Id], s.[ToEntity], s.[ToPerson_Id], s.[ToProspect_Id], s.[ToSupplier_Id], s.[ToUser_Id], s.[Version] FROM [$(TempDB)].[dbo].[Assignee] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Assignee] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[AuditLog] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[AuditLog] ([Id], [Data], [Folder_Id], [LogType], [OSLogin], [ObjectId], [ObjectType], [ObjectVersion], [TimeStamp], [User], [UserIp], [UserLogin], [Version])
SELECT s.[Id], s.[Data], '$(TargetFolder)', s.[LogType], s.[OSLogin], s.[ObjectId], s.[ObjectType], s.[ObjectVersion], s.[TimeStamp], s.[User], s.[UserIp], s.[UserLogin], s.[Version] FROM [$(TempDB)].[dbo].[AuditLog] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[AuditLog] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[AvailabilityDetail] ([Id], [AvailabilityHeader_Id], [Created], [CreatedBy], [Modified], [ModifiedBy], [Person_Id], [User_Id], [Version])
SELECT s.[Id], s.[AvailabilityHeader_Id], s.[Created], s.[CreatedBy], s.[Modified], s.[ModifiedBy], s.[Person_Id], s.[User_Id], s.[Version] FROM [$(TempDB)].[dbo].[AvailabilityDetail] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[AvailabilityDetail] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[AvailabilityHeader] ([Id], [Created], [CreatedBy], [Item_Id], [MaxCount], [MinCount], [Modified], [ModifiedBy], [ValidFromDate], [ValidFromTime], [ValidToDate], [ValidToTime], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[Item_Id], s.[MaxCount], s.[MinCount], s.[Modified], s.[ModifiedBy], s.[ValidFromDate], s.[ValidFromTime], s.[ValidToDate], s.[ValidToTime], s.[Version] FROM [$(TempDB)].[dbo].[AvailabilityHeader] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[AvailabilityHeader] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[BalanceRe] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[BalanceRe] ([Id], [Created], [CreatedBy], [Ended], [Folder_Id], [Modified], [ModifiedBy], [Started], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[Ended], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Started], s.[Version] FROM [$(TempDB)].[dbo].[BalanceRe] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[BalanceRe] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[BankAccount] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[BankAccount] ([Id], [BankAddress_Id], [BankCode], [BankName], [CodeBic], [Cost], [Created], [CreatedBy], [CreditLimit], [Folder_Id], [GLAccount_Id], [IBAN], [IsDefault], [IsHidden], [Memo], [MemoType], [Modified], [ModifiedBy], [Name], [Number], [Owner_Id], [Payments], [Third_Id], [Version])
SELECT s.[Id], s.[BankAddress_Id], s.[BankCode], s.[BankName], s.[CodeBic], s.[Cost], s.[Created], s.[CreatedBy], s.[CreditLimit], '$(TargetFolder)', s.[GLAccount_Id], s.[IBAN], s.[IsDefault], s.[IsHidden], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Name], s.[Number], s.[Owner_Id], s.[Payments], s.[Third_Id], s.[Version] FROM [$(TempDB)].[dbo].[BankAccount] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[BankAccount] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[BankTransferDetail] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[BankTransferDetail] ([Id], [Amount], [Amount2], [AmountDue], [BankAccount_Id], [BankTransferHeader_Id], [Comment], [CommentExternal], [Cost], [Created], [CreatedBy], [CurrencyAmount], [Currency_Id], [Customer_Id], [Date], [Folder_Id], [GLAccount_Id], [GLMatch_Id], [GLTransRecognition], [GLTrans_Id], [IsAddedByUser], [IsNational], [IsSelected], [Modified], [ModifiedBy], [OriginalAmount], [OriginalCurrencyAmount], [OtherBeneficiary_Id], [Payments], [Supplier_Id], [Version])
SELECT s.[Id], s.[Amount], s.[Amount2], s.[AmountDue], s.[BankAccount_Id], s.[BankTransferHeader_Id], s.[Comment], s.[CommentExternal], s.[Cost], s.[Created], s.[CreatedBy], s.[CurrencyAmount], s.[Currency_Id], s.[Customer_Id], s.[Date], '$(TargetFolder)', s.[GLAccount_Id], s.[GLMatch_Id], s.[GLTransRecognition], s.[GLTrans_Id], s.[IsAddedByUser], s.[IsNational], s.[IsSelected], s.[Modified], s.[ModifiedBy], s.[OriginalAmount], s.[OriginalCurrencyAmount], s.[OtherBeneficiary_Id], s.[Payments], s.[Supplier_Id], s.[Version] FROM [$(TempDB)].[dbo].[BankTransferDetail] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[BankTransferDetail] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[BankTransferHeader] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[BankTransferHeader] ([Id], [BookPeriod_Id], [BookYear_Id], [Created], [CreatedBy], [Description], [ExecutionDate], [Folder_Id], [Modified], [ModifiedBy], [Status], [Version])
SELECT s.[Id], s.[BookPeriod_Id], s.[BookYear_Id], s.[Created], s.[CreatedBy], s.[Description], s.[ExecutionDate], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Status], s.[Version] FROM [$(TempDB)].[dbo].[BankTransferHeader] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[BankTransferHeader] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Barcode] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Barcode] ([Id], [Code], [Created], [CreatedBy], [Folder_Id], [IsDefault], [Item_Id], [Modified], [ModifiedBy], [Quantity], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[IsDefault], s.[Item_Id], s.[Modified], s.[ModifiedBy], s.[Quantity], s.[Version] FROM [$(TempDB)].[dbo].[Barcode] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Barcode] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Brand] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Brand] ([Id], [Code], [Created], [CreatedBy], [Folder_Id], [IsHidden], [Memo], [MemoType], [Modified], [ModifiedBy], [Name], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[IsHidden], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Name], s.[Version] FROM [$(TempDB)].[dbo].[Brand] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Brand] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[CashDetail] ([Id], [Amount], [CashHeader_Id], [CashType], [Coef], [Comment], [CommentExternal], [Created], [CreatedBy], [DocumentHeader_Id], [GLTrans_Id], [Interest], [InvoiceStatus], [IsApproved], [IsBooked], [IsLocked], [IsTransfered], [LineOrder], [Memo], [MemoType], [Modified], [ModifiedBy], [Payee_Id], [Payer_Id], [Reference], [Version])
SELECT s.[Id], s.[Amount], s.[CashHeader_Id], s.[CashType], s.[Coef], s.[Comment], s.[CommentExternal], s.[Created], s.[CreatedBy], s.[DocumentHeader_Id], s.[GLTrans_Id], s.[Interest], s.[InvoiceStatus], s.[IsApproved], s.[IsBooked], s.[IsLocked], s.[IsTransfered], s.[LineOrder], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Payee_Id], s.[Payer_Id], s.[Reference], s.[Version] FROM [$(TempDB)].[dbo].[CashDetail] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[CashDetail] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[CashHeader] ([Id], [Balance], [CashHeaderCategory_Id], [Created], [CreatedBy], [Currency_Id], [DocDate], [DocNumber], [Memo], [MemoType], [Modified], [ModifiedBy], [Version])
SELECT s.[Id], s.[Balance], s.[CashHeaderCategory_Id], s.[Created], s.[CreatedBy], s.[Currency_Id], s.[DocDate], s.[DocNumber], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Version] FROM [$(TempDB)].[dbo].[CashHeader] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[CashHeader] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[CentralAccountType] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[CentralAccountType] ([Id], [Code], [Created], [CreatedBy], [DifPaymentOrder], [DirectBooking], [Folder_Id], [IsDifPaymentPositive], [Modified], [ModifiedBy], [Name], [SplitDifPaymentOnThird], [SubType], [Type], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], s.[DifPaymentOrder], s.[DirectBooking], '$(TargetFolder)', s.[IsDifPaymentPositive], s.[Modified], s.[ModifiedBy], s.[Name], s.[SplitDifPaymentOnThird], s.[SubType], s.[Type], s.[Version] FROM [$(TempDB)].[dbo].[CentralAccountType] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[CentralAccountType] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Civility] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Civility] ([Id], [Code], [Created], [CreatedBy], [Folder_Id], [IType], [Modified], [ModifiedBy], [Name], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[IType], s.[Modified], s.[ModifiedBy], s.[Name], s.[Version] FROM [$(TempDB)].[dbo].[Civility] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Civility] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[CodaCard] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[CodaCard] ([Id], [Code], [CodeTerminal], [CostEndPosition], [CostStartPosition], [Created], [CreatedBy], [Folder_Id], [GLAccount2_Id], [GLAccount_Id], [GrossEndPosition], [GrossStartPosition], [Modified], [ModifiedBy], [Name], [Type], [TypeEndPosition], [TypeInformation], [TypeStartPosition], [Version])
SELECT s.[Id], s.[Code], s.[CodeTerminal], s.[CostEndPosition], s.[CostStartPosition], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[GLAccount2_Id], s.[GLAccount_Id], s.[GrossEndPosition], s.[GrossStartPosition], s.[Modified], s.[ModifiedBy], s.[Name], s.[Type], s.[TypeEndPosition], s.[TypeInformation], s.[TypeStartPosition], s.[Version] FROM [$(TempDB)].[dbo].[CodaCard] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[CodaCard] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[CodaKey] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[CodaKey] ([Id], [Created], [CreatedBy], [Customer_Id], [Folder_Id], [GLAccount_Id], [IsUsed], [Key], [Modified], [ModifiedBy], [Supplier_Id], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[Customer_Id], '$(TargetFolder)', s.[GLAccount_Id], s.[IsUsed], s.[Key], s.[Modified], s.[ModifiedBy], s.[Supplier_Id], s.[Version] FROM [$(TempDB)].[dbo].[CodaKey] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[CodaKey] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[CodaOperation] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[CodaOperation] ([Id], [Created], [CreatedBy], [Family], [Folder_Id], [GLAccount_Id], [Modified], [ModifiedBy], [Name], [Operation], [ShowDetail], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[Family], '$(TargetFolder)', s.[GLAccount_Id], s.[Modified], s.[ModifiedBy], s.[Name], s.[Operation], s.[ShowDetail], s.[Version] FROM [$(TempDB)].[dbo].[CodaOperation] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[CodaOperation] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[CodaTransaction] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[CodaTransaction] ([Id], [Created], [CreatedBy], [Detail], [Filename], [Folder_Id], [GLTrans_Id], [LongDetail], [Modified], [ModifiedBy], [SeekType], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[Detail], s.[Filename], '$(TargetFolder)', s.[GLTrans_Id], s.[LongDetail], s.[Modified], s.[ModifiedBy], s.[SeekType], s.[Version] FROM [$(TempDB)].[dbo].[CodaTransaction] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[CodaTransaction] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[CodeNAE] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[CodeNAE] ([Id], [Code], [Created], [CreatedBy], [Folder_Id], [IsHidden], [LayoutOrder], [Memo], [MemoType], [Modified], [ModifiedBy], [Name], [ValidFrom], [ValidTo], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[IsHidden], s.[LayoutOrder], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Name], s.[ValidFrom], s.[ValidTo], s.[Version] FROM [$(TempDB)].[dbo].[CodeNAE] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[CodeNAE] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Contact] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Contact] ([Id], [ContactCivility_Id], [Created], [CreatedBy], [FirstName], [Folder_Id], [Index], [Language_Id], [LastName], [Memo], [MemoType], [MiddleName], [Modified], [ModifiedBy], [Owner_Id], [Salutation], [Title], [Version])
SELECT s.[Id], s.[ContactCivility_Id], s.[Created], s.[CreatedBy], s.[FirstName], '$(TargetFolder)', s.[Index], s.[Language_Id], s.[LastName], s.[Memo], s.[MemoType], s.[MiddleName], s.[Modified], s.[ModifiedBy], s.[Owner_Id], s.[Salutation], s.[Title], s.[Version] FROM [$(TempDB)].[dbo].[Contact] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Contact] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[ContactElectronic] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[ContactElectronic] ([Id], [Contact_Id], [Created], [CreatedBy], [Folder_Id], [IType], [IsDefault], [Modified], [ModifiedBy], [Type], [Value], [Version])
SELECT s.[Id], s.[Contact_Id], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[IType], s.[IsDefault], s.[Modified], s.[ModifiedBy], s.[Type], s.[Value], s.[Version] FROM [$(TempDB)].[dbo].[ContactElectronic] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ContactElectronic] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[ContactReference] ([Id], [Account_Id], [Contact_Id], [Created], [CreatedBy], [CrmContact_Id], [CrmParentContact_Id], [IsFromWb], [Modified], [ModifiedBy], [Version])
SELECT s.[Id], s.[Account_Id], s.[Contact_Id], s.[Created], s.[CreatedBy], s.[CrmContact_Id], s.[CrmParentContact_Id], s.[IsFromWb], s.[Modified], s.[ModifiedBy], s.[Version] FROM [$(TempDB)].[dbo].[ContactReference] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ContactReference] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[Contract] ([Amount], [Amount2], [AniversaryDate], [BankAccount_Id], [BeginDate], [Code], [Created], [CreatedBy], [CurrencyAmount], [Currency_Id], [Description], [EndDate], [ForContact_Id], [ForCustomer_Id], [ForPerson_Id], [ForProspect_Id], [ForSupplier_Id], [ForUser_Id], [LineOrder], [Modified], [ModifiedBy], [SalaryCategory], [Status_Id], [Type_Id], [Version])
SELECT s.[Amount], s.[Amount2], s.[AniversaryDate], s.[BankAccount_Id], s.[BeginDate], s.[Code], s.[Created], s.[CreatedBy], s.[CurrencyAmount], s.[Currency_Id], s.[Description], s.[EndDate], s.[ForContact_Id], s.[ForCustomer_Id], s.[ForPerson_Id], s.[ForProspect_Id], s.[ForSupplier_Id], s.[ForUser_Id], s.[LineOrder], s.[Modified], s.[ModifiedBy], s.[SalaryCategory], s.[Status_Id], s.[Type_Id], s.[Version] FROM [$(TempDB)].[dbo].[Contract] s
GO
DELETE FROM [dbo].[Country] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Country] ([Id], [Code], [Country281], [Created], [CreatedBy], [EUEntryDate], [Folder_Id], [IsCountry], [Modified], [ModifiedBy], [Name], [PhoneCode], [VatNumberMask], [Version])
SELECT s.[Id], s.[Code], s.[Country281], s.[Created], s.[CreatedBy], s.[EUEntryDate], '$(TargetFolder)', s.[IsCountry], s.[Modified], s.[ModifiedBy], s.[Name], s.[PhoneCode], s.[VatNumberMask], s.[Version] FROM [$(TempDB)].[dbo].[Country] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Country] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Currency] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Currency] ([Id], [Code], [CodeISO], [Created], [CreatedBy], [Folder_Id], [IsLinkedToTransaction], [IsRateInverse], [Modified], [ModifiedBy], [Name], [NumberOfDecimals], [Rate], [RateDate], [Version])
SELECT s.[Id], s.[Code], s.[CodeISO], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[IsLinkedToTransaction], s.[IsRateInverse], s.[Modified], s.[ModifiedBy], s.[Name], s.[NumberOfDecimals], s.[Rate], s.[RateDate], s.[Version] FROM [$(TempDB)].[dbo].[Currency] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Currency] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[CurrencyRate] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[CurrencyRate] ([Id], [Created], [CreatedBy], [Currency_Id], [Folder_Id], [Modified], [ModifiedBy], [Rate], [RefCurrency_Id], [ValidFrom], [ValidTo], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[Currency_Id], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Rate], s.[RefCurrency_Id], s.[ValidFrom], s.[ValidTo], s.[Version] FROM [$(TempDB)].[dbo].[CurrencyRate] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[CurrencyRate] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[CustomAssembly] ([Id], [Created], [CreatedBy], [Modified], [ModifiedBy], [Name], [PartialName], [Type], [Version], [XmlMappings])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[Modified], s.[ModifiedBy], s.[Name], s.[PartialName], s.[Type], s.[Version], s.[XmlMappings] FROM [$(TempDB)].[dbo].[CustomAssembly] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[CustomAssembly] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[CustomClassEntry] ([Id], [ClassName], [Created], [CreatedBy], [Modified], [ModifiedBy], [SqlTableName], [Type], [Version])
SELECT s.[Id], s.[ClassName], s.[Created], s.[CreatedBy], s.[Modified], s.[ModifiedBy], s.[SqlTableName], s.[Type], s.[Version] FROM [$(TempDB)].[dbo].[CustomClassEntry] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[CustomClassEntry] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Customer] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Customer] ([Id], [Agent_Id], [Code], [CommodityCode], [ConditionalDiscountDays], [ConditionalDiscountRate], [Created], [CreatedBy], [CreditLimit], [CustomerCategory_Id], [DeliveryTerm_Id], [DiscountCategory_Id], [DiscountRate], [ElectronicInvoiceFormat], [Folder_Id], [GLAccount2_Id], [GLAccount_Id], [GLTemplate_Id], [GlobalDiscountRate], [IncludePDF], [IsGroupDeliveryAllowed], [IsGroupDeliveryDifferentAddress], [IsGroupDeliveryDifferentAgent], [IsGroupDeliveryDifferentReference], [IsGroupOrderAllowed], [IsGroupOrderDifferentAgent], [IsGroupOrderDifferentReference], [IsHidden], [IsLocked], [IsPartialDelivery], [IsPartialDeliveryClosed], [IsReminderBlocked], [LastReminderDate], [LastReminderLevel], [Memo], [MemoType], [Modified], [ModifiedBy], [PayCode_Id], [PayMode_Id], [PayTerm_Id], [Tariff_Id], [ThirdAccountGroup_Id], [Third_Id], [VatApplicable], [Vat_Id], [Version])
SELECT s.[Id], s.[Agent_Id], s.[Code], s.[CommodityCode], s.[ConditionalDiscountDays], s.[ConditionalDiscountRate], s.[Created], s.[CreatedBy], s.[CreditLimit], s.[CustomerCategory_Id], s.[DeliveryTerm_Id], s.[DiscountCategory_Id], s.[DiscountRate], s.[ElectronicInvoiceFormat], '$(TargetFolder)', s.[GLAccount2_Id], s.[GLAccount_Id], s.[GLTemplate_Id], s.[GlobalDiscountRate], s.[IncludePDF], s.[IsGroupDeliveryAllowed], s.[IsGroupDeliveryDifferentAddress], s.[IsGroupDeliveryDifferentAgent], s.[IsGroupDeliveryDifferentReference], s.[IsGroupOrderAllowed], s.[IsGroupOrderDifferentAgent], s.[IsGroupOrderDifferentReference], s.[IsHidden], s.[IsLocked], s.[IsPartialDelivery], s.[IsPartialDeliveryClosed], s.[IsReminderBlocked], s.[LastReminderDate], s.[LastReminderLevel], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[PayCode_Id], s.[PayMode_Id], s.[PayTerm_Id], s.[Tariff_Id], s.[ThirdAccountGroup_Id], s.[Third_Id], s.[VatApplicable], s.[Vat_Id], s.[Version] FROM [$(TempDB)].[dbo].[Customer] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Customer] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[CustomerBalance] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[CustomerBalance] ([Id], [BookPeriod_Id], [BookYear_Id], [Created], [CreatedBy], [Credit], [Debit], [Folder_Id], [Modified], [ModifiedBy], [Parent_Id], [Total], [Version])
SELECT s.[Id], s.[BookPeriod_Id], s.[BookYear_Id], s.[Created], s.[CreatedBy], s.[Credit], s.[Debit], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Parent_Id], s.[Total], s.[Version] FROM [$(TempDB)].[dbo].[CustomerBalance] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[CustomerBalance] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[CustomerBalanceCurrency] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[CustomerBalanceCurrency] ([Id], [BookPeriod_Id], [BookYear_Id], [Created], [CreatedBy], [Credit], [Debit], [Folder_Id], [IsAmount2], [Modified], [ModifiedBy], [Parent_Id], [Total], [Version])
SELECT s.[Id], s.[BookPeriod_Id], s.[BookYear_Id], s.[Created], s.[CreatedBy], s.[Credit], s.[Debit], '$(TargetFolder)', s.[IsAmount2], s.[Modified], s.[ModifiedBy], s.[Parent_Id], s.[Total], s.[Version] FROM [$(TempDB)].[dbo].[CustomerBalanceCurrency] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[CustomerBalanceCurrency] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[CustomerBalance_Tot] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[CustomerBalance_Tot] ([Id], [BookYear_Id], [Created], [CreatedBy], [Final], [FinalCredit], [FinalDebit], [Folder_Id], [Initial], [Modified], [ModifiedBy], [Parent_Id], [Total], [TotalCredit], [TotalDebit], [Version])
SELECT s.[Id], s.[BookYear_Id], s.[Created], s.[CreatedBy], s.[Final], s.[FinalCredit], s.[FinalDebit], '$(TargetFolder)', s.[Initial], s.[Modified], s.[ModifiedBy], s.[Parent_Id], s.[Total], s.[TotalCredit], s.[TotalDebit], s.[Version] FROM [$(TempDB)].[dbo].[CustomerBalance_Tot] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[CustomerBalance_Tot] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[CustomerBalance_TotCurrency] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[CustomerBalance_TotCurrency] ([Id], [BookYear_Id], [Created], [CreatedBy], [Final], [FinalCredit], [FinalDebit], [Folder_Id], [Initial], [IsAmount2], [Modified], [ModifiedBy], [Parent_Id], [Total], [TotalCredit], [TotalDebit], [Version])
SELECT s.[Id], s.[BookYear_Id], s.[Created], s.[CreatedBy], s.[Final], s.[FinalCredit], s.[FinalDebit], '$(TargetFolder)', s.[Initial], s.[IsAmount2], s.[Modified], s.[ModifiedBy], s.[Parent_Id], s.[Total], s.[TotalCredit], s.[TotalDebit], s.[Version] FROM [$(TempDB)].[dbo].[CustomerBalance_TotCurrency] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[CustomerBalance_TotCurrency] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[CustomerPriceDiscount] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[CustomerPriceDiscount] ([Id], [Created], [CreatedBy], [Customer_Id], [DiscountRate], [Folder_Id], [IsStandardDiscount], [Item_Id], [Modified], [ModifiedBy], [PromoDiscountRate], [PromoRetailPrice], [PromoUnitPrice], [PromoValidFrom], [PromoValidTo], [QuantityFrom], [QuantityTo], [RetailPrice], [UnitPrice], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[Customer_Id], s.[DiscountRate], '$(TargetFolder)', s.[IsStandardDiscount], s.[Item_Id], s.[Modified], s.[ModifiedBy], s.[PromoDiscountRate], s.[PromoRetailPrice], s.[PromoUnitPrice], s.[PromoValidFrom], s.[PromoValidTo], s.[QuantityFrom], s.[QuantityTo], s.[RetailPrice], s.[UnitPrice], s.[Version] FROM [$(TempDB)].[dbo].[CustomerPriceDiscount] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[CustomerPriceDiscount] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[CustomerReference] ([Id], [AccountReference], [Account_Id], [Created], [CreatedBy], [Customer_Id], [IsFromWb], [Modified], [ModifiedBy], [ParentAccount_Id], [Provider_Id], [Version])
SELECT s.[Id], s.[AccountReference], s.[Account_Id], s.[Created], s.[CreatedBy], s.[Customer_Id], s.[IsFromWb], s.[Modified], s.[ModifiedBy], s.[ParentAccount_Id], s.[Provider_Id], s.[Version] FROM [$(TempDB)].[dbo].[CustomerReference] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[CustomerReference] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[CustomPropertyEntry] ([Id], [ColumnIndex], [ColumnName], [Created], [CreatedBy], [CustomClassEntry_Id], [Modified], [ModifiedBy], [PropertyName], [ReferencedTypeName], [Type], [Version])
SELECT s.[Id], s.[ColumnIndex], s.[ColumnName], s.[Created], s.[CreatedBy], s.[CustomClassEntry_Id], s.[Modified], s.[ModifiedBy], s.[PropertyName], s.[ReferencedTypeName], s.[Type], s.[Version] FROM [$(TempDB)].[dbo].[CustomPropertyEntry] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[CustomPropertyEntry] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[DaysOff] ([Id], [Code], [Created], [CreatedBy], [Friday], [IsOpen], [Memo], [MemoType], [Modified], [ModifiedBy], [Monday], [Name], [Saturday], [Sunday], [Thursday], [Tuesday], [Version], [Wednesday])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], s.[Friday], s.[IsOpen], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Monday], s.[Name], s.[Saturday], s.[Sunday], s.[Thursday], s.[Tuesday], s.[Version], s.[Wednesday] FROM [$(TempDB)].[dbo].[DaysOff] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[DaysOff] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[DaysOffAllowance] ([Id], [Code], [Created], [CreatedBy], [DaysExtra], [DaysOffInYear], [DaysOff_Id], [IsOpen], [Memo], [MemoType], [Modified], [ModifiedBy], [Name], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], s.[DaysExtra], s.[DaysOffInYear], s.[DaysOff_Id], s.[IsOpen], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Name], s.[Version] FROM [$(TempDB)].[dbo].[DaysOffAllowance] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[DaysOffAllowance] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[DeductibilityRate] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[DeductibilityRate] ([Id], [Created], [CreatedBy], [Folder_Id], [Modified], [ModifiedBy], [Name], [Rate], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Name], s.[Rate], s.[Version] FROM [$(TempDB)].[dbo].[DeductibilityRate] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[DeductibilityRate] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[DefaultAddress] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[DefaultAddress] ([Id], [Address1], [Address2], [Box], [Country_Id], [Created], [CreatedBy], [FaxNo], [Folder_Id], [Memo], [MemoType], [Modified], [ModifiedBy], [Name], [Number], [Owner_Id], [PhoneNo], [Town], [Version], [Zip])
SELECT s.[Id], s.[Address1], s.[Address2], s.[Box], s.[Country_Id], s.[Created], s.[CreatedBy], s.[FaxNo], '$(TargetFolder)', s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Name], s.[Number], s.[Owner_Id], s.[PhoneNo], s.[Town], s.[Version], s.[Zip] FROM [$(TempDB)].[dbo].[DefaultAddress] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[DefaultAddress] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[DeliveryTerm] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[DeliveryTerm] ([Id], [Code], [Created], [CreatedBy], [Folder_Id], [Incoterm], [InvoicedItem], [Modified], [ModifiedBy], [Name], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Incoterm], s.[InvoicedItem], s.[Modified], s.[ModifiedBy], s.[Name], s.[Version] FROM [$(TempDB)].[dbo].[DeliveryTerm] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[DeliveryTerm] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[DeliveryThird] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[DeliveryThird] ([Id], [Code], [Created], [CreatedBy], [Folder_Id], [Modified], [ModifiedBy], [Third_Id], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Third_Id], s.[Version] FROM [$(TempDB)].[dbo].[DeliveryThird] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[DeliveryThird] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[DisallowedExpense] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[DisallowedExpense] ([Id], [Code], [Created], [CreatedBy], [Folder_Id], [IsHidden], [IsLocked], [Memo], [MemoType], [Modified], [ModifiedBy], [Name], [OfficialCode], [ValidFrom], [ValidTo], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[IsHidden], s.[IsLocked], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Name], s.[OfficialCode], s.[ValidFrom], s.[ValidTo], s.[Version] FROM [$(TempDB)].[dbo].[DisallowedExpense] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[DisallowedExpense] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[DisallowedExpenseRate] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[DisallowedExpenseRate] ([Id], [Created], [CreatedBy], [DisallowedExpense_Id], [Folder_Id], [Modified], [ModifiedBy], [Rate], [ValidFrom], [ValidTo], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[DisallowedExpense_Id], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Rate], s.[ValidFrom], s.[ValidTo], s.[Version] FROM [$(TempDB)].[dbo].[DisallowedExpenseRate] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[DisallowedExpenseRate] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Discount] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Discount] ([Id], [Created], [CreatedBy], [CustomerDiscountCategory_Id], [Folder_Id], [ItemDiscountCategory_Id], [Modified], [ModifiedBy], [PromoRate], [PromoValidFrom], [PromoValidTo], [Rate], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[CustomerDiscountCategory_Id], '$(TargetFolder)', s.[ItemDiscountCategory_Id], s.[Modified], s.[ModifiedBy], s.[PromoRate], s.[PromoValidFrom], s.[PromoValidTo], s.[Rate], s.[Version] FROM [$(TempDB)].[dbo].[Discount] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Discount] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[DocumentAddressing] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[DocumentAddressing] ([Id], [Created], [CreatedBy], [DeliveringAddress_Id], [DeliveringContact_Id], [Folder_Id], [InvoicingAddress_Id], [InvoicingContact_Id], [Modified], [ModifiedBy], [PostingAddress_Id], [PostingContact_Id], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[DeliveringAddress_Id], s.[DeliveringContact_Id], '$(TargetFolder)', s.[InvoicingAddress_Id], s.[InvoicingContact_Id], s.[Modified], s.[ModifiedBy], s.[PostingAddress_Id], s.[PostingContact_Id], s.[Version] FROM [$(TempDB)].[dbo].[DocumentAddressing] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[DocumentAddressing] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[DocumentBuyer] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[DocumentBuyer] ([Created], [CreatedBy], [Folder_Id], [Modified], [ModifiedBy], [Version])
SELECT s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Version] FROM [$(TempDB)].[dbo].[DocumentBuyer] s
GO
DELETE FROM [dbo].[DocumentDetail] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[DocumentDetail] ([Id], [Amount], [CompositionLevel], [CostAmount], [Created], [CreatedBy], [DocumentHeader_Id], [DocumentRow_Id], [Folder_Id], [Format], [GLTrans2_Id], [GLTrans_Id], [IsClosed], [IsFreeItem], [IsGlobalDiscountItem], [ItemUnit_Id], [Modified], [ModifiedBy], [NextTotalQuantity], [Quantity], [RowNumber], [Version])
SELECT s.[Id], s.[Amount], s.[CompositionLevel], s.[CostAmount], s.[Created], s.[CreatedBy], s.[DocumentHeader_Id], s.[DocumentRow_Id], '$(TargetFolder)', s.[Format], s.[GLTrans2_Id], s.[GLTrans_Id], s.[IsClosed], s.[IsFreeItem], s.[IsGlobalDiscountItem], s.[ItemUnit_Id], s.[Modified], s.[ModifiedBy], s.[NextTotalQuantity], s.[Quantity], s.[RowNumber], s.[Version] FROM [$(TempDB)].[dbo].[DocumentDetail] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[DocumentDetail] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[DocumentDetailLink] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[DocumentDetailLink] ([Id], [Created], [CreatedBy], [DocumentDetail_Id], [Folder_Id], [Modified], [ModifiedBy], [ParentDocumentDetail_Id], [Quantity], [Quantity2], [Type], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[DocumentDetail_Id], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[ParentDocumentDetail_Id], s.[Quantity], s.[Quantity2], s.[Type], s.[Version] FROM [$(TempDB)].[dbo].[DocumentDetailLink] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[DocumentDetailLink] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[DocumentHeader] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[DocumentHeader] ([Id], [Agent_Id], [BookPeriod_Id], [CommentExternal], [ComputingMethod], [ConditionalDiscountAmount], [ConditionalDiscountAmount2], [ConditionalDiscountCurrencyAmount], [ConditionalDiscountDueDate], [ConditionalDiscountRate], [Contact_Id], [Cost], [CostSplittingMethod], [CostSupplier_Id], [Created], [CreatedBy], [CurrencyRate], [CurrencyRate2], [Currency_Id], [Customer_Id], [Date], [DeliveryDateFrom], [DeliveryDateTo], [DeliveryTerm_Id], [DeliveryThird_Id], [DocumentAddressing_Id], [DocumentStatus_Id], [DueDate], [Folder_Id], [GLTransHeader3_Id], [GLTransactionHeader2_Id], [GLTransactionHeader_Id], [GlobalDiscountRate], [InternalComment], [IntrastatRegion], [IntrastatTransaction], [IntrastatTransport], [IsClosed], [IsGenerated], [IsIgnoredEDI], [IsInitial], [IsMatched], [IsNextPartial], [IsNextTotal], [IsOutput], [IsPdfArchived], [IsSentByEDI], [IsSentByEmail], [IsSigned], [IsVatIncluded], [JournalLog_Id], [Journal_Id], [LastReminderDate], [Modified], [ModifiedBy], [Number], [OperationDate], [OperationType], [PayCode_Id], [PayMode_Id], [PayTerm_Id], [PaymentDiscountDays], [Prospect_Id], [Reference], [RelatedThird_Id], [ReminderLevel], [Revision], [SubscriptionDateEnd], [SubscriptionDateNext], [SubscriptionIndexInitial], [Supplier_Id], [ThirdPartyComment], [ThirdReference], [ThirdReference2], [TotalBase], [TotalGrossWeightKg], [TotalPaid], [TotalQuantity], [TotalToPay], [TotalVat], [Version], [Warehouse2_Id], [Warehouse_Id])
SELECT s.[Id], s.[Agent_Id], s.[BookPeriod_Id], s.[CommentExternal], s.[ComputingMethod], s.[ConditionalDiscountAmount], s.[ConditionalDiscountAmount2], s.[ConditionalDiscountCurrencyAmount], s.[ConditionalDiscountDueDate], s.[ConditionalDiscountRate], s.[Contact_Id], s.[Cost], s.[CostSplittingMethod], s.[CostSupplier_Id], s.[Created], s.[CreatedBy], s.[CurrencyRate], s.[CurrencyRate2], s.[Currency_Id], s.[Customer_Id], s.[Date], s.[DeliveryDateFrom], s.[DeliveryDateTo], s.[DeliveryTerm_Id], s.[DeliveryThird_Id], s.[DocumentAddressing_Id], s.[DocumentStatus_Id], s.[DueDate], '$(TargetFolder)', s.[GLTransHeader3_Id], s.[GLTransactionHeader2_Id], s.[GLTransactionHeader_Id], s.[GlobalDiscountRate], s.[InternalComment], s.[IntrastatRegion], s.[IntrastatTransaction], s.[IntrastatTransport], s.[IsClosed], s.[IsGenerated], s.[IsIgnoredEDI], s.[IsInitial], s.[IsMatched], s.[IsNextPartial], s.[IsNextTotal], s.[IsOutput], s.[IsPdfArchived], s.[IsSentByEDI], s.[IsSentByEmail], s.[IsSigned], s.[IsVatIncluded], s.[JournalLog_Id], s.[Journal_Id], s.[LastReminderDate], s.[Modified], s.[ModifiedBy], s.[Number], s.[OperationDate], s.[OperationType], s.[PayCode_Id], s.[PayMode_Id], s.[PayTerm_Id], s.[PaymentDiscountDays], s.[Prospect_Id], s.[Reference], s.[RelatedThird_Id], s.[ReminderLevel], s.[Revision], s.[SubscriptionDateEnd], s.[SubscriptionDateNext], s.[SubscriptionIndexInitial], s.[Supplier_Id], s.[ThirdPartyComment], s.[ThirdReference], s.[ThirdReference2], s.[TotalBase], s.[TotalGrossWeightKg], s.[TotalPaid], s.[TotalQuantity], s.[TotalToPay], s.[TotalVat], s.[Version], s.[Warehouse2_Id], s.[Warehouse_Id] FROM [$(TempDB)].[dbo].[DocumentHeader] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[DocumentHeader] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[DocumentHeaderLink] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[DocumentHeaderLink] ([Id], [Created], [CreatedBy], [DocumentHeader_Id], [Folder_Id], [Modified], [ModifiedBy], [ParentDocumentHeader_Id], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[DocumentHeader_Id], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[ParentDocumentHeader_Id], s.[Version] FROM [$(TempDB)].[dbo].[DocumentHeaderLink] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[DocumentHeaderLink] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[DocumentPayment] ([Id], [Amount], [Comment], [Created], [CreatedBy], [CurrencyAmount], [CurrencyRate], [Currency_Id], [DocumentHeader_Id], [GLMatch_Id], [IsDeposit], [Modified], [ModifiedBy], [PayMode_Id], [PaymentDate], [Version])
SELECT s.[Id], s.[Amount], s.[Comment], s.[Created], s.[CreatedBy], s.[CurrencyAmount], s.[CurrencyRate], s.[Currency_Id], s.[DocumentHeader_Id], s.[GLMatch_Id], s.[IsDeposit], s.[Modified], s.[ModifiedBy], s.[PayMode_Id], s.[PaymentDate], s.[Version] FROM [$(TempDB)].[dbo].[DocumentPayment] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[DocumentPayment] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[DocumentRow] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[DocumentRow] ([Id], [Comment], [Created], [CreatedBy], [DiscountRate], [Folder_Id], [Item_Id], [Modified], [ModifiedBy], [Name], [Name2], [TaxRate], [UnitPrice], [UnitPriceVatIncluded], [Vat_Id], [Version])
SELECT s.[Id], s.[Comment], s.[Created], s.[CreatedBy], s.[DiscountRate], '$(TargetFolder)', s.[Item_Id], s.[Modified], s.[ModifiedBy], s.[Name], s.[Name2], s.[TaxRate], s.[UnitPrice], s.[UnitPriceVatIncluded], s.[Vat_Id], s.[Version] FROM [$(TempDB)].[dbo].[DocumentRow] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[DocumentRow] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[DocumentStatus] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[DocumentStatus] ([Id], [Comment], [Created], [CreatedBy], [Date], [DocumentHeader_Id], [Folder_Id], [JournalLogTypeStatus_Id], [Modified], [ModifiedBy], [User], [Version])
SELECT s.[Id], s.[Comment], s.[Created], s.[CreatedBy], s.[Date], s.[DocumentHeader_Id], '$(TargetFolder)', s.[JournalLogTypeStatus_Id], s.[Modified], s.[ModifiedBy], s.[User], s.[Version] FROM [$(TempDB)].[dbo].[DocumentStatus] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[DocumentStatus] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[DocumentTerm] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[DocumentTerm] ([Id], [Created], [CreatedBy], [DocumentHeader_Id], [DueDate], [Folder_Id], [Modified], [ModifiedBy], [PayCode_Id], [Rate], [ToPay], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[DocumentHeader_Id], s.[DueDate], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[PayCode_Id], s.[Rate], s.[ToPay], s.[Version] FROM [$(TempDB)].[dbo].[DocumentTerm] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[DocumentTerm] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[EfffSocMapping] ([Id], [ALAccount_Id], [Created], [CreatedBy], [Destination], [EfffMapping_Id], [INSS], [IsDetail], [LineType], [Modified], [ModifiedBy], [Name], [Type], [Version], [WorkerFirstName], [WorkerName])
SELECT s.[Id], s.[ALAccount_Id], s.[Created], s.[CreatedBy], s.[Destination], s.[EfffMapping_Id], s.[INSS], s.[IsDetail], s.[LineType], s.[Modified], s.[ModifiedBy], s.[Name], s.[Type], s.[Version], s.[WorkerFirstName], s.[WorkerName] FROM [$(TempDB)].[dbo].[EfffSocMapping] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[EfffSocMapping] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[EfffSocName] ([Id], [Created], [CreatedBy], [EfffMapping_Id], [Language_Id], [Modified], [ModifiedBy], [Name], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[EfffMapping_Id], s.[Language_Id], s.[Modified], s.[ModifiedBy], s.[Name], s.[Version] FROM [$(TempDB)].[dbo].[EfffSocName] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[EfffSocName] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Family] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Family] ([Id], [Code], [Created], [CreatedBy], [Folder_Id], [Modified], [ModifiedBy], [Name], [Parent_Id], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Name], s.[Parent_Id], s.[Version] FROM [$(TempDB)].[dbo].[Family] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Family] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[Family_Family] ([Id], [Child_Id], [Parent_Id])
SELECT s.[Id], s.[Child_Id], s.[Parent_Id] FROM [$(TempDB)].[dbo].[Family_Family] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Family_Family] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[FolderCategory] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[FolderCategory] ([Id], [BackColor], [Code], [Created], [CreatedBy], [Folder_Id], [ForeColor], [IType], [IsHidden], [Memo], [MemoType], [Modified], [ModifiedBy], [Name], [Order], [SubType], [Version])
SELECT s.[Id], s.[BackColor], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[ForeColor], s.[IType], s.[IsHidden], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Name], s.[Order], s.[SubType], s.[Version] FROM [$(TempDB)].[dbo].[FolderCategory] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[FolderCategory] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Folder_Defaults] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Folder_Defaults] ([Id], [ALCategory_Id], [CentralAccountType_Id], [CustomerCategory_Id], [Folder_Id], [GLCategory_Id], [SupplierCategory_Id])
SELECT s.[Id], s.[ALCategory_Id], s.[CentralAccountType_Id], s.[CustomerCategory_Id], '$(TargetFolder)', s.[GLCategory_Id], s.[SupplierCategory_Id] FROM [$(TempDB)].[dbo].[Folder_Defaults] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Folder_Defaults] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Folder_LanguageReporting] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Folder_LanguageReporting] ([Id], [Folder_Id], [Language_Id], [Order])
SELECT s.[Id], '$(TargetFolder)', s.[Language_Id], s.[Order] FROM [$(TempDB)].[dbo].[Folder_LanguageReporting] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Folder_LanguageReporting] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Folder_LanguageThird] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Folder_LanguageThird] ([Id], [Folder_Id], [Language_Id], [Order])
SELECT s.[Id], '$(TargetFolder)', s.[Language_Id], s.[Order] FROM [$(TempDB)].[dbo].[Folder_LanguageThird] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Folder_LanguageThird] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Folder_LanguageVat] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Folder_LanguageVat] ([Id], [Folder_Id], [Language_Id])
SELECT s.[Id], '$(TargetFolder)', s.[Language_Id] FROM [$(TempDB)].[dbo].[Folder_LanguageVat] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Folder_LanguageVat] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[GLAccount] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[GLAccount] ([Id], [AccountSide], [AccountType], [CentralAccountType_Id], [Code], [Created], [CreatedBy], [Currency_Id], [DeductibilityRate_Id], [Folder_Id], [GLAccount2_Id], [GLAccount3_Id], [GLAccount4_Id], [GLAccount_Id], [GLCategory_Id], [IsDisallowedExpense], [IsHidden], [IsLocked], [IsPrintSum], [IsResultAccount], [IsTitle], [IsToMatch], [Memo], [MemoType], [Modified], [ModifiedBy], [Name], [Title_Id], [Vat_Id], [Version])
SELECT s.[Id], s.[AccountSide], s.[AccountType], s.[CentralAccountType_Id], s.[Code], s.[Created], s.[CreatedBy], s.[Currency_Id], s.[DeductibilityRate_Id], '$(TargetFolder)', s.[GLAccount2_Id], s.[GLAccount3_Id], s.[GLAccount4_Id], s.[GLAccount_Id], s.[GLCategory_Id], s.[IsDisallowedExpense], s.[IsHidden], s.[IsLocked], s.[IsPrintSum], s.[IsResultAccount], s.[IsTitle], s.[IsToMatch], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Name], s.[Title_Id], s.[Vat_Id], s.[Version] FROM [$(TempDB)].[dbo].[GLAccount] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[GLAccount] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[GLAccountALDimension] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[GLAccountALDimension] ([Id], [ALAccount_Id], [ALDimension_Id], [Created], [CreatedBy], [Date], [Folder_Id], [GLAccount_Id], [IsHidden], [IsMandatory], [Modified], [ModifiedBy], [Quantity], [String], [Version])
SELECT s.[Id], s.[ALAccount_Id], s.[ALDimension_Id], s.[Created], s.[CreatedBy], s.[Date], '$(TargetFolder)', s.[GLAccount_Id], s.[IsHidden], s.[IsMandatory], s.[Modified], s.[ModifiedBy], s.[Quantity], s.[String], s.[Version] FROM [$(TempDB)].[dbo].[GLAccountALDimension] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[GLAccountALDimension] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[GLAccountBalance] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[GLAccountBalance] ([Id], [BookPeriod_Id], [BookYear_Id], [Created], [CreatedBy], [Credit], [Debit], [Folder_Id], [Modified], [ModifiedBy], [Parent_Id], [Total], [Version])
SELECT s.[Id], s.[BookPeriod_Id], s.[BookYear_Id], s.[Created], s.[CreatedBy], s.[Credit], s.[Debit], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Parent_Id], s.[Total], s.[Version] FROM [$(TempDB)].[dbo].[GLAccountBalance] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[GLAccountBalance] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[GLAccountBalanceCurrency] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[GLAccountBalanceCurrency] ([Id], [BookPeriod_Id], [BookYear_Id], [Created], [CreatedBy], [Credit], [Debit], [Folder_Id], [IsAmount2], [Modified], [ModifiedBy], [Parent_Id], [Total], [Version])
SELECT s.[Id], s.[BookPeriod_Id], s.[BookYear_Id], s.[Created], s.[CreatedBy], s.[Credit], s.[Debit], '$(TargetFolder)', s.[IsAmount2], s.[Modified], s.[ModifiedBy], s.[Parent_Id], s.[Total], s.[Version] FROM [$(TempDB)].[dbo].[GLAccountBalanceCurrency] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[GLAccountBalanceCurrency] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[GLAccountBalance_Tot] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[GLAccountBalance_Tot] ([Id], [BookYear_Id], [Created], [CreatedBy], [Final], [FinalCredit], [FinalDebit], [Folder_Id], [Initial], [Modified], [ModifiedBy], [Parent_Id], [Total], [TotalCredit], [TotalDebit], [Version])
SELECT s.[Id], s.[BookYear_Id], s.[Created], s.[CreatedBy], s.[Final], s.[FinalCredit], s.[FinalDebit], '$(TargetFolder)', s.[Initial], s.[Modified], s.[ModifiedBy], s.[Parent_Id], s.[Total], s.[TotalCredit], s.[TotalDebit], s.[Version] FROM [$(TempDB)].[dbo].[GLAccountBalance_Tot] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[GLAccountBalance_Tot] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[GLAccountBalance_TotCurrency] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[GLAccountBalance_TotCurrency] ([Id], [BookYear_Id], [Created], [CreatedBy], [Final], [FinalCredit], [FinalDebit], [Folder_Id], [Initial], [IsAmount2], [Modified], [ModifiedBy], [Parent_Id], [Total], [TotalCredit], [TotalDebit], [Version])
SELECT s.[Id], s.[BookYear_Id], s.[Created], s.[CreatedBy], s.[Final], s.[FinalCredit], s.[FinalDebit], '$(TargetFolder)', s.[Initial], s.[IsAmount2], s.[Modified], s.[ModifiedBy], s.[Parent_Id], s.[Total], s.[TotalCredit], s.[TotalDebit], s.[Version] FROM [$(TempDB)].[dbo].[GLAccountBalance_TotCurrency] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[GLAccountBalance_TotCurrency] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[GLAccount_BookYear] ([Id], [BookYear_Id], [GLAccount_Id])
SELECT s.[Id], s.[BookYear_Id], s.[GLAccount_Id] FROM [$(TempDB)].[dbo].[GLAccount_BookYear] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[GLAccount_BookYear] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[GLAccount_CentralAccountType] ([Id], [CentralAccountType_Id], [GLAccount_Id], [IsCustomized], [Version])
SELECT s.[Id], s.[CentralAccountType_Id], s.[GLAccount_Id], s.[IsCustomized], s.[Version] FROM [$(TempDB)].[dbo].[GLAccount_CentralAccountType] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[GLAccount_CentralAccountType] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[GLAccount_DisallowedExpense] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[GLAccount_DisallowedExpense] ([Id], [Created], [CreatedBy], [DisallowedExpense_Id], [Folder_Id], [GLAccount_Id], [Modified], [ModifiedBy], [Rate], [ValidFrom], [ValidTo], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[DisallowedExpense_Id], '$(TargetFolder)', s.[GLAccount_Id], s.[Modified], s.[ModifiedBy], s.[Rate], s.[ValidFrom], s.[ValidTo], s.[Version] FROM [$(TempDB)].[dbo].[GLAccount_DisallowedExpense] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[GLAccount_DisallowedExpense] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[GLAccount_Name] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[GLAccount_Name] ([Id], [BookYear_Id], [Created], [CreatedBy], [Folder_Id], [GLAccount_Id], [Language_Code], [Modified], [ModifiedBy], [Name], [Version])
SELECT s.[Id], s.[BookYear_Id], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[GLAccount_Id], s.[Language_Code], s.[Modified], s.[ModifiedBy], s.[Name], s.[Version] FROM [$(TempDB)].[dbo].[GLAccount_Name] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[GLAccount_Name] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[GLMatch] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[GLMatch] ([Id], [Code], [Created], [CreatedBy], [Folder_Id], [IsMatched], [Modified], [ModifiedBy], [OldestMatchedDate], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[IsMatched], s.[Modified], s.[ModifiedBy], s.[OldestMatchedDate], s.[Version] FROM [$(TempDB)].[dbo].[GLMatch] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[GLMatch] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[GLTemplateBooking] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[GLTemplateBooking] ([Id], [Amount], [CommentBooking], [CommentBooking2], [CommentExternal], [Created], [CreatedBy], [CurrencyAmount], [CurrencyVatBaseAmount], [CurrencyVatTaxAmount], [Currency_Id], [Customer_Id], [DeductibilityRate_Id], [Folder_Id], [GLAccount2_Id], [GLAccount_Id], [GLTemplateBooking_Id], [GLTemplate_Id], [IsNegativeBooking], [IsVatAllocation], [IsVatInputByUser], [LineOrder], [Modified], [ModifiedBy], [Reference], [Supplier_Id], [VatBaseAmount], [VatTaxAmount], [Vat_Id], [Version])
SELECT s.[Id], s.[Amount], s.[CommentBooking], s.[CommentBooking2], s.[CommentExternal], s.[Created], s.[CreatedBy], s.[CurrencyAmount], s.[CurrencyVatBaseAmount], s.[CurrencyVatTaxAmount], s.[Currency_Id], s.[Customer_Id], s.[DeductibilityRate_Id], '$(TargetFolder)', s.[GLAccount2_Id], s.[GLAccount_Id], s.[GLTemplateBooking_Id], s.[GLTemplate_Id], s.[IsNegativeBooking], s.[IsVatAllocation], s.[IsVatInputByUser], s.[LineOrder], s.[Modified], s.[ModifiedBy], s.[Reference], s.[Supplier_Id], s.[VatBaseAmount], s.[VatTaxAmount], s.[Vat_Id], s.[Version] FROM [$(TempDB)].[dbo].[GLTemplateBooking] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[GLTemplateBooking] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[GLTrans] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[GLTrans] ([Id], [Amount], [Amount2], [BankStatementReference], [BookPeriod_Id], [CentralAccountType_Id], [CodaTransaction_Id], [CommentBooking], [CommentBooking2], [CommentExternal], [Created], [CreatedBy], [CurrencyAmount], [CurrencyRate], [CurrencyVatBaseAmount], [CurrencyVatTaxAmount], [Currency_Id], [Customer_Id], [DeductibilityRate_Id], [Folder_Id], [GLAccount2_Id], [GLAccount_Id], [GLMatch_Id], [GLTransHeader_Id], [GLTrans_Id], [IsCoda], [IsNegativeBooking], [IsPayroll], [IsVatAllocation], [IsVatInputByUser], [LineOrder], [Modified], [ModifiedBy], [OldestMatchedDate], [Reference], [Supplier_Id], [TurnOverAmount], [ValueDate], [VatBaseAmount], [VatDate], [VatEvent], [VatPeriod_Id], [VatTaxAmount], [Vat_Id], [Version])
SELECT s.[Id], s.[Amount], s.[Amount2], s.[BankStatementReference], s.[BookPeriod_Id], s.[CentralAccountType_Id], s.[CodaTransaction_Id], s.[CommentBooking], s.[CommentBooking2], s.[CommentExternal], s.[Created], s.[CreatedBy], s.[CurrencyAmount], s.[CurrencyRate], s.[CurrencyVatBaseAmount], s.[CurrencyVatTaxAmount], s.[Currency_Id], s.[Customer_Id], s.[DeductibilityRate_Id], '$(TargetFolder)', s.[GLAccount2_Id], s.[GLAccount_Id], s.[GLMatch_Id], s.[GLTransHeader_Id], s.[GLTrans_Id], s.[IsCoda], s.[IsNegativeBooking], s.[IsPayroll], s.[IsVatAllocation], s.[IsVatInputByUser], s.[LineOrder], s.[Modified], s.[ModifiedBy], s.[OldestMatchedDate], s.[Reference], s.[Supplier_Id], s.[TurnOverAmount], s.[ValueDate], s.[VatBaseAmount], s.[VatDate], s.[VatEvent], s.[VatPeriod_Id], s.[VatTaxAmount], s.[Vat_Id], s.[Version] FROM [$(TempDB)].[dbo].[GLTrans] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[GLTrans] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[GLTransHeader] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[GLTransHeader] ([Id], [BookDate], [BookPeriod_Id], [CommentPayment], [ConditionalDiscountAmount], [ConditionalDiscountAmount2], [ConditionalDiscountCurrencyAmount], [ConditionalDiscountDueDate], [ConditionalDiscountRate], [Created], [CreatedBy], [DocNumber], [DueDate], [Folder_Id], [IsChecked], [IsDoc], [IsImported], [IsLocked], [IsTemp], [IsVatCompletelyDeclared], [JournalCurrencyRate], [Journal_Id], [Memo], [MemoType], [Modified], [ModifiedBy], [PayCode_Id], [PaymentStatus], [Reference], [ReminderDate], [ReminderLevel], [VatStatus], [Version])
SELECT s.[Id], s.[BookDate], s.[BookPeriod_Id], s.[CommentPayment], s.[ConditionalDiscountAmount], s.[ConditionalDiscountAmount2], s.[ConditionalDiscountCurrencyAmount], s.[ConditionalDiscountDueDate], s.[ConditionalDiscountRate], s.[Created], s.[CreatedBy], s.[DocNumber], s.[DueDate], '$(TargetFolder)', s.[IsChecked], s.[IsDoc], s.[IsImported], s.[IsLocked], s.[IsTemp], s.[IsVatCompletelyDeclared], s.[JournalCurrencyRate], s.[Journal_Id], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[PayCode_Id], s.[PaymentStatus], s.[Reference], s.[ReminderDate], s.[ReminderLevel], s.[VatStatus], s.[Version] FROM [$(TempDB)].[dbo].[GLTransHeader] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[GLTransHeader] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[IntrastatCommodity] ([Id], [BeginYear], [Code], [Created], [CreatedBy], [Modified], [ModifiedBy], [NameDe], [NameEn], [NameFr], [NameNl], [NewCode], [Unit], [UntilYear], [Version], [WeightOptional])
SELECT s.[Id], s.[BeginYear], s.[Code], s.[Created], s.[CreatedBy], s.[Modified], s.[ModifiedBy], s.[NameDe], s.[NameEn], s.[NameFr], s.[NameNl], s.[NewCode], s.[Unit], s.[UntilYear], s.[Version], s.[WeightOptional] FROM [$(TempDB)].[dbo].[IntrastatCommodity] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[IntrastatCommodity] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[IntrastatDetail] ([Id], [CommodityCode], [CountryOrigin_Id], [Created], [CreatedBy], [IntrastatHeader_Id], [Modified], [ModifiedBy], [Quantity], [RowNumber], [Value], [Version], [Weight])
SELECT s.[Id], s.[CommodityCode], s.[CountryOrigin_Id], s.[Created], s.[CreatedBy], s.[IntrastatHeader_Id], s.[Modified], s.[ModifiedBy], s.[Quantity], s.[RowNumber], s.[Value], s.[Version], s.[Weight] FROM [$(TempDB)].[dbo].[IntrastatDetail] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[IntrastatDetail] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[IntrastatFamily] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[IntrastatFamily] ([Id], [Code], [CommodityCode], [Created], [CreatedBy], [Folder_Id], [Modified], [ModifiedBy], [Name], [Version])
SELECT s.[Id], s.[Code], s.[CommodityCode], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Name], s.[Version] FROM [$(TempDB)].[dbo].[IntrastatFamily] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[IntrastatFamily] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[IntrastatHeader] ([Id], [CountryCode], [Created], [CreatedBy], [Flow], [GLTransHeader_Id], [Incoterm], [Journal], [Modified], [ModifiedBy], [Month], [Number], [Region], [ThirdPartyCode], [Transaction], [Transport], [Version], [Year])
SELECT s.[Id], s.[CountryCode], s.[Created], s.[CreatedBy], s.[Flow], s.[GLTransHeader_Id], s.[Incoterm], s.[Journal], s.[Modified], s.[ModifiedBy], s.[Month], s.[Number], s.[Region], s.[ThirdPartyCode], s.[Transaction], s.[Transport], s.[Version], s.[Year] FROM [$(TempDB)].[dbo].[IntrastatHeader] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[IntrastatHeader] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Item] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Item] ([Id], [Brand_Id], [Code], [CoefSale2StockQuantity], [CompositionType], [Created], [CreatedBy], [DefaultWarehouse_Id], [Description], [Folder_Id], [GLAccountCost_Id], [GLAccountPurchase_Id], [GLAccountSale_Id], [GlobalStockQuantity], [GrossWeightKg], [IntrastatFamily_Id], [IsHidden], [IsHiddenForComponents], [IsHiddenForSales], [IsLocked], [IsOutDiscount], [IsOutGlobalDiscount], [IsOutPayDiscount], [IsTemplate], [ItemAccountGroup_Id], [ItemComponentCategory_Id], [ItemDiscountCategory_Id], [Item_Id], [LastPurchasePrice], [LevelMax], [LineOrder], [Modified], [ModifiedBy], [Name], [NetWeightKg], [QuantityProduction], [QuantityPurchaseOrderBy], [QuantityPurchaseOrderMin], [SaleUnit_Id], [StockManagementType], [StockMax], [StockMin], [StockMinMaxPerWarehouse], [StockUnit_Id], [StockValuationMethod], [TaxExportRate], [TaxImportRate], [VatPurchase_Id], [VatSale_Id], [Version])
SELECT s.[Id], s.[Brand_Id], s.[Code], s.[CoefSale2StockQuantity], s.[CompositionType], s.[Created], s.[CreatedBy], s.[DefaultWarehouse_Id], s.[Description], '$(TargetFolder)', s.[GLAccountCost_Id], s.[GLAccountPurchase_Id], s.[GLAccountSale_Id], s.[GlobalStockQuantity], s.[GrossWeightKg], s.[IntrastatFamily_Id], s.[IsHidden], s.[IsHiddenForComponents], s.[IsHiddenForSales], s.[IsLocked], s.[IsOutDiscount], s.[IsOutGlobalDiscount], s.[IsOutPayDiscount], s.[IsTemplate], s.[ItemAccountGroup_Id], s.[ItemComponentCategory_Id], s.[ItemDiscountCategory_Id], s.[Item_Id], s.[LastPurchasePrice], s.[LevelMax], s.[LineOrder], s.[Modified], s.[ModifiedBy], s.[Name], s.[NetWeightKg], s.[QuantityProduction], s.[QuantityPurchaseOrderBy], s.[QuantityPurchaseOrderMin], s.[SaleUnit_Id], s.[StockManagementType], s.[StockMax], s.[StockMin], s.[StockMinMaxPerWarehouse], s.[StockUnit_Id], s.[StockValuationMethod], s.[TaxExportRate], s.[TaxImportRate], s.[VatPurchase_Id], s.[VatSale_Id], s.[Version] FROM [$(TempDB)].[dbo].[Item] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Item] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[ItemAccountGroup] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[ItemAccountGroup] ([Id], [Code], [Created], [CreatedBy], [Folder_Id], [Modified], [ModifiedBy], [Name], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Name], s.[Version] FROM [$(TempDB)].[dbo].[ItemAccountGroup] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ItemAccountGroup] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[ItemBatchSerial] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[ItemBatchSerial] ([Id], [BatchSerialNumber], [Created], [CreatedBy], [EndDate], [Folder_Id], [Item_Id], [Modified], [ModifiedBy], [StartDate], [Supplier_Id], [Version])
SELECT s.[Id], s.[BatchSerialNumber], s.[Created], s.[CreatedBy], s.[EndDate], '$(TargetFolder)', s.[Item_Id], s.[Modified], s.[ModifiedBy], s.[StartDate], s.[Supplier_Id], s.[Version] FROM [$(TempDB)].[dbo].[ItemBatchSerial] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ItemBatchSerial] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[ItemComponent] ([Id], [Comment], [ComponentItem_Id], [CompoundItem_Id], [CostPrice], [Created], [CreatedBy], [IsLocked], [ItemComponentRevision_Id], [Modified], [ModifiedBy], [Order], [Quantity], [QuantityNet], [ScrapPercentage], [Version])
SELECT s.[Id], s.[Comment], s.[ComponentItem_Id], s.[CompoundItem_Id], s.[CostPrice], s.[Created], s.[CreatedBy], s.[IsLocked], s.[ItemComponentRevision_Id], s.[Modified], s.[ModifiedBy], s.[Order], s.[Quantity], s.[QuantityNet], s.[ScrapPercentage], s.[Version] FROM [$(TempDB)].[dbo].[ItemComponent] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ItemComponent] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[ItemComponentCategory] ([Id], [Code], [Created], [CreatedBy], [Modified], [ModifiedBy], [Name], [Order], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], s.[Modified], s.[ModifiedBy], s.[Name], s.[Order], s.[Version] FROM [$(TempDB)].[dbo].[ItemComponentCategory] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ItemComponentCategory] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[ItemComponentRevision] ([Id], [Comment], [Created], [CreatedBy], [Date], [Modified], [ModifiedBy], [Number], [Version])
SELECT s.[Id], s.[Comment], s.[Created], s.[CreatedBy], s.[Date], s.[Modified], s.[ModifiedBy], s.[Number], s.[Version] FROM [$(TempDB)].[dbo].[ItemComponentRevision] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ItemComponentRevision] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[ItemPurchasePrice] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[ItemPurchasePrice] ([Id], [CoefPurchase2StockQuantity], [Cost], [CostCompute], [Created], [CreatedBy], [DeliveryDelay], [DiscountRate], [Folder_Id], [Index], [IsDefault], [ItemUnit_Id], [Item_Id], [Modified], [ModifiedBy], [OrderMinimumQuantity], [OrderQuantityMultipleOf], [Price], [QuantityFrom], [QuantityTo], [ShippingCost], [SupplierDescription], [SupplierName], [SupplierReference], [Supplier_Id], [TaxRate], [Version])
SELECT s.[Id], s.[CoefPurchase2StockQuantity], s.[Cost], s.[CostCompute], s.[Created], s.[CreatedBy], s.[DeliveryDelay], s.[DiscountRate], '$(TargetFolder)', s.[Index], s.[IsDefault], s.[ItemUnit_Id], s.[Item_Id], s.[Modified], s.[ModifiedBy], s.[OrderMinimumQuantity], s.[OrderQuantityMultipleOf], s.[Price], s.[QuantityFrom], s.[QuantityTo], s.[ShippingCost], s.[SupplierDescription], s.[SupplierName], s.[SupplierReference], s.[Supplier_Id], s.[TaxRate], s.[Version] FROM [$(TempDB)].[dbo].[ItemPurchasePrice] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ItemPurchasePrice] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[ItemStockLimit] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[ItemStockLimit] ([Id], [Created], [CreatedBy], [Folder_Id], [Item_Id], [MaxQuantity], [MinQuantity], [Modified], [ModifiedBy], [Version], [Warehouse_Id])
SELECT s.[Id], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Item_Id], s.[MaxQuantity], s.[MinQuantity], s.[Modified], s.[ModifiedBy], s.[Version], s.[Warehouse_Id] FROM [$(TempDB)].[dbo].[ItemStockLimit] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ItemStockLimit] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[ItemTariff] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[ItemTariff] ([Id], [ComputedPriceMethod], [Created], [CreatedBy], [Folder_Id], [Item2_Id], [Item_Id], [MarginRate], [Modified], [ModifiedBy], [NextDate], [NextPrice], [NextRetailPrice], [NumberOfSaleQtyFromTo], [Price], [PriceCoef], [PromoFreeItemQuantity], [PromoPrice], [PromoRetailPrice], [PromoType], [PromoValidFrom], [PromoValidTo], [QuantityFrom], [QuantityTo], [RetailPrice], [RetailPriceCoef], [Tariff_Id], [Version])
SELECT s.[Id], s.[ComputedPriceMethod], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Item2_Id], s.[Item_Id], s.[MarginRate], s.[Modified], s.[ModifiedBy], s.[NextDate], s.[NextPrice], s.[NextRetailPrice], s.[NumberOfSaleQtyFromTo], s.[Price], s.[PriceCoef], s.[PromoFreeItemQuantity], s.[PromoPrice], s.[PromoRetailPrice], s.[PromoType], s.[PromoValidFrom], s.[PromoValidTo], s.[QuantityFrom], s.[QuantityTo], s.[RetailPrice], s.[RetailPriceCoef], s.[Tariff_Id], s.[Version] FROM [$(TempDB)].[dbo].[ItemTariff] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ItemTariff] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[ItemUnit] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[ItemUnit] ([Id], [Code], [Created], [CreatedBy], [Folder_Id], [Modified], [ModifiedBy], [Name], [RoundDecimal], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Name], s.[RoundDecimal], s.[Version] FROM [$(TempDB)].[dbo].[ItemUnit] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ItemUnit] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[ItemUnitConvertion] ([Id], [Created], [CreatedBy], [ItemUnitFrom_Id], [ItemUnitTo_Id], [Modified], [ModifiedBy], [Rate], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[ItemUnitFrom_Id], s.[ItemUnitTo_Id], s.[Modified], s.[ModifiedBy], s.[Rate], s.[Version] FROM [$(TempDB)].[dbo].[ItemUnitConvertion] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ItemUnitConvertion] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[Item_Family] ([Id], [Family_Id], [Item_Id])
SELECT s.[Id], s.[Family_Id], s.[Item_Id] FROM [$(TempDB)].[dbo].[Item_Family] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Item_Family] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Job] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Job] ([Id], [Comment], [Created], [CreatedBy], [Folder_Id], [Modified], [ModifiedBy], [Owner_Id], [Type], [Version])
SELECT s.[Id], s.[Comment], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Owner_Id], s.[Type], s.[Version] FROM [$(TempDB)].[dbo].[Job] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Job] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Journal] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Journal] ([Id], [AllowedSigns], [BankAccount_Id], [BatchBooking], [BookYear_Id], [BusinessAccount], [CodaNumberPosition], [Code], [Created], [CreatedBy], [Currency_Id], [ExportFromPeriod], [ExportToPeriod], [ExtractEncoding], [Folder_Id], [GLAccount_Id], [IsIntrastat], [IsLocked], [IsZalrinexReserved], [JournalLog_Id], [Modified], [ModifiedBy], [Name], [SubType], [Type], [VatJournal], [Version])
SELECT s.[Id], s.[AllowedSigns], s.[BankAccount_Id], s.[BatchBooking], s.[BookYear_Id], s.[BusinessAccount], s.[CodaNumberPosition], s.[Code], s.[Created], s.[CreatedBy], s.[Currency_Id], s.[ExportFromPeriod], s.[ExportToPeriod], s.[ExtractEncoding], '$(TargetFolder)', s.[GLAccount_Id], s.[IsIntrastat], s.[IsLocked], s.[IsZalrinexReserved], s.[JournalLog_Id], s.[Modified], s.[ModifiedBy], s.[Name], s.[SubType], s.[Type], s.[VatJournal], s.[Version] FROM [$(TempDB)].[dbo].[Journal] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Journal] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[JournalLog] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[JournalLog] ([Id], [Code], [Created], [CreatedBy], [ExcludeXML], [Folder_Id], [IsAlternativeLanguage], [IsChoiceLayouts], [IsDayOfDay], [IsFillQuantity], [IsInSleep], [IsIntrastat], [IsLocked], [IsNotBooked], [IsNumberAlterable], [IsPOS], [IsPayment], [IsPrintComponentItem], [IsSaleCondition], [IsShowComponentItem], [IsSplittingCost], [IsTaxes], [IsVatIncluded], [JournalLogType_Id], [LinkedPaymentJournalLog_Id], [MinDeposit], [MinDepositType], [Modified], [ModifiedBy], [Name], [Subscription], [SubscriptionAutomaticGeneration], [SubscriptionAutomaticSending], [SubscriptionFrequency], [SubscriptionFrequencyCount], [SubscriptionInvoicedPeriod], [SubscriptionReevaluationUnitPrice], [TransformToJournalLocked], [TransformToJournalLog_Id], [Version], [WalkingCustomer_Id], [Warehouse2_Id], [Warehouse_Id])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], s.[ExcludeXML], '$(TargetFolder)', s.[IsAlternativeLanguage], s.[IsChoiceLayouts], s.[IsDayOfDay], s.[IsFillQuantity], s.[IsInSleep], s.[IsIntrastat], s.[IsLocked], s.[IsNotBooked], s.[IsNumberAlterable], s.[IsPOS], s.[IsPayment], s.[IsPrintComponentItem], s.[IsSaleCondition], s.[IsShowComponentItem], s.[IsSplittingCost], s.[IsTaxes], s.[IsVatIncluded], s.[JournalLogType_Id], s.[LinkedPaymentJournalLog_Id], s.[MinDeposit], s.[MinDepositType], s.[Modified], s.[ModifiedBy], s.[Name], s.[Subscription], s.[SubscriptionAutomaticGeneration], s.[SubscriptionAutomaticSending], s.[SubscriptionFrequency], s.[SubscriptionFrequencyCount], s.[SubscriptionInvoicedPeriod], s.[SubscriptionReevaluationUnitPrice], s.[TransformToJournalLocked], s.[TransformToJournalLog_Id], s.[Version], s.[WalkingCustomer_Id], s.[Warehouse2_Id], s.[Warehouse_Id] FROM [$(TempDB)].[dbo].[JournalLog] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[JournalLog] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[JournalLogLayout] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[JournalLogLayout] ([Id], [ArchiveType], [BackgroundFilename], [Compression], [Count], [Created], [CreatedBy], [Description], [File], [Folder_Id], [IsBackgroundAllowed], [IsCommodity], [IsCustomizable], [IsLogoAllowed], [JournalLog_Id], [LayoutType], [Level], [LogoFilename], [Modified], [ModifiedBy], [Order], [PreviewFilename], [RowNumberCount], [VATNumberOfDecimals], [Version])
SELECT s.[Id], s.[ArchiveType], s.[BackgroundFilename], s.[Compression], s.[Count], s.[Created], s.[CreatedBy], s.[Description], s.[File], '$(TargetFolder)', s.[IsBackgroundAllowed], s.[IsCommodity], s.[IsCustomizable], s.[IsLogoAllowed], s.[JournalLog_Id], s.[LayoutType], s.[Level], s.[LogoFilename], s.[Modified], s.[ModifiedBy], s.[Order], s.[PreviewFilename], s.[RowNumberCount], s.[VATNumberOfDecimals], s.[Version] FROM [$(TempDB)].[dbo].[JournalLogLayout] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[JournalLogLayout] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[JournalLogType] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[JournalLogType] ([Id], [Category], [Code], [CoefStock], [CoefStockFuture], [CoefTurnOver], [Created], [CreatedBy], [Folder_Id], [IsProspect], [IsWarehouseFrom], [IsWarehouseTo], [Modified], [ModifiedBy], [Name], [Order], [StockTransactionType], [Version])
SELECT s.[Id], s.[Category], s.[Code], s.[CoefStock], s.[CoefStockFuture], s.[CoefTurnOver], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[IsProspect], s.[IsWarehouseFrom], s.[IsWarehouseTo], s.[Modified], s.[ModifiedBy], s.[Name], s.[Order], s.[StockTransactionType], s.[Version] FROM [$(TempDB)].[dbo].[JournalLogType] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[JournalLogType] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[JournalLogTypeNext] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[JournalLogTypeNext] ([Id], [Created], [CreatedBy], [Folder_Id], [Modified], [ModifiedBy], [NextType_Id], [Order], [ParentType_Id], [Transformation], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[NextType_Id], s.[Order], s.[ParentType_Id], s.[Transformation], s.[Version] FROM [$(TempDB)].[dbo].[JournalLogTypeNext] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[JournalLogTypeNext] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[JournalLogTypeStatus] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[JournalLogTypeStatus] ([Id], [Code], [Created], [CreatedBy], [Folder_Id], [IsGenerated], [IsIgnoredEDI], [IsInitial], [IsNextPartial], [IsNextTotal], [IsOutput], [IsSentByEDI], [IsSentByEmail], [IsSigned], [JournalLogType_Id], [Modified], [ModifiedBy], [Name], [Order], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[IsGenerated], s.[IsIgnoredEDI], s.[IsInitial], s.[IsNextPartial], s.[IsNextTotal], s.[IsOutput], s.[IsSentByEDI], s.[IsSentByEmail], s.[IsSigned], s.[JournalLogType_Id], s.[Modified], s.[ModifiedBy], s.[Name], s.[Order], s.[Version] FROM [$(TempDB)].[dbo].[JournalLogTypeStatus] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[JournalLogTypeStatus] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[Label] ([Id], [Active], [Code], [Created], [CreatedBy], [IsLocked], [Modified], [ModifiedBy], [Version])
SELECT s.[Id], s.[Active], s.[Code], s.[Created], s.[CreatedBy], s.[IsLocked], s.[Modified], s.[ModifiedBy], s.[Version] FROM [$(TempDB)].[dbo].[Label] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Label] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Language] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Language] ([Id], [Code], [Created], [CreatedBy], [Folder_Id], [Modified], [ModifiedBy], [Name], [NameNative], [Version], [ZALRINEXCode])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Name], s.[NameNative], s.[Version], s.[ZALRINEXCode] FROM [$(TempDB)].[dbo].[Language] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Language] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[LocData] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[LocData] ([Code], [Folder_Id], [Language_Code], [Name], [Parent_Guid], [bigstring0], [bigstring1], [largestring0], [largestring1], [largestring2], [largestring3], [string0], [string1], [string2], [string3], [string4], [string5])
SELECT s.[Code], '$(TargetFolder)', s.[Language_Code], s.[Name], s.[Parent_Guid], s.[bigstring0], s.[bigstring1], s.[largestring0], s.[largestring1], s.[largestring2], s.[largestring3], s.[string0], s.[string1], s.[string2], s.[string3], s.[string4], s.[string5] FROM [$(TempDB)].[dbo].[LocData] s
GO
DELETE FROM [dbo].[Monitoring] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Monitoring] ([Id], [ButtonClassClicked], [ButtonTextClicked], [Comment], [Folder_Id], [FormClass], [FormTitle], [TimeStamp], [User], [UserLogin], [Version])
SELECT s.[Id], s.[ButtonClassClicked], s.[ButtonTextClicked], s.[Comment], '$(TargetFolder)', s.[FormClass], s.[FormTitle], s.[TimeStamp], s.[User], s.[UserLogin], s.[Version] FROM [$(TempDB)].[dbo].[Monitoring] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Monitoring] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[Opportunity] ([Id], [BudgetCost], [Code], [Created], [CreatedBy], [Currency_Id], [Date], [Description], [ExpectedClosingDate], [ExpectedIncome], [IsOpen], [Modified], [ModifiedBy], [Name], [PercentageDone], [Probability_Id], [Project_Id], [Rating_Id], [Source_Id], [Status_Id], [TimeTrackingType], [Type_Id], [Version])
SELECT s.[Id], s.[BudgetCost], s.[Code], s.[Created], s.[CreatedBy], s.[Currency_Id], s.[Date], s.[Description], s.[ExpectedClosingDate], s.[ExpectedIncome], s.[IsOpen], s.[Modified], s.[ModifiedBy], s.[Name], s.[PercentageDone], s.[Probability_Id], s.[Project_Id], s.[Rating_Id], s.[Source_Id], s.[Status_Id], s.[TimeTrackingType], s.[Type_Id], s.[Version] FROM [$(TempDB)].[dbo].[Opportunity] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Opportunity] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[OtherBeneficiary] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[OtherBeneficiary] ([Id], [Amount], [Amount2], [AmountDue], [Comment], [CommentExternal], [Created], [CreatedBy], [CurrencyAmount], [Currency_Id], [Folder_Id], [GLAccount_Id], [Modified], [ModifiedBy], [Third_Id], [Version])
SELECT s.[Id], s.[Amount], s.[Amount2], s.[AmountDue], s.[Comment], s.[CommentExternal], s.[Created], s.[CreatedBy], s.[CurrencyAmount], s.[Currency_Id], '$(TargetFolder)', s.[GLAccount_Id], s.[Modified], s.[ModifiedBy], s.[Third_Id], s.[Version] FROM [$(TempDB)].[dbo].[OtherBeneficiary] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[OtherBeneficiary] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Param] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Param] ([Id], [Created], [CreatedBy], [Folder_Id], [Key], [Modified], [ModifiedBy], [Name], [OrderNumber], [ParamGroup_Id], [ValueDateTime], [ValueDecimal], [ValueInt64], [ValueLongString], [ValueString], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Key], s.[Modified], s.[ModifiedBy], s.[Name], s.[OrderNumber], s.[ParamGroup_Id], s.[ValueDateTime], s.[ValueDecimal], s.[ValueInt64], s.[ValueLongString], s.[ValueString], s.[Version] FROM [$(TempDB)].[dbo].[Param] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Param] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[ParamGroup] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[ParamGroup] ([Id], [Code], [Created], [CreatedBy], [Folder_Id], [Modified], [ModifiedBy], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Version] FROM [$(TempDB)].[dbo].[ParamGroup] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ParamGroup] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[PayCode] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[PayCode] ([Id], [Code], [Created], [CreatedBy], [Days1], [Days2], [EndOfMonth], [Folder_Id], [Modified], [ModifiedBy], [Name], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], s.[Days1], s.[Days2], s.[EndOfMonth], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Name], s.[Version] FROM [$(TempDB)].[dbo].[PayCode] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[PayCode] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[PayCodeRate] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[PayCodeRate] ([Id], [Created], [CreatedBy], [Folder_Id], [Modified], [ModifiedBy], [PayCode_Id], [PayTerm_Id], [Rate], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[PayCode_Id], s.[PayTerm_Id], s.[Rate], s.[Version] FROM [$(TempDB)].[dbo].[PayCodeRate] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[PayCodeRate] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[PayMode] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[PayMode] ([Id], [Code], [Created], [CreatedBy], [Folder_Id], [IsCash], [IsCashInCurrency], [IsComment], [IsDeposit], [IsReturnAllowed], [Modified], [ModifiedBy], [Name], [Order], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[IsCash], s.[IsCashInCurrency], s.[IsComment], s.[IsDeposit], s.[IsReturnAllowed], s.[Modified], s.[ModifiedBy], s.[Name], s.[Order], s.[Version] FROM [$(TempDB)].[dbo].[PayMode] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[PayMode] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[PayrollMOTransaction] ([Id], [Created], [CreatedBy], [Detail], [Filename], [GLTrans_Id], [LongDetail], [Modified], [ModifiedBy], [Type], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[Detail], s.[Filename], s.[GLTrans_Id], s.[LongDetail], s.[Modified], s.[ModifiedBy], s.[Type], s.[Version] FROM [$(TempDB)].[dbo].[PayrollMOTransaction] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[PayrollMOTransaction] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[PayTerm] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[PayTerm] ([Id], [Code], [Created], [CreatedBy], [Folder_Id], [Modified], [ModifiedBy], [Name], [PayMode_Id], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Name], s.[PayMode_Id], s.[Version] FROM [$(TempDB)].[dbo].[PayTerm] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[PayTerm] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Period] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Period] ([Id], [Archived], [Begin], [BookYear_Id], [Created], [CreatedBy], [End], [Folder_Id], [IType], [IsCashbookClosed], [IsCashbookCostAccountingClosed], [IsClosed], [IsCostAccountingClosed], [IsMiscellaneousOperationClosed], [IsMiscellaneousOperationCostAccountingClosed], [IsPurchaseClosed], [IsPurchaseCostAccountingClosed], [IsSalesClosed], [IsSalesCostAccountingClosed], [IsVatDone], [Modified], [ModifiedBy], [Name], [Number], [RelatedMonth], [RelatedYear], [Version])
SELECT s.[Id], s.[Archived], s.[Begin], s.[BookYear_Id], s.[Created], s.[CreatedBy], s.[End], '$(TargetFolder)', s.[IType], s.[IsCashbookClosed], s.[IsCashbookCostAccountingClosed], s.[IsClosed], s.[IsCostAccountingClosed], s.[IsMiscellaneousOperationClosed], s.[IsMiscellaneousOperationCostAccountingClosed], s.[IsPurchaseClosed], s.[IsPurchaseCostAccountingClosed], s.[IsSalesClosed], s.[IsSalesCostAccountingClosed], s.[IsVatDone], s.[Modified], s.[ModifiedBy], s.[Name], s.[Number], s.[RelatedMonth], s.[RelatedYear], s.[Version] FROM [$(TempDB)].[dbo].[Period] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Period] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[Person] ([Id], [Category_Id], [Code], [Created], [CreatedBy], [DOB], [Ethenicity_Id], [GLAccount_Id], [Gender_Id], [IdIssuedDate], [IdentificationExpiredDate], [IdentificationNumber], [IdentificationPlaceCountry_Id], [IdentificationPlaceTown], [IdentificationPlaceZip], [IsHidden], [IsLock], [Memo], [MemoType], [Modified], [ModifiedBy], [Nationality_Id], [Nickname], [POBCountry_Id], [POBTown], [POBZip], [PassportExpiredDate], [PassportIssuedDate], [PassportIssuedPlaceCountry_Id], [PassportIssuedPlaceTown], [PassportIssuedPlaceZip], [PassportNumber], [Religion_Id], [TaxCode], [Third_Id], [Version])
SELECT s.[Id], s.[Category_Id], s.[Code], s.[Created], s.[CreatedBy], s.[DOB], s.[Ethenicity_Id], s.[GLAccount_Id], s.[Gender_Id], s.[IdIssuedDate], s.[IdentificationExpiredDate], s.[IdentificationNumber], s.[IdentificationPlaceCountry_Id], s.[IdentificationPlaceTown], s.[IdentificationPlaceZip], s.[IsHidden], s.[IsLock], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Nationality_Id], s.[Nickname], s.[POBCountry_Id], s.[POBTown], s.[POBZip], s.[PassportExpiredDate], s.[PassportIssuedDate], s.[PassportIssuedPlaceCountry_Id], s.[PassportIssuedPlaceTown], s.[PassportIssuedPlaceZip], s.[PassportNumber], s.[Religion_Id], s.[TaxCode], s.[Third_Id], s.[Version] FROM [$(TempDB)].[dbo].[Person] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Person] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[PersonAllowanceAndExpense] ([Id], [AllowanceAndExpense_Id], [BaseAmount], [BaseAmount2], [BaseAmountCurrency], [Created], [CreatedBy], [Currency_Id], [GrossAmount], [GrossAmount2], [GrossAmountCurrency], [Index], [IsClose], [IsValid], [Modified], [ModifiedBy], [Person_Id], [ValidFrom], [ValidTo], [Version])
SELECT s.[Id], s.[AllowanceAndExpense_Id], s.[BaseAmount], s.[BaseAmount2], s.[BaseAmountCurrency], s.[Created], s.[CreatedBy], s.[Currency_Id], s.[GrossAmount], s.[GrossAmount2], s.[GrossAmountCurrency], s.[Index], s.[IsClose], s.[IsValid], s.[Modified], s.[ModifiedBy], s.[Person_Id], s.[ValidFrom], s.[ValidTo], s.[Version] FROM [$(TempDB)].[dbo].[PersonAllowanceAndExpense] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[PersonAllowanceAndExpense] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[PersonDaysOffAllowance] ([Id], [Allowance_Id], [Created], [CreatedBy], [Index], [IsClose], [IsValid], [Modified], [ModifiedBy], [Person_Id], [ValidFrom], [ValidTo], [Version])
SELECT s.[Id], s.[Allowance_Id], s.[Created], s.[CreatedBy], s.[Index], s.[IsClose], s.[IsValid], s.[Modified], s.[ModifiedBy], s.[Person_Id], s.[ValidFrom], s.[ValidTo], s.[Version] FROM [$(TempDB)].[dbo].[PersonDaysOffAllowance] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[PersonDaysOffAllowance] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[PersonEducationHistory] ([Id], [Certification_Id], [Created], [CreatedBy], [Description], [From], [LineOrder], [Major_Id], [Memo], [MemoType], [Modified], [ModifiedBy], [Person_Id], [PlacesCertification_Id], [To], [Version])
SELECT s.[Id], s.[Certification_Id], s.[Created], s.[CreatedBy], s.[Description], s.[From], s.[LineOrder], s.[Major_Id], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Person_Id], s.[PlacesCertification_Id], s.[To], s.[Version] FROM [$(TempDB)].[dbo].[PersonEducationHistory] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[PersonEducationHistory] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[PersonSchedule] ([Id], [Created], [CreatedBy], [Index], [IsClose], [IsValid], [Modified], [ModifiedBy], [Person_Id], [Schedule_Id], [ValidFrom], [ValidTo], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[Index], s.[IsClose], s.[IsValid], s.[Modified], s.[ModifiedBy], s.[Person_Id], s.[Schedule_Id], s.[ValidFrom], s.[ValidTo], s.[Version] FROM [$(TempDB)].[dbo].[PersonSchedule] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[PersonSchedule] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[PersonTrackingDetail] ([Id], [Created], [CreatedBy], [FromTime], [Index], [Modified], [ModifiedBy], [PersonTrackingHeader_Id], [ToTime], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[FromTime], s.[Index], s.[Modified], s.[ModifiedBy], s.[PersonTrackingHeader_Id], s.[ToTime], s.[Version] FROM [$(TempDB)].[dbo].[PersonTrackingDetail] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[PersonTrackingDetail] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[PersonTrackingHeader] ([Id], [CalTotalDetail], [CalTotalPeriod], [CalTotalStartEnd], [Created], [CreatedBy], [Date], [IsApproved], [IsClose], [Modified], [ModifiedBy], [Person_Id], [SubType], [ToralHour], [TotalDay], [TotalMinute], [Type], [Version])
SELECT s.[Id], s.[CalTotalDetail], s.[CalTotalPeriod], s.[CalTotalStartEnd], s.[Created], s.[CreatedBy], s.[Date], s.[IsApproved], s.[IsClose], s.[Modified], s.[ModifiedBy], s.[Person_Id], s.[SubType], s.[ToralHour], s.[TotalDay], s.[TotalMinute], s.[Type], s.[Version] FROM [$(TempDB)].[dbo].[PersonTrackingHeader] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[PersonTrackingHeader] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[PersonWorkingHistory] ([Id], [Created], [CreatedBy], [Department_Id], [Description], [From], [LineOrder], [Memo], [MemoType], [Modified], [ModifiedBy], [Person_Id], [Position_Id], [Profession_Id], [Title], [To], [Version], [WorkedAddress_Id], [WorkedContact_Id])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[Department_Id], s.[Description], s.[From], s.[LineOrder], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Person_Id], s.[Position_Id], s.[Profession_Id], s.[Title], s.[To], s.[Version], s.[WorkedAddress_Id], s.[WorkedContact_Id] FROM [$(TempDB)].[dbo].[PersonWorkingHistory] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[PersonWorkingHistory] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Prospect] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Prospect] ([Id], [Agent_Id], [Code], [Created], [CreatedBy], [Folder_Id], [IsHidden], [IsLocked], [IsTemplate], [Memo], [MemoType], [Modified], [ModifiedBy], [Third_Id], [VatApplicable], [Version])
SELECT s.[Id], s.[Agent_Id], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[IsHidden], s.[IsLocked], s.[IsTemplate], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Third_Id], s.[VatApplicable], s.[Version] FROM [$(TempDB)].[dbo].[Prospect] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Prospect] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[Reminder] ([Id], [Address_Id], [Created], [CreatedBy], [Delay], [Description], [End], [Frequency], [IsClosed], [IsIgnored], [Modified], [ModifiedBy], [Note], [Priority_Id], [ReminderDate], [ReminderTime], [RepeatDate], [RepeatDay], [RepeatEndDate], [RepeatEvery], [RepeatMonth], [RepeatOrder], [Version])
SELECT s.[Id], s.[Address_Id], s.[Created], s.[CreatedBy], s.[Delay], s.[Description], s.[End], s.[Frequency], s.[IsClosed], s.[IsIgnored], s.[Modified], s.[ModifiedBy], s.[Note], s.[Priority_Id], s.[ReminderDate], s.[ReminderTime], s.[RepeatDate], s.[RepeatDay], s.[RepeatEndDate], s.[RepeatEvery], s.[RepeatMonth], s.[RepeatOrder], s.[Version] FROM [$(TempDB)].[dbo].[Reminder] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Reminder] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[ReminderHistory] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[ReminderHistory] ([Id], [Amount], [Contact_Id], [Created], [CreatedBy], [Customer_Id], [Date], [EmailAddress], [FileName], [FileType], [Folder_Id], [Modified], [ModifiedBy], [ReminderLevel], [SentSuccesfully], [Title], [Version])
SELECT s.[Id], s.[Amount], s.[Contact_Id], s.[Created], s.[CreatedBy], s.[Customer_Id], s.[Date], s.[EmailAddress], s.[FileName], s.[FileType], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[ReminderLevel], s.[SentSuccesfully], s.[Title], s.[Version] FROM [$(TempDB)].[dbo].[ReminderHistory] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ReminderHistory] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[RemindersCustomer] ([Id], [AccountingContact_Id], [Balance], [Contact_Id], [Cost], [Created], [CreatedBy], [Customer_Id], [Due], [Email], [Falling], [Interest], [Modified], [ModifiedBy], [Other], [Process_Id], [RealCost], [ReceivedLevel], [Select], [SentLevel], [Status], [TransAmount], [TransDueLess30], [TransDueMore30], [TransDueMore60], [TransDueMore90], [TransFallingLess30], [TransFallingMore30], [Version])
SELECT s.[Id], s.[AccountingContact_Id], s.[Balance], s.[Contact_Id], s.[Cost], s.[Created], s.[CreatedBy], s.[Customer_Id], s.[Due], s.[Email], s.[Falling], s.[Interest], s.[Modified], s.[ModifiedBy], s.[Other], s.[Process_Id], s.[RealCost], s.[ReceivedLevel], s.[Select], s.[SentLevel], s.[Status], s.[TransAmount], s.[TransDueLess30], s.[TransDueMore30], s.[TransDueMore60], s.[TransDueMore90], s.[TransFallingLess30], s.[TransFallingMore30], s.[Version] FROM [$(TempDB)].[dbo].[RemindersCustomer] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[RemindersCustomer] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[RemindersTransaction] ([Id], [Cost], [Created], [CreatedBy], [Due], [DueLess30], [DueMore30], [DueMore60], [DueMore90], [Falling], [FallingLess30], [FallingMore30], [GLTrans_Id], [Interest], [Modified], [ModifiedBy], [Other], [Select], [Version])
SELECT s.[Id], s.[Cost], s.[Created], s.[CreatedBy], s.[Due], s.[DueLess30], s.[DueMore30], s.[DueMore60], s.[DueMore90], s.[Falling], s.[FallingLess30], s.[FallingMore30], s.[GLTrans_Id], s.[Interest], s.[Modified], s.[ModifiedBy], s.[Other], s.[Select], s.[Version] FROM [$(TempDB)].[dbo].[RemindersTransaction] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[RemindersTransaction] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[ReservationDetail] ([Id], [Created], [CreatedBy], [Modified], [ModifiedBy], [Person_Id], [ReservationHeader_Id], [User_Id], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[Modified], s.[ModifiedBy], s.[Person_Id], s.[ReservationHeader_Id], s.[User_Id], s.[Version] FROM [$(TempDB)].[dbo].[ReservationDetail] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ReservationDetail] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[ReservationHeader] ([Id], [Created], [CreatedBy], [Item_Id], [MaxCount], [MinCount], [Modified], [ModifiedBy], [ValidFromDate], [ValidFromTime], [ValidToDate], [ValidToTime], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[Item_Id], s.[MaxCount], s.[MinCount], s.[Modified], s.[ModifiedBy], s.[ValidFromDate], s.[ValidFromTime], s.[ValidToDate], s.[ValidToTime], s.[Version] FROM [$(TempDB)].[dbo].[ReservationHeader] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ReservationHeader] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Resultset] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Resultset] ([Id], [Created], [CreatedBy], [Expires], [Folder_Id], [Job_Id], [Modified], [ModifiedBy], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[Expires], '$(TargetFolder)', s.[Job_Id], s.[Modified], s.[ModifiedBy], s.[Version] FROM [$(TempDB)].[dbo].[Resultset] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Resultset] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[ResultsetItem] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[ResultsetItem] ([Id], [Created], [CreatedBy], [Folder_Id], [ItemType], [Modified], [ModifiedBy], [Resultset_Id], [Version], [bool0], [bool1], [bool2], [bool3], [bool4], [bool5], [bool6], [bool7], [bool8], [bool9], [datetime0], [datetime1], [datetime2], [datetime3], [datetime4], [datetime5], [datetime6], [datetime7], [datetime8], [datetime9], [decimal0], [decimal1], [decimal10], [decimal11], [decimal12], [decimal13], [decimal14], [decimal15], [decimal16], [decimal17], [decimal18], [decimal19], [decimal2], [decimal20], [decimal21], [decimal22], [decimal23], [decimal24], [decimal25], [decimal3], [decimal4], [decimal5], [decimal6], [decimal7], [decimal8], [decimal9], [int0], [int1], [int2], [int3], [int4], [int5], [int6], [int7], [int8], [int9], [longstring0], [longstring1], [longstring2], [longstring3], [longstring4], [longstring5], [longstring6], [longstring7], [longstring8], [longstring9], [note0], [note1], [note2], [note3], [note4], [ref0], [ref1], [ref2], [ref3], [ref4], [ref5], [ref6], [ref7], [ref8], [ref9], [string0], [string1], [string10], [string11], [string12], [string13], [string14], [string15], [string16], [string17], [string18], [string19], [string2], [string3], [string4], [string5], [string6], [string7], [string8], [string9])
SELECT s.[Id], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[ItemType], s.[Modified], s.[ModifiedBy], s.[Resultset_Id], s.[Version], s.[bool0], s.[bool1], s.[bool2], s.[bool3], s.[bool4], s.[bool5], s.[bool6], s.[bool7], s.[bool8], s.[bool9], s.[datetime0], s.[datetime1], s.[datetime2], s.[datetime3], s.[datetime4], s.[datetime5], s.[datetime6], s.[datetime7], s.[datetime8], s.[datetime9], s.[decimal0], s.[decimal1], s.[decimal10], s.[decimal11], s.[decimal12], s.[decimal13], s.[decimal14], s.[decimal15], s.[decimal16], s.[decimal17], s.[decimal18], s.[decimal19], s.[decimal2], s.[decimal20], s.[decimal21], s.[decimal22], s.[decimal23], s.[decimal24], s.[decimal25], s.[decimal3], s.[decimal4], s.[decimal5], s.[decimal6], s.[decimal7], s.[decimal8], s.[decimal9], s.[int0], s.[int1], s.[int2], s.[int3], s.[int4], s.[int5], s.[int6], s.[int7], s.[int8], s.[int9], s.[longstring0], s.[longstring1], s.[longstring2], s.[longstring3], s.[longstring4], s.[longstring5], s.[longstring6], s.[longstring7], s.[longstring8], s.[longstring9], s.[note0], s.[note1], s.[note2], s.[note3], s.[note4], s.[ref0], s.[ref1], s.[ref2], s.[ref3], s.[ref4], s.[ref5], s.[ref6], s.[ref7], s.[ref8], s.[ref9], s.[string0], s.[string1], s.[string10], s.[string11], s.[string12], s.[string13], s.[string14], s.[string15], s.[string16], s.[string17], s.[string18], s.[string19], s.[string2], s.[string3], s.[string4], s.[string5], s.[string6], s.[string7], s.[string8], s.[string9] FROM [$(TempDB)].[dbo].[ResultsetItem] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ResultsetItem] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[Schedule] ([Id], [Code], [Coefficient], [Created], [CreatedBy], [EndBreakTime], [EndTime], [IsOpen], [Memo], [MemoType], [Modified], [ModifiedBy], [Name], [StartBreakTime], [StartTime], [Version])
SELECT s.[Id], s.[Code], s.[Coefficient], s.[Created], s.[CreatedBy], s.[EndBreakTime], s.[EndTime], s.[IsOpen], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Name], s.[StartBreakTime], s.[StartTime], s.[Version] FROM [$(TempDB)].[dbo].[Schedule] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Schedule] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[SodaMapping] ([Id], [Created], [CreatedBy], [Destination], [Modified], [ModifiedBy], [Source], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[Destination], s.[Modified], s.[ModifiedBy], s.[Source], s.[Version] FROM [$(TempDB)].[dbo].[SodaMapping] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[SodaMapping] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[StockTransaction] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[StockTransaction] ([Id], [Cost], [CostOfGoods], [Created], [CreatedBy], [Date], [DocumentDetail_Id], [Folder_Id], [ItemBatchSerial_Id], [Item_Id], [JournalLog_Id], [Modified], [ModifiedBy], [Order], [Quantity], [QuantityInStock], [QuantityReserved], [RecomputeNextTransactions], [StockTransaction_Id], [Taxes], [Type], [ValueAveragePurchasePrice], [ValueFIFO], [ValueOther], [ValueWAP], [Version], [Warehouse_Id])
SELECT s.[Id], s.[Cost], s.[CostOfGoods], s.[Created], s.[CreatedBy], s.[Date], s.[DocumentDetail_Id], '$(TargetFolder)', s.[ItemBatchSerial_Id], s.[Item_Id], s.[JournalLog_Id], s.[Modified], s.[ModifiedBy], s.[Order], s.[Quantity], s.[QuantityInStock], s.[QuantityReserved], s.[RecomputeNextTransactions], s.[StockTransaction_Id], s.[Taxes], s.[Type], s.[ValueAveragePurchasePrice], s.[ValueFIFO], s.[ValueOther], s.[ValueWAP], s.[Version], s.[Warehouse_Id] FROM [$(TempDB)].[dbo].[StockTransaction] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[StockTransaction] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Supplier] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Supplier] ([Id], [Agent_Id], [Code], [CommodityCode], [ConditionalDiscountDays], [ConditionalDiscountRate], [Created], [CreatedBy], [CreditLimit], [DeliveryTerm_Id], [DiscountRate], [Folder_Id], [GLAccount2_Id], [GLAccount_Id], [GLTemplate_Id], [GlobalDiscountRate], [IsHidden], [IsInvoiceApproval], [IsLocked], [IsPaymentBlocked], [IsTemplate], [IsWorkplace], [Memo], [MemoType], [Modified], [ModifiedBy], [PayCode_Id], [PayMode_Id], [PayTerm_Id], [SupplierCategory_Id], [ThirdAccountGroup_Id], [Third_Id], [VatApplicable], [Vat_Id], [Version], [WorkplaceWarehouse_Id])
SELECT s.[Id], s.[Agent_Id], s.[Code], s.[CommodityCode], s.[ConditionalDiscountDays], s.[ConditionalDiscountRate], s.[Created], s.[CreatedBy], s.[CreditLimit], s.[DeliveryTerm_Id], s.[DiscountRate], '$(TargetFolder)', s.[GLAccount2_Id], s.[GLAccount_Id], s.[GLTemplate_Id], s.[GlobalDiscountRate], s.[IsHidden], s.[IsInvoiceApproval], s.[IsLocked], s.[IsPaymentBlocked], s.[IsTemplate], s.[IsWorkplace], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[PayCode_Id], s.[PayMode_Id], s.[PayTerm_Id], s.[SupplierCategory_Id], s.[ThirdAccountGroup_Id], s.[Third_Id], s.[VatApplicable], s.[Vat_Id], s.[Version], s.[WorkplaceWarehouse_Id] FROM [$(TempDB)].[dbo].[Supplier] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Supplier] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[SupplierBalance] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[SupplierBalance] ([Id], [BookPeriod_Id], [BookYear_Id], [Created], [CreatedBy], [Credit], [Debit], [Folder_Id], [Modified], [ModifiedBy], [Parent_Id], [Total], [Version])
SELECT s.[Id], s.[BookPeriod_Id], s.[BookYear_Id], s.[Created], s.[CreatedBy], s.[Credit], s.[Debit], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Parent_Id], s.[Total], s.[Version] FROM [$(TempDB)].[dbo].[SupplierBalance] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[SupplierBalance] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[SupplierBalanceCurrency] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[SupplierBalanceCurrency] ([Id], [BookPeriod_Id], [BookYear_Id], [Created], [CreatedBy], [Credit], [Debit], [Folder_Id], [IsAmount2], [Modified], [ModifiedBy], [Parent_Id], [Total], [Version])
SELECT s.[Id], s.[BookPeriod_Id], s.[BookYear_Id], s.[Created], s.[CreatedBy], s.[Credit], s.[Debit], '$(TargetFolder)', s.[IsAmount2], s.[Modified], s.[ModifiedBy], s.[Parent_Id], s.[Total], s.[Version] FROM [$(TempDB)].[dbo].[SupplierBalanceCurrency] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[SupplierBalanceCurrency] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[SupplierBalance_Tot] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[SupplierBalance_Tot] ([Id], [BookYear_Id], [Created], [CreatedBy], [Final], [FinalCredit], [FinalDebit], [Folder_Id], [Initial], [Modified], [ModifiedBy], [Parent_Id], [Total], [TotalCredit], [TotalDebit], [Version])
SELECT s.[Id], s.[BookYear_Id], s.[Created], s.[CreatedBy], s.[Final], s.[FinalCredit], s.[FinalDebit], '$(TargetFolder)', s.[Initial], s.[Modified], s.[ModifiedBy], s.[Parent_Id], s.[Total], s.[TotalCredit], s.[TotalDebit], s.[Version] FROM [$(TempDB)].[dbo].[SupplierBalance_Tot] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[SupplierBalance_Tot] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[SupplierBalance_TotCurrency] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[SupplierBalance_TotCurrency] ([Id], [BookYear_Id], [Created], [CreatedBy], [Final], [FinalCredit], [FinalDebit], [Folder_Id], [Initial], [IsAmount2], [Modified], [ModifiedBy], [Parent_Id], [Total], [TotalCredit], [TotalDebit], [Version])
SELECT s.[Id], s.[BookYear_Id], s.[Created], s.[CreatedBy], s.[Final], s.[FinalCredit], s.[FinalDebit], '$(TargetFolder)', s.[Initial], s.[IsAmount2], s.[Modified], s.[ModifiedBy], s.[Parent_Id], s.[Total], s.[TotalCredit], s.[TotalDebit], s.[Version] FROM [$(TempDB)].[dbo].[SupplierBalance_TotCurrency] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[SupplierBalance_TotCurrency] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[SupplierReference] ([Id], [AccountReference], [Account_Id], [Created], [CreatedBy], [IsFromWb], [Modified], [ModifiedBy], [ParentAccount_Id], [Provider_Id], [Supplier_Id], [Version])
SELECT s.[Id], s.[AccountReference], s.[Account_Id], s.[Created], s.[CreatedBy], s.[IsFromWb], s.[Modified], s.[ModifiedBy], s.[ParentAccount_Id], s.[Provider_Id], s.[Supplier_Id], s.[Version] FROM [$(TempDB)].[dbo].[SupplierReference] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[SupplierReference] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Tariff] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Tariff] ([Id], [Code], [Created], [CreatedBy], [Currency_Id], [Folder_Id], [Index], [Modified], [ModifiedBy], [Name], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], s.[Currency_Id], '$(TargetFolder)', s.[Index], s.[Modified], s.[ModifiedBy], s.[Name], s.[Version] FROM [$(TempDB)].[dbo].[Tariff] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Tariff] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[Task] ([Id], [AddressType], [Address_Id], [Category_Id], [Created], [CreatedBy], [Description], [DocumentDetail_Id], [DueDate], [Duration], [EndDate], [EndTime], [ExternalCode], [ForAgent_Id], [ForContact_Id], [ForCustomer_Id], [ForPerson_Id], [ForProspect_Id], [ForSupplier_Id], [ForUser_Id], [IsFirstTask], [IsOpen], [IsTimeTracking], [Modified], [ModifiedBy], [Opportunity_Id], [Priority_Id], [QtyToBill], [Repeat], [StartDate], [StartTime], [Status_Id], [Ticket_Id], [ToBill], [Type_Id], [Version])
SELECT s.[Id], s.[AddressType], s.[Address_Id], s.[Category_Id], s.[Created], s.[CreatedBy], s.[Description], s.[DocumentDetail_Id], s.[DueDate], s.[Duration], s.[EndDate], s.[EndTime], s.[ExternalCode], s.[ForAgent_Id], s.[ForContact_Id], s.[ForCustomer_Id], s.[ForPerson_Id], s.[ForProspect_Id], s.[ForSupplier_Id], s.[ForUser_Id], s.[IsFirstTask], s.[IsOpen], s.[IsTimeTracking], s.[Modified], s.[ModifiedBy], s.[Opportunity_Id], s.[Priority_Id], s.[QtyToBill], s.[Repeat], s.[StartDate], s.[StartTime], s.[Status_Id], s.[Ticket_Id], s.[ToBill], s.[Type_Id], s.[Version] FROM [$(TempDB)].[dbo].[Task] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Task] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[TaskRecurrence] ([Id], [Created], [CreatedBy], [EndDate], [Modified], [ModifiedBy], [PlanAt], [Repeat], [RepeatEvery], [Task_Id], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[EndDate], s.[Modified], s.[ModifiedBy], s.[PlanAt], s.[Repeat], s.[RepeatEvery], s.[Task_Id], s.[Version] FROM [$(TempDB)].[dbo].[TaskRecurrence] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[TaskRecurrence] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Template] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Template] ([Id], [Code], [Counter], [Created], [CreatedBy], [Currency_Id], [Customer_Id], [Flag], [Folder_Id], [GLTemplate_Id], [IType], [IsHidden], [Memo], [MemoType], [Modified], [ModifiedBy], [Name], [Order], [Supplier_Id], [Version])
SELECT s.[Id], s.[Code], s.[Counter], s.[Created], s.[CreatedBy], s.[Currency_Id], s.[Customer_Id], s.[Flag], '$(TargetFolder)', s.[GLTemplate_Id], s.[IType], s.[IsHidden], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Name], s.[Order], s.[Supplier_Id], s.[Version] FROM [$(TempDB)].[dbo].[Template] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Template] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Third] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Third] ([Id], [Code], [Created], [CreatedBy], [Currency_Id], [Folder_Id], [Language_Id], [Modified], [ModifiedBy], [Name], [ThirdCivility_Id], [VatCountry_Id], [VatNumber], [Version], [WebSite])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], s.[Currency_Id], '$(TargetFolder)', s.[Language_Id], s.[Modified], s.[ModifiedBy], s.[Name], s.[ThirdCivility_Id], s.[VatCountry_Id], s.[VatNumber], s.[Version], s.[WebSite] FROM [$(TempDB)].[dbo].[Third] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Third] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[ThirdAccountGroup] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[ThirdAccountGroup] ([Id], [Code], [Created], [CreatedBy], [Folder_Id], [InputType], [Modified], [ModifiedBy], [Name], [Version])
SELECT s.[Id], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[InputType], s.[Modified], s.[ModifiedBy], s.[Name], s.[Version] FROM [$(TempDB)].[dbo].[ThirdAccountGroup] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[ThirdAccountGroup] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Third_Address] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Third_Address] ([Id], [Address_Id], [Created], [CreatedBy], [Folder_Id], [Index], [IsDelivering], [IsDeliveringDefault], [IsInvoicing], [IsInvoicingDefault], [IsPosting], [IsPostingDefault], [Modified], [ModifiedBy], [Third_Id], [Version])
SELECT s.[Id], s.[Address_Id], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Index], s.[IsDelivering], s.[IsDeliveringDefault], s.[IsInvoicing], s.[IsInvoicingDefault], s.[IsPosting], s.[IsPostingDefault], s.[Modified], s.[ModifiedBy], s.[Third_Id], s.[Version] FROM [$(TempDB)].[dbo].[Third_Address] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Third_Address] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Third_Contact] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Third_Contact] ([Id], [Contact_Id], [Created], [CreatedBy], [Folder_Id], [Index], [IsDefaultAccounting], [IsDefaultCommercial], [IsDefaultDelivery], [IsDefaultInvoicing], [Modified], [ModifiedBy], [Third_Id], [Version])
SELECT s.[Id], s.[Contact_Id], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Index], s.[IsDefaultAccounting], s.[IsDefaultCommercial], s.[IsDefaultDelivery], s.[IsDefaultInvoicing], s.[Modified], s.[ModifiedBy], s.[Third_Id], s.[Version] FROM [$(TempDB)].[dbo].[Third_Contact] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Third_Contact] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[Ticket] ([Id], [Created], [CreatedBy], [Date], [Description], [IsOpen], [Modified], [ModifiedBy], [Name], [Number], [Opportunity_Id], [Priority_Id], [Status_Id], [Type_Id], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[Date], s.[Description], s.[IsOpen], s.[Modified], s.[ModifiedBy], s.[Name], s.[Number], s.[Opportunity_Id], s.[Priority_Id], s.[Status_Id], s.[Type_Id], s.[Version] FROM [$(TempDB)].[dbo].[Ticket] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Ticket] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[Tracking] ([Id], [Assignee_Id], [Created], [CreatedBy], [Description], [EndDate], [EndTime], [EstimateType], [EstimateValue], [Index], [Modified], [ModifiedBy], [QuantityToBill], [Reason_Id], [StartDate], [StartTime], [TaskStatus_Id], [Task_Id], [ToBill], [Version])
SELECT s.[Id], s.[Assignee_Id], s.[Created], s.[CreatedBy], s.[Description], s.[EndDate], s.[EndTime], s.[EstimateType], s.[EstimateValue], s.[Index], s.[Modified], s.[ModifiedBy], s.[QuantityToBill], s.[Reason_Id], s.[StartDate], s.[StartTime], s.[TaskStatus_Id], s.[Task_Id], s.[ToBill], s.[Version] FROM [$(TempDB)].[dbo].[Tracking] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Tracking] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[TrackingType] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[TrackingType] ([Id], [BackColor], [Code], [Created], [CreatedBy], [Folder_Id], [ForeColor], [IType], [IsHidden], [Memo], [MemoType], [Modified], [ModifiedBy], [Name], [Order], [SubType], [Version])
SELECT s.[Id], s.[BackColor], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[ForeColor], s.[IType], s.[IsHidden], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Name], s.[Order], s.[SubType], s.[Version] FROM [$(TempDB)].[dbo].[TrackingType] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[TrackingType] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[Type_Language] ([Id], [Language_Id], [Type_Id])
SELECT s.[Id], s.[Language_Id], s.[Type_Id] FROM [$(TempDB)].[dbo].[Type_Language] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Type_Language] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Vat] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Vat] ([Id], [BaseCompute], [BaseCreditNoteField], [BaseInvoiceField], [CentralAccountType2_Id], [CentralAccountType3_Id], [CentralAccountType4_Id], [CentralAccountType_Id], [Code], [Community], [Created], [CreatedBy], [DeductibilityRate], [DeductionType], [Description], [Folder_Id], [GLAccountValidPrefix], [IType], [IdentificationCode], [InputType], [IntracomStatus], [InvoiceNote], [IsCustomized], [IsHidden], [IsInAnnualVatList], [IsInTurnOver], [IsIntrastat], [IsInvertedBehavior], [IsLocked], [IsMoss], [IsVatConsistency], [IsVatInCashBookOrPrincipalJournal], [Modified], [ModifiedBy], [Note], [ParentIndex], [Parent_Id], [Rate], [TaxCompute], [TaxCreditNoteField], [TaxInvoiceField], [TaxType], [TreeLevel], [TreeLibDesc], [ValidFrom], [ValidTo], [Vat_Id], [Version])
SELECT s.[Id], s.[BaseCompute], s.[BaseCreditNoteField], s.[BaseInvoiceField], s.[CentralAccountType2_Id], s.[CentralAccountType3_Id], s.[CentralAccountType4_Id], s.[CentralAccountType_Id], s.[Code], s.[Community], s.[Created], s.[CreatedBy], s.[DeductibilityRate], s.[DeductionType], s.[Description], '$(TargetFolder)', s.[GLAccountValidPrefix], s.[IType], s.[IdentificationCode], s.[InputType], s.[IntracomStatus], s.[InvoiceNote], s.[IsCustomized], s.[IsHidden], s.[IsInAnnualVatList], s.[IsInTurnOver], s.[IsIntrastat], s.[IsInvertedBehavior], s.[IsLocked], s.[IsMoss], s.[IsVatConsistency], s.[IsVatInCashBookOrPrincipalJournal], s.[Modified], s.[ModifiedBy], s.[Note], s.[ParentIndex], s.[Parent_Id], s.[Rate], s.[TaxCompute], s.[TaxCreditNoteField], s.[TaxInvoiceField], s.[TaxType], s.[TreeLevel], s.[TreeLibDesc], s.[ValidFrom], s.[ValidTo], s.[Vat_Id], s.[Version] FROM [$(TempDB)].[dbo].[Vat] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Vat] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[VatAnnualList] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[VatAnnualList] ([Id], [AdministrationHistory_Id], [Created], [CreatedBy], [CustomerCode], [CustomerName], [CustomerTurnover], [CustomerTurnover2], [CustomerVatAmount], [CustomerVatAmount2], [CustomerVatCountryCode], [CustomerVatNumber], [Folder_Id], [IsAddedByUser], [Modified], [ModifiedBy], [Version])
SELECT s.[Id], s.[AdministrationHistory_Id], s.[Created], s.[CreatedBy], s.[CustomerCode], s.[CustomerName], s.[CustomerTurnover], s.[CustomerTurnover2], s.[CustomerVatAmount], s.[CustomerVatAmount2], s.[CustomerVatCountryCode], s.[CustomerVatNumber], '$(TargetFolder)', s.[IsAddedByUser], s.[Modified], s.[ModifiedBy], s.[Version] FROM [$(TempDB)].[dbo].[VatAnnualList] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[VatAnnualList] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[VatErrorHistory] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[VatErrorHistory] ([Id], [AdministrationHistory_Id], [Amount], [CheckCode], [Created], [CreatedBy], [CustomerCode], [CustomerName], [CustomerVatCountryCode], [CustomerVatNumber], [ErrorType], [Folder_Id], [Modified], [ModifiedBy], [Version])
SELECT s.[Id], s.[AdministrationHistory_Id], s.[Amount], s.[CheckCode], s.[Created], s.[CreatedBy], s.[CustomerCode], s.[CustomerName], s.[CustomerVatCountryCode], s.[CustomerVatNumber], s.[ErrorType], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Version] FROM [$(TempDB)].[dbo].[VatErrorHistory] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[VatErrorHistory] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[VatIntracomList] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[VatIntracomList] ([Id], [AdministrationHistory_Id], [Created], [CreatedBy], [CustomerAmount], [CustomerAmount2], [CustomerCode], [CustomerName], [CustomerVatCountryCode], [CustomerVatNumber], [Folder_Id], [IsAddedByUser], [Modified], [ModifiedBy], [OperationType], [RelatedPeriod], [RelatedYear], [Version])
SELECT s.[Id], s.[AdministrationHistory_Id], s.[Created], s.[CreatedBy], s.[CustomerAmount], s.[CustomerAmount2], s.[CustomerCode], s.[CustomerName], s.[CustomerVatCountryCode], s.[CustomerVatNumber], '$(TargetFolder)', s.[IsAddedByUser], s.[Modified], s.[ModifiedBy], s.[OperationType], s.[RelatedPeriod], s.[RelatedYear], s.[Version] FROM [$(TempDB)].[dbo].[VatIntracomList] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[VatIntracomList] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[VatStatementList] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[VatStatementList] ([Id], [AdministrationHistory_Id], [Amount], [AmountCalc], [AmountDiff], [Created], [CreatedBy], [Folder_Id], [GridNumber], [IsAddedByUser], [Modified], [ModifiedBy], [Version])
SELECT s.[Id], s.[AdministrationHistory_Id], s.[Amount], s.[AmountCalc], s.[AmountDiff], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[GridNumber], s.[IsAddedByUser], s.[Modified], s.[ModifiedBy], s.[Version] FROM [$(TempDB)].[dbo].[VatStatementList] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[VatStatementList] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[vCustomerAcc] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[vCustomerAcc] ([Id], [Agent_Id], [Code], [CommodityCode], [ConditionalDiscountDays], [ConditionalDiscountRate], [Created], [CreatedBy], [CreditLimit], [CustomerCategory_Id], [DeliveryTerm_Id], [DiscountCategory_Id], [DiscountRate], [ElectronicInvoiceFormat], [Folder_Id], [GLAccount2_Id], [GLAccount_Id], [GLTemplate_Id], [GlobalDiscountRate], [IncludePDF], [IsGroupDeliveryAllowed], [IsGroupDeliveryDifferentAddress], [IsGroupDeliveryDifferentAgent], [IsGroupDeliveryDifferentReference], [IsGroupOrderAllowed], [IsGroupOrderDifferentAgent], [IsGroupOrderDifferentReference], [IsHidden], [IsLocked], [IsPartialDelivery], [IsPartialDeliveryClosed], [IsReminderBlocked], [LastReminderDate], [LastReminderLevel], [Memo], [MemoType], [Modified], [ModifiedBy], [PayCode_Id], [PayMode_Id], [PayTerm_Id], [Tariff_Id], [ThirdAccountGroup_Id], [Third_Id], [VatApplicable], [Vat_Id], [Version])
SELECT s.[Id], s.[Agent_Id], s.[Code], s.[CommodityCode], s.[ConditionalDiscountDays], s.[ConditionalDiscountRate], s.[Created], s.[CreatedBy], s.[CreditLimit], s.[CustomerCategory_Id], s.[DeliveryTerm_Id], s.[DiscountCategory_Id], s.[DiscountRate], s.[ElectronicInvoiceFormat], '$(TargetFolder)', s.[GLAccount2_Id], s.[GLAccount_Id], s.[GLTemplate_Id], s.[GlobalDiscountRate], s.[IncludePDF], s.[IsGroupDeliveryAllowed], s.[IsGroupDeliveryDifferentAddress], s.[IsGroupDeliveryDifferentAgent], s.[IsGroupDeliveryDifferentReference], s.[IsGroupOrderAllowed], s.[IsGroupOrderDifferentAgent], s.[IsGroupOrderDifferentReference], s.[IsHidden], s.[IsLocked], s.[IsPartialDelivery], s.[IsPartialDeliveryClosed], s.[IsReminderBlocked], s.[LastReminderDate], s.[LastReminderLevel], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[PayCode_Id], s.[PayMode_Id], s.[PayTerm_Id], s.[Tariff_Id], s.[ThirdAccountGroup_Id], s.[Third_Id], s.[VatApplicable], s.[Vat_Id], s.[Version] FROM [$(TempDB)].[dbo].[vCustomerAcc] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[vCustomerAcc] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[vGLAccount] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[vGLAccount] ([Id], [AccountSide], [AccountType], [CentralAccountType_Id], [Code], [Created], [CreatedBy], [Currency_Id], [DeductibilityRate_Id], [Folder_Id], [GLAccount2_Id], [GLAccount3_Id], [GLAccount4_Id], [GLAccount_Id], [GLCategory_Id], [IsDisallowedExpense], [IsHidden], [IsLocked], [IsPrintSum], [IsResultAccount], [IsTitle], [IsToMatch], [Memo], [MemoType], [Modified], [ModifiedBy], [Name], [Title_Id], [Vat_Id], [Version])
SELECT s.[Id], s.[AccountSide], s.[AccountType], s.[CentralAccountType_Id], s.[Code], s.[Created], s.[CreatedBy], s.[Currency_Id], s.[DeductibilityRate_Id], '$(TargetFolder)', s.[GLAccount2_Id], s.[GLAccount3_Id], s.[GLAccount4_Id], s.[GLAccount_Id], s.[GLCategory_Id], s.[IsDisallowedExpense], s.[IsHidden], s.[IsLocked], s.[IsPrintSum], s.[IsResultAccount], s.[IsTitle], s.[IsToMatch], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[Name], s.[Title_Id], s.[Vat_Id], s.[Version] FROM [$(TempDB)].[dbo].[vGLAccount] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[vGLAccount] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[vGLAccountStatistic] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[vGLAccountStatistic] ([Folder_Id], [GLAccount_Id], [GLTransHeader_Id], [JournalType], [NumberOfAllocations], [Version])
SELECT '$(TargetFolder)', s.[GLAccount_Id], s.[GLTransHeader_Id], s.[JournalType], s.[NumberOfAllocations], s.[Version] FROM [$(TempDB)].[dbo].[vGLAccountStatistic] s
GO
DELETE FROM [dbo].[vGLAccountStatisticByThird] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[vGLAccountStatisticByThird] ([Folder_Id], [GLAccount_Id], [GLTransHeader_Id], [JournalType], [LastHeaderAmount], [LastHeaderBookDate], [NumberOfAllocations], [Third_Id], [Version])
SELECT '$(TargetFolder)', s.[GLAccount_Id], s.[GLTransHeader_Id], s.[JournalType], s.[LastHeaderAmount], s.[LastHeaderBookDate], s.[NumberOfAllocations], s.[Third_Id], s.[Version] FROM [$(TempDB)].[dbo].[vGLAccountStatisticByThird] s
GO
DELETE FROM [dbo].[vSupplierAcc] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[vSupplierAcc] ([Id], [Agent_Id], [Code], [CommodityCode], [ConditionalDiscountDays], [ConditionalDiscountRate], [Created], [CreatedBy], [CreditLimit], [DeliveryTerm_Id], [DiscountRate], [Folder_Id], [GLAccount2_Id], [GLAccount_Id], [GLTemplate_Id], [GlobalDiscountRate], [IsHidden], [IsInvoiceApproval], [IsLocked], [IsPaymentBlocked], [IsTemplate], [IsWorkplace], [Memo], [MemoType], [Modified], [ModifiedBy], [PayCode_Id], [PayMode_Id], [PayTerm_Id], [SupplierCategory_Id], [ThirdAccountGroup_Id], [Third_Id], [VatApplicable], [Vat_Id], [Version], [WorkplaceWarehouse_Id])
SELECT s.[Id], s.[Agent_Id], s.[Code], s.[CommodityCode], s.[ConditionalDiscountDays], s.[ConditionalDiscountRate], s.[Created], s.[CreatedBy], s.[CreditLimit], s.[DeliveryTerm_Id], s.[DiscountRate], '$(TargetFolder)', s.[GLAccount2_Id], s.[GLAccount_Id], s.[GLTemplate_Id], s.[GlobalDiscountRate], s.[IsHidden], s.[IsInvoiceApproval], s.[IsLocked], s.[IsPaymentBlocked], s.[IsTemplate], s.[IsWorkplace], s.[Memo], s.[MemoType], s.[Modified], s.[ModifiedBy], s.[PayCode_Id], s.[PayMode_Id], s.[PayTerm_Id], s.[SupplierCategory_Id], s.[ThirdAccountGroup_Id], s.[Third_Id], s.[VatApplicable], s.[Vat_Id], s.[Version], s.[WorkplaceWarehouse_Id] FROM [$(TempDB)].[dbo].[vSupplierAcc] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[vSupplierAcc] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Warehouse] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Warehouse] ([Id], [Address_Id], [Code], [Created], [CreatedBy], [Folder_Id], [IsAvailableForAccountingInventory], [IsAvailableForFutureStock], [IsAvailableForSale], [Modified], [ModifiedBy], [Name], [Version])
SELECT s.[Id], s.[Address_Id], s.[Code], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[IsAvailableForAccountingInventory], s.[IsAvailableForFutureStock], s.[IsAvailableForSale], s.[Modified], s.[ModifiedBy], s.[Name], s.[Version] FROM [$(TempDB)].[dbo].[Warehouse] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Warehouse] d WHERE d.[Id] = s.[Id])
GO
INSERT INTO [dbo].[WorkingSchedule] ([Id], [Created], [CreatedBy], [DateEnd], [DateStart], [Department_Id], [ForContact_Id], [ForCustomer_Id], [ForPerson_Id], [ForProspect_Id], [ForSupplier_Id], [ForUser_Id], [HealhthStatus_Id], [HealthInsuranceNumber], [HealthIssuedDate], [HealthIssuedPlace_Id], [MaritalStatus_Id], [Modified], [ModifiedBy], [Order], [Position_Id], [SocialIssuedDate], [SocialNumber], [TimeEnd], [TimeStart], [Version])
SELECT s.[Id], s.[Created], s.[CreatedBy], s.[DateEnd], s.[DateStart], s.[Department_Id], s.[ForContact_Id], s.[ForCustomer_Id], s.[ForPerson_Id], s.[ForProspect_Id], s.[ForSupplier_Id], s.[ForUser_Id], s.[HealhthStatus_Id], s.[HealthInsuranceNumber], s.[HealthIssuedDate], s.[HealthIssuedPlace_Id], s.[MaritalStatus_Id], s.[Modified], s.[ModifiedBy], s.[Order], s.[Position_Id], s.[SocialIssuedDate], s.[SocialNumber], s.[TimeEnd], s.[TimeStart], s.[Version] FROM [$(TempDB)].[dbo].[WorkingSchedule] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[WorkingSchedule] d WHERE d.[Id] = s.[Id])
GO
DELETE FROM [dbo].[Zip] WHERE [Folder_Id] = '$(TargetFolder)'
GO
INSERT INTO [dbo].[Zip] ([Id], [Code], [Country_Id], [Created], [CreatedBy], [Folder_Id], [Modified], [ModifiedBy], [Name], [Version])
SELECT s.[Id], s.[Code], s.[Country_Id], s.[Created], s.[CreatedBy], '$(TargetFolder)', s.[Modified], s.[ModifiedBy], s.[Name], s.[Version] FROM [$(TempDB)].[dbo].[Zip] s WHERE NOT EXISTS (SELECT 1 FROM [dbo].[Zip] d WHERE d.[Id] = s.[Id])
GO
