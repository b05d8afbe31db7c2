/*
 * Builds the PostgreSQL form of the demands EF model, mapping every DateTime and DateTime?
 * property of all entity types to a timestamp without time zone column.
 */
using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;

namespace Demands.Storage.EF.PostgreSql;

public class PostgreSqlDemandsContext : DemandsContext
{
    public PostgreSqlDemandsContext() { }

    public PostgreSqlDemandsContext(DbContextOptions<PostgreSqlDemandsContext> options): base(options) { }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // Must run first, or the loop below would miss entities and properties the base model
        // registers.
        base.OnModelCreating(modelBuilder);

        var properties = modelBuilder.Model
            .GetEntityTypes()
            .SelectMany(t => t.GetProperties())
            .Where(p => p.ClrType == typeof(DateTime) || p.ClrType == typeof(DateTime?));
        foreach (var property in properties)
        {
            property.SetColumnType("timestamp without time zone");
        }
    }
}
