using Demands.Services.Cryptography;

namespace Demands.Infrastructure.Cryptography;

/// <summary>
/// Test mode of the signature checks (Crypto:UseFakes): a signature is read and its signers'
/// certificates are returned, but the cryptography is not checked, so any well-formed signature
/// that carries its signers' certificates is valid; signatures are not sent to a timestamp server,
/// the upgrade returns them as they are.
/// </summary>
public class TestCryptoService : ICryptoService
{
    public async Task<SignatureInfo> VerifyDetachedSignature(Stream documentStream, Stream signatureStream,
        VerifySignatureOptions options, CancellationToken ct)
    {
        var signature = await CmsReader.ReadAllAsync(signatureStream, ct);
        try
        {
            var signedData = CmsReader.ReadSignedData(null, signature);
            var certificates = signedData.GetSignerInfos().GetSigners()
                .Select(x => CmsReader.GetSignerCertificates(signedData, x).FirstOrDefault())
                .ToList();
            return new SignatureInfo
            {
                IsValid = certificates.Count > 0 && certificates.All(x => x != null),
                SignersCertificates = certificates.Where(x => x != null).Select(CmsReader.ToCertificateInfo).ToList()
            };
        }
        catch (Exception)
        {
            return new SignatureInfo { IsValid = false };
        }
    }

    public Task<CertificateInfo> ExtractCertificateInfo(byte[] certificateRawData, CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();
        return Task.FromResult(CmsReader.ToCertificateInfo(CmsReader.ReadCertificate(certificateRawData)));
    }

    public Task<byte[]> UpgradeSignatureToCadesT(byte[] signatureRawData, string tspServerAddress, CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();
        return Task.FromResult(signatureRawData);
    }
}
