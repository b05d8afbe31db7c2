using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Signatures;

/// <summary>
/// A part of an implementation slot handed on by the owner (or by another delegate, the granter
/// delegation) to an appointment, an org unit or an org group. Delegations of one slot form a tree
/// through <see cref="GranterDelegation"/>.
/// </summary>
public class ImplementationDelegation : ISignatureSlot
{
    public ImplementationDelegation()
    {
        Id = Guid.NewGuid();
        Date = Demands.Common.SystemTime.Now;
    }

    public Guid Id { get; set; }

    public ImplementationSlot Slot { get; set; }

    /// <summary>Who gave the delegation.</summary>
    public Appointment Granter { get; set; }

    /// <summary>The delegation this one was handed on from; null for a delegation by the slot owner.</summary>
    public ImplementationDelegation GranterDelegation { get; set; }

    /// <summary>Exactly one of <see cref="Signer"/>, <see cref="SignerOrgUnit"/>, <see cref="SignerOrgGroup"/> is set.</summary>
    public Appointment Signer { get; set; }
    public OrgUnit SignerOrgUnit { get; set; }
    public OrgGroup SignerOrgGroup { get; set; }

    public ImplementationTask Task { get; set; }

    /// <summary>When the delegation was given.</summary>
    public DateTime Date { get; set; }

    /// <summary>When the delegate took it in work.</summary>
    public DateTime? StartDate { get; set; }

    public DateTime? Deadline { get; set; }

    public string Comment { get; set; }

    public ImplementationState ImplementationState { get; set; }

    public DeadlinePostponement DeadlinePostponement { get; set; }

    public bool AutoImplement { get; set; }

    /// <summary>The delegate may sign the work as implemented himself; otherwise he only reports it as ready.</summary>
    public bool AllowImplement { get; set; }

    /// <summary>The delegate may hand the work on in the name of the granter.</summary>
    public bool AllowDelegateOnBehalfOfGranter { get; set; }

    public Signature Signature { get; set; }

    public bool IsAssignedToAppointment() => Signer != null;
    public bool IsAssignedToOrgUnit() => Signer == null && SignerOrgUnit != null;
    public bool IsAssignedToOrgGroup() => Signer == null && SignerOrgUnit == null && SignerOrgGroup != null;

    public bool IsPendingOrStarted() => GetCalculatedImplementationState() is ImplementationState.NotStarted or ImplementationState.Pending or ImplementationState.Started;

    /// <summary>
    /// The state as seen by users: a delegation of a cancelled slot is cancelled, a signed
    /// delegation is implemented unless it was refused, otherwise its stored state.
    /// </summary>
    public ImplementationState GetCalculatedImplementationState()
    {
        if (ImplementationState == ImplementationState.Revoked || Slot?.ImplementationState == ImplementationState.Revoked)
            return ImplementationState.Revoked;
        if (ImplementationState == ImplementationState.Refused)
            return ImplementationState.Refused;
        if (Signature != null)
            return ImplementationState.Implemented;
        return ImplementationState;
    }

    /// <summary>Granter delegations up to the root, nearest first.</summary>
    public IEnumerable<ImplementationDelegation> GetAncestorDelegations()
    {
        var seen = new HashSet<ImplementationDelegation>();
        for (var d = GranterDelegation; d != null && seen.Add(d) && d != this; d = d.GranterDelegation)
            yield return d;
    }

    /// <summary>Delegations handed on from this one directly.</summary>
    private IEnumerable<ImplementationDelegation> GetChildrenDelegations() =>
        Slot == null ? Enumerable.Empty<ImplementationDelegation>() : Slot.Delegations.Where(x => x.GranterDelegation == this);

    /// <summary>All delegations below this one, parents before their children.</summary>
    public List<ImplementationDelegation> GetAllChildrenDelegations()
    {
        var result = new List<ImplementationDelegation>();
        var queue = new Queue<ImplementationDelegation>(GetChildrenDelegations());
        while (queue.Count > 0)
        {
            var d = queue.Dequeue();
            if (d == this || result.Contains(d))
                continue;
            result.Add(d);
            foreach (var child in d.GetChildrenDelegations())
                queue.Enqueue(child);
        }
        return result;
    }

    /// <summary>
    /// Delegations at the ends of the tree below this one (this one itself when nobody took it
    /// further). With <paramref name="excludeRevoked"/>, cancelled delegations are left out.
    /// </summary>
    public IEnumerable<ImplementationDelegation> GetEndResponsiblesDelegations(bool excludeRevoked = false)
    {
        var below = GetAllChildrenDelegations()
            .Where(x => !excludeRevoked || x.GetCalculatedImplementationState() != ImplementationState.Revoked)
            .ToList();
        var ends = below.Where(d => !below.Any(x => x.GranterDelegation == d)).ToList();
        return ends.Any() ? ends : new List<ImplementationDelegation> { this };
    }

    /// <summary>
    /// The comment the user was given with his part of the work: the comment of this delegation
    /// when it is assigned to one of the user's appointments, otherwise the comment of the nearest
    /// ancestor delegation assigned to him; null when none is.
    /// </summary>
    public string GetPersonalComment(AggregatedProfile profile)
    {
        if (profile == null)
            return null;
        bool IsMine(ImplementationDelegation d) => d.Signer != null && profile.Profiles.Any(p => p.Appointment?.Id == d.Signer.Id);
        if (IsMine(this))
            return Comment;
        return GetAncestorDelegations().FirstOrDefault(IsMine)?.Comment;
    }
}
