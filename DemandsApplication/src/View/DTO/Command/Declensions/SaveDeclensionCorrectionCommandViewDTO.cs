/*
 * Web client command carrying the declension correction form to save.
 */
using Demands.Application.View.DTO.Command;

namespace Demands.Application.View.DTO.Command.Declensions;

public class SaveDeclensionCorrectionCommandViewDTO : CommandViewDTO
{
	public DeclensionCorrectionViewDTO DeclensionCorrection { get; set; }
}
