// Stand-in for Cyriren.Mdm.Models: settings of the master-data client: which HttpClient (whose base
// address is the master-data host from settings) it sends its requests with.
namespace Cyriren.Mdm.Models;

public class MdmClientOptions
{
    public string ApplicationName { get; set; }
    public string HttpClientName { get; private set; }
    public Func<IServiceProvider, HttpClient> HttpClientFactory { get; private set; }

    public MdmClientOptions UseHttpClient(Func<IServiceProvider, HttpClient> factory, string name = null)
    {
        HttpClientFactory = factory ?? throw new ArgumentNullException(nameof(factory));
        HttpClientName = name;
        return this;
    }
}
