using Demands.Tablet.DTO;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Demands.Tablet.Services
{
    /// <summary>
    /// Сервис работы с резолюциями API
    /// </summary>
    public class ScratchClientTabletService : ClientTabletService
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        internal ScratchClientTabletService(DemandsClientTabletService context) : base(context) { }

        /// <summary>
        /// Получить расширения поддерживаемые API
        /// </summary>
        ///  <returns>Список расширений</returns>
        public async Task<List<string>> GetSupportedAttachmentExtensions() =>
            await Context.SafeGetJsonAsync<List<string>>(
                requestUri: $"{nameof(ScratchClientTabletService)}/{nameof(GetSupportedAttachmentExtensions)}"
                );

        /// <summary>
        /// Получить без рукописи
        /// </summary>
        /// <param name="documentId">Id документ</param>
        public async Task<FileTabletDTO> DownloadDocumentScratchless(System.Guid documentId)
        {
            // Each download method builds its route from the class name and its own method name,
            // so a rename on either side changes the URL.
            var requestUri = $"{nameof(ScratchClientTabletService)}/{nameof(DownloadDocumentScratchless)}" +
                                                        $"?{nameof(documentId)}={documentId}";

            // DownloadAsync returns the raw file as a FileTabletDTO rather than JSON.
            return await Context.DownloadAsync(
                    requestUri: requestUri);
        }
        
        /// <summary>
        /// Скачать документ для печати
        /// </summary>
        /// <param name="documentId">Id документа</param>
        /// <returns>Файл</returns>
        public async Task<FileTabletDTO> DownloadDocument(System.Guid documentId)
        {
            // Same query shape as the scratchless variant; only the method segment of the route
            // differs.
            var requestUri = $"{nameof(ScratchClientTabletService)}/{nameof(DownloadDocument)}" +
                            $"?{nameof(documentId)}={documentId}";

            return await Context.DownloadAsync(
                    requestUri: requestUri);
        }

        /// <summary>
        /// Получить без рукописи
        /// </summary>
        /// <param name="documentId">Id документ</param>
        /// <param name="attachmentId">Id вложения</param>
        public async Task<FileTabletDTO> DownloadAttachmentScratchless(System.Guid documentId, System.Guid attachmentId)
        {
            // Both ids are required in the query string; the order of parameters does not affect
            // how the server binds them.
            var requestUri = $"{nameof(ScratchClientTabletService)}/{nameof(DownloadAttachmentScratchless)}" +
                $"?{nameof(documentId)}={documentId}" +
                $"&{nameof(attachmentId)}={attachmentId}";

            return await Context.DownloadAsync(
                    requestUri: requestUri);
        }

        /// <summary>
        /// Скачать вложения для отображения пользователю
        /// </summary>
        /// <param name="documentId">Id документа</param>
        /// <param name="attachmentId">Id вложения</param>
        /// <returns>Файл</returns>
        public async Task<FileTabletDTO> DownloadAttachment(System.Guid documentId, System.Guid attachmentId)
        {
            // Same route scheme as the scratchless attachment download, differing only in the
            // method segment.
            var requestUri = $"{nameof(ScratchClientTabletService)}/{nameof(DownloadAttachment)}" +
                            $"?{nameof(documentId)}={documentId}" +
                            $"&{nameof(attachmentId)}={attachmentId}";
            return await Context.DownloadAsync(
                    requestUri: requestUri);
        }

        /// <summary>
        /// Скачать основной файл с областями подписей
        /// </summary>
        /// <param name="documentId">Id документа</param>
        /// <returns>Файл</returns>
        public async Task<DocumentFileTabletDTO> DownloadDocumentWithSignatureRegions(System.Guid documentId)
        {
            // This call is fetched as JSON rather than through DownloadAsync, because it returns
            // the file bytes together with the signature regions.
            var requestUri = $"{nameof(ScratchClientTabletService)}/{nameof(DownloadDocumentWithSignatureRegions)}" +
                $"?{nameof(documentId)}={documentId}";
            return await Context.SafeGetJsonAsync<DocumentFileTabletDTO>(requestUri: requestUri);
        }

        /// <summary>
        /// Скачать данные рукописи
        /// </summary>
        /// <param name="fileId">Id файла рукописи</param>
        /// <returns>Файл</returns>
        public async Task<StorageFileTabletDTO> DownloadScratch(System.Guid fileId)
        {
            // The identifier here is the scratch file id, not the document id.
            var requestUri = $"{nameof(ScratchClientTabletService)}/{nameof(DownloadScratch)}" +
                $"?{nameof(fileId)}={fileId}";

            return await Context.SafeGetJsonAsync<StorageFileTabletDTO>(requestUri: requestUri);
        }

        /// <summary>
        /// Загрузить данные рукописи
        /// </summary>
        /// <param name="dto">Файл</param>
        /// <returns></returns>
        public async Task UploadScratch(StorageFileTabletDTO dto)
        {
            string url = $"{nameof(ScratchClientTabletService)}/{nameof(UploadScratch)}";

            // The whole file body is sent as JSON, where the byte array becomes base64, so large
            // files grow by roughly a third.
            await Context.SafePostJsonAsync(url, content: dto);
        }
    }
}
