namespace Demands.Core.Model.Signatures;

/// <summary>Kind of a stored detached digital signature.</summary>
public enum DigitalSignatureType
{
    /// <summary>Plain CAdES-BES signature as it came from the client.</summary>
    Cades = 0,
    /// <summary>CAdES-T: the signature upgraded with a timestamp.</summary>
    CadesT = 1
}

/// <summary>
/// A detached digital signature of the signed content, kept as base64 text, with the serial
/// number of the certificate it was made with.
/// </summary>
public class DigitalSignature
{
    /// <summary>Base64 of the signature bytes.</summary>
    public string Value { get; set; }

    public DigitalSignatureType SignatureType { get; set; }

    public string SerialNumber { get; set; }

    public byte[] GetBytes() => string.IsNullOrEmpty(Value) ? Array.Empty<byte>() : Convert.FromBase64String(Value);
}
