/*
 * Configuration holder with one flag, ApplyOnStartup, for database migrations.
 */
using Solo.Toolbox.Configurations;

namespace Demands.Web.Common;

public class DatabaseMigrationConfiguration : ICustomConfiguration
{
	public bool ApplyOnStartup { get; set; }
}
