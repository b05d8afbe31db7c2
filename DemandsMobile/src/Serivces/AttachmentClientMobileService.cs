using Demands.Mobile.DTO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Demands.Mobile.Common;

namespace Demands.Mobile.Serivces;

/// <summary>
/// Calls under the "attachments" area.
/// </summary>
public class AttachmentClientMobileService : ClientMobileService
{
    protected override string Area => "attachments";

    public AttachmentClientMobileService(DemandsClientMobileService context) : base(context)
    {
    }

    public async Task<Guid> Upload(string fileName, Stream fileBody)
    {
        // The stream is passed on as is. The caller keeps ownership of it and its position.
        return await Context.UploadAsync<Guid>($"{Area}/{nameof(Upload)}", fileName,
            fileBody);
    }

    /// <summary>
    /// Скачать на устройство полную версию файла
    /// </summary>
    /// <param name="attachmentId"></param>
    /// <param name="ct"></param>
    /// <returns></returns>
    public async Task<byte[]> Download(Guid attachmentId, CancellationToken ct = default)
    {
        // The query key comes from nameof, so renaming the parameter changes the wire name.
        var queryString = QueryBuilder.GetQueryString(new Dictionary<string, string>
        {
            { nameof(attachmentId), attachmentId.ToString() },
        });

        // A null path is passed explicitly so that ct reaches the right parameter.
        var result = await Context.DownloadAsync($"{Area}/{nameof(Download)}?{queryString}", null, ct);
        return result.Value;
    }

    /// <summary>
    /// Скачать на устройство upscaled версию файла отображённую в основной карточке документа в превью изображений
    /// </summary>
    /// <param name="documentId"></param>
    /// <param name="attachmentId">Айдишник attachment-a из метода DocumentMobileApiController.DocumentAttachments: AttachmentsList.PrimaryView</param>
    /// <param name="extension">Параметр, полученный в DocumentMobileApiController.FileForOpening</param>
    /// <returns></returns>
    public async Task<FileMobileDTO> DownloadInline(Guid documentId, Guid attachmentId, string extension)
    {
        // Key names come from nameof and must match the server's parameter names.
        var queryString = QueryBuilder.GetQueryString(new Dictionary<string, string>
        {
            { nameof(documentId), documentId.ToString() },
            { nameof(attachmentId), attachmentId.ToString() },
            { nameof(extension), extension }
        });

        var result = await Context.DownloadAsync($"{Area}/{nameof(DownloadInline)}?{queryString}");
        return result;
    }
}
