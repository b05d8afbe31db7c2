using System.Collections;
using Demands.Common;
using Demands.Core;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Jobs;
using Demands.Services.Jobs.Push;
using Demands.Services.Profiles;
using Demands.Services.Public;

namespace Demands.Services.Triggers;

/// <summary>
/// After a command, tells those it gave work to: the owners of the slots it started (approval,
/// implementation, acquaintance) and the responsibles of the delegations it made, read from the
/// command's lists of started and new slots. Each of their profiles gets an entry in its history
/// and a push message; the author hears when his document is rejected or done.
/// </summary>
public class NotifyDocumentMembersTrigger(IProfileService profileService, ICounterUpdateService counterUpdateService)
    : DocumentTrigger<DocumentCommand>
{
    protected override Task ExecuteAsync(DocumentCommand command)
    {
        var document = command.Document;
        var receivers = GetNewMembers(command)
            .Where(x => x != null && x != command.Profile?.Appointment)
            .Distinct()
            .ToList();

        if (document.State is DocumentState.Rejected or DocumentState.Implemented or DocumentState.RefusedToImplement
            && document.AuthorProfile?.Appointment is { } author && author != command.Profile?.Appointment)
            receivers.Add(author);

        var profiles = receivers
            .SelectMany(x => profileService.GetProfilesWithMe(x))
            .Where(x => x.IsEnabled && x.RealEmployee is { IsFired: false })
            .DistinctBy(x => x.Id)
            .ToList();

        foreach (var profile in profiles)
        {
            var item = new ProfileHistoryItem(document)
            {
                Date = SystemTime.Now,
                Type = command.GetType().Name,
                IsRead = false,
                DocumentHistoryItem = command.HistoryItem,
                Initiator = command.Profile,
                Receiver = profile
            };
            ProfileHistoryStorage.Create(item);
            counterUpdateService.OnNewProfileHistoryItem(item);

            var job = new DocumentChangedNotificationJob
            {
                Document = document,
                ProfileHistoryItem = item,
                ReceiverProfile = profile,
                IsCritical = document.Type?.IncreaseAttentionToNotifications == true
            };
            job.TrySetExternalNotification(document.ToString(), document.Title, job.IsCritical);
            PendingJobs.AddPushNotificationJob(job);
        }

        return Task.CompletedTask;
    }

    /// <summary>The appointments named by the command's lists of started or new slots and delegations.</summary>
    private static IEnumerable<Appointment> GetNewMembers(DocumentCommand command)
    {
        foreach (var property in command.GetType().GetProperties())
        {
            if (!(property.Name.StartsWith("Started") || property.Name.StartsWith("New")) || !property.CanRead)
                continue;
            var value = property.GetValue(command);
            var items = value as IEnumerable ?? (value != null ? new[] { value } : Array.Empty<object>());
            foreach (var item in items)
            {
                switch (item)
                {
                    case ApprovementSlot slot:
                        yield return slot.GetResponsible();
                        break;
                    case SignatureSlot slot:
                        yield return slot.Owner;
                        break;
                    case ImplementationDelegation delegation:
                        yield return delegation.Signer ?? delegation.SignerOrgUnit?.BossAppointment;
                        break;
                    case ApprovementDelegation delegation:
                        yield return delegation.Signer;
                        break;
                }
            }
        }
    }
}
