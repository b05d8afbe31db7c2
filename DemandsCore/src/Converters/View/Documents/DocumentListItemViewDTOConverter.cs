/*
 * Builds list-row view DTOs for documents, in the entity-to-DTO direction only. Plain fields are
 * copied, while the icon and number reflect the document state. The status badges are assembled by
 * GetStatuses: first a fixed sequence of checks over the item's flags and progress values, then
 * any extra badges from all registered adaptive status providers, evaluated for the current user's
 * main profile.
 */
using AutoMapper;
using Demands.Application.View;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services.Extensions;

namespace Demands.Core.Converters.View.Documents;

public class DocumentListItemViewDTOConverter : AutomapperViewDTOConverter<DocumentListItem, DocumentListItemViewDTO>
{
    protected override bool OnlyConvertToDTO => true;

    /// <summary>
    /// The container is called on each access, so every conversion sees the providers registered at
    /// that moment.
    /// </summary>
    protected static IEnumerable<IAdaptiveStatusViewProvider> AdaptiveStatusViewProviders =>
        Service<IAdaptiveStatusViewProvider>.GetAllInstances();
    
    protected override void ConfigureToDTO(IMappingExpression<DocumentListItem, DocumentListItemViewDTO> config)
    {
        config.ConvertUsing(ToDTO);
    }

    /// <summary>
    /// Icon prefers LocalState and falls back to State only when LocalState is null. Drafts show a
    /// fixed label instead of their number, and Subtitles always has two entries, type hint first,
    /// even if either is null.
    /// </summary>
    private DocumentListItemViewDTO ToDTO(DocumentListItem self, DocumentListItemViewDTO a) =>
        new()
        {
            Id = self.Id,
            SortOrder = self.SortOrder,
            Icon = IconStatusViewDTO.DocumentStates(self.LocalState ?? self.State),
            DocumentNumber = self.State == DocumentState.Draft ? "черновик" : self.Number,
            Title = self.Title,
            Subtitles = new[] { self.DocumentTypeHint, self.Subtitle },
            Date = self.CreateDate,
            Statuses = GetStatuses(self).ToArray()
        };

    /// <summary>
    /// Badges are appended in a fixed order: security classification, deadline expired, deadline
    /// close, discussion, acquaintance, preapproval, implementation, coordination, attachments,
    /// proposed postponement, then provider badges. Enum values matched by no case add nothing, so
    /// a document can get several badges or none.
    /// </summary>
    private List<AdaptiveStatusViewDTO> GetStatuses(DocumentListItem self)
    {
        var list = new List<AdaptiveStatusViewDTO>();
        // Only Internal and Confidential produce a badge; any other classification yields null and
        // is skipped below.
        AdaptiveStatusViewDTO securityClassification = self.SecurityClassification switch
        {
            SecurityClassification.Internal => AdaptiveStatusViewDTO.SecurityClassificationInternal,
            SecurityClassification.Confidential => AdaptiveStatusViewDTO.SecurityClassificationConfidential,
            _ => null
        };
        if (securityClassification != null)
            list.Add(securityClassification);

        // Expired and will-expire-soon are checked independently, so both can be present at once.
        if (self.IsDeadlineExpired())
            list.Add(AdaptiveStatusViewDTO.Expired);
        if (self.IsPredeadlineExpired())
            list.Add(AdaptiveStatusViewDTO.WillExpiredSoon);
        // The unread count wins over the total: 2 unread of 5 messages adds only the unread badge
        // with 2, 0 unread of 5 adds the plain discussion badge with 5, and no messages adds
        // neither.
        if (self.UnreadDiscussionMessagesCount > 0)
            list.Add(AdaptiveStatusViewDTO.UnreadDiscussionMessages(self.UnreadDiscussionMessagesCount));
        else if (self.DiscussionMessagesCount > 0)
            list.Add(AdaptiveStatusViewDTO.DiscussionMessages(self.DiscussionMessagesCount));
        if (self.AcquaintanceProgress == Core.Model.Signatures.AcquaintanceProgress.In)
            list.Add(AdaptiveStatusViewDTO.AcquaintanceInProgress);
        if (self.AcquaintanceProgress == Core.Model.Signatures.AcquaintanceProgress.Finish)
            list.Add(AdaptiveStatusViewDTO.AcquaintanceCompleted);
        switch (self.PreapprovementProgress)
        {
            case Core.Model.Signatures.PreapprovementProgress.Ongoing:
                list.Add(AdaptiveStatusViewDTO.PreapprovementApproving);
                break;
            case Core.Model.Signatures.PreapprovementProgress.ApprovedOngoing:
                list.Add(AdaptiveStatusViewDTO.PreapprovementApprovingAndApproved);
                break;
            case Core.Model.Signatures.PreapprovementProgress.RejectedOngoing:
                list.Add(AdaptiveStatusViewDTO.PreapprovementApprovingAndRejected);
                break;
            case Core.Model.Signatures.PreapprovementProgress.Accepted:
                list.Add(AdaptiveStatusViewDTO.PreapprovementApproved);
                break;
            case Core.Model.Signatures.PreapprovementProgress.Rejected:
                list.Add(AdaptiveStatusViewDTO.PreapprovementRejected);
                break;
        }

        switch (self.ImplementationProgress)
        {
            case Core.Model.Signatures.ImplementationProgress.NotStarted:
                list.Add(AdaptiveStatusViewDTO.ImplementationNotStarted);
                break;
            case Core.Model.Signatures.ImplementationProgress.Ongoing:
                list.Add(AdaptiveStatusViewDTO.ImplementationImplementing);
                break;
            case Core.Model.Signatures.ImplementationProgress.Implemented:
                list.Add(AdaptiveStatusViewDTO.ImplementationImplemented);
                break;
            case Core.Model.Signatures.ImplementationProgress.Refused:
                list.Add(AdaptiveStatusViewDTO.ImplementationRefused);
                break;
            case Core.Model.Signatures.ImplementationProgress.ImplementedRefused:
                list.Add(AdaptiveStatusViewDTO.ImplementationImplementedAndRefused);
                break;
        }

        switch (self.CoordinationProgress)
        {
            case Core.Model.EmpowermentProgress.OnProgress:
                list.Add(AdaptiveStatusViewDTO.CoordinationInProgress);
                break;
            case Core.Model.EmpowermentProgress.Done:
                list.Add(AdaptiveStatusViewDTO.CoordinationFinished);
                break;
        }

        if (self.AttachmentsCount > 0)
            list.Add(AdaptiveStatusViewDTO.Attachments(self.AttachmentsCount));
        if (self.DeadlinePostponement == Core.Model.Signatures.DeadlinePostponementState.Draft)
            list.Add(AdaptiveStatusViewDTO.DeadlinePostponementProposed);
        
        // Provider badges are deduplicated only among themselves, so one equal to a built-in badge
        // above is still added.
        list.AddRange(GetFromProviders(self));
        return list;
    }

    private List<AdaptiveStatusViewDTO> GetFromProviders(DocumentListItem item)
    {
        return AdaptiveStatusViewProviders
            .SelectMany(x => x.Get(item, User.AggregatedProfile.MainProfile))
            .Distinct()
            .ToList();
    }
}
