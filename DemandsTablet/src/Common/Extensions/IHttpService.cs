using Demands.Tablet.DTO;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Tablet.Common.Extensions
{
    /// <summary>
    /// Every call takes its options per request, so one service sends requests for whatever
    /// profile and impersonation are current on the client at call time.
    /// </summary>
    internal interface IHttpService
    {
        Task SafePostJsonAsync(
            IHttpServiceOptions options,
            string requestUri,
            object content = null,
            string path = null,
            CancellationToken? token = null);

        Task<T> SafePostJsonAsync<T>(
            IHttpServiceOptions options,
            string requestUri,
            object content = null,
            string path = null,
            CancellationToken? token = null);

        Task<T> SafeGetJsonAsync<T>(
            IHttpServiceOptions options,
            string requestUri,
            string path = null,
            CancellationToken? token = null);

        /// <summary>
        /// The file goes as multipart field "file" with type application/octet-stream.
        /// </summary>
        Task<T> UploadAsync<T>(
            IHttpServiceOptions options,
            string requestUri,
            string fileName,
            Stream fileBody,
            string path = null,
            CancellationToken? token = null);

        Task<FileTabletDTO> DownloadAsync(
            IHttpServiceOptions options,
            string requestUri,
            string path = null,
            CancellationToken? token = null);
    }
}
