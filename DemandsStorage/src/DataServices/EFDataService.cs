/*
 * Base for read services, holding the no-tracking context that subclasses query.
 */
namespace Demands.Storage.DataServices;

public abstract class EFDataService
{
	protected readonly NoTrackingDemandsContext Context;

	protected EFDataService(NoTrackingDemandsContext context)
	{
		Context = context;
	}
}
