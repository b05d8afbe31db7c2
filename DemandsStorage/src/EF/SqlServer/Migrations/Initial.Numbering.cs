using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Demands.Storage.EF.SqlServer.Migrations
{
    /// <summary>
    /// Counters of document and registration numbers and the procedures that
    /// <c>SqlServerDocumentNumberDataService</c> calls (each answers its number as a one-row result,
    /// NULL when none is given). The same rules as the PostgreSQL migration's numbering:
    /// a registration counter is kept per context and date; a date that has later dates after it
    /// (an archive date) may hand out numbers only up to its ceiling.
    /// </summary>
    public partial class Initial
    {
        private static void CreateNumbering(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.Sql(@"
CREATE TABLE [DocumentNumbers] (
    [Prefix] nvarchar(450) NOT NULL,
    [Value] int NOT NULL,
    CONSTRAINT [PK_DocumentNumbers] PRIMARY KEY ([Prefix])
);

CREATE TABLE [RegistrationNumbers] (
    [Context] nvarchar(450) NOT NULL,
    [RegistrationDate] date NOT NULL,
    [Value] int NOT NULL,
    [MaxValue] int NOT NULL,
    CONSTRAINT [PK_RegistrationNumbers] PRIMARY KEY ([Context], [RegistrationDate])
);");

            // The next number of the prefix: 1 for a new prefix, then one more on each call.
            migrationBuilder.Sql(@"
CREATE PROCEDURE [dbo].[GenerateNumber] @prefix nvarchar(450)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @numbers TABLE ([Value] int);
    MERGE [DocumentNumbers] WITH (HOLDLOCK) AS n
    USING (SELECT @prefix AS [Prefix]) AS s ON n.[Prefix] = s.[Prefix]
    WHEN MATCHED THEN UPDATE SET [Value] = n.[Value] + 1
    WHEN NOT MATCHED THEN INSERT ([Prefix], [Value]) VALUES (@prefix, 1)
    OUTPUT inserted.[Value] INTO @numbers;
    SELECT [Value] FROM @numbers;
END");

            // The next registration number of the context for the date, or NULL when the date
            // cannot give one (it is an archive date at its ceiling, or a new date before a later one).
            migrationBuilder.Sql(@"
CREATE PROCEDURE [dbo].[GenerateNumberByDate] @Context nvarchar(450), @RegistrationDate date, @Reserve int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @beforeDate date, @beforeValue int, @hasAfter bit = 0, @value int, @max int, @number int;
    DECLARE @lock nvarchar(255) = N'RegistrationNumbers:' + @Context;

    BEGIN TRANSACTION;
    -- One reservation of a context at a time.
    EXEC sp_getapplock @Resource = @lock, @LockMode = 'Exclusive', @LockOwner = 'Transaction';

    SELECT TOP 1 @beforeDate = [RegistrationDate], @beforeValue = [Value]
    FROM [RegistrationNumbers]
    WHERE [Context] = @Context AND [RegistrationDate] < @RegistrationDate
    ORDER BY [RegistrationDate] DESC;

    IF EXISTS (SELECT 1 FROM [RegistrationNumbers] WHERE [Context] = @Context AND [RegistrationDate] > @RegistrationDate)
        SET @hasAfter = 1;

    -- At the end of the archive, numbers skipped before are added to the ceiling of the previous date.
    IF @beforeDate IS NOT NULL AND @Reserve > 0 AND @hasAfter = 0
        UPDATE [RegistrationNumbers] SET [MaxValue] = @beforeValue + @Reserve
        WHERE [Context] = @Context AND [RegistrationDate] = @beforeDate;

    SELECT @value = [Value], @max = [MaxValue]
    FROM [RegistrationNumbers]
    WHERE [Context] = @Context AND [RegistrationDate] = @RegistrationDate;

    IF @value IS NULL
    BEGIN
        -- A new date cannot be opened before a later one: the caller picks another date.
        IF @hasAfter = 0
        BEGIN
            SET @number = CASE WHEN @beforeDate IS NOT NULL THEN @beforeValue + 1 ELSE 0 END;
            INSERT INTO [RegistrationNumbers] ([Context], [RegistrationDate], [Value], [MaxValue])
            VALUES (@Context, @RegistrationDate, @number, 0);
        END
    END
    ELSE IF @hasAfter = 0 OR @value + 1 <= @max
    BEGIN
        SET @number = @value + 1;
        UPDATE [RegistrationNumbers]
        SET [Value] = @number, [MaxValue] = CASE WHEN @hasAfter = 1 THEN [MaxValue] ELSE [MaxValue] + 1 END
        WHERE [Context] = @Context AND [RegistrationDate] = @RegistrationDate;
    END

    COMMIT TRANSACTION;
    SELECT @number;
END");

            // The last registration number given for the context on the date; NULL when none was.
            migrationBuilder.Sql(@"
CREATE PROCEDURE [dbo].[GetLastNumberByDate] @Context nvarchar(450), @RegistrationDate date
AS
BEGIN
    SET NOCOUNT ON;
    SELECT (SELECT [Value] FROM [RegistrationNumbers] WHERE [Context] = @Context AND [RegistrationDate] = @RegistrationDate);
END");

            // Sets the ceiling of the context on the date (a new date starts at 0).
            migrationBuilder.Sql(@"
CREATE PROCEDURE [dbo].[SetNumberByContext] @Context nvarchar(450), @RegistrationDate date, @NewMaxValue int
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @lock nvarchar(255) = N'RegistrationNumbers:' + @Context;

    BEGIN TRANSACTION;
    EXEC sp_getapplock @Resource = @lock, @LockMode = 'Exclusive', @LockOwner = 'Transaction';
    IF EXISTS (SELECT 1 FROM [RegistrationNumbers] WHERE [Context] = @Context AND [RegistrationDate] = @RegistrationDate)
        UPDATE [RegistrationNumbers] SET [MaxValue] = @NewMaxValue
        WHERE [Context] = @Context AND [RegistrationDate] = @RegistrationDate;
    ELSE
        INSERT INTO [RegistrationNumbers] ([Context], [RegistrationDate], [Value], [MaxValue])
        VALUES (@Context, @RegistrationDate, 0, @NewMaxValue);
    COMMIT TRANSACTION;
END");
        }

        private static void DropNumbering(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.Sql(@"
DROP PROCEDURE IF EXISTS [dbo].[SetNumberByContext];
DROP PROCEDURE IF EXISTS [dbo].[GetLastNumberByDate];
DROP PROCEDURE IF EXISTS [dbo].[GenerateNumberByDate];
DROP PROCEDURE IF EXISTS [dbo].[GenerateNumber];
DROP TABLE IF EXISTS [RegistrationNumbers];
DROP TABLE IF EXISTS [DocumentNumbers];");
        }
    }
}
