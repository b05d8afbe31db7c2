using System.Security.Cryptography;
using System.Text;

namespace Demands.Common.Extensions;

public static class StringHashExtensions
{
    /// <summary>The SHA-256 hash of the text's UTF-8 bytes.</summary>
    public static byte[] ComputeToSHA256(this string self) => SHA256.HashData(Encoding.UTF8.GetBytes(self));
}
