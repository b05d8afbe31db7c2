namespace Demands.Web.Common.Startup.Tasks;

public partial class SeedRelationTypesStartupTask
{
	/// <summary>Id of the job context the seeding runs in, as logged by the services it calls.</summary>
	private const string JobId = nameof(SeedRelationTypesStartupTask);
}
