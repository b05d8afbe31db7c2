/*
 * Action result that streams an AttachmentFile as a named download, with the content type picked
 * from the file name's extension.
 */
using System.IO;
using System.Linq;
using System.Net.Mime;
using System.Threading.Tasks;
using Demands.Core.Model;
using Microsoft.AspNetCore.Mvc;

namespace Demands.Web.Common
{
    public class DemandsFileResult : IActionResult
    {
        public AttachmentFile File { get; }

        public async Task ExecuteResultAsync(ActionContext context)
        {
            // Setting FileDownloadName sends the file as an attachment under its stored name.
            FileStreamResult result = new FileStreamResult(File.FileStream, GetMimeTypeByExt(File.FileName))
            {
                FileDownloadName = File.FileName
            };

            await result.ExecuteResultAsync(context);
        }

        internal static string GetMimeTypeByExt(string fileNameWithExt)
        {
            // The last dot is used, so "a.tar.pdf" gives "pdf". A name with no dot, such as
            // "README", falls back to octet-stream.
            int dotIndex = fileNameWithExt.LastIndexOf(".");
            if (dotIndex < 0)
                return MediaTypeNames.Application.Octet;

            // Lower-casing makes "Scan.JPG" give "jpg" and so "image/jpg". A trailing dot gives an
            // empty extension, which also falls back to octet-stream.
            string ext = fileNameWithExt.Substring(dotIndex + 1).ToLower();
            if (ImageFormats.Contains(ext))
                return $"image/{ext}";
            switch (ext)
            {
                case "pdf":
                    return MediaTypeNames.Application.Pdf;
                default:
                    return MediaTypeNames.Application.Octet;
            }
        }

        public DemandsFileResult(AttachmentFile file)
        {
            File = file;
        }

        /// <summary>
        /// The image MIME type is built from the extension as written, so "tif" yields "image/tif".
        /// </summary>
        private static readonly string[] ImageFormats = { "bmp", "jpeg", "jpg", "png", "tif" };
    }
}
