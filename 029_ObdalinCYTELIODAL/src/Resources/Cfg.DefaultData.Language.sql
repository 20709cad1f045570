-- Languages of a new global database (one batch, no GO).
INSERT INTO [dbo].[Language] ([Id], [Code], [Name], [NameNative]) VALUES
    (NEWID(), N'en', N'English', N'English'),
    (NEWID(), N'fr', N'French', N'Français'),
    (NEWID(), N'nl', N'Dutch', N'Nederlands');
