/*
 * Base for area services that holds the shared client context and requires each subclass to supply
 * its route Area.
 */
namespace Demands.Mobile.Serivces;

public abstract class ClientMobileService
{
    protected abstract string Area { get; }

    protected ClientMobileService(DemandsClientMobileService context)
    {
        Context = context;
    }

    protected DemandsClientMobileService Context { get; }
}
