/*
 * Describes a status icon for the mobile client as a glyph, a palette color and a tooltip. Most
 * icons are shared static instances built by the private constructor, and their tooltips are
 * either fixed Russian text or an enum's display name. Factory methods build new instances for
 * counted labels. They also map document and implementation states to the shared instances,
 * falling back to a neutral circle labeled with the state's display name. The shared instances
 * have public setters, so changing one changes it for every caller.
 */
using Demands.Mobile.DTO.Documents;
using Demands.Mobile.DTO.Signatures.Implementations;
using Demands.Mobile.Extensions;
namespace Demands.Mobile.DTO;

public class IconMobileDTO : MobileDTO
{
    /// <summary>
    /// Both classification icons use the shield glyph and differ only by color, Warning or Danger;
    /// GetDisplayName gives a null tooltip if the member has no DisplayAttribute.
    /// </summary>
    public static readonly IconMobileDTO SecurityClassificationInternal = new(StatusIcon.Shield, PaletteColorVariant.Warning, SecurityClassification.Internal.GetDisplayName());
    public static readonly IconMobileDTO SecurityClassificationConfidential = new(StatusIcon.Shield, PaletteColorVariant.Danger, SecurityClassification.Confidential.GetDisplayName());

    /// <summary>
    /// These icons have fixed tooltips. Several share the same glyph and tooltip, and only the
    /// color tells them apart.
    /// </summary>
    public static readonly IconMobileDTO Downloaded = new(StatusIcon.Download, PaletteColorVariant.Neutral, "Скачано");
    public static readonly IconMobileDTO Expired = new(StatusIcon.WatchTimer, PaletteColorVariant.Danger, "Просрочено");
    public static readonly IconMobileDTO WillExpiredSoon = new(StatusIcon.WatchTimer, PaletteColorVariant.Warning, "Срок истекает");
    public static readonly IconMobileDTO AcquaintanceInProgress = new(StatusIcon.Eye, PaletteColorVariant.Neutral, "На ознакомлении");
    public static readonly IconMobileDTO AcquaintanceCompleted = new(StatusIcon.Eye, PaletteColorVariant.Success, "Все ознакомились");
    /// <summary>
    /// The three in-progress preapproval icons have the same glyph and tooltip and differ only by
    /// Neutral, Success or Danger.
    /// </summary>
    public static readonly IconMobileDTO PreapprovementApproving = new(StatusIcon.StructureCirclesNodeRight, PaletteColorVariant.Neutral, "На предсогласовании");
    public static readonly IconMobileDTO PreapprovementApprovingAndApproved = new(StatusIcon.StructureCirclesNodeRight, PaletteColorVariant.Success, "На предсогласовании");
    public static readonly IconMobileDTO PreapprovementApprovingAndRejected = new(StatusIcon.StructureCirclesNodeRight, PaletteColorVariant.Danger, "На предсогласовании");
    /// <summary>
    /// The closed-node glyph marks finished preapproval, with Success or Danger as the only
    /// difference.
    /// </summary>
    public static readonly IconMobileDTO PreapprovementApproved = new(StatusIcon.StructureCirclesNodeClosed, PaletteColorVariant.Success, "Предсогласование завершено");
    public static readonly IconMobileDTO PreapprovementRejected = new(StatusIcon.StructureCirclesNodeClosed, PaletteColorVariant.Danger, "Предсогласование завершено");
    /// <summary>
    /// The not-started icon uses the separate-circles glyph and the rest use connected circles;
    /// Warning marks the mix of implemented and refused.
    /// </summary>
    public static readonly IconMobileDTO ImplementationNotStarted = new(StatusIcon.StructureCircles, PaletteColorVariant.Neutral, "Назначены исполнители");
    public static readonly IconMobileDTO ImplementationImplementing = new(StatusIcon.StructureCirclesConnected, PaletteColorVariant.Neutral, "В работе");
    public static readonly IconMobileDTO ImplementationImplemented = new(StatusIcon.StructureCirclesConnected, PaletteColorVariant.Success, "Все выполнили");
    public static readonly IconMobileDTO ImplementationRefused = new(StatusIcon.StructureCirclesConnected, PaletteColorVariant.Danger, "Все отказались");
    public static readonly IconMobileDTO ImplementationImplementedAndRefused = new(StatusIcon.StructureCirclesConnected, PaletteColorVariant.Warning, "Выполнено частично");
    public static readonly IconMobileDTO CoordinationInProgress = new(StatusIcon.FountainPen, PaletteColorVariant.Neutral, "На регистрации");
    public static readonly IconMobileDTO CoordinationFinished = new(StatusIcon.FountainPen, PaletteColorVariant.Success, "Регистрация завершена");


    /// <summary>
    /// These are the instances DocumentStates returns. Rejected, Revoked and Deleted share the red
    /// cross, and RefusedToImplement uses the same cross in Neutral.
    /// </summary>
    public static readonly IconMobileDTO Implementing = new(StatusIcon.Tick, PaletteColorVariant.Success, DocumentState.Implementing.GetDisplayName());
    public static readonly IconMobileDTO Rejected = new(StatusIcon.Cross, PaletteColorVariant.Danger, DocumentState.Rejected.GetDisplayName());
    public static readonly IconMobileDTO Approving = new(StatusIcon.Watch, PaletteColorVariant.Neutral, DocumentState.Approving.GetDisplayName());
    public static readonly IconMobileDTO Implemented = new(StatusIcon.TickInsideCircle, PaletteColorVariant.Success, DocumentState.Implemented.GetDisplayName());
    public static readonly IconMobileDTO Revoked = new(StatusIcon.Cross, PaletteColorVariant.Danger, DocumentState.Revoked.GetDisplayName());
    public static readonly IconMobileDTO Deleted = new(StatusIcon.Cross, PaletteColorVariant.Danger, DocumentState.Deleted.GetDisplayName());
    public static readonly IconMobileDTO RefusedToImplement = new(StatusIcon.Cross, PaletteColorVariant.Neutral, DocumentState.RefusedToImplement.GetDisplayName());
    public static readonly IconMobileDTO Draft = new(StatusIcon.Pencil, PaletteColorVariant.Neutral, DocumentState.Draft.GetDisplayName());
    public static readonly IconMobileDTO Editing = new(StatusIcon.Pencil, PaletteColorVariant.Neutral, DocumentState.Editing.GetDisplayName());
    public static readonly IconMobileDTO Approved = new(StatusIcon.Tick, PaletteColorVariant.Success, DocumentState.Approved.GetDisplayName());

