namespace Demands;

public static class StreamExtensions
{
    /// <summary>
    /// All bytes of a memory stream, wherever its position; of any other stream, the bytes from the
    /// current position to the end.
    /// </summary>
    public static byte[] ReadFully(this Stream self)
    {
        if (self is MemoryStream memory)
            return memory.ToArray();

        using var buffer = new MemoryStream();
        self.CopyTo(buffer);
        return buffer.ToArray();
    }

    /// <summary>All bytes from the current position to the end of the stream.</summary>
    public static async Task<byte[]> ReadFullyAsync(this Stream self, CancellationToken ct = default)
    {
        using var buffer = new MemoryStream();
        await self.CopyToAsync(buffer, ct);
        return buffer.ToArray();
    }
}
