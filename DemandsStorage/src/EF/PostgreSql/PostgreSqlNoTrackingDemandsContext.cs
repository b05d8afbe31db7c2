/*
 * Lets the no-tracking demands context receive PostgreSQL-typed options when resolved through
 * dependency injection.
 */
using Demands.Core;
using Microsoft.EntityFrameworkCore;

namespace Demands.Storage.EF.PostgreSql;

public class PostgreSqlNoTrackingDemandsContext : NoTrackingDemandsContext
{
    public PostgreSqlNoTrackingDemandsContext(DbContextOptions<PostgreSqlNoTrackingDemandsContext> options) : base(options) { }
}
