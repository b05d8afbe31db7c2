using Demands.Storage.EF.SqlServer;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Demands.Tests.Storage;

/// <summary>
/// SQL Server does not run here: its migration is checked as EF reads it without a server.
/// </summary>
public class SqlServerMigrationTests
{
    [Fact]
    public void Migration_CoversTheModel_AndCreatesTheNumberingProcedures()
    {
        using var context = new SqlServerDemandsContext(new DbContextOptionsBuilder<SqlServerDemandsContext>()
            .UseSqlServer("Server=127.0.0.1;Database=demands").Options);

        Assert.False(context.Database.HasPendingModelChanges());

        // Each procedure SqlServerDocumentNumberDataService calls, with the parameters it passes.
        var script = context.GetService<IMigrator>().GenerateScript();
        Assert.Contains("CREATE PROCEDURE [dbo].[GenerateNumber] @prefix ", script);
        Assert.Contains("CREATE PROCEDURE [dbo].[GenerateNumberByDate] @Context nvarchar(450), @RegistrationDate date, @Reserve int", script);
        Assert.Contains("CREATE PROCEDURE [dbo].[GetLastNumberByDate] @Context nvarchar(450), @RegistrationDate date", script);
        Assert.Contains("CREATE PROCEDURE [dbo].[SetNumberByContext] @Context nvarchar(450), @RegistrationDate date, @NewMaxValue int", script);
    }
}
