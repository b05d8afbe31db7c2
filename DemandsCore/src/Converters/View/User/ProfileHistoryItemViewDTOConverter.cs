/*
 * Turns a profile history entry into the view DTO shown in a user's history list, filling in a
 * subtitle, a read flag and a status icon. AutoMapper hands every ProfileHistoryItem to ToDTO.
 * ToDTO copies the plain fields, builds a subtitle from organisation-unit names when the entity
 * has none, and asks GetIcon for the icon. GetIcon first matches the entry's Type string against a
 * fixed set of names; any other Type falls through to a second overload that chooses by the
 * runtime type of the attached document command.
 */
using System;
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.User;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.LanguageUtils;

namespace Demands.Core.Converters.View.User; 

/// <summary>
/// Holds no instance fields; its only shared dependency is the formatter property below.
/// </summary>
public class ProfileHistoryItemViewDTOConverter : AutomapperViewDTOConverter<ProfileHistoryItem, ProfileHistoryItemViewDTO> {
    /// <summary>
    /// Expression-bodied, so every read calls Service&lt;IOrgTextFormatter&gt;.GetInstance() again;
    /// each ToDTO call reads it twice and nothing is stored in this class.
    /// </summary>
    private static IOrgTextFormatter _orgText => Service<IOrgTextFormatter>.GetInstance();
    
    /// <summary>
    /// Registers one map whose converter ignores the destination object and resolution context that
    /// AutoMapper passes in, so member-by-member mapping is never used for this pair and every DTO
    /// comes only from ToDTO. A property added to ProfileHistoryItemViewDTO stays at its default
    /// until ToDTO sets it.
    /// </summary>
    public override void Configure(MapperConfigurationExpression config) {
        config.CreateMap<ProfileHistoryItem, ProfileHistoryItemViewDTO>().ConvertUsing((entity, x, c) => ToDTO(entity));
    }

    /// <summary>
    /// Builds a fresh DTO from the entity alone: Id, Date, Number, DocumentId and Type are copied
    /// unchanged, while Subtitle, Icon and IsRead are derived.
    /// </summary>
    private ProfileHistoryItemViewDTO ToDTO(ProfileHistoryItem entity) {
        // Both organisation-unit texts are computed before the object is built, so the formatter
        // is called even when the entity already carries a Subtitle and these texts go unused.
        var fromOrgUnitGenetive = _orgText.GetGenetiveOrgUnitName(entity.FromOrgUnit);
        
        // The sending side is a single unit put into genitive form, while the receiving side may
        // hold several units and goes through the combining method instead.
        var toOrgUnitGenetive = _orgText.GetCombinedOrgUnitNames(entity.ToOrgUnits);
        
        // Subtitle keeps the entity's own text whenever it is non-null, an empty string included;
        // only null triggers the fallback, which joins the two unit texts with one space, so "A"
        // and "B" give "A B". IsRead treats a missing value as read, so only an explicit false
        // marks the entry unread.
        return new ProfileHistoryItemViewDTO {
            Id = entity.Id,
            Date = entity.Date,
            Number = entity.Number,
            SubTitle = entity.Subtitle ?? ($"{fromOrgUnitGenetive} {toOrgUnitGenetive}"),
            DocumentId = entity.DocumentId,
            Type = entity.Type,
            Icon = GetIcon(entity),
            IsRead = entity.IsRead ?? true
        };
    }

