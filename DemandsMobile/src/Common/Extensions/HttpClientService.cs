/*
 * Sends JSON, multipart upload and file download requests to the configured API, and turns the
 * responses into objects or FileMobileDTO values. Each public method builds its request with
 * GetRequestMessage, which resolves the URI, adds headers and fires OnRequestStarted. The method
 * then sends through the single HttpClient, fires OnRequestFinished and calls
 * SmartEnsureSuccessStatusCode, which throws HttpException on any non-2xx status before the body
 * is read. Per-call values come from IHttpServiceOptions. The only instance state is the
 * HttpClient and a JsonConverter list built once, by reflection, in the constructor.
 */
using Demands.Mobile.Common.Exceptions;
using Demands.Mobile.DTO;
using Demands.Mobile.Extensions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Mobile.Common.Extensions
{
    internal class HttpClientService : IHttpService
    {
        /// <summary>
        /// Shared converter instances that go into the settings used by SafePostJsonAsync&lt;T&gt;
        /// and SafeGetJsonAsync&lt;T&gt;. UploadAsync deserializes through ReadJsonAsAsync and does
        /// not use them.
        /// </summary>
        private readonly List<JsonConverter> _converters;

        internal HttpClientService(HttpClient httpClient)
        {
            HttpClient = httpClient;

            var requestContractType = typeof(JsonConverter);

            // Every concrete, non-generic JsonConverter subclass in this assembly is created
            // through Activator.CreateInstance. Each one therefore needs a public parameterless
            // constructor, or the service cannot be constructed.
            _converters = typeof(HttpClientService).Assembly.GetTypes()
                .Where(x => requestContractType.IsAssignableFrom(x))
                .Where(x => !x.IsAbstract)
                .Where(x => x.IsClass)
                .Where(x => !x.IsGenericType)
                .Where(x => x != requestContractType)
                .Select(x => (JsonConverter)Activator.CreateInstance(x))
                .ToList();
        }

        private  HttpClient HttpClient { get; }

        public async Task SafePostJsonAsync(
            IHttpServiceOptions options,
            string requestUri,
            object? content = null,
            string? path = null,
            CancellationToken? token = null)
        {
            var jsonContent = content == null ? null : new JsonContent(content);
            var message = GetRequestMessage(options, HttpMethod.Post, requestUri, jsonContent, path);
            // A null token becomes CancellationToken.None, so the send cannot be cancelled. The
            // response is disposed when the method returns.
            using var response = await HttpClient.SendAsync(message, token ?? CancellationToken.None);
            options.Events.OnRequestFinished(message, response);
            // Throws for any non-2xx status before a body is read; by that point the response
            // content has already been disposed.
            await response.SmartEnsureSuccessStatusCode(message, options);
        }

        public async Task<T?> SafePostJsonAsync<T>(
            IHttpServiceOptions options,
            string requestUri,
            object? content = null,
            string? path = null,
            CancellationToken? token = null)
        {
            var jsonContent = content == null ? null : new JsonContent(content);
            var message = GetRequestMessage(options, HttpMethod.Post, requestUri, jsonContent, path);
            using var response = await HttpClient.SendAsync(message, token ?? CancellationToken.None);
            options.Events.OnRequestFinished(message, response);
            await response.SmartEnsureSuccessStatusCode(message, options);
            var settings = GetJsonSerializerSettings();
            // The whole body is read as a string first, and a body of JSON null yields a null
            // result.
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync(), settings);
        }

        public async Task<T?> SafeGetJsonAsync<T>(
            IHttpServiceOptions options,
            string requestUri,
            object? content = null,
            string? path = null,
            CancellationToken? token = null)
        {
            // When content is given, the GET is sent with a JSON body.
            var jsonContent = content == null ? null : new JsonContent(content);
            var message = GetRequestMessage(options, HttpMethod.Get, requestUri, jsonContent, path);
            using var response = await HttpClient.SendAsync(message, token ?? CancellationToken.None);
            options.Events.OnRequestFinished(message, response);
            await response.SmartEnsureSuccessStatusCode(message, options);
            var settings = GetJsonSerializerSettings();
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync(), settings);
        }

        public async Task<T?> UploadAsync<T>(
            IHttpServiceOptions options,
            string requestUri,
            string fileName,
            Stream fileBody,
            string? path = null,
            CancellationToken? token = null)
        {
            // Disposing the form also disposes the StreamContent and, with it, fileBody. The
            // caller's stream is therefore closed once the upload finishes or fails.
            using (var form = new MultipartFormDataContent())
            {
                // Seekable streams are rewound so they upload from the start; a non-seekable
                // stream uploads from its current position.
                if (fileBody.CanSeek)
                    fileBody.Position = 0;
                var fileContent = new StreamContent(fileBody);
                fileContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/octet-stream");
                form.Add(fileContent, "file", fileName);
                var message = GetRequestMessage(options, HttpMethod.Post, requestUri, form, path);
                using var response = await HttpClient.SendAsync(message, token ?? CancellationToken.None);
                options.Events.OnRequestFinished(message, response);
                await response.SmartEnsureSuccessStatusCode(message, options);
                return await response.Content.ReadJsonAsAsync<T>();
            }
        }

        public async Task<FileMobileDTO?> DownloadPostAsync(
            IHttpServiceOptions options,
            string requestUri,
            object? content = null,
            string? path = null,
            CancellationToken? token = null)
        {
            var jsonContent = content == null ? null : new JsonContent(content);
            var message = GetRequestMessage(options, HttpMethod.Post, requestUri, jsonContent, path);
            // The body is sent the same way as in SafePostJsonAsync; only the handling of the
            // response differs.
            return await SendDownloadAsync(options, token, message);
        }

        public async Task<FileMobileDTO?> DownloadAsync(
            IHttpServiceOptions options,
            string requestUri,
            string? path = null,
            CancellationToken? token = null)
        {
            var message = GetRequestMessage(options, HttpMethod.Get, requestUri, null, path);
            return await SendDownloadAsync(options, token, message);
        }

        /// <summary>
        /// Expects both Content-Disposition and Content-Type headers on the response. If either is
        /// missing, reading it below throws NullReferenceException.
        /// </summary>
        private async Task<FileMobileDTO?> SendDownloadAsync(IHttpServiceOptions options, CancellationToken? token, HttpRequestMessage message)
        {
            using var response = await HttpClient.SendAsync(message, token ?? CancellationToken.None);
            options.Events.OnRequestFinished(message, response);
            await response.SmartEnsureSuccessStatusCode(message, options);
            var content = response.Content;
            // The RFC 5987 filename* is preferred; the plain filename (percent-escaped by the inline
            // download) is the fallback.
            var disposition = content.Headers.ContentDisposition;
            // For example, filename="report%20v2.pdf" with no filename* becomes report v2.pdf once
            // the quotes are trimmed and the escapes decoded.
            var name = disposition.FileNameStar ?? (disposition.FileName == null ? null : Uri.UnescapeDataString(disposition.FileName.Trim('"')));
            var contentType = content.Headers.ContentType.MediaType;
            // The entire body is buffered in memory as a single byte array.
            var data = await content.ReadAsByteArrayAsync();
            return new FileMobileDTO(name, contentType, data);
        }

        /// <summary>
        /// A new settings object is built on each call, but it holds the same converter instances
        /// every time.
        /// </summary>
        private JsonSerializerSettings GetJsonSerializerSettings()
        {
            var settings = new JsonSerializerSettings();
            foreach (var jsonConverter in _converters)
                settings.Converters.Add(jsonConverter);
            return settings;
        }

        private HttpRequestMessage GetRequestMessage(IHttpServiceOptions options, HttpMethod httpMethod, string requestUri, HttpContent? content = null, string? path = null)
        {
            var pathPart = path.IsNullOrWhiteSpace() ? options.Config.DefaultApiPath : path;
            var apiController = new Uri(new Uri(options.Config.Host), pathPart);
            var uri = new Uri(apiController, requestUri);
            var message = new HttpRequestMessage(httpMethod, uri);
            // Config.Application is sent on every request, and Accept asks for JSON even when
            // downloading files.
            message.Headers.Add(CustomHeaders.ClientApplicationHeaderName, options.Config.Application);
            message.Headers.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            // ProfileId is sent under the X-OperationProfileId header name.
            if (options.ProfileId != null)
                message.Headers.Add(CustomHeaders.OperationProfileIdHeaderName, options.ProfileId.Value.ToString());
            if (options.ImpersontateId != null)
                message.Headers.Add(CustomHeaders.ImpersonateIdHeaderName, options.ImpersontateId.Value.ToString());
            message.Content = content;
            // Fires after headers and content are set, so observers see the request exactly as it
            // will be sent.
            options.Events.OnRequestStarted(message);
            return message;
        }
    }
}
