/*
 * Web client command saving a document type configuration together with its controls.
 */
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.DocumentTypeConfigurations;

namespace Demands.Application.View.DTO.Command.DocumentTypeConfigurations;

public class SaveDocumentTypeConfigurationCommandViewDTO : CommandViewDTO
{
	public BaseDocumentTypeConfigurationViewDTO Configuration { get; set; }

	/// <summary>
	/// Untyped, so this form fixes no shape for the controls.
	/// </summary>
	public object Controls { get; set; }
}
