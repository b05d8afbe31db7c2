/*
 * Builds the status marks a document list item shows, each an icon name, a colour variant and a
 * Russian text. Every named static property returns a new object on each read, so a caller may
 * change one without affecting later reads. The three counting factories put a number into the
 * text by passing three noun forms to ToQuantity.
 */
namespace Demands.Application.View.DTO.DocumentLists;

/// <summary>
/// A status mark of a document list item: an icon, its colour and its text (shown as a label or
/// a tooltip, depending on the room the client has).
/// </summary>
public class AdaptiveStatusViewDTO : ViewDTO
{
	/// <summary>
	/// Leaves Icon, ColorVariant and Text unset, for callers that fill them by property.
	/// </summary>
	public AdaptiveStatusViewDTO()
	{
	}

	public AdaptiveStatusViewDTO(StatusIcon icon, PaletteColorVariant colorVariant, string text)
	{
		// Stored as the enum member's name, so the client gets, for example, "Shield" rather than
		// a number.
		Icon = icon.ToString();
		ColorVariant = colorVariant;
		Text = text;
	}

	public string Icon { get; set; }

	public PaletteColorVariant ColorVariant { get; set; }

	public string Text { get; set; }

	public static AdaptiveStatusViewDTO SecurityClassificationInternal => new(StatusIcon.Shield, PaletteColorVariant.Warning, "Для служебного пользования");
	public static AdaptiveStatusViewDTO SecurityClassificationConfidential => new(StatusIcon.Shield, PaletteColorVariant.Danger, "Конфиденциально");
	public static AdaptiveStatusViewDTO Expired => new(StatusIcon.WatchTimer, PaletteColorVariant.Danger, "Просрочено");
	public static AdaptiveStatusViewDTO WillExpiredSoon => new(StatusIcon.WatchTimer, PaletteColorVariant.Warning, "Срок истекает");
	public static AdaptiveStatusViewDTO AcquaintanceInProgress => new(StatusIcon.Eye, PaletteColorVariant.Neutral, "На ознакомлении");
	public static AdaptiveStatusViewDTO AcquaintanceCompleted => new(StatusIcon.Eye, PaletteColorVariant.Success, "Все ознакомились");
	public static AdaptiveStatusViewDTO PreapprovementApproving => new(StatusIcon.StructureCirclesNodeRight, PaletteColorVariant.Neutral, "На предсогласовании");
	/// <summary>
	/// This one and the next share their icon and text with PreapprovementApproving and differ only
	/// in colour, so the colour alone tells the three apart.
	/// </summary>
	public static AdaptiveStatusViewDTO PreapprovementApprovingAndApproved => new(StatusIcon.StructureCirclesNodeRight, PaletteColorVariant.Success, "На предсогласовании");
	public static AdaptiveStatusViewDTO PreapprovementApprovingAndRejected => new(StatusIcon.StructureCirclesNodeRight, PaletteColorVariant.Danger, "На предсогласовании");
	/// <summary>
	/// PreapprovementApproved and PreapprovementRejected likewise share icon and text and are split
	/// only by Success and Danger.
	/// </summary>
	public static AdaptiveStatusViewDTO PreapprovementApproved => new(StatusIcon.StructureCirclesNodeClosed, PaletteColorVariant.Success, "Предсогласование завершено");
	public static AdaptiveStatusViewDTO PreapprovementRejected => new(StatusIcon.StructureCirclesNodeClosed, PaletteColorVariant.Danger, "Предсогласование завершено");
	/// <summary>
	/// Only the not-started state uses the plain StructureCircles icon; the four states after it
	/// use StructureCirclesConnected and differ in colour and text.
	/// </summary>
	public static AdaptiveStatusViewDTO ImplementationNotStarted => new(StatusIcon.StructureCircles, PaletteColorVariant.Neutral, "Назначены исполнители");
	public static AdaptiveStatusViewDTO ImplementationImplementing => new(StatusIcon.StructureCirclesConnected, PaletteColorVariant.Neutral, "В работе");
	public static AdaptiveStatusViewDTO ImplementationImplemented => new(StatusIcon.StructureCirclesConnected, PaletteColorVariant.Success, "Все выполнили");
	public static AdaptiveStatusViewDTO ImplementationRefused => new(StatusIcon.StructureCirclesConnected, PaletteColorVariant.Danger, "Все отказались");
	public static AdaptiveStatusViewDTO ImplementationImplementedAndRefused => new(StatusIcon.StructureCirclesConnected, PaletteColorVariant.Warning, "Выполнено частично");
	public static AdaptiveStatusViewDTO CoordinationInProgress => new(StatusIcon.FountainPen, PaletteColorVariant.Neutral, "На регистрации");
	public static AdaptiveStatusViewDTO CoordinationFinished => new(StatusIcon.FountainPen, PaletteColorVariant.Success, "Регистрация завершена");
	public static AdaptiveStatusViewDTO DeadlinePostponementProposed => new(StatusIcon.CalendarPlus, PaletteColorVariant.Warning, "Запрошен перенос срока");

	/// <summary>
	/// The three forms are the ones Russian uses after numbers such as 1, 3 and 5; icon and colour
	/// do not depend on the count.
	/// </summary>
	public static AdaptiveStatusViewDTO Attachments(int count)
		=> new(StatusIcon.Clip, PaletteColorVariant.Neutral, count.ToQuantity("вложение", "вложения", "вложений"));

	/// <summary>
	/// Warning colour, while DiscussionMessages gives the same icon in Neutral, so unread and total
	/// counts look alike and differ only in colour and wording.
	/// </summary>
	public static AdaptiveStatusViewDTO UnreadDiscussionMessages(int count)
		=> new(StatusIcon.Message, PaletteColorVariant.Warning, count.ToQuantity("непрочитанное сообщение", "непрочитанных сообщения", "непрочитанных сообщений"));

	public static AdaptiveStatusViewDTO DiscussionMessages(int count)
		=> new(StatusIcon.Message, PaletteColorVariant.Neutral, count.ToQuantity("сообщение", "сообщения", "сообщений"));
}
