IF SCHEMA_ID(N'$(SchemaName)') IS NULL EXEC(N'CREATE SCHEMA [$(SchemaName)]');
IF OBJECT_ID(N'[$(SchemaName)].[$(TableName)]', N'U') IS NULL
CREATE TABLE [$(SchemaName)].[$(TableName)] (
    [Id] UNIQUEIDENTIFIER NOT NULL CONSTRAINT [PK_$(SchemaName)_$(TableName)] PRIMARY KEY DEFAULT NEWID(),
    [Parent_Id] UNIQUEIDENTIFIER NOT NULL
);
