using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Signatures;

/// <summary>
/// The check of an implementation slot's result by a verifier; the verifier may delegate the
/// check further.
/// </summary>
public class VerificationSlot : SignatureSlot
{
    public VerificationSlot()
    {
        Delegations = new List<VerificationDelegation>();
    }

    public VerificationState VerificationState { get; set; }

    /// <summary>The implementation slot being verified.</summary>
    public ImplementationSlot ImplementationSlot { get; set; }

    public List<VerificationDelegation> Delegations { get; set; }

    public override IEnumerable<Appointment> GetMembers() =>
        base.GetMembers().Concat(Delegations.Select(x => x.Signer)).Where(x => x != null).Distinct();

    public DateTime? StartDate { get; set; }
}
