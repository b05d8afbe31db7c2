using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Signatures;

/// <summary>
/// A signature put into a slot: who signed (the profile, which may act for someone else), when,
/// with which comment, and optionally a digital signature, a correction (scratch) list and the
/// procuration it was made under.
/// </summary>
public class Signature
{
    public Signature()
    {
        Id = Guid.NewGuid();
    }

    /// <summary>A signature of the profile made now, with the comment.</summary>
    public Signature(Profile signerProfile, string comment) : this()
    {
        SignerProfile = signerProfile;
        Time = Demands.Common.SystemTime.Now;
        Comment = comment;
    }

    public Guid Id { get; set; }

    public Profile SignerProfile { get; set; }

    public DateTime Time { get; set; }

    public string Comment { get; set; }

    public DigitalSignature Digital { get; set; }

    public ScratchList ScratchList { get; set; }

    /// <summary>The procuration (power of attorney) the signer acted under; null when none.</summary>
    public Procuration Procuration { get; set; }

    /// <summary>The appointment the signature was given for.</summary>
    public Appointment Signer => SignerProfile?.Appointment;

    /// <summary>
    /// The signer's registered certificate matching the digital signature's serial number, or null
    /// when the signature is not digital or the certificate is not (or no longer) registered.
    /// </summary>
    public EmployeeDigitalSignature GetSignCertificate()
    {
        if (Digital?.SerialNumber == null)
            return null;
        var employees = new[] { SignerProfile?.RealEmployee, SignerProfile?.Employee };
        return employees.Where(x => x?.DigitalSignatures != null)
            .SelectMany(x => x.DigitalSignatures)
            .FirstOrDefault(x => string.Equals(x.SerialNumber, Digital.SerialNumber, StringComparison.OrdinalIgnoreCase));
    }
}
