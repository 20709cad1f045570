-- Default currency of a new global database (one batch, no GO).
INSERT INTO [dbo].[Currency] ([Id], [CodeISO], [Name], [NumberOfDecimals]) VALUES (NEWID(), N'EUR', N'Euro', 2);
