/*
 * Static helpers for BouncyCastleCryptoService. They load raw bytes, accept signatures and
 * certificates either as binary DER or as base64 text, and map a certificate's subject attributes
 * onto CertificateInfo. Decode is the one place where text input is recognised, and both
 * ReadSignedData and ReadCertificate rely on it. Subject attributes are looked up by OID through
 * Value, which treats blank values as missing.
 */
using System.Text;
using Demands.Services.Cryptography;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.X509;

namespace Demands.Infrastructure.Cryptography;

/// <summary>
/// Reads signatures (CMS, binary or base64) and certificates (DER, PEM or base64), and the signer
/// data of Russian qualified certificates (SNILS, INN, OGRN) into <see cref="CertificateInfo"/>.
/// </summary>
internal static class CmsReader
{
    /// <summary>
    /// Subject attribute identifiers read by ToCertificateInfo; Ogrnip serves only as a fallback
    /// for the organization's Ogrn.
    /// </summary>
    private static readonly DerObjectIdentifier Snils = new("1.2.643.100.3");
    private static readonly DerObjectIdentifier Ogrn = new("1.2.643.100.1");
    private static readonly DerObjectIdentifier Ogrnip = new("1.2.643.100.5");
    private static readonly DerObjectIdentifier Inn = new("1.2.643.3.131.1.1");
    private static readonly DerObjectIdentifier InnLegalEntity = new("1.2.643.100.4");

    public static async Task<byte[]> ReadAllAsync(Stream stream, CancellationToken ct)
    {
        // Copies from the stream's current position to its end; the stream itself is left open.
        using var buffer = new MemoryStream();
        await stream.CopyToAsync(buffer, ct);
        return buffer.ToArray();
    }

    public static CmsSignedData ReadSignedData(byte[] content, byte[] signature)
    {
        var der = Decode(signature);
        // With null content, the signed data holds only what the signature itself carries, which
        // is the form UpgradeSignatureToCadesT uses. Otherwise the bytes are attached as the
        // detached content that signer verification hashes.
        return content == null
            ? new CmsSignedData(der)
            : new CmsSignedData(new CmsProcessableByteArray(content), der);
    }

    public static X509Certificate ReadCertificate(byte[] raw)
    {
        X509Certificate certificate;
        try
        {
            // The first attempt reads the bytes as the parser takes them; an exception is
            // swallowed so that the base64 route can still be tried.
            certificate = new X509CertificateParser().ReadCertificate(raw);
        }
        catch (Exception)
        {
            certificate = null;
        }

        // The second attempt decodes base64 text. Its exceptions (bad base64 or a bad certificate)
        // reach the caller, and a null parse result becomes an ArgumentException.
        certificate ??= new X509CertificateParser().ReadCertificate(Decode(raw));
        return certificate ?? throw new ArgumentException("The data hold no X.509 certificate.", nameof(raw));
    }

    /// <summary>The certificates of the signature that belong to the signer.</summary>
    public static List<X509Certificate> GetSignerCertificates(CmsSignedData signedData, SignerInformation signer) =>
        signedData.GetCertificates().EnumerateMatches(signer.SignerID).ToList();

    public static CertificateInfo ToCertificateInfo(X509Certificate certificate)
    {
        var subject = certificate.SubjectDN;
        var surname = Value(subject, X509Name.Surname);
        var givenName = Value(subject, X509Name.GivenName);
        var commonName = Value(subject, X509Name.CN);
        var organizationName = Value(subject, X509Name.O);
        var innLegalEntity = Value(subject, InnLegalEntity);
        // Ogrnip is read only when Ogrn is absent.
        var ogrn = Value(subject, Ogrn) ?? Value(subject, Ogrnip);
        // An organization is detected by O, by the legal-entity INN or by Ogrn. A subject with
        // only Ogrnip counts as an individual, and its Ogrnip value is then not reported because
        // Organization is null.
        var hasOrganization = organizationName != null || innLegalEntity != null || Value(subject, Ogrn) != null;

        // FullName is the surname followed by the given name when Surname is present (Surname S
        // and GivenName G give "S G"; without GivenName it is just "S"); otherwise it is CN. The
        // organization name also falls back to CN. The serial number is written in uppercase hex,
        // so serial 255 gives "FF". Validity dates are converted to UTC and marked Utc so they
        // compare directly with UTC times.
        return new CertificateInfo
        {
            Person = new CertificateInfo.PersonInfo
            {
                FullName = surname != null ? string.Join(" ", new[] { surname, givenName }.Where(x => x != null)) : commonName,
                Inn = Value(subject, Inn),
                Snils = Value(subject, Snils),
            },
            Organization = hasOrganization
                ? new CertificateInfo.OrganizationInfo
                {
                    FullName = organizationName ?? commonName,
                    Inn = innLegalEntity,
                    Ogrn = ogrn,
                }
                : null,
            JobPosition = Value(subject, X509Name.T),
            SerialNumber = certificate.SerialNumber.ToString(16).ToUpperInvariant(),
            ValidFromUtc = DateTime.SpecifyKind(certificate.NotBefore.ToUniversalTime(), DateTimeKind.Utc),
            ValidToUtc = DateTime.SpecifyKind(certificate.NotAfter.ToUniversalTime(), DateTimeKind.Utc),
            IsIndividual = !hasOrganization,
        };
    }

    private static string Value(X509Name name, DerObjectIdentifier oid)
    {
        // Only the first value of a repeated attribute counts. A missing or whitespace-only value
        // yields null, so the ?? fallbacks in ToCertificateInfo skip it; other values are trimmed.
        var value = name.GetValueList(oid).FirstOrDefault();
        return string.IsNullOrWhiteSpace(value) ? null : value.Trim();
    }

    /// <summary>DER as it is; base64 text (with or without PEM armour) decoded.</summary>
    private static byte[] Decode(byte[] data)
    {
        // Data whose first byte is 0x30, the DER SEQUENCE tag that opens CMS and certificate
        // structures, is taken as binary.
        if (data.Length > 0 && data[0] == 0x30)
        {
            return data;
        }

        // Anything else is read as ASCII text. Lines are trimmed, which removes the \r of CRLF,
        // and blank lines and armour lines starting with "-----" are dropped. The remaining lines
        // are joined, so "-----BEGIN X-----", "AAAA", "BBBB" becomes "AAAABBBB". Empty input
        // decodes to an empty array, and text that is not valid base64 makes Convert throw
        // FormatException.
        var text = Encoding.ASCII.GetString(data);
        var lines = text.Split('\n').Select(x => x.Trim()).Where(x => x.Length > 0 && !x.StartsWith("-----"));
        return Convert.FromBase64String(string.Concat(lines));
    }
}
