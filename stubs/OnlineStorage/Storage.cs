// Stand-in for OnlineStorage. The real client talks to the online storage service over HTTP; that
// service is not rebuilt here, so this stand-in keeps the files in process memory, one store per
// application name and host. Files are lost when the process ends.
using System.Collections.Concurrent;
using System.Security.Cryptography;

namespace OnlineStorage;

public sealed class Storage : IOnlineStorage
{
    private static readonly ConcurrentDictionary<(string Host, string Application), Storage> Stores = new();

    private readonly ConcurrentDictionary<Guid, StoredFile> _files = new();

    private Storage(string applicationName, string apiHost)
    {
        ApplicationName = applicationName;
        ApiHost = apiHost;
    }

    public string ApplicationName { get; }

    public string ApiHost { get; }

    /// <summary>The storage of the application on the host; the same names give the same storage.</summary>
    public static IOnlineStorage Build(string applicationName, string apiHost)
    {
        ArgumentException.ThrowIfNullOrEmpty(applicationName);
        return Stores.GetOrAdd((apiHost ?? string.Empty, applicationName), key => new Storage(key.Application, key.Host));
    }

    public async Task<UploadFileResult> UploadFile(FileContentStream file, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(file);
        ArgumentNullException.ThrowIfNull(file.Stream);

        using var buffer = new MemoryStream();
        await file.Stream.CopyToAsync(buffer, ct);
        var content = buffer.ToArray();
        var hash = SHA256.HashData(content);

        _files[file.Id] = new StoredFile(file.Name, content);
        return new UploadFileResult { Id = file.Id, SHA256 = hash, Size = content.LongLength };
    }

    public Task<FileContentStream> DownloadFile(Guid id, CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();
        if (!_files.TryGetValue(id, out var stored))
            return Task.FromResult<FileContentStream>(null);

        return Task.FromResult(new FileContentStream
        {
            Id = id,
            Name = stored.Name,
            Stream = new MemoryStream(stored.Content, writable: false)
        });
    }

    public Task DeleteFile(Guid id, CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();
        _files.TryRemove(id, out _);
        return Task.CompletedTask;
    }

    private sealed record StoredFile(string Name, byte[] Content);
}
