/*
 * Loads and checks the product license. It reads an encrypted RSA public key embedded in the
 * assembly, decrypts it with AES, and reads the license XML from disk. It then verifies the XML's
 * signature with that key and maps its fields into a License. Malformed XML, a bad signature or a
 * missing or unparsable field makes Load throw.
 */
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Demands.Core.Model;

namespace Demands.Services.Licensing;

public class LicenseLoader
{
	/// <summary>
	/// The path is relative, so it resolves against the process's current directory.
	/// </summary>
	private const string LicenseFilePath = "SoloLicense.xml";
	private const string PublicCertificateResourceName = "Demands.Services.Licensing.solo.public.key";

	public async Task<License> Load(CancellationToken ct)
	{
		var licensePublicCertificateEncrypted = GetPublicCertificateFromAssembly();
		var certificate = DecryptCertificate(licensePublicCertificateEncrypted, "<certificate-password>");

		var license = await File.ReadAllTextAsync(LicenseFilePath, ct);

		return ExtractLicense(license, certificate);
	}

	private static byte[] GetPublicCertificateFromAssembly()
	{
		using var stream = Assembly.GetExecutingAssembly()
			.GetManifestResourceStream(PublicCertificateResourceName);

		return stream!.ReadFully();
	}

	private static RSA DecryptCertificate(byte[] encryptedCertificate, string password)
	{
		var passwordBytes = new UTF8Encoding(false).GetBytes(password);

		using var aes = Aes.Create();

		// Both Key and IV come from the password: SHA-256 yields the 32 bytes of an AES-256 key,
		// and MD5 the 16 bytes of a block-sized IV.
		aes.Key = SHA256.HashData(passwordBytes);
		aes.IV = MD5.HashData(passwordBytes);

		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;

		using var stream = new MemoryStream();
		using var cryptoStream = new CryptoStream(stream, aes.CreateDecryptor(), CryptoStreamMode.Write);

		cryptoStream.Write(encryptedCertificate, 0, encryptedCertificate.Length);
		cryptoStream.Flush();
		// Close writes the final block and strips the PKCS7 padding, so the output must be read
		// only after it. MemoryStream.ToArray still works once the CryptoStream has closed it.
		cryptoStream.Close();

		var certificateString = new UTF8Encoding(false).GetString(stream.ToArray());

		var certificate = RSA.Create();

		// The decrypted text is an RSA key in XML form.
		certificate.FromXmlString(certificateString);

		return certificate;
	}

	private static License ExtractLicense(string license, RSA certificate)
	{
		var licenseDoc = XDocument.Parse(license);

		if (licenseDoc.FirstNode is not XElement licenseNode)
		{
			throw new ArgumentException("Неверная лицензия");
		}

		// The signature must be the root's last child and be non-empty.
		if (licenseNode.LastNode is not XElement signatureNode || signatureNode.Name != "Signature" || string.IsNullOrEmpty(signatureNode.Value))
		{
			throw new ArgumentException("Неверная лицензия");
		}

		var signature = Convert.FromBase64String(signatureNode.Value);
		// Verification runs over the document with the signature element removed and serialized
		// without formatting, so whitespace or attribute changes anywhere in the file break it.
		signatureNode.Remove();

		var licenseString = licenseDoc.ToString(SaveOptions.DisableFormatting);
		var licenseBytes = new UTF8Encoding(false).GetBytes(licenseString);

		if (!certificate.VerifyData(licenseBytes, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
		{
			throw new ArgumentException("Неверная лицензия");
		}

		return new License
		{
			Id = Guid.Parse(licenseNode.Element("Id")!.Value),
			Organization = licenseNode.Element("Organization")!.Value,
			CEO = licenseNode.Element("CEO")!.Value,
			Product = licenseNode.Element("Product")!.Value,
			Configuration = licenseNode.Element("Configuration")!.Value,
			EmployeesLimit = int.Parse(licenseNode.Element("EmployeesLimit")!.Value),
			IssueDate = DateTime.Parse(licenseNode.Element("IssueDate")!.Value),
			ExpirationDate = DateTime.Parse(licenseNode.Element("ExpirationDate")!.Value),
		};
	}
}
