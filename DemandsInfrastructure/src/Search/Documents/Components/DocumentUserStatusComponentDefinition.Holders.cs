using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Cyriren.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Components
{
    /// <summary>
    /// Holders of the statuses read from the document's participants (appointment ids).
    /// </summary>
    public partial class DocumentUserStatusComponentDefinition
    {
        /// <summary>Participants who have done their implementation work (some of it may be refused).</summary>
        private HoldersList GetImplementedHolders(DocumentDetails details)
        {
            return details.Document.GetLocalContexts()
                .Where(x => x.Value.ImplementationProgress is ImplementationProgress.Implemented or ImplementationProgress.ImpelementedAndRefused)
                .Select(x => x.Key)
                .ToArray();
        }

        /// <summary>The author, once the document is no longer his draft.</summary>
        private HoldersList GetSentHolders(DocumentDetails details)
        {
            var document = details.Document;
            var author = document.AuthorProfile?.Appointment;
            if (author == null || document.State.In(DocumentState.Draft, DocumentState.Created))
            {
                return HoldersList.Empty;
            }

            return new[] { author.Id };
        }

        /// <summary>Empowerment (coordination) participants who have not signed all their slots yet.</summary>
        private HoldersList GetEmpowermentStartedHolders(DocumentDetails details)
        {
            return details.Document.GetLocalContexts()
                .Where(x => x.Value.CoordinationProgress == EmpowermentProgress.None)
                .Select(x => x.Key)
                .ToArray();
        }

        /// <summary>Empowerment (coordination) participants who have signed all their slots.</summary>
        private HoldersList GetEmpowermentFinishedHolders(DocumentDetails details)
        {
            return details.Document.GetLocalContexts()
                .Where(x => x.Value.CoordinationProgress == EmpowermentProgress.Passed)
                .Select(x => x.Key)
                .ToArray();
        }

        /// <summary>Everyone holding a control seat of the document.</summary>
        private HoldersList GetControlStartedHolders(DocumentDetails details)
        {
            return details.Document.ImplementationControl
                .Where(x => x.Owner != null)
                .Select(x => x.Owner.Id)
                .Distinct()
                .ToArray();
        }

        /// <summary>Members of the approvement slots whose approval has started.</summary>
        private HoldersList GetApprovementStartedHolders(DocumentDetails details)
        {
            return GetApprovementHolders(details, x => x.IsStarted());
        }

        /// <summary>
        /// The statuses the section tabs list: on consideration (who must sign now), in work and
        /// given in work to others, and considered (approvers who decided: approved, rejected or
        /// refused), under the value the «Рассмотренные» tabs ask for.
        /// </summary>
        private IEnumerable<ValueWithHolders<DocumentUserStatus>> GetListStatuses(DocumentDetails details)
        {
            var document = details.Document;
            return new ValueWithHolders<DocumentUserStatus>[]
            {
                new() { Value = DocumentUserStatus.UnderConsideration, Holders = document.GetOnSignListHolders().Select(h => h.Id).ToArray() },
                new() { Value = DocumentUserStatus.InWork, Holders = document.GetInWorkListHolders().Select(h => h.Id).ToArray() },
                new() { Value = DocumentUserStatus.InWorkDelegated, Holders = document.GetInWorkDelegatedListHolders().Select(h => h.Id).ToArray() },
                new()
                {
                    Value = DocumentUserStatus.Outdated | DocumentUserStatus.OutdatedApproved,
                    Holders = GetApprovementHolders(details, x => x.ApprovementState is ApprovementState.Approved or ApprovementState.Rejected or ApprovementState.Refused)
                }
            };
        }

        private static HoldersList GetApprovementHolders(DocumentDetails details, Func<ApprovementSlot, bool> predicate)
        {
            return details.Document.Approvement
                .Where(predicate)
                .SelectMany(x => x.GetMembers())
                .Where(x => x != null)
                .Select(x => x.Id)
                .Distinct()
                .ToArray();
        }

        /// <summary>Who sent the document for acquaintance that is still awaited.</summary>
        private HoldersList GetOnAcquaintanceHolders(DocumentDetails details)
        {
            return details.Document.Acquaintance
                .Where(x => x.AcquaintanceState == AcquaintanceState.Waiting && x.Sender != null)
                .Select(x => x.Sender.Id)
                .Distinct()
                .ToArray();
        }
    }
}