    /// <summary>
    /// Picks the icon for one history entry; the string switch runs first and its default branch
    /// defers to the command-typed overload, whose result replaces the icon created here.
    /// </summary>
    private IconViewDTO GetIcon(ProfileHistoryItem item) {
        IconViewDTO icon = new IconViewDTO();

        // Matching is exact and case-sensitive on item.Type. nameof yields only the simple class
        // name, so renaming one of these command classes changes the expected string, and entries
        // stored under the old name drop to the default branch.
        switch (item.Type) {
            // Different Type values can share an icon; this case and
            // RequestIssueIncomingCorrespondenceCommand both give EnvelopeOpen with no attention
            // marker.
            case nameof(SendToAcquaintanceCorrespondenceCommand):
                icon.Name = GetIconName(StatusIcon.EnvelopeOpen);
                icon.AttentionType = AttentionType.None;
                break;
            case nameof(RegisterReturnCorrespondenceCommand):
                icon.Name = GetIconName(StatusIcon.PaperReturn);
                icon.AttentionType = AttentionType.None;
                break;
            case nameof(RegisterIssueCorrespondenceCommand):
                icon.Name = GetIconName(StatusIcon.PaperSend);
                icon.AttentionType = AttentionType.None;
                break;
            case nameof(SetShipmentRequestForDeliveryCommand):
                icon.Name = GetIconName(StatusIcon.DocumentSignature);
                icon.AttentionType = AttentionType.None;
                break;
            // Coordination entries get the clock icon and are flagged Attention rather than None.
            case nameof(CoordinateDocumentCommand):
                icon.Name = GetIconName(StatusIcon.DocumentClock);
                icon.AttentionType = AttentionType.Attention;
                break;
            case nameof(AcceptIssueCorrespondenceCommand):
                icon.Name = GetIconName(StatusIcon.DocumentCheck);
                icon.AttentionType = AttentionType.Attention;
                break;
            // Among the string-keyed cases, this is the only one marked Warning.
            case nameof(RejectIssueCorrespondenceCommand):
                icon.Name = GetIconName(StatusIcon.DocumentTimesPaper);
                icon.AttentionType = AttentionType.Warning;
                break;
            case nameof(RequestIssueIncomingCorrespondenceCommand):
                icon.Name = GetIconName(StatusIcon.EnvelopeOpen);
                icon.AttentionType = AttentionType.None;
                break;
            case nameof(EditDistributionListOrderCommand):
                icon.Name = GetIconName(StatusIcon.DocumentPen);
                icon.AttentionType = AttentionType.None;
                break;
            case nameof(AddToDistributionListOrderCommand):
                icon.Name = GetIconName(StatusIcon.DocumentPen);
                icon.AttentionType = AttentionType.None;
                break;
            case nameof(ReturnForCorrectionOrderCommand):
                icon.Name = GetIconName(StatusIcon.PaperReturn);
                icon.AttentionType = AttentionType.None;
                break;
            case nameof(RequestExpenseItemDemandCommand):
                icon.Name = GetIconName(StatusIcon.DocumentQuestion);
                icon.AttentionType = AttentionType.None;
                break;
            // Two labels stacked on one section share the DocumentPen icon; C# allows this only
            // because the first label has no statements of its own.
            case nameof(ClarifyExpenseItemDemandCommand):
            case nameof(SetExpenseItemDemandCommand):
                icon.Name = GetIconName(StatusIcon.DocumentPen);
                icon.AttentionType = AttentionType.None;
                break;
            // Plain string literals rather than nameof, so these keys are not tied to any class
            // name and must match stored Type values character for character.
            case "SendDiscussionMessage":
                icon.Name = GetIconName(StatusIcon.CommentsAlt);
                icon.AttentionType = AttentionType.None;
                break;
            case "MulticastAnnouncement":
                icon.Name = GetIconName(StatusIcon.Envelope);
                icon.AttentionType = AttentionType.None;
                break;
            
            
            // Nine Type values, mixing literals and nameof keys, all map to PaperSend with no
            // attention marker.
            case "CollectSenderWetSignature":
            case "CollectWetSignatureAcquaintance":
            case "CollectWetSignatureRatification":
            case "DistributeOrderAcquaintance":
            case nameof(StartImplementationCommand):
            case nameof(StartVerificationCommand):
            case "DistributeOrder":
            case "RegisterOrder":
            case "AdditionalAgreementsTransfer":
                icon.Name = GetIconName(StatusIcon.PaperSend);
                icon.AttentionType = AttentionType.None;
                break;
            
            // SetEmploymentDateJobApplicationCommand entries reuse the clock icon with Attention,
            // the same pair as coordination.
            case nameof(SetEmploymentDateJobApplicationCommand):
                icon.Name = GetIconName(StatusIcon.DocumentClock);
                icon.AttentionType = AttentionType.Attention;
                break;
            
            case nameof(RedirectOneTimePassRequestCommand):
                icon.Name = GetIconName(StatusIcon.PaperSend);
                icon.AttentionType = AttentionType.None;
                break;

            case nameof(SendToApprovementDocumentCommand):
                icon.Name = GetIconName(StatusIcon.PaperSend);
                icon.AttentionType = AttentionType.None;
                break;

            default:
                // Any Type not listed above reaches here, and this branch reads
                // item.DocumentHistoryItem.Command, so such an entry must carry a
                // DocumentHistoryItem.
                icon = GetIcon(item.DocumentHistoryItem.Command);
                break;
        }

        return icon;
    }

