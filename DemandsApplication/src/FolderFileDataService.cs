/*
 * Stores attachment files on local disk, with one directory per file id under the configured
 * folder. Upload checks the declared size, creates the directory and streams the content into a
 * file named after the original name stripped of any path. Download opens the single file in that
 * directory, Copy uploads a downloaded stream under a fresh id, and MarkAsDeleted removes the
 * files and then the directory.
 */
using System.Threading;
using Demands.Core.Configurations;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Services.Exceptions;
using Microsoft.Extensions.Logging;

namespace Demands.Application;

/// <summary>
/// Сохранение файлов на диск
/// </summary>
public class FolderFileDataService : IFileDataService
{
    private readonly FileStorageConfiguration _config;
    private readonly ILogger<FolderFileDataService> _logger;

    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    /// <param name="config">Конфигурация файлового хранилища.</param>
    /// <param name="logger"></param>
    public FolderFileDataService(FileStorageConfiguration config, ILogger<FolderFileDataService> logger)
    {
        _config = config;
        _logger = logger;
    }

    /// <inheritdoc/>
    public async Task Upload(AttachmentFile file, CancellationToken ct)
    {
        // The check uses the declared FileSize, not the stream's length.
        if (file.FileSize == 0)
        {
            _logger.LogError("Detected zero-length file upload to OnlineStorage");
            throw new ValidationException("Попытка загрузить файл нулевой длины.");
        }

        var directoryPath = GetFileDirectoryPath(file.Id);
        if (!Directory.Exists(directoryPath))
        {
            Directory.CreateDirectory(directoryPath);
        }

        // File.Create overwrites a file with the same name. A different name under the same id
        // adds a second file, and Download's Single then throws.
        await using var writeStream = File.Create(GetFilePath(file.Id, file.FileName));
        await file.FileStream!.CopyToAsync(writeStream, ct);
    }

    /// <inheritdoc/>
    public async Task CacheUpload(AttachmentFile file, CancellationToken ct)
    {
        await Upload(file, ct);
    }

    /// <inheritdoc/>
    public Task<AttachmentFile?> Download(Guid fileId, CancellationToken ct)
    {
        var filePath = GetFileDirectoryPath(fileId);
        try
        {
            // Single throws when the directory holds no file or more than one. Only a missing
            // directory is turned into a null result.
            var fileName = Directory.GetFiles(filePath).Single();
            return Task.FromResult<AttachmentFile?>(new AttachmentFile
            {
                Id = fileId,
                FileName = Path.GetFileName(fileName),
                FileStream = File.OpenRead(fileName)
            });
        }
        catch (DirectoryNotFoundException)
        {
            return Task.FromResult<AttachmentFile?>(null);
        }
    }

    /// <inheritdoc/>
    public async Task<AttachmentFile> Copy(Guid fileId, CancellationToken ct = default)
    {
        var file = await Download(fileId, ct);
        // The new record reuses the downloaded stream, so Upload copies the stored content into
        // the new id's directory.
        file = new AttachmentFile
        {
            Id = Guid.NewGuid(),
            FileName = file.FileName,
            FileStream = file.FileStream
        };
        await Upload(file, ct);
        return file;
    }

    /// <inheritdoc/>
    public Task MarkAsDeleted(Guid fileId, CancellationToken ct = default)
    {
        var filePath = GetFileDirectoryPath(fileId);
        try
        {
            if (Directory.Exists(filePath))
            {
                // Files are deleted first because Directory.Delete without the recursive flag
                // fails on a non-empty directory. Any failure is logged and rethrown inside a
                // wrapping exception.
                Directory.GetFiles(filePath).ForEach(File.Delete);
                Directory.Delete(filePath);
                _logger.LogInformation("File with ID {FileId} successfully deleted from storage.", fileId);
            }
            else
            {
                _logger.LogWarning("Attempted to delete non-existent file directory for ID {FileId}.", fileId);
            }
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Error occurred while deleting file with ID {FileId}.", fileId);
            throw new Exception($"Не удалось удалить файл с ID {fileId}.", e);
        }
        return Task.CompletedTask;
    }

    private string GetFilePath(Guid id, string fileName)
    {
        var directoryPath = Path.GetFullPath(GetFileDirectoryPath(id));
        // Path.GetFileName drops any directory part, and the full-path comparison catches what
        // remains. A name of ".." combines to the parent of the id directory, so its directory
        // name differs and the name is rejected.
        var filePath = Path.GetFullPath(Path.Combine(directoryPath, Path.GetFileName(fileName)));
        if (!string.Equals(Path.GetDirectoryName(filePath), directoryPath, StringComparison.Ordinal))
        {
            throw new ValidationException("Недопустимое имя файла.");
        }

        return filePath;
    }

    private string GetFileDirectoryPath(Guid id)
    {
        return Path.Combine(_config.FolderPath, $"{id}");
    }
}
