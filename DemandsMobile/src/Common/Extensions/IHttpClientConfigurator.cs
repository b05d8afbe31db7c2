/*
 * A single-method hook that receives an HttpClient to set up.
 */
using System.Net.Http;

namespace Demands.Mobile.Common.Extensions
{
    public interface IHttpClientConfigurator
    {
        void Configure(HttpClient client);
    }
}
