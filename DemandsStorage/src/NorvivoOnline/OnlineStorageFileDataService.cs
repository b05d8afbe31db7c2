/*
 * Sends attachment files to an online storage client and reads them back. Uploads to the main
 * store write the returned SHA-256 onto the file, while cache uploads go to a second store built
 * from the configured application name plus "_Cache" on the same API host. Downloads buffer the
 * remote stream in memory. Copy chains Download and Upload under a new id.
 */
using System.Diagnostics.CodeAnalysis;
using Demands.Core.Configurations;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Services.Exceptions;
using Microsoft.Extensions.Logging;
using NovaStore = OnlineStorage;

namespace Demands.Storage.NorvivoOnline;

public class OnlineStorageFileDataService : IFileDataService
{
    public OnlineStorageFileDataService(FileStorageConfiguration config, NovaStore.IOnlineStorage onlineStorage,
         ILogger<OnlineStorageFileDataService> logger)
    {
        _novaStore = onlineStorage;
          _logger = logger;
        // The cache store is built here, not injected; for application name "Demands" it is named
        // "Demands_Cache".
        _cacheOnlineStorage = NovaStore.Storage.Build(config.ApplicationName + "_Cache", config.ApiHost);

    }
    public async Task Upload(AttachmentFile file, CancellationToken ct)
    {
        // Zero-length files are rejected before any network call, logged and raised as a
        // ValidationException.
        if (file.FileSize == 0)
        {
            _logger.LogError("Detected zero-length file upload to OnlineStorage");
            throw new ValidationException("Попытка загрузить файл нулевой длины.");
        }

        var res = await _novaStore.UploadFile(new NovaStore.FileContentStream
        {
            Id = file.Id,
            Name = file.FileName,
            Stream = file.FileStream
        }, ct: ct);

        // The hash returned by the main store is written back onto the caller's file object.
        file.FileHash = res.SHA256;
    }
    public async Task CacheUpload(AttachmentFile file, CancellationToken ct)
    {
        if (file.FileSize == 0)
        {
            _logger.LogError("Detected zero-length file upload to OnlineStorage");
            throw new ValidationException("Попытка загрузить файл нулевой длины.");
        }

        // Unlike Upload, the result is discarded, so FileHash is left unchanged.
        await _cacheOnlineStorage.UploadFile(new NovaStore.FileContentStream
        {
            Id = file.Id,
            Name = file.FileName,
            Stream = file.FileStream
        }, ct: ct);
    }

    public async Task<AttachmentFile?> Download(Guid fileId, CancellationToken ct)
    {
        var fileDTO = await _novaStore.DownloadFile(fileId, ct: ct);
        // A null result from the store is passed back to the caller as null.
        if (fileDTO == null) return null;
        var ms = new MemoryStream();
        await using (fileDTO.Stream)
            await fileDTO.Stream.CopyToAsync(ms, ct);
        // The copy leaves the position at the end, so it is rewound for the caller.
        ms.Seek(0, SeekOrigin.Begin);

        return new AttachmentFile
        {
            Id = fileDTO.Id,
            FileName = fileDTO.Name,
            FileStream = ms,
        };
    }

    public async Task<AttachmentFile> Copy(Guid fileId, CancellationToken ct = default)
    {
        var file = await Download(fileId, ct);
        // A new object with a fresh Guid makes the upload store a separate file, reusing the
        // buffered stream.
        file = new()
        {
            Id = Guid.NewGuid(),
            FileName = file.FileName,
            FileStream = file.FileStream,
        };

        await Upload(file, ct);
        return file;
    }

    public async Task MarkAsDeleted(Guid fileId, CancellationToken ct = default)
    {
        await _novaStore.DeleteFile(fileId, ct: ct);
    }

    private readonly NovaStore.IOnlineStorage _novaStore;
    private readonly ILogger<OnlineStorageFileDataService> _logger;
    private readonly NovaStore.IOnlineStorage _cacheOnlineStorage;
}
