-- Default country of a new global database, in the default currency (one batch, no GO).
INSERT INTO [dbo].[Country] ([Id], [Code], [Name], [NameDutch], [NameFrench], [IsCountry], [PhoneCode], [Currency_Id])
SELECT NEWID(), N'BE', N'Belgium', N'België', N'Belgique', 1, N'32', [Id] FROM [dbo].[Currency] WHERE [CodeISO] = N'EUR';
