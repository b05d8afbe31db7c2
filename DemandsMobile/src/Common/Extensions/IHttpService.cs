/*
 * Contract for the HTTP operations that HttpClientService implements: JSON POST with or without a
 * typed result, JSON GET, multipart upload, and file download by GET or POST. Every call takes
 * per-request options. A non-blank path overrides the configured API path, and a null token means
 * the call cannot be cancelled.
 */
using Demands.Mobile.DTO;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Mobile.Common.Extensions
{
    internal interface IHttpService
    {
        Task SafePostJsonAsync(
            IHttpServiceOptions options,
            string requestUri,
            object? content = null,
            string? path = null,
            CancellationToken? token = null);
        Task<T?> SafePostJsonAsync<T>(
            IHttpServiceOptions options,
            string requestUri,
            object? content = null,
            string? path = null,
            CancellationToken? token = null);
        /// <summary>
        /// When content is given, it is sent as the body of the GET.
        /// </summary>
        Task<T?> SafeGetJsonAsync<T>(
            IHttpServiceOptions options,
            string requestUri,
            object? content = null,
            string? path = null,
            CancellationToken? token = null);
        Task<T?> UploadAsync<T>(
            IHttpServiceOptions options,
            string requestUri,
            string fileName,
            Stream fileBody,
            string? path = null,
            CancellationToken? token = null);
        Task<FileMobileDTO?> DownloadPostAsync(
            IHttpServiceOptions options,
            string requestUri,
            object? content = null,
            string? path = null,
            CancellationToken? token = null);
        /// <summary>
        /// Unlike DownloadPostAsync, this takes no body and sends a GET.
        /// </summary>
        Task<FileMobileDTO?> DownloadAsync(
            IHttpServiceOptions options,
            string requestUri,
            string? path = null,
            CancellationToken? token = null);
    }
}
