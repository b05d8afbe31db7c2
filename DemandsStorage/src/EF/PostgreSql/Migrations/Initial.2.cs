using Demands.Storage.EF.Schema;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
#nullable disable

namespace Demands.Storage.EF.PostgreSql.Migrations
{
    [DbContext(typeof(PostgreSqlDemandsContext))]
    [Migration("20220701204921_Initial")]
    public partial class Initial : Migration
    {
    }
}
