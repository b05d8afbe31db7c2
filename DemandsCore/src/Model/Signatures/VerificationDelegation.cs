using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Signatures;

/// <summary>The check of a verification slot handed on by the granter to the signer.</summary>
public class VerificationDelegation
{
    public VerificationDelegation()
    {
        Id = Guid.NewGuid();
        Date = Demands.Common.SystemTime.Now;
    }

    public Guid Id { get; set; }

    public VerificationSlot Slot { get; set; }

    public Appointment Granter { get; set; }

    public Appointment Signer { get; set; }

    /// <summary>The delegation this one was handed on from; null for one given by the slot owner.</summary>
    public VerificationDelegation GranterDelegation { get; set; }

    public DateTime Date { get; set; }

    /// <summary>When the delegate took the check in work.</summary>
    public DateTime? StartDate { get; set; }

    public string Comment { get; set; }
}
