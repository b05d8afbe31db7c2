/*
 * Wraps the tablet API's document endpoints by building each request URI from the service and
 * method names and sending it through the shared context, which owns the HTTP client and profile
 * state. Get and GetFromTab re-read the loosely typed command list of the returned document
 * through private serializer settings, so each command becomes a DocumentCommandTabletDTO.
 * ExecuteCommand posts such a command back and refuses the placeholder used for unsupported
 * commands. The signing pair downloads a document shell and uploads the signed file.
 */
using Demands.Tablet.DTO;
using Demands.Tablet.DTO.Command;
using Demands.Tablet.DTO.Document;
using Demands.Tablet.DTO.Search;
using Demands.Tablet.Common;
using Newtonsoft.Json;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Tablet.Services
{
    /// <summary>
    /// Сервис документов API
    /// </summary>
    public class DocumentClientTabletService : ClientTabletService
    {
        /// <summary>
        /// Built once per service and reused for every command re-read; it holds the null handling
        /// and the command converter set up in the constructor.
        /// </summary>
        private readonly JsonSerializerSettings _jsonSerializerSettings;

        /// <summary>
        /// Конструктор
        /// </summary>
        internal DocumentClientTabletService(DemandsClientTabletService context) : base(context)
        {
            // With Ignore, null JSON values are skipped during deserialization, so properties keep
            // the defaults the DTO constructors assign.
            _jsonSerializerSettings = new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore
            };
            // The converter applies only to deserializations that pass these settings, which here
            // means the command re-reads in Get and GetFromTab.
            _jsonSerializerSettings.Converters.Add(new JsonDocumentCommandConverter());
        }

        /// <summary>
        /// Получить документ по Id
        /// </summary>
        /// <param name="documentId">Id документа</param>
        public async Task<DocumentTabletDTO> Get(Guid documentId)
        {
            // nameof keeps the path in step with renames; the result reads
            // DocumentClientTabletService/Get?documentId= followed by the Guid in its default
            // hyphenated form.
            string requestUri = $"{nameof(DocumentClientTabletService)}/{nameof(Get)}?{nameof(documentId)}={documentId}";
            var document = await Context.SafeGetJsonAsync<DocumentTabletDTO>(requestUri);
            // Commands is declared as List of object, so its elements arrive untyped; ToString
            // turns each back into JSON text, and the second pass with the custom settings
            // produces command DTOs, stored again as objects. This relies on the response carrying
            // a document with a Commands list.
            document.Commands = document.Commands.Select(x => x.ToString())
                                                    .Select(x => JsonConvert.DeserializeObject<DocumentCommandTabletDTO>(x, _jsonSerializerSettings))
                                                    .ToList<object>();
            // The returned document now holds typed command objects in Commands.
            return document;
        }

        /// <summary>
        /// Выполнить команду
        /// </summary>
        /// <param name="dto">Команда</param>
        public async Task ExecuteCommand(DocumentCommandTabletDTO dto)
        {
            // The placeholder for unsupported commands is rejected here, before any request is
            // sent.
            if (dto is NotSupportedCommandTabletDTO)
                throw new NotSupportedException();

            // SerializeObject uses the runtime type, so subclass fields and the Type property
            // holding the runtime class name are included; the resulting JSON string, not the
            // object, is passed on as content.
            var type = JsonConvert.SerializeObject(dto);
            await Context.SafePostJsonAsync($"{nameof(DocumentClientTabletService)}/{nameof(ExecuteCommand)}", content: type);
        }


        /// <summary>
        /// Скачать оболочку для последующей доработки подписью на другом устройстве
        /// </summary>
        /// <param name="documentId">Id документа</param>
        /// <param name="scratchListId">Id листа с поручением. Если листа нет - вместо него передаётся Guid.Empty</param>
        public async Task<FileTabletDTO> DownloadForDigitalSigning(Guid documentId, Guid scratchListId)
        {
            // Both Ids go into the query string, giving
            // DownloadForDigitalSigning?documentId=...&scratchListId=... after the service name.
            var requestUri = $"{nameof(DocumentClientTabletService)}/{nameof(DownloadForDigitalSigning)}" +
                                            $"?{nameof(documentId)}={documentId}" +
                                            $"&{nameof(scratchListId)}={scratchListId}";

            // The file comes back through the download call rather than as a JSON body.
            return await Context.DownloadAsync(
                    requestUri: requestUri);
        }

        /// <summary>
        /// Передать обработанную цифрой оболочку
        /// </summary>
        /// <param name="dto"></param>
        public async Task UploadForDigitalSigning(StorageFileTabletDTO dto)
        {
            // Counterpart of DownloadForDigitalSigning: the signed file is sent back as a JSON
            // body.
            string url = $"{nameof(DocumentClientTabletService)}/{nameof(UploadForDigitalSigning)}";
            await Context.SafePostJsonAsync(url, content: dto);
        }

        /// <summary>
        /// Поиск документов
        /// </summary>
        /// <param name="options">Параметры поисклв</param>
        /// <param name="token">Токен отмены выполнения запроса</param>
        public async Task<List<DocumentListItemTabletDTO>> Search(DocumentSearchOptionsTabletDTO options, CancellationToken? token = null) =>
            await Context.SafePostJsonAsync<List<DocumentListItemTabletDTO>>(
                requestUri: $"{nameof(DocumentClientTabletService)}/{nameof(Search)}",
                content: options,
                token: token);

        /// <summary>
        /// Вычислить кол-во документов во вкладке
        /// </summary>
        public async Task<int> Count(DocumentCountOptionsTabletDTO options, CancellationToken? token = null) =>
            await Context.SafePostJsonAsync<int>(
                requestUri: $"{nameof(DocumentClientTabletService)}/{nameof(Count)}",
                content: options,
                token: token);

        /// <summary>
        /// Скачать информацию о документе в рамках вкладки
        /// </summary>
        /// <param name="dto">Параметры поиска</param>
        /// <param name="token">Токен отмены выполнения запроса</param>
        public async Task<DocumentListItemTabletDTO> GetListItem(GetDocumentFromTabletDTO dto, CancellationToken? token = null) =>
            await Context.SafePostJsonAsync<DocumentListItemTabletDTO>(
                requestUri: $"{nameof(DocumentClientTabletService)}/{nameof(GetListItem)}",
                content: dto,
                token: token);

        /// <summary>
        /// Скачать документ из вкладки
        /// </summary>
        /// <param name="dto">Параметры поиска</param>
        /// <param name="token">Токен отмены выполнения запроса</param>
        public async Task<DocumentInTabTabletDTO> GetFromTab(GetDocumentFromTabletDTO dto, CancellationToken? token = null)
        {
            // Same name-based URI pattern as Get, but the tab-scoped request parameters travel in
            // a POST body.
            var document = await Context.SafePostJsonAsync<DocumentInTabTabletDTO>(
                requestUri: $"{nameof(DocumentClientTabletService)}/{nameof(GetFromTab)}",
                content: dto,
                token: token);
            
            // Commands sit one level down in the wrapped Document, so the same two-pass re-read is
            // applied there; Document must be non-null.
            document.Document.Commands = document.Document.Commands.Select(x => x.ToString())
                                                    .Select(x => JsonConvert.DeserializeObject<DocumentCommandTabletDTO>(x, _jsonSerializerSettings))
                                                    .ToList<object>();
            return document;
        }
    }
}
