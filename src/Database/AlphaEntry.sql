-- Schema of the AlphaEntry database (GlobalClass.sqlDb) that the log viewer reads and writes.
-- Each table holds only the columns the program's SQL uses. Run it on SQL Server against an
-- existing AlphaEntry database; the SQL Server stand-in in stubs/SqlServer runs it on a new file.

Create Table [AlphaEntry].[dbo].[Logs] (
    [id] bigint Identity(1,1) Not Null Primary Key,
    [entryId] int Not Null Default 0,
    [residentId] int Not Null Default 0,
    [aDateTime] datetime Not Null,
    [action] nvarchar(100) Not Null Default '',
    [data] nvarchar(max) Not Null Default '',
    [computerName] nvarchar(100) Null,
    [photo] varbinary(max) Null,
    [photo2] varbinary(max) Null
);

Create Table [AlphaEntry].[dbo].[Names] (
    [id] int Identity(1,1) Not Null Primary Key,
    [firstName] nvarchar(100) Not Null Default '',
    [lastName] nvarchar(100) Not Null Default '',
    [company] nvarchar(100) Not Null Default '',
    [suite] nvarchar(20) Not Null Default '',
    [resType] nvarchar(1) Not Null Default 'R',
    [hide] bit Not Null Default 0,
    [sortField] nvarchar(200) Not Null Default ''
);

Create Table [AlphaEntry].[dbo].[Packages] (
    [id] int Identity(1,1) Not Null Primary Key,
    [trackingCode] nvarchar(100) Not Null Default '',
    [PackageType] int Not Null Default 0
);

Create Table [AlphaEntry].[dbo].[Packages_Types] (
    [ID] int Identity(1,1) Not Null Primary Key,
    [PackageTypeLongName] nvarchar(100) Not Null Default ''
);

Create Table [AlphaEntry].[dbo].[Entries] (
    [entryId] int Not Null Primary Key,
    [entryName] nvarchar(100) Not Null Default ''
);

Create Table [AlphaEntry].[dbo].[Settings] (
    [name] nvarchar(100) Not Null Default ''
);

Create Table [AlphaEntry].[dbo].[TenantAccess] (
    [id] int Identity(1,1) Not Null Primary Key,
    [resId] int Not Null Default 0,
    [code] nvarchar(50) Not Null Default '',
    [numericalCode] nvarchar(50) Not Null Default '',
    [accessType0] bit Not Null Default 0,
    [accessType4] bit Not Null Default 0
);

Create Table [AlphaEntry].[dbo].[UpdateQueue] (
    [id] bigint Identity(1,1) Not Null Primary Key,
    [tableName] nvarchar(50) Not Null Default '',
    [resId] bigint Not Null Default 0,
    [recordId] bigint Not Null Default 0
);
