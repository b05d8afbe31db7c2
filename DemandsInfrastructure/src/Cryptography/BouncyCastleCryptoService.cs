/*
 * Implements ICryptoService over BouncyCastle in three parts: it verifies a detached CMS signature
 * against its document, reads a certificate's details, and upgrades a signature to CAdES-T with
 * timestamps from an RFC 3161 server. Parsing and the mapping from certificate to CertificateInfo
 * are in CmsReader; this class adds the checks. Verification reports a signature it cannot parse,
 * or one that fails a check, as IsValid false. The upgrade throws as soon as any timestamp request
 * fails. A single static HttpClient serves every timestamp request across instances.
 */
using Demands.Services.Cryptography;
using Microsoft.Extensions.Logging;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.X509;
using Attribute = Org.BouncyCastle.Asn1.Cms.Attribute;

namespace Demands.Infrastructure.Cryptography;

/// <summary>
/// Digital signatures (CMS/CAdES, GOST algorithms included) checked and upgraded with BouncyCastle.
/// </summary>
public class BouncyCastleCryptoService : ICryptoService
{
    /// <summary>
    /// Shared so that timestamp requests reuse connections. A server that takes longer than 30
    /// seconds makes PostAsync throw a cancellation exception, and the upgrade does not catch it.
    /// </summary>
    private static readonly HttpClient TspClient = new() { Timeout = TimeSpan.FromSeconds(30) };

    private readonly ILogger<BouncyCastleCryptoService> _logger;

