/*
 * Builds the HttpException message from the failed response, its exception and the body text.
 */
using System.Net.Http;

namespace Demands.Mobile.Common
{
    public interface IRequestObserver
    {
        string BuildHttpExceptionMessage(HttpResponseMessage res, HttpRequestException ex, string responseMessageStringContent);
    }
}
