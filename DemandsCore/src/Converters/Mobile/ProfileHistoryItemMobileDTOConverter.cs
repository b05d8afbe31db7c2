/*
 * Turns a profile history entry into its mobile DTO with a hand-written conversion instead of
 * AutoMapper's member matching. ToDTO copies the plain fields, builds a fallback subtitle from
 * organisation-unit names supplied by a shared formatter service, and picks an icon. The icon is
 * chosen in two stages. First the entry's Type string is checked against a fixed list of names.
 * Only when none of them matches is the runtime class of the attached document command checked
 * instead. Each match sets a status glyph and a palette colour, and anything unmatched yields an
 * icon with neither set here.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Demands.Mobile.DTO;
using Demands.Mobile.DTO.User;
using Demands.Services.LanguageUtils;

namespace Demands.Core.Converters.Mobile
{
    /// <summary> Конвертер для <see cref="ProfileHistoryItem" /> </summary>
    public class ProfileHistoryItemMobileDTOConverter : AutomapperMobileDTOConverter<ProfileHistoryItem, ProfileHistoryItemMobileDTO>
    {
        /// <summary>
        /// Expression-bodied static property, so every read calls
        /// Service&lt;IOrgTextFormatter&gt;.GetInstance again; ToDTO reads it twice per entry and
        /// uses whatever instance the locator returns at that moment.
        /// </summary>
        private static IOrgTextFormatter _orgText => Service<IOrgTextFormatter>.GetInstance();

        /// <summary>
        /// ConvertUsing hands the whole conversion to ToDTO, so no convention-based member mapping
        /// applies to this pair. The destination object and resolution context that AutoMapper
        /// passes in are ignored, and a new DTO is built on each conversion.
        /// </summary>
        public override void Configure(MapperConfigurationExpression config)
        {
            config
                .CreateMap<ProfileHistoryItem, ProfileHistoryItemMobileDTO>()
                .ConvertUsing((entity, x, c) => ToDTO(entity));
        }

        /// <summary>
        /// Builds the DTO field by field; only SubTitle, IsRead and Icon are derived, and every
        /// other field is copied unchanged from the entity.
        /// </summary>
        private ProfileHistoryItemMobileDTO ToDTO(ProfileHistoryItem entity)
        {
            // Both organisation-unit names are computed on every call, before it is known whether
            // the fallback subtitle will be needed.
            var fromOrgUnitName = _orgText.GetGenetiveOrgUnitName(entity.FromOrgUnit);
            var toOrgUnitName = _orgText.GetCombinedOrgUnitNames(entity.ToOrgUnits);
            // SubTitle falls back to the two names joined by one space: with a null Subtitle, a
            // from-name "A" and a combined to-name "B", it becomes "A B". An empty but non-null
            // Subtitle is kept, because ?? tests only for null. An IsRead left null counts as
            // read, so null gives true while false stays false.
            return new ProfileHistoryItemMobileDTO
            {
                Id = entity.Id,
                Date = entity.Date,
                Number = entity.Number,
                SubTitle = entity.Subtitle ?? $"{fromOrgUnitName} {toOrgUnitName}",
                DocumentId = entity.DocumentId,
                Type = entity.Type,
                Icon = GetIcon(entity),
                IsRead = entity.IsRead.GetValueOrDefault(true),
            };
        }

        /// <summary>
        /// The string-driven first pass. When Type equals one of the listed names exactly (ordinal,
        /// case-sensitive), that fixed icon is used and the document command is never looked at.
        /// Any other Type, including null, goes to the command-based overload below.
        /// </summary>
        private IconMobileDTO GetIcon(ProfileHistoryItem item)
        {
            // Starts from a blank icon; every named case below sets both StatusIcon and
            // PaletteColorVariant on it.
            var icon = new IconMobileDTO();

            switch (item.Type)
            {
                // Gives the same PenSign on Primary800 as
                // RequestIssueIncomingCorrespondenceCommand further down. A Type listed in this
                // switch takes precedence over whatever the command-based switch would have
                // chosen.
                case "SendToAcquaintanceCorrespondenceCommand":
                    icon.StatusIcon = StatusIcon.PenSign;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;
                case "RegisterReturnCorrespondenceCommand":
                    icon.StatusIcon = StatusIcon.ArrorwLeft;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;
                case "RegisterIssueCorrespondenceCommand":
                    icon.StatusIcon = StatusIcon.Envelope;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;
                case "SetShipmentRequestForDeliveryCommand":
                    icon.StatusIcon = StatusIcon.UserCheck;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;
                case "CoordinateDocumentCommand":
                    icon.StatusIcon = StatusIcon.NoteCheck;
                    icon.PaletteColorVariant = PaletteColorVariant.Gray800;
                    break;
                case "AcceptIssueCorrespondenceCommand":
                    icon.StatusIcon = StatusIcon.EnvelopeCheck;
                    icon.PaletteColorVariant = PaletteColorVariant.Gray800;
                    break;
                // The only name in this first switch that gets Red800.
                case "RejectIssueCorrespondenceCommand":
                    icon.StatusIcon = StatusIcon.EnvelopeOffline;
                    icon.PaletteColorVariant = PaletteColorVariant.Red800;
                    break;
                case "RequestIssueIncomingCorrespondenceCommand":
                    icon.StatusIcon = StatusIcon.PenSign;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;
                case "EditDistributionListOrderCommand":
                    icon.StatusIcon = StatusIcon.SquareEdit;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;
                case "AddToDistributionListOrderCommand":
                    icon.StatusIcon = StatusIcon.SquareEdit;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;
                case "ReturnForCorrectionOrderCommand":
                    icon.StatusIcon = StatusIcon.ArrorwLeft;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;
                case "RequestExpenseItemDemandCommand":
                    icon.StatusIcon = StatusIcon.NoteList;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;
                // Two stacked labels share one body, so both names give SquareEdit on Primary800.
                // EditDistributionListOrderCommand and AddToDistributionListOrderCommand above
                // produce the same pair through separate bodies.
                case "ClarifyExpenseItemDemandCommand":
                case "SetExpenseItemDemandCommand":
                    icon.StatusIcon = StatusIcon.SquareEdit;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;
                // Names here need not end in Command; the match compares only the exact text
                // stored in Type.
                case "SendDiscussionMessage":
                    icon.StatusIcon = StatusIcon.Send;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;
                case "MulticastAnnouncement":
                    icon.StatusIcon = StatusIcon.Speaker;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;
                // Seven names fall through to one body and all get the Envelope glyph on
                // Primary800, the same pair RegisterIssueCorrespondenceCommand receives above.
                case "CollectSenderWetSignature":
                case "CollectWetSignatureAcquaintance":
                case "CollectWetSignatureRatification":
                case "StartImplementationCommand":
                case "DistributeOrder":
                case "RegisterOrder":
                case "AdditionalAgreementsTransfer":
                    icon.StatusIcon = StatusIcon.Envelope;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;
                // Gives the same NoteCheck on Gray800 as CoordinateDocumentCommand.
                case "SetEmploymentDateJobApplicationCommand":
                    icon.StatusIcon = StatusIcon.NoteCheck;
                    icon.PaletteColorVariant = PaletteColorVariant.Gray800;
                    break;
                // The default branch replaces the icon object with the one returned by the
                // command-based overload rather than filling in the blank one. It needs
                // DocumentHistoryItem to be non-null, because its Command is read directly.
                default:
                    icon = GetIcon(item.DocumentHistoryItem.Command);
                    break;
            }

            return icon;
        }

        /// <summary>
        /// The second pass, keyed on the runtime class of the document command through type
        /// patterns. Cases are tested in order and the first class the command matches wins. A null
        /// command matches no type pattern, and a class that is not listed falls through every
        /// case; in both cases the freshly constructed icon is returned with nothing set here.
        /// </summary>
        private IconMobileDTO GetIcon(IDocumentCommand command)
        {
            var icon = new IconMobileDTO();

            switch (command)
            {
                // PlusSquare is used only for this command, in either switch.
                case CreateDocumentCommand:
                    icon.StatusIcon = StatusIcon.PlusSquare;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;
                case SendToApprovementDocumentCommand:
                    icon.StatusIcon = StatusIcon.Envelope;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                // AcceptDocumentCommand, AcquaintanceWithDocumentCommand,
                // PreapproveDocumentCommand, RegisterDocumentCommand, SaveDocumentCommand and
                // TakeInWorkResponsibilityDocumentCommand all share EnvelopeCheck on Gray800.
                case AcceptDocumentCommand:
                    icon.StatusIcon = StatusIcon.EnvelopeCheck;
                    icon.PaletteColorVariant = PaletteColorVariant.Gray800;
                    break;

                // RejectDocumentCommand and PrerejectDocumentCommand put EnvelopeOffline on
                // Red800. The refuse commands and UnsetOneselfImplementorDocumentCommand use the
                // same glyph on Primary800, and RevokeDocumentCommand uses it on Blue800.
                case RejectDocumentCommand:
                    icon.StatusIcon = StatusIcon.EnvelopeOffline;
                    icon.PaletteColorVariant = PaletteColorVariant.Red800;
                    break;

                // The revert commands, the revokes of signature, acquaintance and coordination,
                // the escalate and give-back signature commands, and the two back-to commands all
                // map to ArrorwLeft on Primary800.
                case RevertRejectDocumentCommand:
                    icon.StatusIcon = StatusIcon.ArrorwLeft;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case RevertAcceptDocumentCommand:
                    icon.StatusIcon = StatusIcon.ArrorwLeft;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case RefuseToApproveDocumentCommand:
                    icon.StatusIcon = StatusIcon.EnvelopeOffline;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case RevokeDocumentCommand:
                    icon.StatusIcon = StatusIcon.EnvelopeOffline;
                    icon.PaletteColorVariant = PaletteColorVariant.Blue800;
                    break;

                case ResendToApprovementDocumentCommand:
                    icon.StatusIcon = StatusIcon.Envelope;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                // Unlock is used only for UpdateAccessDocumentCommand.
                case UpdateAccessDocumentCommand:
                    icon.StatusIcon = StatusIcon.Unlock;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case SendToAcquaintanceDocumentCommand:
                    icon.StatusIcon = StatusIcon.PenSign;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case DelegateSignDocumentCommand:
                    icon.StatusIcon = StatusIcon.PenSign;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case RevokeSignDocumentCommand:
                    icon.StatusIcon = StatusIcon.ArrorwLeft;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case EscalateSignDocumentCommand:
                    icon.StatusIcon = StatusIcon.ArrorwLeft;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case GiveBackSignDocumentCommand:
                    icon.StatusIcon = StatusIcon.ArrorwLeft;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case RefuseToImplementDocumentCommand:
                    icon.StatusIcon = StatusIcon.EnvelopeOffline;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case EditDocumentCommand:
                    icon.StatusIcon = StatusIcon.SquareEdit;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case RevertEditDocumentCommand:
                    icon.StatusIcon = StatusIcon.SquareEdit;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                // All the control-related cases (add to or remove from control, set controllers,
                // set or unset oneself as controller) use StatusIcon.Empty and differ only in
                // colour: Red800 for removal from control, Blue800 for unsetting oneself, and
                // Primary800 otherwise.
                case AddToControlDocumentCommand:
                    icon.StatusIcon = StatusIcon.Empty;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case RemoveFromControlDocumentCommand:
                    icon.StatusIcon = StatusIcon.Empty;
                    icon.PaletteColorVariant = PaletteColorVariant.Red800;
                    break;

                case AcquaintanceWithDocumentCommand:
                    icon.StatusIcon = StatusIcon.EnvelopeCheck;
                    icon.PaletteColorVariant = PaletteColorVariant.Gray800;
                    break;

                // MarkAsReadyForImplementDocumentCommand, ImplementDocumentCommand and
                // FinishCoordinationDocumentCommand share NoteCheck on Gray800, whereas
                // TakeInWorkDocumentCommand gets NoteCheck on Primary800.
                case MarkAsReadyForImplementDocumentCommand:
                    icon.StatusIcon = StatusIcon.NoteCheck;
                    icon.PaletteColorVariant = PaletteColorVariant.Gray800;
                    break;

                case ImplementDocumentCommand:
                    icon.StatusIcon = StatusIcon.NoteCheck;
                    icon.PaletteColorVariant = PaletteColorVariant.Gray800;
                    break;

                case EditTextStatusDocumentCommand:
                    icon.StatusIcon = StatusIcon.SquareEdit;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case SendToPreapprovementDocumentCommand:
                    icon.StatusIcon = StatusIcon.PenSign;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case PreapproveDocumentCommand:
                    icon.StatusIcon = StatusIcon.EnvelopeCheck;
                    icon.PaletteColorVariant = PaletteColorVariant.Gray800;
                    break;

                case PrerejectDocumentCommand:
                    icon.StatusIcon = StatusIcon.EnvelopeOffline;
                    icon.PaletteColorVariant = PaletteColorVariant.Red800;
                    break;

                case TakeInWorkDocumentCommand:
                    icon.StatusIcon = StatusIcon.NoteCheck;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                // Responsible and implementor assignments use UserCheck, and only
                // UnsetOneselfResponsibleDocumentCommand changes the colour, to Red800.
                // UnsetOneselfImplementorDocumentCommand uses EnvelopeOffline instead.
                case SetResponsiblesDocumentCommand:
                    icon.StatusIcon = StatusIcon.UserCheck;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case ReturnToWorkDocumentCommand:
                    icon.StatusIcon = StatusIcon.Envelope;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case SetOneselfResponsibleDocumentCommand:
                    icon.StatusIcon = StatusIcon.UserCheck;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case UnsetOneselfResponsibleDocumentCommand:
                    icon.StatusIcon = StatusIcon.UserCheck;
                    icon.PaletteColorVariant = PaletteColorVariant.Red800;
                    break;

                case AddReceiversDocumentCommand:
                    icon.StatusIcon = StatusIcon.Envelope;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case RegisterDocumentCommand:
                    icon.StatusIcon = StatusIcon.EnvelopeCheck;
                    icon.PaletteColorVariant = PaletteColorVariant.Gray800;
                    break;

                case SaveDocumentCommand:
                    icon.StatusIcon = StatusIcon.EnvelopeCheck;
                    icon.PaletteColorVariant = PaletteColorVariant.Gray800;
                    break;

                case RevertRefuseToApproveDocumentCommand:
                    icon.StatusIcon = StatusIcon.ArrorwLeft;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case SetOneselfImplementorDocumentCommand:
                    icon.StatusIcon = StatusIcon.UserCheck;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case RefuseToImplementResponsibilityDocumentCommand:
                    icon.StatusIcon = StatusIcon.EnvelopeOffline;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case TakeInWorkResponsibilityDocumentCommand:
                    icon.StatusIcon = StatusIcon.EnvelopeCheck;
                    icon.PaletteColorVariant = PaletteColorVariant.Gray800;
                    break;

                case ReturnToWorkResponsibilityDocumentCommand:
                    icon.StatusIcon = StatusIcon.Envelope;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case RevokeAcquaintanceDocumentCommand:
                    icon.StatusIcon = StatusIcon.ArrorwLeft;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case RevokeCoordinationDocumentCommand:
                    icon.StatusIcon = StatusIcon.ArrorwLeft;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case SendToCoordinationDocumentCommand:
                    icon.StatusIcon = StatusIcon.Envelope;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case UnsetOneselfImplementorDocumentCommand:
                    icon.StatusIcon = StatusIcon.EnvelopeOffline;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case SetControllersDocumentCommand:
                    icon.StatusIcon = StatusIcon.Empty;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case FinishCoordinationDocumentCommand:
                    icon.StatusIcon = StatusIcon.NoteCheck;
                    icon.PaletteColorVariant = PaletteColorVariant.Gray800;
                    break;

                case SetOneselfControllerDocumentCommand:
                    icon.StatusIcon = StatusIcon.Empty;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case UnsetOneselfControllerDocumentCommand:
                    icon.StatusIcon = StatusIcon.Empty;
                    icon.PaletteColorVariant = PaletteColorVariant.Blue800;
                    break;

                case AddImplementationDocumentCommand:
                    icon.StatusIcon = StatusIcon.UserCheck;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case EditImplementationSlotDocumentCommand:
                    icon.StatusIcon = StatusIcon.SquareEdit;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                // NoteOffline is used only for revoking an implementation slot.
                case RevokeImplementationSlotDocumentCommand:
                    icon.StatusIcon = StatusIcon.NoteOffline;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case BackToWorkDocumentCommand:
                    icon.StatusIcon = StatusIcon.ArrorwLeft;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                case BackToCoordinationDocumentCommand:
                    icon.StatusIcon = StatusIcon.ArrorwLeft;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;

                // Upload is used only for this command. A new command class gets an icon only once
                // it has a case in this switch, or once its Type name is listed in the first
                // switch.
                case AddAttachmentsDocumentCommand:
                    icon.StatusIcon = StatusIcon.Upload;
                    icon.PaletteColorVariant = PaletteColorVariant.Primary800;
                    break;
            }

            return icon;
        }
    }
}
