namespace Demands.Web.Common.Startup.Tasks;

public sealed partial class SeedOrgGroupsStartupTask
{
	/// <summary>Id of the job context the seeding runs in, as logged by the services it calls.</summary>
	private const string JobId = nameof(SeedOrgGroupsStartupTask);
}