    /// <summary>
    /// These are the instances ImplementationStates returns, one for each of its six cases.
    /// </summary>
    public static readonly IconMobileDTO ImplementationStateNotStarted = new(StatusIcon.FlagRight, PaletteColorVariant.Neutral, ImplementationState.NotStarted.GetDisplayName());
    public static readonly IconMobileDTO ImplementationStatePending = new(StatusIcon.FlagRight, PaletteColorVariant.Neutral, ImplementationState.Pending.GetDisplayName());
    public static readonly IconMobileDTO ImplementationStateStarted = new(StatusIcon.Watch, PaletteColorVariant.Neutral, ImplementationState.Started.GetDisplayName());
    public static readonly IconMobileDTO ImplementationStateImplemented = new(StatusIcon.TickInsideCircle, PaletteColorVariant.Success, ImplementationState.Implemented.GetDisplayName());
    public static readonly IconMobileDTO ImplementationStateRefused = new(StatusIcon.Cross, PaletteColorVariant.Neutral, ImplementationState.Refused.GetDisplayName());
    public static readonly IconMobileDTO ImplementationStateRevoked = new(StatusIcon.FullTurnLeft, PaletteColorVariant.Neutral, ImplementationState.Revoked.GetDisplayName());
    /// <summary>
    /// No case in ImplementationStates returns this icon.
    /// </summary>
    public static readonly IconMobileDTO ImplementationDelegated = new(StatusIcon.ArrowRight, PaletteColorVariant.Neutral, "Исполнение делегировано");

    public StatusIcon StatusIcon { get; set; }

    public string Tooltip { get; set; }

    public PaletteColorVariant PaletteColorVariant { get; set; }

    /// <summary>
    /// Outside code can build icons only through the static members and factories, or through the
    /// public parameterless constructor.
    /// </summary>
    private IconMobileDTO(StatusIcon icon, PaletteColorVariant paletteColorVariant, string tooltip)
    {
        this.StatusIcon = icon;
        this.Tooltip = tooltip;
        this.PaletteColorVariant = paletteColorVariant;
    }

    #region Вспомогательные методы для создания иконок с заданными подписями.

    /// <summary>
    /// Each call creates a new neutral circle instance.
    /// </summary>
    public static IconMobileDTO Default(string tooltip) => new(StatusIcon.Circle, PaletteColorVariant.Neutral, tooltip);
    /// <summary>
    /// The tooltip is the count followed by the Russian form that ToQuantity picks: 3 gives "3
    /// вложения", 5 gives "5 вложений", 21 gives "21 вложение".
    /// </summary>
    public static IconMobileDTO Attachments(int count) => new(StatusIcon.Clip, PaletteColorVariant.Neutral, count.ToQuantity("вложение", "вложения", "вложений"));
    /// <summary>
    /// Unread messages are shown in Warning and all messages in Neutral.
    /// </summary>
    public static IconMobileDTO UnreadDiscussionMessages(int count) => new(StatusIcon.Message, PaletteColorVariant.Warning, count.ToQuantity("непрочитанное сообщение", "непрочитанных сообщения", "непрочитанных сообщений"));
    public static IconMobileDTO DiscussionMessages(int count) => new(StatusIcon.Message, PaletteColorVariant.Neutral, count.ToQuantity("сообщение", "сообщения", "сообщений"));

    /// <summary>
    /// Any value without a case, including an undefined number, gets a new default circle whose
    /// tooltip is null when GetDisplayName finds no single named member.
    /// </summary>
    public static IconMobileDTO DocumentStates(DocumentState state) => state switch
    {
        DocumentState.Implementing => Implementing,
        DocumentState.Rejected => Rejected,
        DocumentState.Approving => Approving,
        DocumentState.Implemented => Implemented,
        DocumentState.Revoked => Revoked,
        DocumentState.Deleted => Deleted,
        DocumentState.RefusedToImplement => RefusedToImplement,
        DocumentState.Draft => Draft,
        DocumentState.Editing => Editing,
        DocumentState.Approved => Approved,
        _ => IconMobileDTO.Default(state.GetDisplayName())
    };

    /// <summary>
    /// Unlisted values fall back to Default in the same way as DocumentStates.
    /// </summary>
    public static IconMobileDTO ImplementationStates(ImplementationState state) => state switch
    {
        ImplementationState.NotStarted => ImplementationStateNotStarted,
        ImplementationState.Pending => ImplementationStatePending,
        ImplementationState.Started => ImplementationStateStarted,
        ImplementationState.Implemented => ImplementationStateImplemented,
        ImplementationState.Refused => ImplementationStateRefused,
        ImplementationState.Revoked => ImplementationStateRevoked,
        _ => IconMobileDTO.Default(state.GetDisplayName())
    };

    /// <summary>
    /// Для мобильного не используется.
    /// </summary>
    public IconMobileDTO() { }
    #endregion
}