    public BouncyCastleCryptoService(ILogger<BouncyCastleCryptoService> logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// Valid when the signature has signers and each one's signature over the document checks out
    /// against its certificate carried in the signature (and, when asked, that certificate's chain
    /// up to a self-signed root, every link in force now). The signers' certificates are returned
    /// whatever the outcome.
    /// </summary>
    public async Task<SignatureInfo> VerifyDetachedSignature(Stream documentStream, Stream signatureStream,
        VerifySignatureOptions options, CancellationToken ct)
    {
        // Both streams are read whole into memory from their current positions, because
        // CmsSignedData needs the bytes; the caller's streams are not disposed.
        var content = await CmsReader.ReadAllAsync(documentStream, ct);
        var signature = await CmsReader.ReadAllAsync(signatureStream, ct);

        CmsSignedData signedData;
        try
        {
            // A failure to decode the base64 or to parse the CMS structure is reported as invalid,
            // without setting SignersCertificates, and is not thrown.
            signedData = CmsReader.ReadSignedData(content, signature);
        }
        catch (Exception e)
        {
            _logger.LogWarning(e, "The signature is not a CMS signature");
            return new SignatureInfo { IsValid = false };
        }

        var signers = signedData.GetSignerInfos().GetSigners().ToList();
        var certificates = new List<CertificateInfo>();
        // Starts true only when there is at least one signer, so a signature with no signers is
        // invalid; each signer can only turn it false.
        var isValid = signers.Count > 0;
        foreach (var signer in signers)
        {
            // Only the first certificate that matches the signer's identifier is used. A signer
            // whose certificate is not carried in the signature makes the whole result invalid and
            // adds nothing to the list.
            var certificate = CmsReader.GetSignerCertificates(signedData, signer).FirstOrDefault();
            if (certificate == null)
            {
                isValid = false;
                continue;
            }

            // Added before the checks, so the caller sees every signer certificate that was found
            // even when verification fails.
            certificates.Add(CmsReader.ToCertificateInfo(certificate));
            // The non-short-circuit &= still runs Verify for later signers after an earlier
            // failure, so each failure is logged. The chain is checked only when options is
            // non-null and CheckFullChain is true. It is checked only against the certificates
            // embedded in the signature; EnumerateMatches(null) returns all of them.
            isValid &= Verify(signer, certificate)
                       && (options?.CheckFullChain != true || VerifyChain(certificate, signedData.GetCertificates().EnumerateMatches(null).ToList()));
        }

        return new SignatureInfo { IsValid = isValid, SignersCertificates = certificates };
    }

    public Task<CertificateInfo> ExtractCertificateInfo(byte[] certificateRawData, CancellationToken ct)
    {
        // Cancellation is checked once, up front; parsing then runs synchronously, and errors from
        // CmsReader.ReadCertificate reach the caller.
        ct.ThrowIfCancellationRequested();
        return Task.FromResult(CmsReader.ToCertificateInfo(CmsReader.ReadCertificate(certificateRawData)));
    }

    /// <summary>
    /// CAdES-T: every signer gets a timestamp of its signature value from the timestamp server
    /// (RFC 3161), kept as its signature-time-stamp unsigned attribute. Returns the signature in DER.
    /// </summary>
    public async Task<byte[]> UpgradeSignatureToCadesT(byte[] signatureRawData, string tspServerAddress, CancellationToken ct = default)
    {
        if (string.IsNullOrWhiteSpace(tspServerAddress))
        {
            throw new ArgumentException("No timestamp server address is set.", nameof(tspServerAddress));
        }

        // Read without content, because only the signature values get timestamped and the signed
        // document is not needed.
        var signedData = CmsReader.ReadSignedData(null, signatureRawData);
        var upgraded = new List<SignerInformation>();
        // Signers are timestamped one after another. If any request fails, the exception
        // propagates and nothing is returned, so the result is never a partly upgraded signature.
        foreach (var signer in signedData.GetSignerInfos().GetSigners())
        {
            var token = await RequestTimeStamp(signer, tspServerAddress, ct);
            // AttributeTable.Add returns a new table and ReplaceUnsignedAttributes returns a new
            // signer, so the signed attributes and the signature value stay untouched. A signer
            // without unsigned attributes starts from an empty table.
            var attributes = (signer.UnsignedAttributes ?? new AttributeTable(new Asn1EncodableVector()))
                .Add(PkcsObjectIdentifiers.IdAASignatureTimeStampToken, Asn1Object.FromByteArray(token.GetEncoded()));
            upgraded.Add(SignerInformation.ReplaceUnsignedAttributes(signer, attributes));
        }

        // The upgraded signers replace the old ones in their original order, and ReplaceSigners
        // keeps the rest of the signed data.
        return CmsSignedData.ReplaceSigners(signedData, new SignerInformationStore(upgraded)).GetEncoded();
    }

    private async Task<TimeStampToken> RequestTimeStamp(SignerInformation signer, string tspServerAddress, CancellationToken ct)
    {
        // The timestamp covers the signature value, as CAdES-T requires. It is hashed with the
        // signer's own digest algorithm, so a GOST signature gets a GOST hash. DigestUtilities
        // throws if BouncyCastle knows no digest for that algorithm.
        var digest = DigestUtilities.GetDigest(signer.DigestAlgorithmID.Algorithm);
        var signatureValue = signer.GetSignature();
        digest.BlockUpdate(signatureValue, 0, signatureValue.Length);
        var hash = new byte[digest.GetDigestSize()];
        digest.DoFinal(hash, 0);

        var generator = new TimeStampRequestGenerator();
        // Asks the server to put its certificate into the token, so the token can be checked later
        // without fetching that certificate.
        generator.SetCertReq(true);
        // The current UTC tick count is sent as the nonce, which the response must echo back for
        // Validate to pass.
        var request = generator.Generate(signer.DigestAlgorithmID.Algorithm.Id, hash, BigInteger.ValueOf(DateTime.UtcNow.Ticks));

        using var body = new ByteArrayContent(request.GetEncoded());
        // RFC 3161 over HTTP requires this content type for the query.
        body.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/timestamp-query");
        using var response = await TspClient.PostAsync(tspServerAddress, body, ct);
        // A non-success HTTP status throws HttpRequestException before the body is parsed.
        response.EnsureSuccessStatusCode();

        var timeStampResponse = new TimeStampResponse(await response.Content.ReadAsByteArrayAsync(ct));
        // Throws if the response does not match the request (hash, algorithm or nonce). A response
        // that carries no token ends in the InvalidOperationException below, which includes the
        // server's status text.
        timeStampResponse.Validate(request);
        return timeStampResponse.TimeStampToken
               ?? throw new InvalidOperationException($"The timestamp server refused: {timeStampResponse.GetStatusString()}");
    }

    private bool Verify(SignerInformation signer, X509Certificate certificate)
    {
        try
        {
            // BouncyCastle throws, instead of returning false, on several kinds of failure, so any
            // exception counts as a failed signature and is logged only at Information level.
            return signer.Verify(certificate);
        }
        catch (Exception e)
        {
            _logger.LogInformation(e, "Signature of {Subject} does not verify", certificate.SubjectDN);
            return false;
        }
    }

    /// <summary>Each certificate in force now and signed by its issuer, found among the given ones, up to a self-signed root.</summary>
    private static bool VerifyChain(X509Certificate certificate, List<X509Certificate> known)
    {
        // Walks upward from the signer's certificate by issuer DN. The loop allows known.Count + 1
        // steps, so issuer names that loop back on each other (A issued by B, B issued by A) end
        // as false. Example with a leaf, an intermediate and a root in known (Count 3): step 0
        // checks the leaf against the intermediate, step 1 checks the intermediate against the
        // root, and step 2 finds the root self-issued, checks its self-signature and returns true.
        var current = certificate;
        for (var depth = 0; depth <= known.Count; depth++)
        {
            if (!current.IsValidNow)
            {
                return false;
            }

            var isRoot = current.IssuerDN.Equivalent(current.SubjectDN);
            // Only the first certificate with a matching subject DN is tried, and a root that is
            // not carried in the signature makes the chain fail.
            var issuer = isRoot ? current : known.FirstOrDefault(x => x.SubjectDN.Equivalent(current.IssuerDN));
            if (issuer == null || !SignedBy(current, issuer))
            {
                return false;
            }

            if (isRoot)
            {
                return true;
            }

            current = issuer;
        }

        // Reached only when the step limit runs out.
        return false;
    }

    private static bool SignedBy(X509Certificate certificate, X509Certificate issuer)
    {
        try
        {
            // Verify throws when the signature does not check out against the issuer's key.
            certificate.Verify(issuer.GetPublicKey());
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
}
