/*
 * Holds the mobile client's connection settings through chained setters that each return the same
 * instance. The constructor presets the application name and a default request observer. The host
 * has no default, so the service constructor rejects any config on which ConnectToHost was never
 * called.
 */
using Demands.Mobile.Common;
using Demands.Mobile.Common.Extensions;
using System.Net.Http;

namespace Demands.Mobile;

public class DemandsClientMobileConfig
{
    internal string Host { get; set; }
    internal string Application { get; set; }
    internal HttpClient HttpClient { get; set; }
    internal IRequestObserver Observer { get; set; }
    internal readonly string DefaultApiPath = "mobile/api/v1/";

    /// <summary>
    /// The constructor is internal, so outside the assembly an instance is reached only through the
    /// callback that the service constructor passes it to.
    /// </summary>
    internal DemandsClientMobileConfig()
    {
        Application = "DemandsMobile";
        Observer = new DefaultRequestObserver();
    }

    public DemandsClientMobileConfig SetRequestObserver(IRequestObserver observer)
    {
        Observer = observer;
        return this;
    }

    public DemandsClientMobileConfig SetHttpClient(HttpClient httpClient, IHttpClientConfigurator configurator)
    {
        HttpClient = httpClient;
        // The configurator runs as soon as the client is stored, so a null configurator throws
        // here.
        configurator.Configure(HttpClient);
        return this;
    }

    /// <summary>
    /// Указать URL хоста Butler
    /// </summary>
    /// <param name="hostUrl"></param>
    /// <returns></returns>
    public DemandsClientMobileConfig ConnectToHost(string hostUrl)
    {
        Host = hostUrl;
        return this;
    }
}
