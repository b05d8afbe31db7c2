using Demands.Core.Model.Commands.Documents;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Application.Mobile;

/// <summary>
/// The mobile forms of the commands offered as follow-ups in other commands' drafts, through the
/// mobile converters registered for each pair.
/// </summary>
public static class MobileCommandDTOExtensions
{
	public static SetResponsiblesDocumentCommandMobileDTO ToMobileDTO(this SetResponsiblesDocumentCommand self)
		=> self.ToMobileDTO<SetResponsiblesDocumentCommandMobileDTO>();

	public static ImplementDocumentCommandMobileDTO ToMobileDTO(this ImplementDocumentCommand self)
		=> self.ToMobileDTO<ImplementDocumentCommandMobileDTO>();

	public static TakeInWorkDocumentCommandMobileDTO ToMobileDTO(this TakeInWorkDocumentCommand self)
		=> self.ToMobileDTO<TakeInWorkDocumentCommandMobileDTO>();

	public static MarkAsReadyForImplementDocumentCommandMobileDTO ToMobileDTO(this MarkAsReadyForImplementDocumentCommand self)
		=> self.ToMobileDTO<MarkAsReadyForImplementDocumentCommandMobileDTO>();

	public static AddToControlDocumentCommandMobileDTO ToMobileDTO(this AddToControlDocumentCommand self)
		=> self.ToMobileDTO<AddToControlDocumentCommandMobileDTO>();
}
