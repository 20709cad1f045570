-- Schemas of the result sets (r) and of the customisations (x), and the number increment procedure.
CREATE SCHEMA [r]
GO
CREATE SCHEMA [x]
GO
-- Hands out the next number of an auto-incremented field (see SqlCommandGenerator.AppendIncrementCommand):
-- the highest of the number last handed out (kept in the lock table row of the key), the highest numeric
-- value already in the table and the value the entity carries, plus the step. The row is locked until the
-- caller's transaction ends. Table names come bracketed from the DAL.
CREATE PROCEDURE [dbo].[NumberIncrement]
    @TableName NVARCHAR(512),
    @IncrementField NVARCHAR(128),
    @IncrementStep INT,
    @LockTableName NVARCHAR(512),
    @LockKeyField NVARCHAR(128),
    @LockKeyData NVARCHAR(512),
    @LockDataField NVARCHAR(128),
    @CurrentValue BIGINT = NULL,
    @Increment BIGINT OUTPUT
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @sql NVARCHAR(MAX), @last BIGINT, @highest BIGINT, @found INT = 0;
    SET @sql = N'SELECT @last = ' + QUOTENAME(@LockDataField) + N', @found = 1 FROM ' + @LockTableName
             + N' WITH (UPDLOCK, HOLDLOCK) WHERE ' + QUOTENAME(@LockKeyField) + N' = @key';
    EXEC sp_executesql @sql, N'@key NVARCHAR(512), @last BIGINT OUTPUT, @found INT OUTPUT', @LockKeyData, @last OUTPUT, @found OUTPUT;
    SET @sql = N'SELECT @highest = MAX(TRY_CONVERT(BIGINT, ' + QUOTENAME(@IncrementField) + N')) FROM ' + @TableName;
    EXEC sp_executesql @sql, N'@highest BIGINT OUTPUT', @highest OUTPUT;
    SELECT @Increment = MAX(v) + @IncrementStep
      FROM (VALUES (ISNULL(@last, 0)), (ISNULL(@highest, 0)), (ISNULL(@CurrentValue, 0) - @IncrementStep)) AS t(v);
    IF @found = 0
        SET @sql = N'INSERT INTO ' + @LockTableName + N' ([Id], ' + QUOTENAME(@LockKeyField) + N', ' + QUOTENAME(@LockDataField) + N') VALUES (NEWID(), @key, @value)';
    ELSE
        SET @sql = N'UPDATE ' + @LockTableName + N' SET ' + QUOTENAME(@LockDataField) + N' = @value WHERE ' + QUOTENAME(@LockKeyField) + N' = @key';
    EXEC sp_executesql @sql, N'@key NVARCHAR(512), @value BIGINT', @LockKeyData, @Increment;
END
GO
