using Demands.Core.Model.Organization;

namespace Demands.Printing.DinkToDPF.DTO;

/// <summary>
/// A signature slot on a printed form: whose slot it is, what became of it and the signature.
/// </summary>
public class SignatureSlotPrintDTO
{
    /// <summary>The slot's id; the signature template marks the slot's place on the page with it.</summary>
    public Guid Id { get; set; }

    /// <summary>The owner's appointment itself: templates decline its post name and the employee's name.</summary>
    public Appointment Owner { get; set; }

    public string Purpose { get; set; }

    /// <summary>The state phrase, declined for the owner ("подписал", "отклонила"...); empty when the state prints nothing.</summary>
    public string State { get; set; }

    public bool IsNotSignByOwner { get; set; }

    public bool HasScratch { get; set; }

    /// <summary>Null while the slot is not signed.</summary>
    public SignaturePrintDTO Signature { get; set; }
}
