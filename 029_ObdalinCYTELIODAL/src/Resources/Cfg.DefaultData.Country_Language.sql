-- Languages of the default country (one batch, no GO).
INSERT INTO [dbo].[Country_Language] ([Id], [Country_Id], [Language_Id])
SELECT NEWID(), c.[Id], l.[Id] FROM [dbo].[Country] c CROSS JOIN [dbo].[Language] l
WHERE c.[Code] = N'BE' AND l.[Code] IN (N'fr', N'nl');
