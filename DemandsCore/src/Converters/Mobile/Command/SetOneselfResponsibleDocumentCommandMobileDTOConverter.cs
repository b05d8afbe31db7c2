/*
 * Maps between the set-oneself-responsible document command and its mobile DTO, reusing the shared
 * document command mapping and leaving the command's NewDelegation unmapped when converting from
 * the DTO.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;
using Demands.Mobile.DTO.Command.Document;

namespace Demands.Core.Converters.Mobile.Command
{
	public class SetOneselfResponsibleDocumentCommandMobileDTOConverter : DocumentCommandMobileDTOConverter<
		SetOneselfResponsibleDocumentCommand, SetOneselfResponsibleDocumentCommandMobileDTO>
	{
		protected override void ConfigureFromDTO(IMappingExpression<SetOneselfResponsibleDocumentCommandMobileDTO, SetOneselfResponsibleDocumentCommand> config)
		{
			base.ConfigureFromDTO(config);

			// NewDelegation is not read from the DTO, so AutoMapper leaves it at whatever the
			// command already holds.
			config.ForMember(x => x.NewDelegation, x => x.Ignore());
		}
	}
}
