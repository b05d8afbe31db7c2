using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Printing.DinkToDPF.DTO;

public class SignaturePrintDTO
{
    /// <summary>The person who really signed.</summary>
    public EmployeePrintDTO SignerEmployee { get; set; }

    /// <summary>The profile that signed (its real employee is shown when someone signed for the owner).</summary>
    public Profile SignerProfile { get; set; }

    public DateTime Time { get; set; }

    public string Comment { get; set; }

    /// <summary>The power of attorney the signer acted under; null when none.</summary>
    public Procuration Procuration { get; set; }

    public bool HasScratch { get; set; }

    /// <summary>Null for a signature without a digital part.</summary>
    public DigitalSignaturePrintDTO Digital { get; set; }
}
