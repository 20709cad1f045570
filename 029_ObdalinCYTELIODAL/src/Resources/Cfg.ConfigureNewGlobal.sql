-- First rows of a new global database (DatabaseUtility.ConfigurationGlobal): its version, the SQL server
-- that holds the folder databases and the global administrator.
INSERT INTO [dbo].[Global] ([Id], [DBOrigVersion], [DBCurrVersion], [IsUpgradeLocked]) VALUES (NEWID(), '$(Version)', '$(Version)', 0)
GO
INSERT INTO [dbo].[Server] ([Id], [Version], [Created], [Name], [Dialect], [IntegratedSec], [UserId], [Pwd])
VALUES (NEWID(), 0, GETDATE(), N'$(ServerName)', N'MsSql2005Dialect', $(IntegratedSec), N'$(SQLUser)', N'$(SQLPasword)')
GO
INSERT INTO [dbo].[User] ([Id], [Version], [Created], [Login], [Password], [FullName], [EmailAddress], [IsGlobalAdmin], [IsActivated], [Deleted])
VALUES (NEWID(), 0, GETDATE(), N'$(Login)', N'$(Password)', N'$(FullName)', N'$(Email)', 1, 1, 0)
GO
