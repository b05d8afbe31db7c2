/*
 * Contract for cryptographic work: checking a detached signature against a document stream,
 * reading certificate details from raw bytes, and upgrading a raw signature to CAdES-T through a
 * timestamp server address.
 */
namespace Demands.Services.Cryptography;

using System.IO;
using System.Threading;
using System.Threading.Tasks;

public interface ICryptoService
{
    Task<SignatureInfo> VerifyDetachedSignature(Stream documentStream, Stream signatureStream,
        VerifySignatureOptions options, CancellationToken ct);

    Task<CertificateInfo> ExtractCertificateInfo(byte[] certificateRawData, CancellationToken ct);

    Task<byte[]> UpgradeSignatureToCadesT(byte[] signatureRawData, string tspServerAddress, CancellationToken ct = default);
}
