/*
 * Maps the take-in-work document command to its mobile DTO using the shared document command
 * mapping.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command
{
	public class TakeInWorkDocumentCommandMobileDTOConverter : DocumentCommandMobileDTOConverter<
		TakeInWorkDocumentCommand, TakeInWorkDocumentCommandMobileDTO>
	{
		protected override void ConfigureToDTO(IMappingExpression<TakeInWorkDocumentCommand, TakeInWorkDocumentCommandMobileDTO> config)
		{
			base.ConfigureToDTO(config);
			// AutoMapper fills none of the four nested command and flag members. They keep
			// whatever value the DTO already has after mapping.
			config.ForMember(x => x.SetResponsiblesCommand, x => x.Ignore())
				.ForMember(x => x.AcquaintanceWithCommand, x => x.Ignore())
				.ForMember(x => x.ImplementCommand, x => x.Ignore())
				.ForMember(x => x.InsistOnImplementing, x => x.Ignore());
		}

	}
}
