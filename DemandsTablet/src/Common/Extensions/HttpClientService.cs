/*
 * Every public call goes through SendAsync, which builds the request with GetRequestMessage from
 * the options given for that call, sends it, and hands back only a success response. The caller
 * then reads that response as JSON or as bytes and disposes it. A failure response is read and
 * disposed inside SendAsync before the exception leaves. JSON bodies are made by ToJson; an upload
 * wraps the stream in a multipart form.
 */
using Demands.Tablet.DTO;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Tablet.Common.Extensions
{
    /// <summary>
    /// Sends the tablet client's requests. A 401 is raised as <see cref="DemandsUnauthorizedException"/>,
    /// a 400 (the server's answer to a validation error) as <see cref="DemandsValidationException"/>,
    /// any other failure status as <see cref="HttpRequestException"/>; each carries the body text.
    /// </summary>
    internal class HttpClientService : IHttpService
    {
        private const string ImpersonateIdHeaderName = "X-ImpersonateId";
        private const string OperationProfileIdHeaderName = "X-OperationProfileId";
        private const string ClientApplicationHeaderName = "X-ApplicationName";

        private HttpClient HttpClient { get; }

        internal HttpClientService(HttpClient httpClient)
        {
            HttpClient = httpClient;
        }

        public async Task SafePostJsonAsync(IHttpServiceOptions options, string requestUri, object content = null,
            string path = null, CancellationToken? token = null)
        {
            // The response is disposed unread, but a failure status has already thrown inside
            // SendAsync.
            using var response = await SendAsync(options, HttpMethod.Post, requestUri, ToJson(content), path, token);
        }

        public async Task<T> SafePostJsonAsync<T>(IHttpServiceOptions options, string requestUri, object content = null,
            string path = null, CancellationToken? token = null)
        {
            using var response = await SendAsync(options, HttpMethod.Post, requestUri, ToJson(content), path, token);
            // The body is read in full before the using disposes the response.
            return await ReadJsonAsync<T>(response);
        }

        public async Task<T> SafeGetJsonAsync<T>(IHttpServiceOptions options, string requestUri, string path = null,
            CancellationToken? token = null)
        {
            using var response = await SendAsync(options, HttpMethod.Get, requestUri, null, path, token);
            return await ReadJsonAsync<T>(response);
        }

        public async Task<T> UploadAsync<T>(IHttpServiceOptions options, string requestUri, string fileName, Stream fileBody,
            string path = null, CancellationToken? token = null)
        {
            using var form = new MultipartFormDataContent();
            // A seekable stream is sent from its start, so a stream that was just written can be passed as is.
            if (fileBody.CanSeek)
                fileBody.Position = 0;
            // Disposing the form at the end of the method also disposes this StreamContent and
            // with it fileBody, so the caller's stream cannot be used after the call.
            var fileContent = new StreamContent(fileBody);
            fileContent.Headers.ContentType = MediaTypeHeaderValue.Parse("application/octet-stream");
            form.Add(fileContent, "file", fileName);
            using var response = await SendAsync(options, HttpMethod.Post, requestUri, form, path, token);
            return await ReadJsonAsync<T>(response);
        }

        public async Task<FileTabletDTO> DownloadAsync(IHttpServiceOptions options, string requestUri, string path = null,
            CancellationToken? token = null)
        {
            using var response = await SendAsync(options, HttpMethod.Get, requestUri, null, path, token);
            var content = response.Content;
            var disposition = content.Headers.ContentDisposition;
            // The RFC 5987 filename* is preferred; the plain filename is the fallback.
            var name = disposition?.FileNameStar ?? disposition?.FileName?.Trim('"');
            // The whole body is buffered into the DTO, so the response can be disposed when the
            // method returns; name is null when the server sends no Content-Disposition.
            return new FileTabletDTO(name, await content.ReadAsByteArrayAsync());
        }

        /// <summary>
        /// A null content sends the request with no body at all, not a JSON null.
        /// </summary>
        private static HttpContent ToJson(object content) => content == null ? null : new JsonContent(content);

        private static async Task<T> ReadJsonAsync<T>(HttpResponseMessage response) =>
            JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());

        private async Task<HttpResponseMessage> SendAsync(IHttpServiceOptions options, HttpMethod method, string requestUri,
            HttpContent content, string path, CancellationToken? token)
        {
            // Disposing the message also disposes its content, so the request body lives only for
            // this one send; the response is not tied to it and survives.
            using var message = GetRequestMessage(options, method, requestUri, content, path);
            // A null token means the send cannot be cancelled.
            var response = await HttpClient.SendAsync(message, token ?? CancellationToken.None);
            if (response.IsSuccessStatusCode)
                return response;

            using (response)
            {
                var body = response.Content == null ? null : await response.Content.ReadAsStringAsync();
                // A 401 with an empty body, for example, gives an exception whose text is the
                // reason phrase "Unauthorized".
                var text = string.IsNullOrWhiteSpace(body) ? response.ReasonPhrase : body;
                switch (response.StatusCode)
                {
                    case HttpStatusCode.Unauthorized:
                        throw new DemandsUnauthorizedException(text);
                    case HttpStatusCode.BadRequest:
                        throw new DemandsValidationException(text);
                    default:
                        // Here the status number and reason are always kept, with the raw body
                        // even when it is blank; the status code is passed on so callers can test
                        // HttpRequestException.StatusCode.
                        throw new HttpRequestException($"{(int)response.StatusCode} {response.ReasonPhrase}: {body}", null, response.StatusCode);
                }
            }
        }

        private static HttpRequestMessage GetRequestMessage(IHttpServiceOptions options, HttpMethod method, string requestUri,
            HttpContent content, string path)
        {
            // A blank path falls back to the tablet API path. Relative URIs resolve against the
            // last '/', so paths end with a slash ("butler/tablet/", "api/v2/user/").
            var pathPart = string.IsNullOrWhiteSpace(path) ? options.Config.ApiPath : path;
            // The host always gets a trailing slash, so its own path is kept when pathPart is
            // resolved against it.
            var host = options.Config.Host.EndsWith("/") ? options.Config.Host : options.Config.Host + "/";
            var uri = new Uri(new Uri(new Uri(host), pathPart), requestUri);
            var message = new HttpRequestMessage(method, uri) { Content = content };
            message.Headers.Add(ClientApplicationHeaderName, options.Config.Application);
            message.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // Each of these two headers is added only when its value is set, so a call without a
            // profile or impersonation sends neither.
            if (options.ProfileId != null)
                message.Headers.Add(OperationProfileIdHeaderName, options.ProfileId.Value.ToString());
            if (options.ImpersontateId != null)
                message.Headers.Add(ImpersonateIdHeaderName, options.ImpersontateId.Value.ToString());
            return message;
        }
    }
}
