/*
 * Checks responses and reads JSON bodies for HttpClientService. A 401 is handled first:
 * OnReturned401Unauthorized fires and an HttpException is thrown. Any other non-2xx status makes
 * CustomEnsureSuccessStatusCode throw HttpRequestWithContentException, which is then rewrapped as
 * HttpException. Both failure paths read the body as text, dispose the content, and pass the
 * response, the inner exception and the body to the observer, which builds the message.
 */
using Demands.Mobile.Common.Exceptions;
using Demands.Mobile.DTO;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Demands.Mobile.Common.Extensions
{
    internal static class HttpExtensions
    {
        /// <summary>
        /// Uses default serializer settings, so the service's reflected converters do not apply
        /// here.
        /// </summary>
        internal static async Task<T?> ReadJsonAsAsync<T>(this HttpContent content)
        {
            if (content == null)
                throw new ArgumentNullException(nameof(content));
            var jsonString = await content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<T>(jsonString);
        }

        internal static async Task SmartEnsureSuccessStatusCode(this HttpResponseMessage response, HttpRequestMessage request, IHttpServiceOptions options)
        {
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                // Always throws, so a 401 never reaches the success check below.
                await HandleUnauthorizedResponseAsync(response, request, options);
            }
            try
            {
                await CustomEnsureSuccessStatusCode(response);
                // Fires for any 2xx status, such as 204, not only for 200.
                options.Events.OnReturned200Ok(request, response);
            }
            catch (HttpRequestWithContentException ex)
            {
                // Only HttpRequestWithContentException is rewrapped; any other exception from the
                // try block propagates unchanged.
                throw new HttpException(
                    options.Observer.BuildHttpExceptionMessage(response, ex, ex.Content),
                    response,
                    ex);
            }
        }

        private static async Task HandleUnauthorizedResponseAsync(
            HttpResponseMessage response,
            HttpRequestMessage request,
            IHttpServiceOptions options
            )
        {
            options.Events.OnReturned401Unauthorized(request, response);
            var customFormatForStatusCode = await ReadAndDisposeContentAsync(response).ConfigureAwait(false);
            var exceptionToThrow = GetHttpRequestWithContentException(response, customFormatForStatusCode);
            throw new HttpException(
                options.Observer.BuildHttpExceptionMessage(response, exceptionToThrow, exceptionToThrow.Content),
                response,
                exceptionToThrow);
        }

        private static async Task CustomEnsureSuccessStatusCode(this HttpResponseMessage response)
        {
            if (response.IsSuccessStatusCode == false)
            {
                var customFormatForStatusCode = await ReadAndDisposeContentAsync(response).ConfigureAwait(false);
                throw GetHttpRequestWithContentException(response, customFormatForStatusCode);
            }
        }

        private static async Task<string> ReadAndDisposeContentAsync(HttpResponseMessage response)
        {
            var customFormatForStatusCode = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            // After this the response body can no longer be read. The text survives only in the
            // returned string and in the exception's Content.
            response.Content?.Dispose();
            return customFormatForStatusCode;
        }

        private static HttpRequestWithContentException GetHttpRequestWithContentException(HttpResponseMessage response, string content)
        {
            // The message ends with the status name, the numeric code and the reason phrase, for
            // example NotFound 404 Not Found.
            return new HttpRequestWithContentException($"{CultureInfo.InvariantCulture} {response.StatusCode} {(int)response.StatusCode} {response.ReasonPhrase}", content);
        }
    }
}
