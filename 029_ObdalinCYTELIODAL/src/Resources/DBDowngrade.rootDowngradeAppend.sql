-- The folder database keeps its own version in Root (DowngradeController sets both values).
UPDATE [dbo].[Root] SET [DBOrigVersion] = '$(DBOrigVersion)', [DBCurrVersion] = '$(DBCurrVersion)'
GO
