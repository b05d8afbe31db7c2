using Cyriren.SearchEngine;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Services;

/// <summary>One moment of a document that concerns one holder (an appointment id): when it reached him, when he signed ...</summary>
public record HolderDateTime(Guid Holder, DateTime DateTime);

/// <summary>
/// Values of a document computed per holder, for the search index: who controls what, who
/// signed, and when the document's steps reached or left each holder.
/// </summary>
public class DocumentMiscService
{
    /// <summary>Appointments controlling the implementation of the document (or of its tasks).</summary>
    public IEnumerable<Guid> GetUnderControlHolders(Document document) =>
        document.ImplementationControl.Where(x => x.Owner != null).Select(x => x.Owner.Id).Distinct();

    /// <summary>The members of acquaintance slots, by how far each has got.</summary>
    public Dictionary<AcquaintanceProgress, HoldersList> GetAcquaintanceProgress(Document document) =>
        document.Acquaintance
            .Where(x => x.Owner != null && x.AcquaintanceState != AcquaintanceState.Revoked)
            .GroupBy(x => x.Owner.Id)
            .Select(x => (Holder: x.Key, Progress: x.All(s => s.IsAcquainted()) ? AcquaintanceProgress.Completed : AcquaintanceProgress.InProgress))
            .GroupBy(x => x.Progress)
            .ToDictionary(x => x.Key, x => new HoldersList(x.Select(h => h.Holder)));

    /// <summary>The appointments that signed the document's approval slots (the owner and whoever signed for him).</summary>
    public HoldersList GetSignedHolders(DocumentDetails details) =>
        new(details.Document.Approvement
            .Where(x => x.IsSigned() && x.IsApproved())
            .SelectMany(x => new[] { x.Owner?.Id, x.Signature.Signer?.Id })
            .Where(x => x.HasValue)
            .Select(x => x.Value)
            .Distinct());

    public IEnumerable<HolderDateTime> GetLastApprovementTimeValues(Document document) =>
        document.Approvement
            .Where(x => x.IsSigned())
            .SelectMany(x => Holders(x.Owner, x.Signature.Signer).Select(h => new HolderDateTime(h, x.Signature.Time)));

    public IEnumerable<HolderDateTime> GetLastApprovementDeliveryTimeValues(Document document) =>
        document.Approvement
            .Where(x => x.StartDate.HasValue)
            .SelectMany(x => Holders(x.Owner).Select(h => new HolderDateTime(h, x.StartDate.Value)))
            .Concat(document.Approvement.SelectMany(x => x.Delegations)
                .Where(x => x.Signer != null)
                .Select(x => new HolderDateTime(x.Signer.Id, x.Date)));

    public IEnumerable<HolderDateTime> GetLastApprovementDelegationTimeValues(Document document) =>
        document.Approvement.SelectMany(x => x.Delegations)
            .Where(x => x.Granter != null)
            .Select(x => new HolderDateTime(x.Granter.Id, x.Date));

    public IEnumerable<HolderDateTime> GetLastImplementationTimeValues(Document document) =>
        document.Implementation
            .Where(x => x.IsSigned())
            .SelectMany(x => Holders(x.Owner, x.Signature.Signer).Select(h => new HolderDateTime(h, x.Signature.Time)))
            .Concat(document.Implementation.SelectMany(x => x.Delegations)
                .Where(x => x.Signature != null && x.Signer != null)
                .Select(x => new HolderDateTime(x.Signer.Id, x.Signature.Time)));

    public IEnumerable<HolderDateTime> GetLastImplementationDeliveryTimeValues(Document document) =>
        document.Implementation
            .Where(x => x.StartDate.HasValue)
            .SelectMany(x => Holders(x.Owner).Select(h => new HolderDateTime(h, x.StartDate.Value)))
            .Concat(document.Implementation.SelectMany(x => x.Delegations)
                .Where(x => x.Signer != null)
                .Select(x => new HolderDateTime(x.Signer.Id, x.StartDate ?? x.Date)));

    public IEnumerable<HolderDateTime> GetLastImplementationDelegationTimeValues(Document document) =>
        document.Implementation.SelectMany(x => x.Delegations)
            .Where(x => x.Granter != null)
            .Select(x => new HolderDateTime(x.Granter.Id, x.Date));

    /// <summary>Unfinished implementation slots with the appointments controlling each.</summary>
    public IEnumerable<(ImplementationSlot, List<Guid>)> GetInProgressImplementationSlotsUnderControl(Document document) =>
        GetSlotsUnderControl(document, x => x.IsPendingOrStarted());

    public IEnumerable<(ImplementationSlot, List<Guid>)> GetCompletedImplementationSlotsUnderControl(Document document) =>
        GetSlotsUnderControl(document, x => x.IsFinished());

    /// <summary>Unfinished delegations with the appointments controlling each: the controllers of the slot and whoever handed the work on.</summary>
    public IEnumerable<(ImplementationDelegation, List<Guid>)> GetInProgressImplementationDelegationsUnderControl(Document document) =>
        GetDelegationsUnderControl(document, x => x.IsPendingOrStarted());

    public IEnumerable<(ImplementationDelegation, List<Guid>)> GetCompletedImplementationDelegationsUnderControl(Document document) =>
        GetDelegationsUnderControl(document, x => x.GetCalculatedImplementationState() is ImplementationState.Implemented or ImplementationState.Refused);

    /// <summary>The deadline the controller watches: the delegation's own, else that of its slot.</summary>
    public DateTime? GetUnderControlDeadline(ImplementationDelegation delegation) =>
        delegation.Deadline ?? (delegation.Slot != null ? GetUnderControlDeadline(delegation.Slot) : null);

    /// <summary>The slot's deadline, else its task's, else the document's.</summary>
    public DateTime? GetUnderControlDeadline(ImplementationSlot slot) =>
        slot.Deadline ?? slot.Task?.Deadline ?? slot.Document?.Deadline;

    private static IEnumerable<(ImplementationSlot, List<Guid>)> GetSlotsUnderControl(Document document, Func<ImplementationSlot, bool> filter) =>
        document.Implementation
            .Where(filter)
            .Select(x => (x, GetControllers(document, x.Task)))
            .Where(x => x.Item2.Count > 0);

    private static IEnumerable<(ImplementationDelegation, List<Guid>)> GetDelegationsUnderControl(Document document, Func<ImplementationDelegation, bool> filter) =>
        document.Implementation
            .SelectMany(x => x.Delegations)
            .Where(filter)
            .Select(x => (x, GetControllers(document, x.Task ?? x.Slot?.Task)
                .Concat(x.Granter != null ? new[] { x.Granter.Id } : Array.Empty<Guid>())
                .Distinct()
                .ToList()))
            .Where(x => x.Item2.Count > 0);

    /// <summary>Seats controlling the task, or the whole document (a seat with no task).</summary>
    private static List<Guid> GetControllers(Document document, ImplementationTask task) =>
        document.ImplementationControl
            .Where(x => x.Owner != null && (x.ImplementationTask == null || x.ImplementationTask == task))
            .Select(x => x.Owner.Id)
            .Distinct()
            .ToList();

    private static IEnumerable<Guid> Holders(params Core.Model.Organization.Appointment[] appointments) =>
        appointments.Where(x => x != null).Select(x => x.Id).Distinct();
}
