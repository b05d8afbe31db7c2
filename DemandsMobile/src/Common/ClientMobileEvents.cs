/*
 * Publishes HTTP request lifecycle notifications. Outside code subscribes to the public events,
 * while code in this assembly raises them through the internal On methods, passing the request
 * and, once it completes, its response.
 */
using System.Net.Http;

namespace Demands.Mobile.Common
{
    public class ClientMobileEvents
    {
        /// <summary> начало отправки запроса </summary>
        public event System.Action<HttpRequestMessage> RequestStarted;

        /// <summary> получен ответ </summary>
        public event System.Action<HttpRequestMessage, HttpResponseMessage> RequestFinished;

        /// <summary> успешно выполнен запрос </summary>
        public event System.Action<HttpRequestMessage, HttpResponseMessage> Returned200Ok;

        /// <summary> произошла ошибка авторизации запроса </summary>
        public event System.Action<HttpRequestMessage, HttpResponseMessage> Returned401Unauthorized;

        /// <summary>
        /// With no subscribers, the null-conditional invoke does nothing. Handlers run
        /// synchronously, so an exception thrown by one reaches the caller.
        /// </summary>
        internal void OnRequestStarted(HttpRequestMessage request)
        {
            RequestStarted?.Invoke(request);
        }

        internal void OnRequestFinished(HttpRequestMessage request, HttpResponseMessage response)
        {
            RequestFinished?.Invoke(request, response);
        }

        /// <summary>
        /// Checks no status itself; whoever calls it decides that the response qualifies.
        /// </summary>
        internal void OnReturned200Ok(HttpRequestMessage request, HttpResponseMessage response)
        {
            Returned200Ok?.Invoke(request, response);
        }

        internal void OnReturned401Unauthorized(HttpRequestMessage request, HttpResponseMessage response)
        {
            Returned401Unauthorized?.Invoke(request, response);
        }
    }
}
