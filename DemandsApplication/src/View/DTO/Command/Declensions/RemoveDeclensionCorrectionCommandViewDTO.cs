/*
 * Web client command naming, by id, the declension correction to remove.
 */
using Demands.Application.View.DTO.Command;

namespace Demands.Application.View.DTO.Command.Declensions;

public class RemoveDeclensionCorrectionCommandViewDTO : CommandViewDTO
{
	public Guid DeclensionCorrectionId { get; set; }
}
