namespace Demands;

/// <summary>
/// Helpers to derive identifiers: the same inputs always give the same id.
/// </summary>
public static class GuidExtensions
{
    /// <summary>The two ids combined byte by byte with exclusive or.</summary>
    public static Guid Xor(this Guid self, Guid other)
    {
        Span<byte> a = stackalloc byte[16];
        Span<byte> b = stackalloc byte[16];
        self.TryWriteBytes(a);
        other.TryWriteBytes(b);
        for (var i = 0; i < 16; i++)
            a[i] ^= b[i];
        return new Guid(a);
    }

    /// <summary>An id holding the number in its first four bytes, the rest zero.</summary>
    public static Guid ToGuid(this int self)
    {
        Span<byte> bytes = stackalloc byte[16];
        BitConverter.TryWriteBytes(bytes, self);
        return new Guid(bytes);
    }

    /// <summary>An id holding the ticks of the time in its first eight bytes, the rest zero.</summary>
    public static Guid ToGuid(this DateTime self)
    {
        Span<byte> bytes = stackalloc byte[16];
        BitConverter.TryWriteBytes(bytes, self.Ticks);
        return new Guid(bytes);
    }
}