    /// <summary>
    /// Chooses the icon from the runtime type of a document command. Each case is a type pattern
    /// with a discard, so only the type matters and no field of the command is read.
    /// </summary>
    private IconViewDTO GetIcon(IDocumentCommand command) {
        IconViewDTO icon = new IconViewDTO();

        // Cases are tried top to bottom and the first matching type wins; the compiler rejects a
        // case that an earlier one already covers, such as a derived type listed after its base. A
        // null command matches no type pattern.
        switch (command) {
            case CreateDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentPlus);
                icon.AttentionType = AttentionType.None;
                break;
            case AcceptDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentCheck);
                icon.AttentionType = AttentionType.Attention;
                break;
            case RejectDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentTimesPaper);
                icon.AttentionType = AttentionType.Warning;
                break;
            case RevertRejectDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.PaperReturn);
                icon.AttentionType = AttentionType.None;
                break;
            case RevertAcceptDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.PaperReturn);
                icon.AttentionType = AttentionType.None;
                break;
            case RefuseToApproveDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentTimesPaper);
                icon.AttentionType = AttentionType.None;
                break;
            // Revocation is marked Strike, unlike refusals and rejections, which use the same
            // DocumentTimesPaper icon with None or Warning.
            case RevokeDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentTimesPaper);
                icon.AttentionType = AttentionType.Strike;
                break;
            case ResendToApprovementDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.PaperSend);
                icon.AttentionType = AttentionType.None;
                break;
            case UpdateAccessDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentSection);
                icon.AttentionType = AttentionType.None;
                break;
            case SendToAcquaintanceDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.EnvelopeOpen);
                icon.AttentionType = AttentionType.None;
                break;
            case DelegateSignDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.EnvelopeOpen);
                icon.AttentionType = AttentionType.None;
                break;
            case RevokeSignDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.PaperReturn);
                icon.AttentionType = AttentionType.None;
                break;
            case EscalateSignDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.PaperReturn);
                icon.AttentionType = AttentionType.None;
                break;
            case GiveBackSignDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.PaperReturn);
                icon.AttentionType = AttentionType.None;
                break;
            case RefuseToImplementDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentTimesPaper);
                icon.AttentionType = AttentionType.None;
                break;
            case EditDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentPen);
                icon.AttentionType = AttentionType.None;
                break;
            case RevertEditDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentPen);
                icon.AttentionType = AttentionType.None;
                break;
            case AddToControlDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.EyeSlash);
                icon.AttentionType = AttentionType.None;
                break;
            // Adding to control and removing from control share the EyeSlash icon; only the
            // attention type tells them apart, with removal marked Warning.
            case RemoveFromControlDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.EyeSlash);
                icon.AttentionType = AttentionType.Warning;
                break;
            case AcquaintanceWithDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentCheck);
                icon.AttentionType = AttentionType.Attention;
                break;
            // Marking as ready for implementation and implementing both give the clock icon with
            // Attention.
            case MarkAsReadyForImplementDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentClock);
                icon.AttentionType = AttentionType.Attention;
                break;
            case ImplementDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentClock);
                icon.AttentionType = AttentionType.Attention;
                break;
            case EditTextStatusDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentPen);
                icon.AttentionType = AttentionType.None;
                break;
            case SendToPreapprovementDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.EnvelopeOpen);
                icon.AttentionType = AttentionType.None;
                break;
            case PreapproveDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentCheck);
                icon.AttentionType = AttentionType.Attention;
                break;
            case PrerejectDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentTimesPaper);
                icon.AttentionType = AttentionType.Warning;
                break;
            case TakeInWorkDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentClock);
                icon.AttentionType = AttentionType.None;
                break;
            case SetResponsiblesDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentSignature);
                icon.AttentionType = AttentionType.None;
                break;
            case ReturnToWorkDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.PaperSend);
                icon.AttentionType = AttentionType.None;
                break;
            case SetOneselfResponsibleDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentSignature);
                icon.AttentionType = AttentionType.None;
                break;
            // Unsetting oneself as responsible keeps the signature icon but is marked Warning,
            // while setting it is None.
            case UnsetOneselfResponsibleDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentSignature);
                icon.AttentionType = AttentionType.Warning;
                break;
            case AddReceiversDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.PaperSend);
                icon.AttentionType = AttentionType.None;
                break;
            case RegisterDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentCheck);
                icon.AttentionType = AttentionType.Attention;
                break;
            case SaveDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentCheck);
                icon.AttentionType = AttentionType.Attention;
                break;
            case RevertRefuseToApproveDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.PaperReturn);
                icon.AttentionType = AttentionType.None;
                break;
            case SetOneselfImplementorDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentSignature);
                icon.AttentionType = AttentionType.None;
                break;
            case RefuseToImplementResponsibilityDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentTimesPaper);
                icon.AttentionType = AttentionType.None;
                break;
            case TakeInWorkResponsibilityDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentCheck);
                icon.AttentionType = AttentionType.Attention;
                break;
            case ReturnToWorkResponsibilityDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.PaperSend);
                icon.AttentionType = AttentionType.None;
                break;
            case RevokeAcquaintanceDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.PaperReturn);
                icon.AttentionType = AttentionType.None;
                break;
            case RevokeCoordinationDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.PaperReturn);
                icon.AttentionType = AttentionType.None;
                break;
            case SendToCoordinationDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.PaperSend);
                icon.AttentionType = AttentionType.None;
                break;
            case UnsetOneselfImplementorDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentTimesPaper);
                icon.AttentionType = AttentionType.None;
                break;
            case SetControllersDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.EyeSlash);
                icon.AttentionType = AttentionType.None;
                break;
            case FinishCoordinationDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentClock);
                icon.AttentionType = AttentionType.Attention;
                break;
            case SetOneselfControllerDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.EyeSlash);
                icon.AttentionType = AttentionType.None;
                break;
            case UnsetOneselfControllerDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.EyeSlash);
                icon.AttentionType = AttentionType.Strike;
                break;
            case AddImplementationDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentSignature);
                icon.AttentionType = AttentionType.None;
                break;
            case EditImplementationSlotDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentPen);
                icon.AttentionType = AttentionType.None;
                break;
            case RevokeImplementationSlotDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentUndo);
                icon.AttentionType = AttentionType.None;
                break;
            case BackToWorkDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.PaperReturn);
                icon.AttentionType = AttentionType.None;
                break;
            case BackToCoordinationDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.PaperReturn);
                icon.AttentionType = AttentionType.None;
                break;
            case AddAttachmentsDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.Document);
                icon.AttentionType = AttentionType.None;
                break;
            // The accept and reject pair for deadline postponement mirrors the plain accept and
            // reject cases: DocumentCheck with Attention, and DocumentTimesPaper with Warning.
            case AcceptDeadlinePostponementDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentCheck);
                icon.AttentionType = AttentionType.Attention;
                break;
            case RejectDeadlinePostponementDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentTimesPaper);
                icon.AttentionType = AttentionType.Warning;
                break;
            case RequestDeadlinePostponementDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.CalendarPlus);
                icon.AttentionType = AttentionType.None;
                break;
            case SetDeadlineDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.Calendar);
                icon.AttentionType = AttentionType.None;
                break;
            case EditApprovementDocumentCommand _:
                icon.Name = GetIconName(StatusIcon.DocumentPen);
                icon.AttentionType = AttentionType.None;
                break;
        }

        // If no case matched, or the command was null, this is the IconViewDTO created at the top
        // with neither Name nor AttentionType assigned.
        return icon;
    }

    /// <summary>
    /// Enum ToString returns the member name, so the DTO carries text such as "PaperSend"; renaming
    /// a StatusIcon member changes the string sent out.
    /// </summary>
    private String GetIconName(StatusIcon icon) {
        return icon.ToString();
    }
}
